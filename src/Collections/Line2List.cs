/*
 * Keeps Line2 values in a growable array and adds 2D geometry operations over them. The array sits
 * in one nested storage object that the list shares with its enumerators and with read-only
 * wrappers. Inserts, removals and reorders all go through that object. It doubles the array when
 * full and, when the unique flag is set, rejects items that compare equal to one already stored.
 * The read-only subclass reuses the same storage and overrides the virtual members that change it
 * so they throw, which means edits made through the source list show through the wrapper. The
 * geometry members walk the items with the list's own enumerator to build a bounding box, find the
 * nearest line, drop near-duplicates, move lines, chain lines into polygons, or filter lines by
 * direction.
 */
using System;
using Cad.CyUtil;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.Geo3D;
using NineRays.Obfuscator;


namespace Cad.JalneRel.Collections
{
	#region Class Line2List

	/// <summary>
	/// Represents a strongly typed list of Line2 that can be accessed by index.
	/// </summary>

	[Serializable]
    public class Line2List : ILine2List, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
    {
        #region Class Data

        /// <summary>
        /// Storage shared by a list, the enumerators it hands out and any read-only wrapper made
        /// from it. Items.Length is the capacity, and only the first Count slots hold list items.
        /// Because the object is shared, a change made through one holder is seen by every other
        /// holder.
        /// </summary>
        [Serializable, NotObfuscate] private sealed class Data
        {
            /// <summary>
            /// Used both when the array first grows from length zero and when SetCapacity is asked
            /// for zero.
            /// </summary>
            [NotObfuscate] public const int DefaultCapacity = 16;
            [NotObfuscate] public Line2[] Items;
            [NotObfuscate] public int Count;
            [NotObfuscate] public bool IsUnique;

            /// <summary>
            /// Checks run in this order: null target, multidimensional target, the empty case, then
            /// the range checks. Because the empty case comes early, an empty list with arrayIndex
            /// 0 is accepted even for a zero-length target, which would otherwise fail the
            /// arrayIndex &gt;= array.Length check.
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
                if (arrayIndex == 0 && Count == 0)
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
                // Example: with Count 5, target length 10 and arrayIndex 6, only 4 slots remain,
                // so this throws.
                if (Count > array.Length - arrayIndex)
                {
                    throw new BaseArgumentException("Argument section must be large enough for collection.", "array");
                }
            }

            /// <summary>
            /// Grows to double the current length, or to DefaultCapacity when the array is empty,
            /// and raises that to minimum if it is still too small. Example: length 16, minimum 40
            /// gives 32, which is then raised to 40. Length 0, minimum 1 gives 16.
            /// </summary>
            public void EnsureCapacity(int minimum)
            {
                int capacity = ((Items.Length == 0) ? DefaultCapacity : (Items.Length * 2));

                if (capacity < minimum)
                {
                    capacity = minimum;
                }
                SetCapacity(capacity);
            }

            /// <summary>
            /// Asking for zero never yields a zero-length array: it allocates DefaultCapacity
            /// slots. So trimming an empty list leaves 16 slots.
            /// </summary>
            public void SetCapacity(int capacity)
            {
                if (capacity == Items.Length)
                {
                    return;
                }
                if (capacity == 0)
                {
                    Items = new Line2[DefaultCapacity];
                    return;
                }

                Line2[] items = new Line2[capacity];

                // Only the first Count slots are copied, so callers must not pass a capacity below
                // Count. The Capacity setter checks this.
                Array.Copy(Items, items, Count);
                Items = items;
            }
        }

        #endregion
        #region Class LineEnumerator

        /// <summary>
        /// Enumerator that reads the shared storage live instead of taking a snapshot.
        /// </summary>
        [Serializable]
        private sealed class LineEnumerator : ILine2Enumerator, System.Collections.IEnumerator
        {
            private readonly Data _data;
            private int _count;
            private int _index;

            internal LineEnumerator(Data data)
            {
                _data = data;
                // The count seen at creation or Reset is what MoveNext compares against to notice
                // that items were added or removed.
                _count = data.Count;
                _index = -1;
            }

            public Line2 Current
            {
                get
                {
                    // Checked against the live Count, so Current throws both before the first
                    // MoveNext and after the last one.
                    if (this._index < 0 || this._index >= _data.Count)
                    {
                        throw new InvalidOperationException("Enumerator is not on a collection element.");
                    }
                    return _data.Items[_index];
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                // Any Add, Insert or Remove on the list after the enumerator was created changes
                // Count and makes this throw. This is why members that remove while looping
                // collect their targets first.
                if (_count != _data.Count)
                {
                    throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
                }
                return (++_index < _count);
            }

            public void Reset()
            {
                _count = _data.Count;
                _index = -1;
            }
        }

        #endregion
        #region Class ReadOnlyLine2List

        /// <summary>
        /// Read-only view over another list's storage, built by Line2List.ReadOnly. Every override
        /// below that would change the storage throws BaseNotSupportedException. Remove is not
        /// overridden, but it ends in RemoveAt, which throws.
        /// </summary>
        private sealed class ReadOnlyLine2List : Line2List
        {
            public ReadOnlyLine2List(Data data) : base(data)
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

            public override Line2 this[int index]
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

            public override int Add(Line2 value)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(Line2List collection)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(Line2[] array)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Clear()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override object Clone()
            {
                // The base Clone makes a writable copy with its own storage, and that storage is
                // then wrapped. The result is a read-only view that no longer follows the source
                // list.
                return new ReadOnlyLine2List(((Line2List)base.Clone())._data);
            }

            public override void Insert(int index, Line2 value)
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

            public override void Sort(System.Collections.IComparer comparer)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Sort(int index, int count, System.Collections.IComparer comparer)
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void TrimToSize()
            {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
        }

        #endregion

        /// <summary>
        /// Shared with enumerators and read-only wrappers, and also returned as SyncRoot.
        /// </summary>
        [NotObfuscate] private readonly Data _data;
        /// <summary>
        /// Backs Tag. Being NonSerialized, it comes back null after deserialization.
        /// </summary>
        [NonSerialized] object ob;

        /// <summary>
        /// Lets the read-only subclass wrap existing storage without copying it.
        /// </summary>
        private Line2List(Data data)
        {
            this._data = data;
        }

		#region Constructor

		public Line2List()
        {
            _data = new Data();
            _data.Items = new Line2[Data.DefaultCapacity];
        }

        /// <summary>
        /// A capacity of zero gives a zero-length array. The first Add then grows it to
        /// DefaultCapacity through EnsureCapacity.
        /// </summary>
        public Line2List(int capacity)
        {
            if (capacity < 0)
            {
                throw new BaseArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
            }
            _data = new Data();
            _data.Items = new Line2[capacity];
        }

        public Line2List(Line2List collection)
        {
            if (collection == null)
            {
                throw new BaseArgumentNullException("collection");
            }
            _data = new Data();
            // Sized exactly to the source count. The new list starts with IsUnique false, so
            // AddItems skips the duplicate checks.
            _data.Items = new Line2[collection.Count];
            AddItems(collection._data.Items, collection.Count);
        }

        public Line2List(Line3List collection)
        {
            if (collection == null)
            {
                throw new BaseArgumentNullException("collection");
            }
            _data = new Data();
            _data.Items = new Line2[collection.Count];
            // Each Line3 is turned into a Line2 through the Line2(Line3) constructor and added one
            // at a time.
            foreach (Line3 item in collection)
                Add(new Line2(item));
        }

		/// <summary>
		/// Constructor Line2List
		/// </summary>
		/// <param name="array">array</param>

		public Line2List(Line2[] array)
        {
            if (array == null)
            {
                throw new BaseArgumentNullException("array");
            }
            _data = new Data();
            _data.Items = new Line2[array.Length];
            AddItems(array, array.Length);
        }

        #endregion
        #region Property

        public virtual int Capacity
        {
            get
            {
                return _data.Items.Length;
            }
            set
            {
                // Rejects values below Count, because SetCapacity copies Count items into the new
                // array. Note that 0 on an empty list ends up as a capacity of 16.
                if (value < _data.Count)
                {
                    throw new BaseArgumentOutOfRangeException("Capacity", value,
                        "Value cannot be less than Count.");
                }
                _data.SetCapacity(value);
            }
        }

        public int Count
        {
            get
            {
                return _data.Count;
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

        /// <summary>
        /// No locking is done here. Callers that share a list across threads can lock SyncRoot,
        /// which a read-only wrapper and its source have in common.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsUnique
        {
            get
            {
                return _data.IsUnique;
            }
            // Switching the flag on first checks every stored item, so a list that already holds
            // duplicates keeps IsUnique false and throws. Switching it off needs no check.
            set
            {
                if (value == _data.IsUnique)
                {
                    return;
                }

                if (value)
                {
                    CheckUnique();
                }
                _data.IsUnique = value;
            }
        }

        public virtual Line2 this[int index]
        {
            get
            {
                if (index < 0)
                {
                    throw new BaseArgumentOutOfRangeException
                        ("index", index, "Argument cannot be negative.");
                }
                if (index >= _data.Count)
                {
                    throw new BaseArgumentOutOfRangeException
                        ("index", index, "Argument must be less than Count.");
                }
                return _data.Items[index];
            }
            set
            {
                if (index < 0)
                {
                    throw new BaseArgumentOutOfRangeException
                        ("index", index, "Argument cannot be negative.");
                }
                if (index >= _data.Count)
                {
                    throw new BaseArgumentOutOfRangeException
                         ("index", index, "Argument must be less than Count.");
                }
                // CheckUnique(value, index) allows the value to match the item already at index,
                // so writing an item back over itself is not an error.
                if (_data.IsUnique)
                {
                    CheckUnique(value, index);
                }
                _data.Items[index] = value;
            }
        }

        /// <summary>
        /// Non-generic access. The cast throws if value is not a Line2.
        /// </summary>
        object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (Line2)value;
            }
        }

        public object SyncRoot
        {
            get
            {
                return _data;
            }
        }

		/// <summary>
		/// User specific object.
		/// </summary>
		
		public object Tag
		{
			get { return ob; }
			set { ob = value; }
		}

        #endregion
        #region Method

        /// <summary>
        /// Returns the index of the new item: the post-increment yields the old Count. Example: Add
        /// on a list of 3 returns 3 and leaves Count at 4.
        /// </summary>
        public virtual int Add(Line2 value)
        {
            if (_data.IsUnique)
            {
                CheckUnique(value);
            }

            int count = _data.Count;

            // Growth happens only when every slot is used, and then doubles the array, so a run of
            // Adds costs amortised constant time.
            if (count == _data.Items.Length)
            {
                _data.EnsureCapacity(count + 1);
            }
            _data.Items[count] = value;
            return _data.Count++;
        }

        int System.Collections.IList.Add(object value)
        {
            return Add((Line2)value);
        }

        public virtual void AddRange(Line2List collection)
		{
			if (collection == null) throw new BaseArgumentNullException("collection");
			
			// Passes collection.Count rather than the array length, because only that many slots
			// of the other list's storage hold items.
			AddItems(collection._data.Items, collection.Count);
		}

		public virtual void AddRange(Line2[] array)
		{
			if (array == null) throw new BaseArgumentNullException("array");
			
			AddItems(array, array.Length);
		}

        /// <summary>
        /// The items must already be sorted by the same comparer. The result follows
        /// Array.BinarySearch: the index if found, otherwise the bitwise complement of the
        /// insertion point. This overload does no range checks of its own.
        /// </summary>
        public int BinarySearch(Line2 value, System.Collections.IComparer comparer)
        {
            return Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);
        }

        public int BinarySearch(int index, int count, Line2 value, System.Collections.IComparer comparer)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("count", count, "Argument cannot be negative.");
            }
            // Example: index 3 and count 4 on a list of 6 is rejected, because 3 + 4 = 7 > 6.
            if (index + count > _data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            return Array.BinarySearch(_data.Items, index, count, value, comparer);
        }

        /// <summary>
        /// Clear
        /// </summary>
        public virtual void Clear()
        {
            if (_data.Count == 0)
            {
                return;
            }
            // Nulls the used slots so the array stops referencing the removed lines. The capacity
            // stays the same.
            Array.Clear(_data.Items, 0, _data.Count);
            _data.Count = 0;
        }

        /// <summary>
        /// Shallow copy: both lists refer to the same Line2 objects, so Translate or Transform on
        /// one also moves the other's lines. The IsUnique flag carries over.
        /// </summary>
        public virtual object Clone()
        {
            Line2List clone = new Line2List(_data.Count);
            Array.Copy(_data.Items, 0, clone._data.Items, 0, _data.Count);
            clone._data.Count = _data.Count;
            clone._data.IsUnique = _data.IsUnique;
            return clone;
        }

        public bool Contains(Line2 value)
        {
            return (IndexOf(value) >= 0);
        }

        bool System.Collections.IList.Contains(object value)
        {
            return Contains((Line2)value);
        }

        /// <summary>
        /// Clone all items
        /// </summary>

        public Line2List Copy()
        {
            int count = _data.Count;
            Line2List copy = new Line2List(count);
            
            Line2[] source = _data.Items;
            Line2[] destination = copy._data.Items;

            for (int i = 0; i < count; i++)
            {
                if ((object)source[i] != null)
                {
                    destination[i] = (Line2)source[i].Clone();
                }
            }
            copy._data.Count = count;
            return copy;
        }

        public void CopyTo(Line2[] array)
        {
            ((System.Collections.ICollection)this).CopyTo(array, 0);
        }

        public void CopyTo(Line2[] array, int arrayIndex)
        {
            ((System.Collections.ICollection)this).CopyTo(array, arrayIndex);
        }

        void System.Collections.ICollection.CopyTo(Array array, int arrayIndex)
        {
            // Validates before copying, so a failing call leaves the target array untouched.
            _data.CheckTargetArray(array, arrayIndex);
            Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
        }

        /// <summary>
        /// Reads the shared storage live. Adding or removing items while iterating makes MoveNext
        /// throw.
        /// </summary>
        public ILine2Enumerator GetEnumerator()
        {
            return new LineEnumerator(_data);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)GetEnumerator();
        }

        /// <summary>
        /// Linear scan that returns the first match or -1. A null value is found by a reference
        /// test, since the (object) cast bypasses any operator defined on Line2. Other values are
        /// compared with Line2's == operator. Remove, Contains and the uniqueness checks all depend
        /// on this.
        /// </summary>
        public int IndexOf(Line2 value)
        {
            int count = _data.Count;
            Line2[] items = _data.Items;

            if ((object)value == null)
            {
                for (int i = 0; i < count; i++)
                {
                    if ((object)items[i] == null)
                    {
                        return i;
                    }
                }
                return -1;
            }
            for (int j = 0; j < count; j++)
            {
                if (value == items[j])
                {
                    return j;
                }
            }
            return -1;
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return IndexOf((Line2)value);
        }

        public virtual void Insert(int index, Line2 value)
        {
            int count = _data.Count;

            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("index", index, "Argument cannot be negative.");
            }
            // index equal to Count is allowed and appends at the end.
            if (index > count)
            {
                throw new BaseArgumentOutOfRangeException
                    ("index", index, "Argument cannot exceed Count.");
            }
            if (_data.IsUnique)
            {
                CheckUnique(value);
            }

            if (count == _data.Items.Length)
            {
                _data.EnsureCapacity(count + 1);
            }
            // Array.Copy handles the overlapping shift. Example: Count 4, index 1 moves slots 1..3
            // to 2..4 and then writes the value at 1.
            if (index < count)
            {
                Array.Copy(_data.Items, index, _data.Items, index + 1, count - index);
            }
            _data.Items[index] = value;
            _data.Count++;
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            Insert(index, (Line2)value);
        }

        /// <summary>
        /// Does not copy: the wrapper shares storage with collection, so later changes made through
        /// collection are visible through the wrapper.
        /// </summary>
        public static Line2List ReadOnly(Line2List collection)
        {
            if (collection == null)
            {
                throw new BaseArgumentNullException("collection");
            }
            return new ReadOnlyLine2List(collection._data);
        }

        /// <summary>
        /// Removes only the first match, if any. A value that is not present is ignored rather than
        /// reported.
        /// </summary>
        public void Remove(Line2 value)
        {
            int index = IndexOf(value);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        void System.Collections.IList.Remove(object value)
        {
            Remove((Line2)value);
        }

        public virtual void RemoveAt(int index)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("index", index, "Argument cannot be negative.");
            }
            if (index >= _data.Count)
            {
                throw new BaseArgumentOutOfRangeException
                    ("index", index, "Argument must be less than Count.");
            }

            int count;
            Line2[] items;

            // Count is lowered first, so it already equals the index of the last used slot.
            // Example: Count 5 and index 1 gives count 4, moves slots 2..4 to 1..3 and nulls slot
            // 4.
            count = --_data.Count;
            items = _data.Items;
            if (index < count)
            {
                Array.Copy(items, index + 1, items, index, count - index);
            }
            // Clears the slot that is now unused so the array does not keep the moved line alive.
            items[count] = null;
        }

        public virtual void RemoveRange(int index, int count)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("count", count, "Argument cannot be negative.");
            }
            if (index + count > _data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            if (count == 0)
            {
                return;
            }
            // Example: Count 5, index 1, count 2 gives Count 3. Slots 3..4 are moved to 1..2, then
            // slots 3..4 are cleared.
            _data.Count -= count;
            if (index < _data.Count)
            {
                Array.Copy(_data.Items, index + count, _data.Items, index, _data.Count - index);
            }
            Array.Clear(_data.Items, _data.Count, count);
        }

        public virtual void Reverse()
        {
            if (_data.Count > 1)
            {
                Array.Reverse(_data.Items, 0, _data.Count);
            }
        }

        public virtual void Reverse(int index, int count)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("count", count, "Argument cannot be negative.");
            }
            if (index + count > _data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            // Ranges of 0 or 1 items are already their own reverse, so no work is done.
            if (count > 1 && _data.Count > 1)
            {
                Array.Reverse(_data.Items, index, count);
            }
        }

		/// <summary>
		/// Uses the default comparer, so the stored lines must be comparable by it. Sorting turns
		/// off nothing, and IsUnique stays valid because no items are added.
		/// </summary>
		public virtual void Sort()
        {
            if (_data.Count > 1)
            {
                Array.Sort(_data.Items, 0, _data.Count);
            }
        }

        public virtual void Sort(System.Collections.IComparer comparer)
        {
            if (_data.Count > 1)
            {
                Array.Sort(_data.Items, 0, _data.Count, comparer);
            }
        }

        public virtual void Sort(int index, int count, System.Collections.IComparer comparer)
        {
            if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new BaseArgumentOutOfRangeException
                    ("count", count, "Argument cannot be negative.");
            }
            if (index + count > _data.Count)
            {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }
            if (count > 1 && _data.Count > 1)
            {
                Array.Sort(_data.Items, index, count, comparer);
            }
        }

        /// <summary>
        /// The result is exactly Count long, unlike the internal array, which may have spare slots.
        /// </summary>
        public Line2[] ToArray()
        {
            Line2[] destination = new Line2[_data.Count];
            
            Array.Copy(_data.Items, destination, _data.Count);
            return destination;
        }

        public virtual void TrimToSize()
        {
            _data.SetCapacity(_data.Count);
        }

        /// <summary>
        /// Widens a box over both endpoints of every line. An empty list returns min at
        /// Double.MaxValue and max at Double.MinValue, so the box has min greater than max.
        /// </summary>
        public BBox2 GetBBox()
        {
            Vector2 min = new Vector2(Double.MaxValue, Double.MaxValue);
            Vector2 max = new Vector2(Double.MinValue, Double.MinValue);

            foreach (Line2 line in this)
            {
				min.x = Util.Min(min.x, line.StartPoint.x);
				min.y = Util.Min(min.y, line.StartPoint.y);
				max.x = Util.Max(max.x, line.StartPoint.x);
				max.y = Util.Max(max.y, line.StartPoint.y);

				min.x = Util.Min(min.x, line.EndPoint.x);
				min.y = Util.Min(min.y, line.EndPoint.y);
				max.x = Util.Max(max.x, line.EndPoint.x);
				max.y = Util.Max(max.y, line.EndPoint.y);
			}
			return new BBox2(min, max);
		}

        /// <summary>
        /// Find nearest line to point
        /// </summary>

        public Line2 GetNearestLine(Vector2 point)
        {
            Line2 nearestLine = null;
            double minDistance = Double.MaxValue;

            foreach (Line2 line in this)
            {
                Vector2 pointOnLine = new Vector2();
                double distance, parameter;

                // OnLineSegment fills distance and parameter. The parameter places the nearest
                // point along the line, and the checks below use 0 and 1 as the segment's ends.
                line.OnLineSegment(point, pointOnLine, 0.00001, out distance, out parameter);
                // When the nearest point falls beyond an end of the segment, the distance to that
                // endpoint is used instead.
                if (parameter > 1.0)
                {
                    distance = line.EndPoint.GetDistanceTo(point);
                }
                else if (parameter < 0.0)
                {
                    distance = line.StartPoint.GetDistanceTo(point);
                }
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestLine = line;
                }
            }
            return nearestLine;
        }

        /// <summary>
        /// Remove duplicates
        /// </summary>

        public void RemoveDuplicates()
        {
            Line2List duplicates = new Line2List();
            int itemCount = Count;

            for (int i = 0; i < itemCount; i++)
            {
                bool isDuplicated = false; 

                // Marking is tracked by object identity, while the removal below goes through
                // Remove, which uses Line2's == operator.
                foreach (Line2 line in duplicates)
                {
                    if ((object)line == (object)this[i])
                    {
                        isDuplicated = true;
                        break;
                    }
                }
                if (!isDuplicated)
                {
                    for (int j = 0; j < itemCount; j++)
                    {
                        if (j != i && this[i].NearEqual(this[j]))
                        {
                            duplicates.Add(this[j]);
                        }
                    }
                }
            }
            // Removal is done after the scan because this[i] and itemCount assume the list keeps
            // its size while it is being scanned.
            foreach (Line2 line in duplicates)
            {
                this.Remove(line);
            }
        }

        /// <summary>
        /// Changes each Line2 in place. Shallow clones that share these lines see the change too.
        /// </summary>
        public void Translate(Vector2 translation)
        {
            foreach (Line2 line in this)
            {
                line.Translate(translation);
            }
        }

		public void Transform(Matrix4 matrix)
        {
            foreach (Line2 line in this)
            {
                line.Transform(matrix);
            }
        }

		/// <summary>
		/// Create polygons from lines
		/// </summary>
		/// <param name="closed">flag that created polygons are closed</param>
		/// <param name="winding">rule to define polygons are clockwise or counter clockwise</param>

		public Poly2List CreatePolygons(bool closed, Util.WindingRule winding)
        {
            Poly2List polygons = new Poly2List();
            // Works on a copy, so removing used lines leaves this list unchanged.
            Line2List lines = new Line2List(this);
            Poly2 polygon = new Poly2();

            while (lines.Count > 0)
            {
                if (polygon.PointCount == 0)
                {
                    Line2 line = lines[lines.Count - 1];

                    polygon.Points.Add(new Vector2(line.StartPoint));
                    polygon.Points.Add(new Vector2(line.EndPoint));
                    // Remove matches through IndexOf and therefore through Line2's == operator,
                    // not through object identity.
                    lines.Remove(line);
                }
                else
                {
                    Line2 usedLine = null;

                    foreach (Line2 line in lines)
                    {
                        if (line.StartPoint.Equals(polygon.Points[0]))
                        {
                            polygon.Points.Insert(0, new Vector2(line.EndPoint));
                            usedLine = line;
                            break;
                        }
                        if (line.EndPoint.Equals(polygon.Points[0]))
                        {
                            polygon.Points.Insert(0, new Vector2(line.StartPoint));
                            usedLine = line;
                            break;
                        }
                    }
                    // Front extension is preferred: the back is tried only when no line meets the
                    // first point.
                    if (usedLine != null)
                    {
                        lines.Remove(usedLine);
                        continue;
                    }
                    foreach (Line2 line in lines)
                    {
                        if (line.StartPoint.Equals(polygon.Points[polygon.PointCount - 1]))
                        {
                            polygon.Points.Add(new Vector2(line.EndPoint));
                            usedLine = line;
                            break;
                        }
                        if (line.EndPoint.Equals(polygon.Points[polygon.PointCount - 1]))
                        {
                            polygon.Points.Add(new Vector2(line.StartPoint));
                            usedLine = line;
                            break;
                        }
                    }
                    if (usedLine != null)
                    {
                        lines.Remove(usedLine);
                        continue;
                    }
                    // The if around this else branch already ensures the polygon has points.
                    if (polygon.PointCount == 0)
                    {
                        break;
                    }
                    // Closing, winding and cleanup are applied the same way here and to the last
                    // polygon after the loop.
                    polygon.Closed = closed;
                    if (winding != Util.WindingRule.None)
                    {
                        polygon.Winding = winding;
                    }
                    polygon.RemoveUnnecessaryPoints();
                    polygons.Add(polygon);
                    polygon = new Poly2();
                }
            }

            // The chain still open when the lines run out is not added inside the loop, so it is
            // finished here.
            if (polygon.PointCount > 0)
            {
                polygon.Closed = closed;
                if (winding != Util.WindingRule.None)
                {
                    polygon.Winding = winding;
                }
                polygon.RemoveUnnecessaryPoints();
                polygons.Add(polygon);
            }
            return polygons;
        }

		/// <summary>
		/// Returns all lines with line direction
		/// </summary>
		/// <param name="direction">line direction</param>
		/// <param name="allowInverseDirection">flag to allow inverse direction</param>
		/// <returns>lines selected or if none found null</returns>

		public Line2List GetLinesInDirection(Line2 direction, bool allowInverseDirection)
        {
            // Stays null when no line matches, so callers get null rather than an empty list.
            Line2List lines = null;
            Vector2 directionVec = direction.GetDirection(true);
            // The inverted direction is built only when the inverse is allowed. A null here turns
            // off the second test below.
            Vector2 directionInvVec = allowInverseDirection ? directionVec.Inverted() : null;
            
            foreach (Line2 line in this)
            {
                Vector2 lineDirection = line.GetDirection(true);

                if
                (
                    lineDirection.NearEqual(directionVec)
                    ||
                    (directionInvVec != null && lineDirection.NearEqual(directionInvVec))
                )
                {
                    if (lines == null)
                    {
                        lines = new Line2List();
                    }
                    lines.Add(line);
                }
            }
            return lines;
        }

        /// <summary>
        /// Appends the first arrayCount items of array in one block copy. The list and array
        /// overloads of AddRange and two constructors share this path.
        /// </summary>
        private void AddItems(Line2[] array, int arrayCount)
        {
            if (arrayCount == 0)
            {
                return;
            }

            // Uniqueness is fully checked before anything is copied, so a rejected batch leaves
            // the list unchanged.
            if (_data.IsUnique)
            {
                // Each of the first arrayCount items is checked against the list and against the
                // items before it in the incoming batch.
                for (int i = 0; i < arrayCount; i++)
                {
                    CheckUnique(array[i]);
                    for (int j = 0; j < i; j++)
                    {
                        if (array[i] == array[j])
                        {
                            throw new BaseNotSupportedException
                                ("Unique collections cannot contain duplicate elements.");
                        }
                    }
                }
            }

            // Example: Count 10, capacity 16 and 30 new items need 40 slots. EnsureCapacity
            // doubles to 32, then raises it to 40.
            if (_data.Count + arrayCount > _data.Items.Length)
            {
                _data.EnsureCapacity(_data.Count + arrayCount);
            }
            Array.Copy(array, 0, _data.Items, _data.Count, arrayCount);
            _data.Count += arrayCount;
        }

        /// <summary>
        /// Scans from the end down to index 1. If the first match for items[i] sits before i, an
        /// earlier equal item exists. Index 0 has nothing before it, so it is never tested. Unlike
        /// the other checks, this one throws InvalidOperationException.
        /// </summary>
        private void CheckUnique()
        {
            Line2[] items = _data.Items;

            for (int i = _data.Count - 1; i > 0; i--)
            {
                if (IndexOf(items[i]) < i)
                {
                    throw new InvalidOperationException
                        ("Collection cannot contain duplicate elements.");
                }
            }
        }

        /// <summary>
        /// Used before Add and Insert: any equal item already stored makes the new value a
        /// duplicate.
        /// </summary>
        private void CheckUnique(Line2 value)
        {
            if (IndexOf(value) >= 0)
            {
                throw new BaseNotSupportedException
                    ("Unique collections cannot contain duplicate elements.");
            }
        }

        /// <summary>
        /// Used by the indexer setter. A match at the slot being overwritten is allowed, because
        /// that item is about to be replaced.
        /// </summary>
        private void CheckUnique(Line2 value, int index)
        {
            int valueIndex = IndexOf(value);

            if (valueIndex >= 0 && valueIndex != index)
            {
                throw new BaseNotSupportedException
                    ("Unique collections cannot contain duplicate elements.");
            }
        }

		#endregion
	}

	#endregion
}
