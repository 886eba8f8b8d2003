using System;
using System.Collections;
using Cad.CyUtil;
using NineRays.Obfuscator;
namespace Cad.JalneRel.Collections
{
    /// <summary>
    /// Growable list of Triangle2 references backed by an array that can be larger than Count; all
    /// state lives in one Data object, so a read-only wrapper built from it shows every later
    /// change made through this list.
    /// </summary>
    [Serializable]
    public class Triangle2List : ITriangle2List, IList, ICollection, IEnumerable
    {
        /// <summary>
        /// Holds the items, the count and the uniqueness flag; SyncRoot returns this object and the
        /// read-only wrapper and enumerators share it instead of copying it.
        /// </summary>
        [NotObfuscate]
        private readonly Data _data;
        /// <summary>
        /// Wraps an existing Data without copying it; only ReadOnlyTriangle2List calls this, which
        /// is how the wrapper stays in step with its source.
        /// </summary>
        private Triangle2List(Data data)
        {
            _data = data;
        }

        public Triangle2List()
        {
            _data = new Data();
            // The list starts with 16 empty slots and Count 0.
            _data.Items = new Geo2D.Triangle2[Data.DefaultCapacity];
        }

        public Triangle2List(int capacity)
        {
            if (capacity < 0)
                throw new BaseArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
            _data = new Data();
            // A capacity of 0 is allowed; the first Add then grows the array to DefaultCapacity
            // through EnsureCapacity.
            _data.Items = new Geo2D.Triangle2[capacity];
        }

        public Triangle2List(Triangle2List collection)
        {
            if (collection == null)
                throw new BaseArgumentNullException("collection");
            _data = new Data();
            // The array is sized to the source's Count, not its capacity, so the private AddRange
            // never needs to grow it; the new list keeps IsUnique false.
            _data.Items = new Geo2D.Triangle2[collection.Count];
            AddRange(collection._data.Items, collection.Count);
        }

        public Triangle2List(Geo2D.Triangle2[] array)
        {
            if (array == null)
                throw new BaseArgumentNullException("array");
            _data = new Data();
            _data.Items = new Geo2D.Triangle2[array.Length];
            // Copies references only; the triangles are shared with the source array.
            AddRange(array, array.Length);
        }

        public virtual int Capacity
        {
            get { return _data.Items.Length; }
            set
            {
                // Shrinking below Count would drop live items, so it is rejected; SetCapacity
                // copies the first Count items into the new array.
                if (value < _data.Count)
                    throw new BaseArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
                _data.SetCapacity(value);
            }
        }

        public int Count
        {
            get { return _data.Count; }
        }
        
        public virtual bool IsFixedSize
        {
            get { return false; }
        }
        
        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public virtual bool IsUnique
        {
            get { return _data.IsUnique; }
            set
            {
                // Setting the same value again skips the full duplicate scan.
                if (value == _data.IsUnique)
                    return;
                // Turning uniqueness on checks every item already present; if a duplicate is found
                // the exception leaves IsUnique false.
                if (value)
                    CheckAddUnique();
                _data.IsUnique = value;
            }
        }

        public virtual Geo2D.Triangle2 this[int index]
        {
            get
            {
                if (index < 0)
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                if (index >= _data.Count)
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
                return _data.Items[index];
            }
            set
            {
                if (index < 0)
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                if (index >= _data.Count)
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
                // Passing the index lets the slot be set to the reference it already holds without
                // counting as a duplicate.
                if (_data.IsUnique)
                    CheckAddUnique(value, index);
                _data.Items[index] = value;
            }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            // A value that is not a Triangle2 makes the cast throw InvalidCastException before any
            // check runs.
            set { this[index] = (Geo2D.Triangle2)value; }
        }
        
        public object SyncRoot
        {
            get { return _data; }
        }
    






        public double Area
        {
            get 
            {
                // Sums each triangle's own Area through the enumerator; an empty list gives 0.
                double area=0;
                foreach(Geo2D.Triangle2 t in this)
                    area+=t.Area;
                return area;
            }
        }

        /// <summary>
        /// Pairs triangles into rectangles and removes each paired triangle from this list;
        /// unpaired triangles stay, and the rectangles are returned.
        /// </summary>
        public Rect2List ExtractRectangles()
        {
            Rect2List asRect = new Rect2List();
            // Paired triangles are collected here and removed only after the scan, so indexes and
            // iCount stay valid while the loops run.
            Triangle2List asUsed = new Triangle2List();
            int iIndex, iIndex2;
            bool bFlag;
            int iCount = Count;
            for (iIndex = 0; iIndex < iCount; iIndex++)
            {
                // Invalid triangles are never paired, but a valid one can still be paired with an
                // invalid partner found by the inner loop.
                if (this[iIndex].IsValid)
                {
                    bFlag=false;
                    // A triangle already taken as a partner is skipped as a first member; the
                    // match is by reference, not by equal vertices.
                    foreach (Geo2D.Triangle2 t in asUsed)
                        if ((object)t == (object)this[iIndex])
                        {
                            bFlag = true;
                            break;
                        }
                    if (bFlag)
                        continue;
                    // The inner loop goes on after a match, so one triangle may pair with several
                    // others and give several rectangles.
                    for (iIndex2 = 0; iIndex2 < iCount; iIndex2++)
                    {
                        if (iIndex2 != iIndex)
                        {
                            // Only triangles sharing exactly two vertices can meet along a common
                            // edge; GetSharedRightAngleRect then decides whether the pair forms a
                            // rectangle and returns null when it does not.
                            if (this[iIndex].CountSharedVertices(this[iIndex2]) == 2)
                            {
                                Geo2D.Rect2 rect = this[iIndex].GetSharedRightAngleRect(this[iIndex2]);
                                if (rect!=null)
                                {
                                    asRect.Add(rect);
                                    asUsed.Add(this[iIndex]);
                                    asUsed.Add(this[iIndex2]);
                                }
                            }
                        }
                    }
                }
            }
            // Example: for A, B, C where A and B form a rectangle, i=0 records A and B, i=1 skips
            // B, i=2 finds nothing for C; A and B are removed, C stays, and one rectangle is
            // returned. A triangle recorded twice is removed once and the second Remove finds
            // nothing.
            foreach (Geo2D.Triangle2 t in asUsed)
                Remove(t);
            return asRect;
        }












        /// <summary>
        /// The returned index is the position of the new item, which is Count before the increment.
        /// </summary>
        public virtual int Add(Geo2D.Triangle2 value)
        {
            if (_data.IsUnique)
                CheckAddUnique(value);
            int count = _data.Count;
            // Growth happens only when the array is full; example: Count 16 with 16 slots calls
            // EnsureCapacity(17), which doubles to 32.
            if (count == _data.Items.Length)
                _data.EnsureCapacity(count + 1);
            _data.Items[count] = value;
            return _data.Count++;
        }

        int IList.Add(object value)
        {
            return Add((Geo2D.Triangle2)value);
        }

        public virtual void AddRange(Triangle2List collection)
        {
            if (collection == null)
                throw new BaseArgumentNullException("collection");
            // Passes the source's Count so its unused trailing slots are not copied.
            AddRange(collection._data.Items, collection.Count);
        }

        public virtual void AddRange(Geo2D.Triangle2[] array)
        {
            if (array == null)
                throw new BaseArgumentNullException("array");
            AddRange(array, array.Length);
        }

        /// <summary>
        /// Searches only the first Count slots; the list must already be sorted by the same
        /// comparer, and a negative result is the bitwise complement of the insertion point.
        /// </summary>
        public int BinarySearch(Geo2D.Triangle2 value, IComparer comparer)
        {
            return Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);
        }

        public int BinarySearch(int index, int count, Geo2D.Triangle2 value, IComparer comparer)
        {
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            if (count < 0)
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            // Example: Count 5 accepts index 2, count 3, since 2+3=5, but rejects index 3, count
            // 3.
            if (index + count > _data.Count)
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            return Array.BinarySearch(_data.Items, index, count, value, comparer);
        }

        public virtual void Clear()
        {
            if (_data.Count == 0)
                return;
            // Nulls the used slots so the list no longer holds the triangles; the array keeps its
            // length.
            Array.Clear(_data.Items, 0, _data.Count);
            _data.Count = 0;
        }

        /// <summary>
        /// Shallow copy: the new list holds the same triangle references and keeps the IsUnique
        /// setting.
        /// </summary>
        public virtual object Clone()
        {

            // With Count 0 the new array has length 0; a later Add grows it to DefaultCapacity.
            Triangle2List collection = new Triangle2List(_data.Count);
            Array.Copy(_data.Items, 0, collection._data.Items, 0, _data.Count);
            collection._data.Count = _data.Count;
            collection._data.IsUnique = _data.IsUnique;
            return collection;
        }

        /// <summary>
        /// Uses IndexOf, so it is true only for the same reference, not for an equal triangle.
        /// </summary>
        public bool Contains(Geo2D.Triangle2 value)
        {
            return IndexOf(value) >= 0;
        }

        bool IList.Contains(object value)
        {
            return Contains((Geo2D.Triangle2)value);
        }

        /// <summary>
        /// Deep copy: each non-null triangle is cloned, null slots stay null, and the result leaves
        /// IsUnique false.
        /// </summary>
        public Triangle2List Copy()
        {
            int count = _data.Count;
            Triangle2List collection = new Triangle2List(count);
            Geo2D.Triangle2[] s = _data.Items;
            Geo2D.Triangle2[] d = collection._data.Items;
            for (int i = 0; i < count; i++)
            {
                if (s[i] != null)
                    d[i] = (Geo2D.Triangle2)s[i].Clone();
            }
            collection._data.Count = count;
            return collection;
        }

        public void CopyTo(Geo2D.Triangle2[] array)
        {
            ((ICollection)this).CopyTo(array, 0);
        }

        public void CopyTo(Geo2D.Triangle2[] array, int arrayIndex)
        {
            ((ICollection)this).CopyTo(array, arrayIndex);
        }

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            // Validation runs first, so nothing is written when the target is too small.
            _data.CheckTargetArray(array, arrayIndex);
            Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
        }

        /// <summary>
        /// The enumerator reads the shared Data directly, so it sees the live items rather than a
        /// snapshot.
        /// </summary>
        public ITriangle2Enumerator GetEnumerator()
        {
            return new Triangle2ListEnumerator(_data);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
 	        return (IEnumerator)GetEnumerator();
        }

        /// <summary>
        /// Matching is by reference; the casts to object bypass any equality operator defined on
        /// Triangle2. A null value finds the first null slot.
        /// </summary>
        public int IndexOf(Geo2D.Triangle2 value)
        {
            int count = _data.Count;
            Geo2D.Triangle2[] items = _data.Items;
            if (value == null)
            {
                for (int i = 0; i < count; i++)
                {
                    if (items[i] == null)
                        return i;
                }
                return -1;
            }
            for (int i = 0; i < count; i++)
            {
                if ((object)value == (object)items[i])
                    return i;
            }
            return -1;
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((Geo2D.Triangle2)value);
        }

        public virtual void Insert(int index, Geo2D.Triangle2 value)
        {
            int count = _data.Count;
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            if (index > count)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
            // The duplicate check runs before any shifting, so a rejected insert leaves the list
            // unchanged.
            if (_data.IsUnique)
                CheckAddUnique(value);
            if (count == _data.Items.Length)
                _data.EnsureCapacity(count + 1);
            // Example: Count 4, Insert at 1 moves items 1..3 to slots 2..4; inserting at index
            // Count appends with no shift.
            if (index < count)
                Array.Copy(_data.Items, index, _data.Items, index + 1, count - index);
            _data.Items[index] = value;
            _data.Count++;
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (Geo2D.Triangle2)value);
        }

        /// <summary>
        /// The wrapper shares the source's Data, so later changes made through the source show
        /// through it while its own mutators throw.
        /// </summary>
        public static Triangle2List ReadOnly(Triangle2List collection)
        {
            if (collection == null)
                throw new BaseArgumentNullException("collection");
            return new ReadOnlyTriangle2List(collection._data);
        }

        /// <summary>
        /// Removes only the first occurrence; a value that is not present does nothing. Because
        /// RemoveAt is virtual, calling this on a read-only wrapper throws once a match is found.
        /// </summary>
        public void Remove(Geo2D.Triangle2 value)
        {
            int index = IndexOf(value);
            if (index >= 0)
                RemoveAt(index);
        }

        void IList.Remove(object value)
        {
            Remove((Geo2D.Triangle2)value);
        }

        public virtual void RemoveAt(int index)
        {
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            if (index >= _data.Count)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
            int size, index2;
            Geo2D.Triangle2[] items;
            Data data = _data;
            // Count is decremented first so size is the index of the last used slot after the
            // removal.
            size = --data.Count;
            index2 = size;
            items = _data.Items;
            // Example: Count 5, RemoveAt(1) leaves Count 4, copies items 2..4 into slots 1..3,
            // then nulls slot 4.
            if (index < index2)
                Array.Copy(items, index + 1, items, index, index2 - index);
            // Clearing the vacated slot stops the array from holding a reference beyond Count.
            items[index2] = null;
        }

        public virtual void RemoveRange(int index, int count)
        {
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            if (count < 0)
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            if (index + count > _data.Count)
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            // Zero-length ranges return early, after the range has been validated.
            if (count == 0)
                return;
            _data.Count -= count;
            // Example: Count 10, RemoveRange(2, 3) gives Count 7, copies items 5..9 into slots
            // 2..6, then clears slots 7..9.
            if (index < _data.Count)
                Array.Copy(_data.Items, index + count, _data.Items, index, _data.Count - index);
            Array.Clear(_data.Items, _data.Count, count);
        }

        public virtual void Reverse()
        {
            if (_data.Count > 1)
                Array.Reverse(_data.Items, 0, _data.Count);
        }

        public virtual void Reverse(int index, int count)
        {
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            if (count < 0)
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            if (index + count > _data.Count)
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            // Ranges of 0 or 1 items are left as they are, because reversing them changes nothing.
            if (count > 1)
            {
                if (_data.Count > 1)
                    Array.Reverse(_data.Items, index, count);
            }
        }

        public virtual void Sort()
        {
            // Without a comparer, Array.Sort compares the elements through their own IComparable
            // implementation.
            if (_data.Count > 1)
                Array.Sort(_data.Items, 0, _data.Count);
        }

        public virtual void Sort(IComparer comparer)
        {
            if (_data.Count > 1)
                Array.Sort(_data.Items, 0, _data.Count, comparer);
        }

        public virtual void Sort(int index, int count, IComparer comparer)
        {
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            if (count < 0)
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            if (index + count > _data.Count)
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            if (count > 1)
            {
                if (_data.Count > 1)
                    Array.Sort(_data.Items, index, count, comparer);
            }
        }

        /// <summary>
        /// Returns an array exactly Count long holding the same references.
        /// </summary>
        public Geo2D.Triangle2[] ToArray()
        {
            Geo2D.Triangle2[] array = new Geo2D.Triangle2[_data.Count];
            Array.Copy(_data.Items, array, _data.Count);
            return array;
        }

        public virtual void TrimToSize()
        {
            // On an empty list SetCapacity(0) allocates DefaultCapacity slots instead of an empty
            // array.
            _data.SetCapacity(_data.Count);
        }


        /// <summary>
        /// Shared by the constructors and the public AddRange overloads; count limits the copy so
        /// callers can pass a backing array that is larger than its content.
        /// </summary>
        private void AddRange(Geo2D.Triangle2[] array, int count)
        {
            if (count == 0)
                return;
            // Each of the first count elements is checked against the list and against the
            // elements before it in the source.
            if (_data.IsUnique)
            {
                // All checks finish before anything is copied, so a duplicate throws with the list
                // unchanged; the check inside the source uses == while the check against the list
                // goes through IndexOf.
                for (int i = 0; i < count; i++)
                {
                    CheckAddUnique(array[i]);
                    for (int j = 0; j < i; j++)
                    {
                        if (array[i] == array[j])
                            throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
                    }
                }
            }
            // Example: 16 slots, Count 10, adding 20 gives EnsureCapacity(30); doubling gives 32,
            // which is enough, so the array grows to 32.
            if (_data.Count + count > _data.Items.Length)
                _data.EnsureCapacity(_data.Count + count);
            Array.Copy(array, 0, _data.Items, _data.Count, count);
            _data.Count += count;
        }

        /// <summary>
        /// Walks from the last item down to index 1; because IndexOf returns the first match, a
        /// result below i means an earlier slot holds the same reference. Example: A, B, A throws
        /// at i=2, where IndexOf(A) is 0. Index 0 has nothing before it to check.
        /// </summary>
        private void CheckAddUnique()
        {
            Geo2D.Triangle2[] items = _data.Items;
            for (int i = _data.Count - 1; i > 0; i--)
            {
                if (IndexOf(items[i]) < i)
                    throw new InvalidOperationException("Collection cannot contain duplicate elements.");
            }
        }

        private void CheckAddUnique(Geo2D.Triangle2 value)
        {
            if (IndexOf(value) >= 0)
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
        }

        /// <summary>
        /// Rejects the value only when the same reference sits at a different index.
        /// </summary>
        private void CheckAddUnique(Geo2D.Triangle2 value, int index)
        {
            int possibleIndex = IndexOf(value);
            if (possibleIndex >= 0 && possibleIndex != index)
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
        }
        
        /// <summary>
        /// Shared state of a list, its read-only wrappers and its enumerators; slots from Count up
        /// to Items.Length are unused.
        /// </summary>
        [Serializable]
        [NotObfuscate]
        private sealed class Data
        {
            [NotObfuscate]
            public const int DefaultCapacity = 16;
            [NotObfuscate]
            public Geo2D.Triangle2[] Items;
            [NotObfuscate]
            public int Count;
            [NotObfuscate]
            public bool IsUnique;

            public void CheckTargetArray(Array array, int arrayIndex)
            {
                if (array == null)
                    throw new BaseArgumentNullException("array");
                if (array.Rank > 1)
                    throw new BaseArgumentException("Argument cannot be multidimensional.", "array");
                // An empty list with arrayIndex 0 is accepted even for a zero-length target, which
                // the arrayIndex >= array.Length check below would otherwise reject.
                if (arrayIndex == 0 && Count == 0)
                    return;
                if (arrayIndex < 0)
                    throw new BaseArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
                if (arrayIndex >= array.Length)
                    throw new BaseArgumentException("Argument must be less than array length.", "arrayIndex");
                // Example: Count 3 fits a 5-slot array at index 2, since 3 <= 5-2, but not at
                // index 3.
                if (Count > array.Length - arrayIndex)
                    throw new BaseArgumentException("Argument section must be large enough for collection.", "array");
            }

            public void EnsureCapacity(int minimum)
            {
                // An empty array grows to 16, otherwise the length doubles; the result is raised
                // to minimum when doubling is not enough.
                int capacity = Items.Length == 0 ? DefaultCapacity : Items.Length * 2;
                if (capacity < minimum)
                    capacity = minimum;
                SetCapacity(capacity);
            }

            public void SetCapacity(int capacity)
            {
                if (capacity == Items.Length)
                    return;
                // A capacity of 0 becomes a DefaultCapacity array instead of an empty one, so
                // Capacity can read 16 after being set to 0.
                if (capacity == 0)
                {
                    Items = new Geo2D.Triangle2[DefaultCapacity];
                    return;
                }
                Geo2D.Triangle2[] items = new Geo2D.Triangle2[capacity];
                // Only the first Count items are copied; the caller must ensure capacity is at
                // least Count, as the Capacity setter does.
                Array.Copy(Items, items, Count);
                Items = items;
            }
        }

        [Serializable]
        private sealed class Triangle2ListEnumerator : ITriangle2Enumerator, IEnumerator
        {
            private readonly Data _data;
            /// <summary>
            /// Holds the Count seen at creation or Reset, not a separate version number, so only a
            /// change in Count is detected; setting an element or sorting keeps Count and does not
            /// stop the enumeration.
            /// </summary>
            private int _version;
            private int _index = -1;
            internal Triangle2ListEnumerator(Data data)
            {
                _data = data;
                _version = data.Count;
            }

            public Geo2D.Triangle2 Current
            {
                get
                {
                    // Throws before the first MoveNext and after MoveNext has returned false.
                    if (_index < 0 || _index >= _data.Count)
                        throw new InvalidOperationException("Enumerator is not on a collection element.");
                    return _data.Items[_index];
                }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                if (_version != _data.Count)
                    throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
 	            // The bound is the Count saved in _version, which equals the live Count because
 	            // the check above passed.
 	            return ++_index < _version;
            }

            public void Reset()
            {
                // Reset takes a fresh Count, so an enumerator invalidated by an add or remove can
                // be used again.
                _version = _data.Count;
                _index = -1;
            }
        }

        /// <summary>
        /// Read-only view over another list's Data; each mutating virtual member throws, while
        /// reads and enumeration pass through to the shared items.
        /// </summary>
        private sealed class ReadOnlyTriangle2List : Triangle2List
        {
            public ReadOnlyTriangle2List(Data data)
                : base(data)
            {
            }

            public override int Capacity
            {
                get { return base.Capacity; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            public override bool IsFixedSize
            {
                get { return true; }
            }

            public override bool IsReadOnly
            {
                get { return true; }
            }

            public override bool IsUnique
            {
                get { return base.IsUnique; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            public override Geo2D.Triangle2 this[int index]
            {
                get { return base[index]; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            public override int Add(Geo2D.Triangle2 value)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(Triangle2List collection)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(Geo2D.Triangle2[] array)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Clear()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override object Clone()
            {
                // The base Clone copies the shared items into new Data, so the returned wrapper is
                // read-only but no longer follows the source list.
                return new ReadOnlyTriangle2List(((Triangle2List)base.Clone())._data);
            }

            public override void Insert(int index, Geo2D.Triangle2 value)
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
