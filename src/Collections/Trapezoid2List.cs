/*
 * Keeps Trapezoid2 values in a growable array held by a private storage object and offers typed
 * and non-generic list operations over it, plus a summed Area. The storage holds the array, the
 * live count and a uniqueness flag. Each mutating method validates its arguments, optionally
 * checks uniqueness by identity through IndexOf, grows the array through EnsureCapacity, then
 * shifts or copies elements and adjusts Count. Enumerators and read-only wrappers hold the same
 * storage object rather than a copy, so they see later changes made through the owning list. The
 * read-only wrapper inherits all reads and overrides every public mutator to throw.
 */
using Cad.JalneRel.Geo2D;
using Cad.CyUtil;
using NineRays.Obfuscator;
using System;
using System.Collections;

namespace Cad.JalneRel.Collections
{
    [Serializable]
    [NotObfuscate]
    public class Trapezoid2List : ITrapezoid2List, ITrapezoid2Collection, IList, ICollection, IEnumerable, ICloneable
    {
        /// <summary>
        /// Shared state for this list; a wrapper made by ReadOnly holds this same instance, so both
        /// views agree on items, Count and IsUnique.
        /// </summary>
        [NotObfuscate]
        private readonly ListStorage _data;

        /// <summary>
        /// Wraps an existing storage without copying it; the read-only subclass is the only caller,
        /// and that is how the wrapper tracks the source list's changes.
        /// </summary>
        private Trapezoid2List(ListStorage data)
        {
            this._data = data;
        }

        /// <summary>
        /// Starts with 16 slots, the same figure as ListStorage.DefaultCapacity, so the first 16
        /// adds need no reallocation.
        /// </summary>
        public Trapezoid2List()
        {
            this._data = new ListStorage();
            this._data.Items = new Trapezoid2[16];
        }

        /// <summary>
        /// A capacity of 0 gives an empty array; the first Add then goes through EnsureCapacity,
        /// which jumps to 16 rather than doubling zero.
        /// </summary>
        public Trapezoid2List(int capacity)
        {
            if (capacity < 0)
            {
                throw new BaseArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
            }
            this._data = new ListStorage();
            this._data.Items = new Trapezoid2[capacity];
        }

        /// <summary>
        /// Sizes the array to exactly the source's Count and copies the element references; the new
        /// storage starts with IsUnique false, so no uniqueness check runs and the source's flag is
        /// not carried over.
        /// </summary>
        public Trapezoid2List(Trapezoid2List collection)
        {
            if (collection == null)
            {
                throw new BaseArgumentNullException("collection");
            }
            this._data = new ListStorage();
            this._data.Items = new Trapezoid2[collection.Count];
            this.AddItems(collection._data.Items, collection.Count);
        }

        /// <summary>
        /// The elements are copied into a new buffer of the argument's length, so later writes to
        /// the argument array do not reach the list.
        /// </summary>
        public Trapezoid2List(Trapezoid2[] array)
        {
            if (array == null)
            {
                throw new BaseArgumentNullException("array");
            }
            this._data = new ListStorage();
            this._data.Items = new Trapezoid2[array.Length];
            this.AddItems(array, array.Length);
        }

        /// <summary>
        /// Length of the backing array, which is at least Count; setting it reallocates and copies
        /// the first Count items. Setting 0 on an empty list still yields 16 slots, because
        /// SetCapacity treats zero as the default size.
        /// </summary>
        public virtual int Capacity
        {
            get
            {
                return this._data.Items.Length;
            }
            set
            {
                if (value < this._data.Count)
                {
                    throw new BaseArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
                }
                this._data.SetCapacity(value);
            }
        }

        public int Count
        {
            get
            {
                return this._data.Count;
            }
        }

        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Turning the flag on first scans the existing items and throws if any item occurs twice,
        /// leaving the flag off; turning it off never throws. Uniqueness means identity, as IndexOf
        /// defines it.
        /// </summary>
        public virtual bool IsUnique
        {
            get
            {
                return this._data.IsUnique;
            }
            set
            {
                if (value == this._data.IsUnique)
                {
                    return;
                }
                if (value)
                {
                    this.CheckAllUnique();
                }
                this._data.IsUnique = value;
            }
        }

        public virtual Trapezoid2 this[int index]
        {
            get
            {
                if (index < 0)
                {
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                }
                if (index >= this._data.Count)
                {
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
                }
                return this._data.Items[index];
            }
            set
            {
                if (index < 0)
                {
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                }
                if (index >= this._data.Count)
                {
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
                }
                // The target index is excluded from the duplicate check, so storing the same
                // instance back into its own slot is allowed, while the same instance already held
                // in another slot throws.
                if (this._data.IsUnique)
                {
                    this.CheckUnique(value, index);
                }
                this._data.Items[index] = value;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (Trapezoid2)value;
            }
        }

        /// <summary>
        /// Returns the shared storage, so a lock taken through a read-only wrapper and one taken
        /// through its source list are the same lock.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return this._data;
            }
        }

        /// <summary>
        /// Sums each element's Area through the enumerator; an empty list gives 0.0.
        /// </summary>
        public double Area
        {
            get
            {
                double area = 0.0;
                foreach (Trapezoid2 trapezoid2 in this)
                    area += trapezoid2.Area;
                return area;
            }
        }

        /// <summary>
        /// The uniqueness check runs before any growth, so a rejected value leaves capacity and
        /// Count untouched.
        /// </summary>
        public virtual int Add(Trapezoid2 value)
        {
            if (this._data.IsUnique)
            {
                this.CheckUnique(value);
            }
            int count = this._data.Count;
            if (count == this._data.Items.Length)
            {
                this._data.EnsureCapacity(count + 1);
            }
            this._data.Items[count] = value;
            // Postfix increment returns the old Count, which is the slot just filled; with 3 items
            // the value lands in slot 3, 3 is returned and Count becomes 4.
            return this._data.Count++;
        }

        /// <summary>
        /// The explicit IList members cast their object argument to Trapezoid2, so a value of
        /// another type fails with an invalid cast before any list logic runs.
        /// </summary>
        int IList.Add(object value)
        {
            return this.Add((Trapezoid2)value);
        }

        /// <summary>
        /// Passing this list to itself copies its current contents once, because the source array
        /// reference and count are read before AddItems can replace the backing array.
        /// </summary>
        public virtual void AddRange(Trapezoid2List collection)
        {
            if (collection == null)
            {
                throw new BaseArgumentNullException("collection");
            }
            this.AddItems(collection._data.Items, collection.Count);
        }

        public virtual void AddRange(Trapezoid2[] array)
        {
            if (array == null)
            {
                throw new BaseArgumentNullException("array");
            }
            this.AddItems(array, array.Length);
        }

        /// <summary>
        /// Searches only the live range from 0 to Count, not the spare slots; that range must
        /// already be sorted under the same comparer, and a miss returns the bitwise complement of
        /// the insertion point, as Array.BinarySearch does.
        /// </summary>
        public int BinarySearch(Trapezoid2 value, IComparer comparer)
        {
            return Array.BinarySearch(this._data.Items, 0, this._data.Count, value, comparer);
        }

        /// <summary>
        /// Range check example: with Count 10, index 8 and count 3 give 11 &gt; 10 and throw, while
        /// index 8 and count 2 search slots 8 and 9.
        /// </summary>
        public int BinarySearch(int index, int count, Trapezoid2 value, IComparer comparer)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }
            if (index + count > this._data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            return Array.BinarySearch(this._data.Items, index, count, value, comparer);
        }

        /// <summary>
        /// Only the live slots are cleared and the array keeps its length; clearing drops the
        /// references to the removed items.
        /// </summary>
        public virtual void Clear()
        {
            if (this._data.Count == 0)
            {
                return;
            }
            Array.Clear(this._data.Items, 0, this._data.Count);
            this._data.Count = 0;
        }

        /// <summary>
        /// Shallow copy: the new list holds the same Trapezoid2 instances, keeps IsUnique, and has
        /// a backing array exactly Count long.
        /// </summary>
        public virtual object Clone()
        {
            Trapezoid2List trapezoid2List = new Trapezoid2List(this._data.Count);
            Array.Copy(this._data.Items, 0, trapezoid2List._data.Items, 0, this._data.Count);
            trapezoid2List._data.Count = this._data.Count;
            trapezoid2List._data.IsUnique = this._data.IsUnique;
            return trapezoid2List;
        }

        public bool Contains(Trapezoid2 value)
        {
            return this.IndexOf(value) >= 0;
        }

        bool IList.Contains(object value)
        {
            return this.Contains((Trapezoid2)value);
        }

        /// <summary>
        /// Deep copy: each non-null item is replaced by its own Clone and null slots stay null.
        /// Unlike Clone, the result starts with IsUnique false.
        /// </summary>
        public Trapezoid2List Copy()
        {
            int count = this._data.Count;
            Trapezoid2List trapezoid2List = new Trapezoid2List(count);
            Trapezoid2[] items1 = this._data.Items;
            Trapezoid2[] items2 = trapezoid2List._data.Items;
            for (int index = 0; index < count; ++index)
            {
                if (items1[index] != null)
                {
                    items2[index] = (Trapezoid2)items1[index].Clone();
                }
            }
            trapezoid2List._data.Count = count;
            return trapezoid2List;
        }

        public void CopyTo(Trapezoid2[] array)
        {
            ((ICollection)this).CopyTo(array, 0);
        }

        public void CopyTo(Trapezoid2[] array, int arrayIndex)
        {
            ((ICollection)this).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Validation runs before any copy, so a target that is too small throws without receiving
        /// partial data.
        /// </summary>
        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            this._data.CheckTargetArray(array, arrayIndex);
            Array.Copy(this._data.Items, 0, array, arrayIndex, this._data.Count);
        }

        /// <summary>
        /// The enumerator records Count now; any later Add, Insert or removal through a view of the
        /// same storage makes its next MoveNext throw.
        /// </summary>
        public ITrapezoid2Enumerator GetEnumerator()
        {
            return (ITrapezoid2Enumerator)new ListEnumerator(this._data);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)this.GetEnumerator();
        }

        /// <summary>
        /// Returns the first matching position only. Matching uses object casts, so an equal but
        /// separate instance is not found and any equality operator on Trapezoid2 is bypassed; null
        /// gets its own scan so null slots can be located.
        /// </summary>
        public int IndexOf(Trapezoid2 value)
        {
            int count = this._data.Count;
            Trapezoid2[] items = this._data.Items;
            if (value == null)
            {
                for (int index = 0; index < count; ++index)
                {
                    if (items[index] == null)
                    {
                        return index;
                    }
                }
                return -1;
            }
            for (int index = 0; index < count; ++index)
            {
                if ((object)value == (object)items[index])
                {
                    return index;
                }
            }
            return -1;
        }

        int IList.IndexOf(object value)
        {
            return this.IndexOf((Trapezoid2)value);
        }

        /// <summary>
        /// An index equal to Count appends. Example: with Count 3 and index 1, items 1 and 2 move
        /// to slots 2 and 3, then the value goes into slot 1.
        /// </summary>
        public virtual void Insert(int index, Trapezoid2 value)
        {
            int count = this._data.Count;
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (index > count)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
            if (this._data.IsUnique)
                this.CheckUnique(value);
            if (count == this._data.Items.Length)
                this._data.EnsureCapacity(count + 1);
            if (index < count)
                Array.Copy(this._data.Items, index, this._data.Items, index + 1, count - index);
            this._data.Items[index] = value;
            ++this._data.Count;
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, (Trapezoid2)value);
        }

        /// <summary>
        /// The wrapper shares storage with collection rather than copying it, so items added later
        /// through collection appear through the wrapper; only the wrapper's own mutators are
        /// blocked.
        /// </summary>
        public static Trapezoid2List ReadOnly(Trapezoid2List collection)
        {
            if (collection == null)
            {
                throw new BaseArgumentNullException("collection");
            }
            return (Trapezoid2List)new ReadOnlyTrapezoid2List(collection._data);
        }

        /// <summary>
        /// Removes only the first identical occurrence; a value that is not present is ignored
        /// without error.
        /// </summary>
        public void Remove(Trapezoid2 value)
        {
            int index = this.IndexOf(value);
            if (index >= 0)
            {
                this.RemoveAt(index);
            }
        }

        void IList.Remove(object value)
        {
            this.Remove((Trapezoid2)value);
        }

        public virtual void RemoveAt(int index)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (index >= this._data.Count)
            {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
            }
            // Count is decremented first so that it becomes the index of the last live slot.
            // Example: Count 5, index 1: Count becomes 4, items 2 to 4 move to 1 to 3, and slot 4
            // is nulled so the array drops that reference.
            int count = --this._data.Count;
            Trapezoid2[] items = this._data.Items;
            if (index < count)
            {
                Array.Copy(items, index + 1, items, index, count - index);
            }
            items[count] = (Trapezoid2)null;
        }

        public virtual void RemoveRange(int index, int count)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }
            if (index + count > this._data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            // A zero count is accepted even at index equal to Count and changes nothing.
            if (count == 0)
            {
                return;
            }
            // Example: Count 10, index 2, count 3: Count becomes 7, the five items from slot 5
            // move to slot 2, and slots 7 to 9 are cleared.
            this._data.Count -= count;
            if (index < this._data.Count)
            {
                Array.Copy(this._data.Items, index + count, this._data.Items, index, this._data.Count - index);
            }
            Array.Clear(this._data.Items, this._data.Count, count);
        }

        public virtual void Reverse()
        {
            if (this._data.Count <= 1)
            {
                return;
            }
            Array.Reverse(this._data.Items, 0, this._data.Count);
        }

        public virtual void Reverse(int index, int count)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }
            if (index + count > this._data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            if (count <= 1 || this._data.Count <= 1)
            {
                return;
            }
            Array.Reverse(this._data.Items, index, count);
        }

        /// <summary>
        /// Uses the default comparer for Trapezoid2 over the live range only, so the spare slots
        /// take no part.
        /// </summary>
        public virtual void Sort()
        {
            if (this._data.Count <= 1)
            {
                return;
            }
            Array.Sort<Trapezoid2>(this._data.Items, 0, this._data.Count);
        }

        public virtual void Sort(IComparer comparer)
        {
            if (this._data.Count <= 1)
            {
                return;
            }
            Array.Sort(this._data.Items, 0, this._data.Count, comparer);
        }

        public virtual void Sort(int index, int count, IComparer comparer)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }
            if (index + count > this._data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            if (count <= 1 || this._data.Count <= 1)
            {
                return;
            }
            Array.Sort(this._data.Items, index, count, comparer);
        }

        /// <summary>
        /// The result is exactly Count long, unlike the backing array, which may have spare slots.
        /// </summary>
        public Trapezoid2[] ToArray()
        {
            Trapezoid2[] trapezoid2Array = new Trapezoid2[this._data.Count];
            Array.Copy(this._data.Items, trapezoid2Array, this._data.Count);
            return trapezoid2Array;
        }

        /// <summary>
        /// On an empty list this yields a 16-slot array, since SetCapacity maps 0 to the default
        /// size.
        /// </summary>
        public virtual void TrimToSize()
        {
            this._data.SetCapacity(this._data.Count);
        }

        /// <summary>
        /// Shared by the copying constructors and both AddRange overloads; reads only the first
        /// count entries of array.
        /// </summary>
        private void AddItems(Trapezoid2[] array, int count)
        {
            if (count == 0)
            {
                return;
            }
            // Checks each of the first count items against the current contents and against the
            // incoming items before it.
            if (this._data.IsUnique)
            {
                for (int i = 0; i < count; i++)
                {
                    this.CheckUnique(array[i]);
                    for (int j = 0; j < i; j++)
                    {
                        if ((object)array[i] == (object)array[j])
                        {
                            throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
                        }
                    }
                }
            }
            // All uniqueness checks finish before growth or copying, so a duplicate anywhere in
            // the batch leaves the list unchanged. Growth example: Count 4, length 4, adding 10
            // asks for 14; doubling gives 8, which is too small, so the array becomes 14 long.
            if (this._data.Count + count > this._data.Items.Length)
            {
                this._data.EnsureCapacity(this._data.Count + count);
            }
            Array.Copy(array, 0, this._data.Items, this._data.Count, count);
            this._data.Count += count;
        }

        /// <summary>
        /// Walks from the end; IndexOf returns the first occurrence, so a result below the current
        /// index means an earlier copy exists. Slot 0 needs no check because nothing precedes it.
        /// The cost grows with the square of Count.
        /// </summary>
        private void CheckAllUnique()
        {
            Trapezoid2[] items = this._data.Items;
            for (int index = this._data.Count - 1; index > 0; --index)
            {
                if (this.IndexOf(items[index]) < index)
                {
                    throw new InvalidOperationException("Collection cannot contain duplicate elements.");
                }
            }
        }

        /// <summary>
        /// Used before a new element enters the list, so any existing occurrence counts as a
        /// duplicate.
        /// </summary>
        private void CheckUnique(Trapezoid2 value)
        {
            if (this.IndexOf(value) >= 0)
            {
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
            }
        }

        /// <summary>
        /// Used when replacing the element at index, where finding the value at that same index is
        /// not a duplicate.
        /// </summary>
        private void CheckUnique(Trapezoid2 value, int index)
        {
            int num = this.IndexOf(value);
            if (num >= 0 && num != index)
            {
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
            }
        }

        /// <summary>
        /// Items may be longer than Count; only the first Count slots are live, and Clear, RemoveAt
        /// and RemoveRange null the slots they vacate.
        /// </summary>
        [Serializable]
        private sealed class ListStorage
        {
            [NotObfuscate]
            public const int DefaultCapacity = 16;
            [NotObfuscate]
            public Trapezoid2[] Items;
            [NotObfuscate]
            public int Count;
            [NotObfuscate]
            public bool IsUnique;

            /// <summary>
            /// An empty collection copied at index 0 passes even into an empty array, which the
            /// later arrayIndex &gt;= Length check would otherwise reject. Example: array length 5,
            /// arrayIndex 3, Count 3 needs 3 slots but only 2 remain, so it throws.
            /// </summary>
            public void CheckTargetArray(Array array, int arrayIndex)
            {
                if (array == null)
                {
                    throw new BaseArgumentNullException("array");
                }
                if (array.Rank > 1)
                {
                    throw new BaseArgumentException("Argument cannot be multidimensional.", "array");
                }
                if (arrayIndex == 0 && this.Count == 0)
                {
                    return;
                }
                if (arrayIndex < 0)
                {
                    throw new BaseArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
                }
                if (arrayIndex >= array.Length)
                {
                    throw new BaseArgumentException("Argument must be less than array length.", "arrayIndex");
                }
                if (this.Count > array.Length - arrayIndex)
                {
                    throw new BaseArgumentException("Argument section must be large enough for collection.", "array");
                }
            }

            /// <summary>
            /// Grows geometrically: a zero-length array becomes 16, otherwise the length doubles,
            /// and if that is still below minimum the minimum is used. Example: length 16 with
            /// minimum 17 gives 32.
            /// </summary>
            public void EnsureCapacity(int minimum)
            {
                int num = this.Items.Length == 0 ? DefaultCapacity : this.Items.Length * 2;
                if (num < minimum)
                {
                    num = minimum;
                }
                this.SetCapacity(num);
            }

            /// <summary>
            /// Copies only the first Count items into the new array. Zero is treated as a request
            /// for the default 16 slots, so this method does not leave a list with an empty array.
            /// </summary>
            public void SetCapacity(int capacity)
            {
                if (capacity == this.Items.Length)
                {
                    return;
                }
                if (capacity == 0)
                {
                    this.Items = new Trapezoid2[ListStorage.DefaultCapacity];
                }
                else
                {
                    Trapezoid2[] trapezoid2Array = new Trapezoid2[capacity];
                    Array.Copy(this.Items, trapezoid2Array, this.Count);
                    this.Items = trapezoid2Array;
                }
            }
        }

        /// <summary>
        /// Walks the shared storage directly instead of a copy; validity rests on Count alone, so
        /// replacing an element through the indexer does not invalidate it.
        /// </summary>
        [Serializable]
        private sealed class ListEnumerator : ITrapezoid2Enumerator, IEnumerator
        {
            private readonly ListStorage _storage;
            private int _count;
            private int _index;

            internal ListEnumerator(ListStorage storage)
            {
                this._storage = storage;
                this._count = storage.Count;
                this._index = -1;
            }

            /// <summary>
            /// Reading Current throws before the first MoveNext, after the last element, or once
            /// removals have shrunk Count to or below the current position.
            /// </summary>
            public Trapezoid2 Current
            {
                get
                {
                    if (this._index < 0 || this._index >= this._storage.Count)
                    {
                        throw new InvalidOperationException("Enumerator is not on a collection element.");
                    }
                    return this._storage.Items[this._index];
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            public bool MoveNext()
            {
                if (this._count != this._storage.Count)
                {
                    throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
                }
                // Pre-increment moves to the next slot; once past the recorded count, further
                // calls keep returning false.
                return ++this._index < this._count;
            }

            /// <summary>
            /// Takes a fresh Count, so an enumerator invalidated by a modification works again
            /// after Reset.
            /// </summary>
            public void Reset()
            {
                this._count = this._storage.Count;
                this._index = -1;
            }
        }

        /// <summary>
        /// Every mutator, including the Capacity, IsUnique and indexer setters, throws; the base
        /// class's explicit IList members route through these virtual overrides, so they are
        /// blocked as well.
        /// </summary>
        private sealed class ReadOnlyTrapezoid2List : Trapezoid2List
        {
            public ReadOnlyTrapezoid2List(Trapezoid2List.ListStorage data)
              : base(data)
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

            public override Trapezoid2 this[int index]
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

            public override int Add(Trapezoid2 value)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(Trapezoid2List collection)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(Trapezoid2[] array)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Clear()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            /// <summary>
            /// Copies the items into fresh storage through the base Clone and wraps that, so the
            /// clone is read-only but no longer follows the source list.
            /// </summary>
            public override object Clone()
            {
                return new ReadOnlyTrapezoid2List(((Trapezoid2List)base.Clone())._data);
            }

            public override void Insert(int index, Trapezoid2 value)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void RemoveAt(int index)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void RemoveRange(int index, int count)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Reverse()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Reverse(int index, int count)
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

            public override void Sort(int index, int count, IComparer comparer)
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
