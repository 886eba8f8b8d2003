/*
 * Stores Tristrip2 references in a growable array held by a private Data object, and exposes them
 * through typed members and non-generic IList, ICollection and IEnumerable members that cast and
 * forward to the typed ones. Mutating methods check their arguments, reject duplicates first when
 * IsUnique is set, grow the array through EnsureCapacity, then shift or copy slots and adjust
 * Count. Element identity is by reference, through IndexOf. Enumerators and the read-only wrapper
 * hold the same Data instance as the list that created them, so they see its later changes. The
 * wrapper's overridden mutators all throw.
 */
using Cad.CyUtil;
using Cad.JalneRel.Geo2D;
using System;

using System.Collections;

namespace Cad.JalneRel.Collections
{

    /// <summary>
    /// A list (a resizable collection) of indexable Tristrip2 items.
    /// </summary>

    [Serializable]
    public class Tristrip2List:ITristrip2List,ITristrip2Collection,IList,ICollection,IEnumerable,ICloneable
    {
        /// <summary>
        /// Holds all mutable state so the list, its enumerators and any read-only wrapper can share
        /// one instance. Only the first Count slots of Items are live; the remove and clear paths
        /// reset vacated slots to null, so slots past Count stay null.
        /// </summary>
        [Serializable]
        [NineRays.Obfuscator.NotObfuscateAttribute]
        private sealed class Data
        {
            /// <summary>
            /// Backing array whose Length is the capacity; it can be zero-length when built with
            /// capacity 0 or from an empty source.
            /// </summary>
            [NineRays.Obfuscator.NotObfuscateAttribute]
            public Tristrip2[] Items;
            /// <summary>
            /// Number of live elements at the front of Items; kept no larger than Items.Length by
            /// every growth path.
            /// </summary>
            [NineRays.Obfuscator.NotObfuscateAttribute]
            public int Count;
            /// <summary>
            /// Defaults to false, so a new list accepts duplicates until IsUnique is set.
            /// </summary>
            [NineRays.Obfuscator.NotObfuscateAttribute]
            public bool IsUnique;
            /// <summary>
            /// Used by the parameterless constructor, by the first growth from a zero-length array,
            /// and by SetCapacity(0).
            /// </summary>
            [NineRays.Obfuscator.NotObfuscateAttribute]
            public const int DefaultCapacity=16;
            /// <summary>
            /// Validates a CopyTo destination. An empty list copied to index 0 passes early, even
            /// for a zero-length array that the arrayIndex &gt;= Length test would otherwise
            /// reject. Example: Count 3 into a length-5 array at index 3 fails the last test,
            /// because only 2 slots remain.
            /// </summary>
            public void CheckTargetArray(Array array,int arrayIndex)
            {
                if(array==null)
                {
                    throw new BaseArgumentNullException("array");
                }
                if(array.Rank>1)
                {
                    throw new BaseArgumentException("Argument cannot be multidimensional.","array");
                }
                if(arrayIndex==0 && Count==0)
                {
                    return;
                }
                if(arrayIndex<0)
                {
                    throw new BaseArgumentOutOfRangeException("arrayIndex",arrayIndex,"Argument cannot be negative.");
                }
                if(arrayIndex>=array.Length)
                {
                    throw new BaseArgumentException("Argument must be less than array length.","arrayIndex");
                }
                if(Count>array.Length-arrayIndex)
                {
                    throw new BaseArgumentException("Argument section must be large enough for collection.","array");
                }
            }
            /// <summary>
            /// Doubles the current length, or starts at DefaultCapacity from a zero-length array,
            /// then raises the result to minimum if that is still short. Example: length 16 needing
            /// 17 gives 32; length 16 needing 56 for a bulk add gives 56. Callers reach it only
            /// when the array is already too small.
            /// </summary>
            public void EnsureCapacity(int minimum)
            {
                int tcap=Items.Length==0?DefaultCapacity:Items.Length*2;
                if(tcap<minimum)
                {
                    tcap=minimum;
                }
                SetCapacity(tcap);
            }
            /// <summary>
            /// Reallocates and copies only the live slots, so callers must pass at least Count. A
            /// request equal to the current length does nothing. A request for 0 yields a fresh
            /// DefaultCapacity array: trimming an empty list with a 16-slot array gives a new
            /// 16-slot array, while a zero-length array stays as it is.
            /// </summary>
            public void SetCapacity(int capacity)
            {
                if(capacity==Items.Length)
                {
                    return;
                }
                if(capacity==0)
                {
                    Items=new Tristrip2[DefaultCapacity];
                    return;
                }
                Tristrip2[] titems=new Tristrip2[capacity];
                Array.Copy(Items,titems,Count);
                Items=titems;
            }
        }
        /// <summary>
        /// Readonly so that a wrapper built over this instance keeps sharing it for its whole life.
        /// </summary>
        [NineRays.Obfuscator.NotObfuscateAttribute]
        private readonly Data _data;
        /// <summary>
        /// Lets the read-only wrapper reuse an existing Data rather than copy its elements.
        /// </summary>
        private Tristrip2List(Data data)
        {
            _data=data;
        }
        /// <summary>
        /// Initializes a new instance of this collection.
        /// </summary>
        public Tristrip2List()
        {
            _data=new Data();
            _data.Items=new Tristrip2[Data.DefaultCapacity];
        }
        /// <summary>
        /// Initializes a new instance of this collection.
        /// </summary>
        /// <param name="capacity">Initial capacity of this collection.</param>
        public Tristrip2List(int capacity)
        {
            // Zero is accepted and gives a zero-length array, which the first Add grows to
            // DefaultCapacity.
            if(capacity<0)
            {
                throw new BaseArgumentOutOfRangeException("capacity",capacity,"Argument cannot be negative.");
            }
            _data=new Data();
            _data.Items=new Tristrip2[capacity];
        }
        /// <summary>
        /// Initializes a new instance of this collection.
        /// </summary>
        public Tristrip2List(Tristrip2List collection)
        {
            if(collection==null)
            {
                throw new BaseArgumentNullException("collection");
            }
            _data=new Data();
            // Sized exactly to the source count. The new list starts non-unique, so AddRange
            // copies without duplicate checks, and IsUnique is not taken from the source. Passing
            // the source's Count means slots past its Count are never read.
            _data.Items=new Tristrip2[collection.Count];
            AddRange(collection._data.Items,collection.Count);
        }
        /// <summary>
        /// Initializes a new instance of this collection.
        /// </summary>
        public Tristrip2List(Tristrip2[] array)
        {
            if(array==null)
            {
                throw new BaseArgumentNullException("array");
            }
            _data=new Data();
            // Sized exactly to the array; a zero-length array gives an empty list whose first Add
            // grows to DefaultCapacity.
            _data.Items=new Tristrip2[array.Length];
            AddRange(array,array.Length);
        }

        /// <summary>
        /// Gets or sets the number of elements that this collection can contain.  Trying to set the value less than Count will result in error.
        /// </summary>
        public virtual int Capacity
        {
            get
            {
                return _data.Items.Length;
            }
            set
            {
                // Blocks shrinking below Count, since SetCapacity copies only Count slots and
                // would otherwise lose live elements.
                if(value<_data.Count)
                {
                    throw new BaseArgumentOutOfRangeException("Capacity",value,"Value cannot be less than Count.");
                }
                _data.SetCapacity(value);
            }
        }
        /// <summary>
        /// Gets the number of elements actually contained in this collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _data.Count;
            }
        }
        /// <summary>
        /// Always returns "false" for this implementation.
        /// </summary>
        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Always returns "false" for this implementation.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Always returns "false" for this implementation.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// When TRUE this collection will ensure that it does not contain any duplicate elements.  The default is FALSE.
        /// </summary>
        public virtual bool IsUnique
        {
            get
            {
                return _data.IsUnique;
            }
            set
            {
                // Turning uniqueness on first scans the current items. If a duplicate is found,
                // the exception leaves the flag false. Turning it off needs no scan.
                if(value==_data.IsUnique)
                {
                    return;
                }
                if(value)
                {
                    CheckDuplicates();
                }
                _data.IsUnique=value;
            }
        }
        /// <summary>
        /// Gets or sets the item at the specified zero-based index.
        /// </summary>
        public virtual Tristrip2 this[int index]
        {
            get
            {
                if(index<0)
                {
                    throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
                }
                if(index>=_data.Count)
                {
                    throw new BaseArgumentOutOfRangeException("index",index,"Argument must be less than Count.");
                }
                return _data.Items[index];
            }
            set
            {
                if(index<0)
                {
                    throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
                }
                if(index>=_data.Count)
                {
                    throw new BaseArgumentOutOfRangeException("index",index,"Argument must be less than Count.");
                }
                // Uses the index-aware check, so storing a reference back into the slot that
                // already holds it is allowed.
                if(_data.IsUnique)
                {
                    CheckDuplicate(value,index);
                }
                _data.Items[index]=value;
            }
        }
        /// <summary>
        /// The casts throw InvalidCastException for a value that is not a Tristrip2; null passes
        /// the cast.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index]=(Tristrip2)value;
            }
        }
        /// <summary>
        /// Gets an object that can be used to synchronize access to this collection across multiple threads.
        /// </summary>
        public object SyncRoot
        {
            // Returns the shared Data, so a read-only wrapper from ReadOnly reports the same lock
            // object as the list it wraps.
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Adds an item to the end of this collection.
        /// </summary>
        public virtual int Add(Tristrip2 value)
        {
            // Checks before any change, so a rejected value leaves the list as it was.
            if(_data.IsUnique)
            {
                CheckDuplicate(value);
            }
            int loldc=_data.Count;
            if(loldc==_data.Items.Length)
            {
                _data.EnsureCapacity(loldc+1);
            }
            _data.Items[loldc]=value;
            // Post-increment returns the old count, which is the slot the value was stored in;
            // adding to a 3-item list stores at index 3 and returns 3.
            return _data.Count++;
        }
        int IList.Add(object value)
        {
            return (Add((Tristrip2)value));
        }
        /// <summary>
        /// Adds (in order) all items from a specified collection to the end of this collection.
        /// </summary>
        public virtual void AddRange(Tristrip2List collection)
        {
            if(collection==null)
            {
                throw new BaseArgumentNullException("collection");
            }
            // Passes the source's backing array with its Count, so only live slots are copied and
            // spare capacity is ignored.
            AddRange(collection._data.Items,collection.Count);
        }
        /// <summary>
        /// Adds (in order) all items from a specified array to the end of this collection.
        /// </summary>
        public virtual void AddRange(Tristrip2[] array)
        {
            if(array==null)
            {
                throw new BaseArgumentNullException("array");
            }
            AddRange(array,array.Length);
        }
        /// <summary>
        /// Searches the entire sorted collection for an element using the specified comparer and returns the zero-based index of the element.
        /// </summary>
        public int BinarySearch(Tristrip2 value,IComparer comparer)
        {
            // Searches only the live slots. Per Array.BinarySearch, the result is the index when
            // found, otherwise the bitwise complement of the insertion point. The list must
            // already be sorted by the same comparer.
            return (Array.BinarySearch(_data.Items,0,_data.Count,value,comparer));
        }
        /// <summary>
        /// Searches a range of elements in the sorted collection for an element using the specified comparer and returns the zero-based index of the element.
        /// </summary>
        public int BinarySearch(int index,int count,Tristrip2 value,IComparer comparer)
        {
            if(index<0)
            {
                throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
            }
            if(count<0)
            {
                throw new BaseArgumentOutOfRangeException("count",count,"Argument cannot be negative.");
            }
            // Rejects ranges that run past the live elements; index 3 with count 2 on a 4-item
            // list fails here.
            if(index+count>_data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            return (Array.BinarySearch(_data.Items,index,count,value,comparer));
        }
        /// <summary>
        /// Removes all elements from this collection.
        /// </summary>
        public virtual void Clear()
        {
            if(_data.Count==0)
            {
                return;
            }
            // Nulls the live slots so their references are released; the capacity is kept.
            Array.Clear(_data.Items,0,_data.Count);
            _data.Count=0;
        }
        /// <summary>
        /// Produces a shallow copy of this collection.
        /// </summary>
        public virtual object Clone()
        {
            // The clone's array is sized to Count, so cloning an empty list gives a zero-length
            // array. Elements are the same references, and IsUnique is carried over.
            Tristrip2List tl=new Tristrip2List(_data.Count);
            Array.Copy(_data.Items,0,tl._data.Items,0,_data.Count);
            tl._data.Count=_data.Count;
            tl._data.IsUnique=_data.IsUnique;
            return tl;
        }
        /// <summary>
        /// Returns TRUE when a specific item is in this collection.
        /// </summary>
        public bool Contains(Tristrip2 value)
        {
            // Identity is by reference through IndexOf, so a distinct object that compares equal
            // is not found.
            return (IndexOf(value)>=0);
        }
        bool IList.Contains(object value)
        {
            return Contains((Tristrip2)value);
        }
        /// <summary>
        /// Produces a deep copy of this collection.
        /// </summary>
        public Tristrip2List Copy()
        {
            // Each non-null element is replaced by the result of its own Clone cast back to
            // Tristrip2, and null slots stay null. Count is set only after the loop, so a failing
            // Clone leaves the copy partly filled and is never returned.
            int lcount=_data.Count;
            Tristrip2List copy=new Tristrip2List(lcount);
            Tristrip2[] lsrc=_data.Items;
            Tristrip2[] ltrg=copy._data.Items;
            for(int icnt=0; icnt<lcount; icnt++)
            {
                if(lsrc[icnt]!=null)
                {
                    ltrg[icnt]=(Tristrip2)lsrc[icnt].Clone();  // deep copy
                }
            }
            copy._data.Count=lcount;
            return copy;
        }
        /// <summary>
        /// Copies elements from this collection starting at zero index into the specified array starting at zero index.
        /// </summary>
        public void CopyTo(Tristrip2[] array)
        {
            ((ICollection)this).CopyTo(array,0);
        }
        /// <summary>
        /// Copies elements from this collection starting at zero index into the specified array starting at a specified index.
        /// </summary>
        public void CopyTo(Tristrip2[] array,int arrayIndex)
        {
            ((ICollection)this).CopyTo(array,arrayIndex);
        }
        /// <summary>
        /// Any single-dimension Array is accepted as the destination; Array.Copy enforces
        /// element-type compatibility when copying the live slots.
        /// </summary>
        void ICollection.CopyTo(Array array,int arrayIndex)
        {
            _data.CheckTargetArray(array,arrayIndex);
            Array.Copy(_data.Items,0,array,arrayIndex,_data.Count);
        }
        /// <summary>
        /// Provides an enumerator for this collection.
        /// </summary>
        public ITristrip2Enumerator GetEnumerator()
        {
            // The enumerator receives the live Data, not a snapshot, so it reads changes made
            // after it was created.
            return (new Tristrip2ListEnumerator(_data));
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerator)(GetEnumerator()));
        }
        /// <summary>
        /// Searches the entire collection for an element and returns the zero-based index of the element.
        /// </summary>
        public int IndexOf(Tristrip2 value)
        {
            // Matches by reference rather than Equals. A null value matches the first null slot.
            // Both branches scan only the live slots and return -1 when nothing matches.
            int lcount=_data.Count;
            Tristrip2[] litems=_data.Items;
            if(value==null)
            {
                for(int icnt=0; icnt<lcount; icnt++)
                {
                    if(litems[icnt]==null)
                    {
                        return icnt;
                    }
                }
                return -1;
            }
            for(int icnt=0; icnt<lcount; icnt++)
            {
                if((object)value==(object)litems[icnt])
                {
                    return icnt;
                }
            }
            return -1;
        }
        int IList.IndexOf(object value)
        {
            return (IndexOf((Tristrip2)value));
        }
        /// <summary>
        /// Inserts the specified item to the collection at the specified index.
        /// </summary>
        public virtual void Insert(int index,Tristrip2 value)
        {
            int lcount=_data.Count;
            if(index<0)
            {
                throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
            }
            // Index may equal Count, which appends at the end.
            if(index>lcount)
            {
                throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot exceed Count.");
            }
            // Checks before moving anything, so a rejected value leaves the order untouched.
            if(_data.IsUnique)
            {
                CheckDuplicate(value);
            }
            if(lcount==_data.Items.Length)
            {
                _data.EnsureCapacity(lcount+1);
            }
            if(index<lcount)
            {
                // Shifts the tail right by one; with Count 5, inserting at 2 moves slots 2 to 4
                // into 3 to 5, freeing slot 2.
                Array.Copy(_data.Items,index,_data.Items,index+1,lcount-index);
            }
            _data.Items[index]=value;
            _data.Count++;
        }
        void IList.Insert(int index,object value)
        {
            Insert(index,(Tristrip2)value);
        }
        /// <summary>
        /// Returns a wrapping read-only version of a specific collection.
        /// </summary>
        public static Tristrip2List ReadOnly(Tristrip2List collection)
        {
            if(collection==null)
            {
                throw new BaseArgumentNullException("collection");
            }
            // The wrapper shares the list's Data rather than copying it, so later changes made
            // through the original list appear through the wrapper.
            return (new ReadOnlyTristrip2List(collection._data));
        }
        /// <summary>
        /// Removes the first occurrence of a specific value from this collection.
        /// </summary>
        public void Remove(Tristrip2 value)
        {
            // Removes only the first reference-equal occurrence; a missing value is ignored.
            // Through the read-only wrapper, RemoveAt throws whenever the value is found.
            int lindex=IndexOf(value);
            if(lindex>=0)
            {
                RemoveAt(lindex);
            }
        }
        void IList.Remove(object value)
        {
            Remove((Tristrip2)value);
        }
        /// <summary>
        /// Removes the item at the specified zero-based index fromthe collection.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            if(index<0)
            {
                throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
            }
            if(index>=_data.Count)
            {
                throw new BaseArgumentOutOfRangeException("index",index,"Argument must be less than Count.");
            }
            Data data=_data;
            int lnewc;
            Tristrip2[] litems;
            // Count is decremented first so lnewc names the old last slot. Example: Count 5,
            // removing index 1 gives lnewc 4, moves the 3 items at 2 to 4 into 1 to 3, then clears
            // slot 4.
            --data.Count;
            lnewc=data.Count;
            litems=_data.Items;
            if(index<lnewc)
            {
                Array.Copy(litems,index+1,litems,index,lnewc-index);
            }
            // Clearing the vacated slot keeps every slot past Count null and releases the
            // reference.
            litems[lnewc]=null;
        }
        /// <summary>
        /// Removes a range of elements from this collection.
        /// </summary>
        public virtual void RemoveRange(int index,int count)
        {
            if(index<0)
            {
                throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
            }
            if(count<0)
            {
                throw new BaseArgumentOutOfRangeException("count",count,"Argument cannot be negative.");
            }
            if(index+count>_data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            if(count==0)
            {
                return;
            }
            // Example: Count 10, index 2, count 3 gives Count 7; the 5 items at 5 to 9 move to 2
            // to 6, and slots 7 to 9 are cleared. When the range ends at the old Count, no shift
            // is needed.
            _data.Count-=count;
            if(index<_data.Count)
            {
                Array.Copy(_data.Items,index+count,_data.Items,index,_data.Count-index);
            }
            Array.Clear(_data.Items,_data.Count,count);
        }
        /// <summary>
        /// Reverses the order of the elements in the entire collection.
        /// </summary>
        public virtual void Reverse()
        {
            if(_data.Count>1)
            {
                // Reverses in place over the live slots only, leaving the spare capacity
                // untouched.
                Array.Reverse(_data.Items,0,_data.Count);
            }
        }
        /// <summary>
        /// Reverses the order of the elements in the specified range of collection.
        /// </summary>
        public virtual void Reverse(int index,int count)
        {
            if(index<0)
            {
                throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
            }
            if(count<0)
            {
                throw new BaseArgumentOutOfRangeException("count",count,"Argument cannot be negative.");
            }
            if(index+count>_data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            if(count>1 && _data.Count>1)
            {
                Array.Reverse(_data.Items,index,count);
            }
        }
        /// <summary>
        /// Sorts collection elements using the default comparer.
        /// </summary>
        public virtual void Sort()
        {
            if(_data.Count>1)
            {
                // Uses Comparer<Tristrip2>.Default, so the elements need a default ordering, or
                // Array.Sort throws InvalidOperationException.
                Array.Sort<Tristrip2>(_data.Items,0,_data.Count);
            }
        }
        /// <summary>
        /// Sorts collection elements using a specified comparer.
        /// </summary>
        public virtual void Sort(IComparer comparer)
        {
            if(_data.Count>1)
            {
                // Sorts only the live slots; per Array.Sort, a null comparer falls back to the
                // elements' own IComparable ordering.
                Array.Sort(_data.Items,0,_data.Count,comparer);
            }
        }
        /// <summary>
        /// Sorts a range of elements in the collection using the specified comparer.
        /// </summary>
        public virtual void Sort(int index,int count,IComparer comparer)
        {
            if(index<0)
            {
                throw new BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
            }
            if(count<0)
            {
                throw new BaseArgumentOutOfRangeException("count",count,"Argument cannot be negative.");
            }
            if(index+count>_data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            if(count>1 && _data.Count>1)
            {
                Array.Sort(_data.Items,index,count,comparer);
            }
        }
        /// <summary>
        /// Copies the elements of this collection to a new array.
        /// </summary>
        public Tristrip2[] ToArray()
        {
            // New array of exactly Count slots that holds the same element references.
            Tristrip2[] larr=new Tristrip2[_data.Count];
            Array.Copy(_data.Items,larr,_data.Count);
            return larr;
        }
        /// <summary>
        /// Sets the capacity to the actual number of elements in this collection.
        /// </summary>
        public virtual void TrimToSize()
        {
            // On an empty list with a non-empty array this yields a fresh DefaultCapacity array
            // rather than a zero-length one, through SetCapacity(0).
            _data.SetCapacity(_data.Count);
        }

        /// <summary>
        /// Bulk append shared by the constructors and the public AddRange overloads; it reads only
        /// the first newCount entries of items. When unique, each incoming item is checked against
        /// the current list and against earlier incoming items before anything is copied, so a
        /// rejected batch leaves the list unchanged. The checks grow quadratically with batch size.
        /// </summary>
        private void AddRange(Tristrip2[] items,int newCount)
        {
            if(newCount==0)
            {
                return;
            }
            if(_data.IsUnique)
            {
                for(int icnt=0; icnt<newCount; icnt++)
                {
                    Tristrip2 n=items[icnt];
                    CheckDuplicate(n);
                    for(int jcnt=0; jcnt<icnt; jcnt++)
                    {
                        if((object)n==(object)items[jcnt])
                        {
                            throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
                        }
                    }
                }
            }
            if(_data.Count+newCount>_data.Items.Length)
            {
                // Grows once for the whole batch instead of once per item.
                _data.EnsureCapacity(_data.Count+newCount);
            }
            // items is the array captured before any resize. When a list appends itself, items
            // still names the old array, which holds the same values, so the copy reads the right
            // elements.
            Array.Copy(items,0,_data.Items,_data.Count,newCount);
            _data.Count+=newCount;
        }
        /// <summary>
        /// Walks from the end and asks IndexOf for each item's first position; a first position
        /// before the current one means an earlier identical reference. Example: for [a, b, a],
        /// index 2 finds a at 0 and throws. Index 0 is skipped since nothing precedes it. Two null
        /// slots also count as duplicates.
        /// </summary>
        private void CheckDuplicates()
        {
            Tristrip2[] litems=_data.Items;
            for(int icnt=_data.Count-1; icnt>0; icnt--)
            {
                if(IndexOf(litems[icnt])<icnt)
                {
                    throw new InvalidOperationException("Collection cannot contain duplicate elements.");
                }
            }
        }
        /// <summary>
        /// For a value entering a new slot: any existing occurrence, including an existing null
        /// when the value is null, is rejected.
        /// </summary>
        private void CheckDuplicate(Tristrip2 value)
        {
            if(IndexOf(value)>=0)
            {
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
            }
        }
        /// <summary>
        /// For replacing the slot at index: a match is rejected only when it sits in a different
        /// slot.
        /// </summary>
        private void CheckDuplicate(Tristrip2 value,int index)
        {
            int lfound=IndexOf(value);
            if(lfound>=0 && lfound!=index)
            {
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
            }
        }
        /// <summary>
        /// Keeps the count captured at creation or Reset in _end and throws from MoveNext when the
        /// live Count differs. The check compares counts only.
        /// </summary>
        [Serializable]
        private sealed class Tristrip2ListEnumerator:ITristrip2Enumerator,IEnumerator
        {
            private readonly Data _data;
            private int _end;
            private int _index;
            internal Tristrip2ListEnumerator(Data data)
            {
                _data=data;
                _end=data.Count;
                _index=-1;
            }
            public Tristrip2 Current
            {
                get
                {
                    // Checks against the live Count, so reading before the first MoveNext, after
                    // the end, or after items were removed throws.
                    if(_index<0 || _index>=_data.Count)
                    {
                        throw new InvalidOperationException("Enumerator is not on a collection element.");
                    }
                    return _data.Items[_index];
                }
            }
            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }
            public bool MoveNext()
            {
                if(_end!=_data.Count)
                {
                    throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
                }
                // Pre-increment moves to the next slot. It returns false once the index reaches
                // the captured end, and repeated calls keep returning false.
                return (++_index<_end);
            }
            public void Reset()
            {
                // Re-captures the count, so an enumerator can restart after the list has changed.
                _end=_data.Count;
                _index=-1;
            }
        }
        /// <summary>
        /// Shares the wrapped list's Data. Reads go through base members against that shared state,
        /// and each overridden mutator throws BaseNotSupportedException. Non-virtual members still
        /// run: Remove reaches RemoveAt, which throws here, and Copy returns an ordinary writable
        /// list.
        /// </summary>
        private sealed class ReadOnlyTristrip2List:Tristrip2List
        {
            public ReadOnlyTristrip2List(Data data) : base(data)
            {
            }
            public override int Capacity
            {
                get
                {
                    return base.Capacity;
                }
                set
                {
                    throw new BaseNotSupportedException("Read-only collections cannot be modified.");
                }
            }
            public override bool IsFixedSize
            {
                get
                {
                    // Reports a fixed size because Add, Insert and the remove overrides all throw.
                    return true;
                }
            }
            public override bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            public override bool IsUnique
            {
                get
                {
                    return base.IsUnique;
                }
                set
                {
                    throw new BaseNotSupportedException("Read-only collections cannot be modified.");
                }
            }
            public override Tristrip2 this[int index]
            {
                get
                {
                    return base[index];
                }
                set
                {
                    throw new BaseNotSupportedException("Read-only collections cannot be modified.");
                }
            }
            public override int Add(Tristrip2 value)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void AddRange(Tristrip2List collection)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void AddRange(Tristrip2[] array)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void Clear()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override object Clone()
            {
                // base.Clone builds an ordinary list with its own array of the same references,
                // and its Data is then wrapped. The result is read-only and no longer follows
                // changes to the source.
                return (new ReadOnlyTristrip2List(((Tristrip2List)base.Clone())._data));
            }
            public override void Insert(int index,Tristrip2 value)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void RemoveAt(int index)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void RemoveRange(int index,int count)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void Reverse()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void Reverse(int index,int count)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void Sort()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void Sort(IComparer comparer)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void Sort(int index,int count,IComparer comparer)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
            public override void TrimToSize()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
        }
    }
}
