/*
 * Keeps VertexTriangle3 references in a growable array whose used prefix is tracked by a separate
 * count, with both held in one private Data object. Each mutator validates its arguments, rejects
 * duplicates when the unique flag is set, grows the array through Data.EnsureCapacity, and shifts
 * elements with Array.Copy. Enumerators and the view returned by ReadOnly hold the same Data
 * instance, so they see later changes made through the writable list. The read-only subclass
 * overrides each virtual mutator to throw, while reads fall through to the base implementation.
 */
using Cad.JalneRel.Geo3D;
using Cad.CyUtil;
using System;
using System.Collections;
using NineRays.Obfuscator;




namespace Cad.JalneRel.Collections
{


	/// <summary>
	/// Represents a strongly typed list of VertexTriangle3 that can be accessed by index and provides
	/// methods to search, sort, and manipulate lists.
	/// </summary>
	[Serializable]
	public class VertexTriangle3List : IVertexTriangle3List, IList, ICloneable
	{
		/// <summary>
		/// Holds the array, count and unique flag; it is shared by reference with enumerators and
		/// with any read-only view built over this list.
		/// </summary>
		[NotObfuscateAttribute]
		private readonly Data _data;




		// Constructors - - - - - - - - - - - - - - - - - - - - -




		/// <summary>
		/// Provides for special private construction of read-only collections.
		/// </summary>
		/// <param name="data">The data instance encapsulating the collection data.</param>
		private VertexTriangle3List(Data data)
		{
			// The passed Data is adopted, not copied, which is how a read-only view shares storage
			// with its source list.
			_data = data;
		}

		/// <summary>
		/// Initializes a new instance of the VertexTriangle3List class.
		/// </summary>
		public VertexTriangle3List()
		{
			// A fresh list starts with room for Data.DefaultCapacity (16) elements and a Count of
			// zero.
			_data		=	new Data();
			_data.Items	=	new VertexTriangle3[Data.DefaultCapacity];
		}

		/// <summary>
		/// Initializes a new instance of the VertexTriangle3List class with the specified capacity.
		/// </summary>
		/// <param name="capacity">The initial number of elements the collection can hold.</param>
		public VertexTriangle3List(int capacity)
		{
			if(capacity < 0)
				throw new BaseArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
			_data		=	new Data();
			// A capacity of zero is allowed; the first Add then grows the array to 16 through
			// EnsureCapacity.
			_data.Items	=	new VertexTriangle3[capacity];
		}

		/// <summary>
		/// Initializes a new instance of the VertexTriangle3List class with the specified collection.
		/// </summary>
		/// <param name="collection">The collection containing the elements to add.</param>
		public VertexTriangle3List(VertexTriangle3List collection)
		{
			if(collection == null)
				throw new BaseArgumentNullException("collection");
			_data		=	new Data();
			// The array is sized to exactly the source Count, so the AddRange below never grows
			// it; with an empty source the array has length zero and AddRange returns at once.
			_data.Items	=	new VertexTriangle3[collection.Count];
			AddRange(collection._data.Items, collection.Count);
		}

		/// <summary>
		/// Initializes a new instance of the VertexTriangle3List class with the specified array.
		/// </summary>
		/// <param name="array">The array containing the elements to add.</param>
		public VertexTriangle3List(VertexTriangle3[] array)
		{
			if(array == null)
				throw new BaseArgumentNullException("array");
			_data		=	new Data();
			_data.Items	=	new VertexTriangle3[array.Length];
			AddRange(array, array.Length);
		}




		// Properties  - - - - - - - - - - - - - - - - - - - - -




		public virtual int Capacity
		{
			get
			{
				return _data.Items.Length;
			}
			set
			{
				// Shrinking below Count would drop stored elements, so it is refused; SetCapacity
				// then reallocates and copies the first Count items. Setting zero on an empty list
				// yields 16 slots, not 0, because SetCapacity maps zero to the default.
				if(value < _data.Count)
					throw new BaseArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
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
			set
			{
				if(value == _data.IsUnique)   //no change
				{                             //most frequent SetUnique(false) on non-unique
					return;                   //no-op
				}
				if(value)                    //setUnique(true) on non-unique
				{
					// Turning the flag on scans the current contents first; if a duplicate exists,
					// the exception leaves the flag false.
					CheckForDuplicates();     //check for existing dups
				}
				_data.IsUnique = value;      //safe to change unique flag now
			}
		}
		public virtual VertexTriangle3 this[int index]
		{
			get
			{
				if(index < 0)
					throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
				if(index >= _data.Count)
					throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
				return _data.Items[index];
			}
			set
			{
				if(index < 0)
					throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
				if(index >= _data.Count)
					throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
				// Passing index lets the element already stored at that slot be reassigned to
				// itself without counting as a duplicate.
				if(_data.IsUnique)
					CheckForDuplicates(value, index);
				_data.Items[index] = value;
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
				// A value of another type throws InvalidCastException from the cast, while null
				// passes through to the typed indexer.
				this[index] = (VertexTriangle3)value;
			}
		}
		public object SyncRoot
		{
			get
			{
				// Returns the shared Data, so a read-only view and its source list lock on the
				// same object.
				return _data;
			}
		}




		// Methods - - - - - - - - - - - - - - - - - - - - - - -




		public virtual int Add(VertexTriangle3 value)
		{
			if(_data.IsUnique)
				CheckForDuplicates(value);
			// The array grows only when it is full; for example, Count 16 in a 16-slot array
			// doubles it to 32 before the value is stored.
			int	count = _data.Count;
			if(count == _data.Items.Length)
				_data.EnsureCapacity(count + 1);
			_data.Items[count] = value;
			// The post-increment returns the slot just written: with Count 3 the value lands at
			// index 3, 3 is returned and Count becomes 4.
			return _data.Count++;
		}
		int IList.Add(object value)
		{
			return Add((VertexTriangle3)value);
		}
		public virtual void AddRange(VertexTriangle3List collection)
		{
			if(collection == null)
				throw new BaseArgumentNullException("collection");
			AddRange(collection._data.Items, collection.Count);
		}
		public virtual void AddRange(VertexTriangle3[] array)
		{
			if(array == null)
				throw new BaseArgumentNullException("array");
			AddRange(array, array.Length);
		}
		public int BinarySearch(VertexTriangle3 value, IComparer comparer)
		{
			// Searches only the used prefix. The list must already be ordered by the same
			// comparer, and per Array.BinarySearch a miss returns the bitwise complement of the
			// insertion point.
			return Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);
		}
		public int BinarySearch(int index, int count, VertexTriangle3 value, IComparer comparer)
		{
			if(index < 0)
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if(count < 0)
				throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			// Rejects ranges that reach past Count, such as index 4 with count 3 on a list of 6.
			if(index + count > _data.Count)
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			return Array.BinarySearch(_data.Items, index, count, value, comparer);
		}
		public virtual void Clear()
		{
			if(_data.Count == 0)
				return;
			// Only the used prefix is nulled, so the array releases its references; the capacity
			// is kept for reuse.
			Array.Clear(_data.Items, 0, _data.Count);
			_data.Count = 0;
		}
		public virtual object Clone()
		{
			// The clone is shallow: it shares element references with this list but gets its own
			// array sized to Count, and it keeps the unique flag.
			VertexTriangle3List	list = new VertexTriangle3List(_data.Count);
			Array.Copy(_data.Items, 0, list._data.Items, 0, _data.Count);
			list._data.Count		=	_data.Count;
			list._data.IsUnique		=	_data.IsUnique;
			return list;
		}
		public bool Contains(VertexTriangle3 value)
		{
			return IndexOf(value) >= 0;
		}
		bool IList.Contains(object value)
		{
			return Contains((VertexTriangle3)value);
		}
		public VertexTriangle3List Copy()
		{
			int	 count					=	_data.Count;
			VertexTriangle3List	list	=	new VertexTriangle3List(count);
			VertexTriangle3[]	source	=	_data.Items;
			VertexTriangle3[]	target	=	list._data.Items;
			for(int i = 0; i < count; i++)
			{
				// This is a deep copy: each non-null element is replaced by its own Clone and null
				// slots stay null. The unique flag is not carried over, so the copy starts with
				// IsUnique false.
				if(source[i] != null)
				{
					target[i] = (VertexTriangle3)source[i].Clone();
				}
			}
			list._data.Count = count;
			return list;
		}
		public void CopyTo(VertexTriangle3[] array)
		{
			((ICollection)this).CopyTo(array, 0);
		}
		public void CopyTo(VertexTriangle3[] array, int arrayIndex)
		{
			((ICollection)this).CopyTo(array, arrayIndex);
		}
		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			// Validation runs before copying, so an undersized or multidimensional target throws
			// without anything being written; elements land from arrayIndex onward.
			_data.CheckTargetArray(array, arrayIndex);
			Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
		}
		public IVertexTriangle3Enumerator GetEnumerator()
		{
			return new VertexTriangle3ListEnumerator(_data);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			// The cast succeeds because the enumerator class also implements IEnumerator.
			return (IEnumerator)GetEnumerator();
		}
		public int IndexOf(VertexTriangle3 value)
		{
			int	 count					=	_data.Count;
			VertexTriangle3[]	list	=	_data.Items;
			// A null argument matches the first null slot. Any other value is compared with the ==
			// operator, so what counts as a match follows how VertexTriangle3 defines ==.
			if(value == null)
			{
				for(int	i = 0; i < count; i++)
				{
					if(list[i] == null)
						return i;
				}
				return -1;
			}
			for(int	i = 0; i < count; i++)
			{
				if(value == list[i])
					return i;
			}
			return -1;
		}
		int IList.IndexOf(object value)
		{
			return IndexOf((VertexTriangle3)value);
		}
		public virtual void Insert(int index, VertexTriangle3 value)
		{
			int	 count = _data.Count;
			if(index < 0)
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if(index > count)
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
			if(_data.IsUnique)
				CheckForDuplicates(value);
			// Capacity is ensured before the shift so the moved tail has room. For example,
			// inserting x at 1 into [a,b,c] copies b and c one slot right, giving [a,b,b,c], then
			// writes x at 1 for [a,x,b,c].
			if(count == _data.Items.Length)
				_data.EnsureCapacity(count + 1);
			if(index < count)
			{
				Array.Copy(_data.Items, index, _data.Items, index + 1, count - index);
			}
			_data.Items[index] = value;
			_data.Count++;
		}
		void IList.Insert(int index, object value)
		{
			this.Insert(index, (VertexTriangle3)value);
		}
		public static VertexTriangle3List ReadOnly(VertexTriangle3List collection)
		{
			if(collection == null)
				throw new BaseArgumentNullException("collection");
			// The view wraps this list's Data rather than a copy, so later changes through the
			// original list show through the view.
			return new ReadOnlyVertexTriangle3List(collection._data);
		}
		public void Remove(VertexTriangle3 value)
		{
			int	index = this.IndexOf(value);
			// Only the first match is removed, and an absent value is ignored; on a read-only view
			// an absent value therefore does not throw, because RemoveAt is never reached.
			if(index >= 0)
				this.RemoveAt(index);
		}
		void IList.Remove(object value)
		{
			this.Remove((VertexTriangle3)value);
		}
		public virtual void RemoveAt(int index)
		{
			if(index < 0)
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if(index >= _data.Count)
				throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
			// Count is decremented first, so count now indexes the old last slot. Removing index 1
			// from [a,b,c] copies c left to give [a,c,c], then nulls slot 2.
			int	count = --_data.Count;
			VertexTriangle3[] list = _data.Items;
			if(index < count)
			{
				Array.Copy(list, index + 1, list, index, count - index);
			}
			// Nulling the vacated slot keeps the array from holding a reference beyond Count.
			list[count] = null;
		}
		public virtual void RemoveRange(int index, int count)
		{
			if(index < 0)
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if(count < 0)
				throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if(index + count > _data.Count)
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			if(count == 0)
				return;
			// For example, removing index 1 with count 2 from five items sets Count to 3, moves
			// items 3 and 4 down to slots 1 and 2, then clears slots 3 and 4.
			_data.Count -= count;
			if(index < _data.Count)
			{
				Array.Copy(_data.Items, index + count, _data.Items, index, _data.Count - index);
			}
			Array.Clear(_data.Items, _data.Count, count);
		}
		public virtual void Reverse()
		{
			if(_data.Count <= 1)
				return;
			Array.Reverse(_data.Items, 0, _data.Count);
		}
		public virtual void Reverse(
			int index,
			int count)
		{
			if(index < 0)
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if(count < 0)
				throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if(index + count > _data.Count)
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			// Ranges of zero or one element are already in their final order, so they return after
			// validation.
			if(count <= 1 || _data.Count <= 1)
				return;
			Array.Reverse(_data.Items, index, count);
		}
		public virtual void Sort()
		{
			if(_data.Count <= 1)
				return;
			// Without a comparer, Array.Sort relies on the elements' own IComparable
			// implementation.
			Array.Sort(_data.Items, 0, _data.Count);
		}
		public virtual void Sort(IComparer comparer)
		{
			if(_data.Count <= 1)
				return;
			Array.Sort(_data.Items, 0, _data.Count, comparer);
		}
		public virtual void Sort(
			int index,
			int count,
			IComparer comparer)
		{
			if(index < 0)
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if(count < 0)
				throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if(index + count > _data.Count)
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			if(count <= 1 || _data.Count <= 1)
				return;
			Array.Sort(_data.Items, index, count, comparer);
		}
		public VertexTriangle3[] ToArray()
		{
			VertexTriangle3[] array = new VertexTriangle3[_data.Count];
			Array.Copy(_data.Items, array, _data.Count);
			return array;
		}
		public virtual void TrimToSize()
		{
			// Shrinks the array to Count; an empty list is reset to 16 slots because SetCapacity
			// treats zero as the default.
			_data.SetCapacity(_data.Count);
		}




		// Private methods   - - - - - - - - - - - - - - - - -




		/// <summary>
		/// Inserts range of array m_items into this list.
		/// </summary>
		/// <param name="array">The array of m_items to add.</param>
		/// <param name="count">The number of elements in the array.</param>
		private void AddRange(VertexTriangle3[] array, int count)
		{
			if(count == 0)                                          //nada
				return;                                             //no-op
			// The whole batch is validated before anything is copied, so a duplicate leaves the
			// list unchanged.
			if(_data.IsUnique)
			{
				// Only the first count items are scanned, and each item is checked against the list
				// and against the source items before it.
				for(int i = 0; i < count; i++)
				{
					CheckForDuplicates(array[i]);
					for(int j = 0; j < i; j++)
					{
						if(array[j] == array[i])
							throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
					}
				}
			}
			// Growth takes the larger of double the capacity and the needed size: adding 40 items
			// to a full 16-slot list needs 56, which beats 32.
			if(_data.Count + count > _data.Items.Length)
				_data.EnsureCapacity(_data.Count + count);
			Array.Copy(array, 0, _data.Items, _data.Count, count);
			_data.Count += count;
		}
		/// <summary>
		/// Checks for duplicate elements in the entire list.
		/// </summary>
		private void CheckForDuplicates()
		{
			VertexTriangle3[] array = _data.Items;
			// Walks from the end; an element whose first occurrence lies at a lower index has an
			// earlier twin. For [a,b,a], IndexOf(a) at i=2 returns 0, so it throws. Index 0 is
			// skipped because nothing precedes it.
			for(int i = _data.Count - 1; i > 0; i--)
			{
				if (IndexOf(array[i]) < i)
				{
					throw new InvalidOperationException("Collection cannot contain duplicate elements.");
				}
			}
		}
		private void CheckForDuplicates(VertexTriangle3 value)
		{
			// Used before a new element is added, so any existing match counts as a duplicate.
			if(IndexOf(value) >= 0)
			{
				throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
			}
		}
		private void CheckForDuplicates(VertexTriangle3 value, int index)
		{
			int	i = IndexOf(value);
			if(i >= 0 && i != index)
				throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
		}




		// Helper classes  - - - - - - - - - - - - - - - - - -

        /// <summary>
        /// Helper class which encapsulates the data required for a VertexTriangle3List.
        /// </summary>
        [Serializable]
        [NotObfuscateAttribute]
        private sealed class Data
        {
            /// <summary>
            /// The backing array; its length is the capacity and only the first Count slots hold
            /// elements.
            /// </summary>
            [NotObfuscateAttribute]
            public VertexTriangle3[] Items                      =   null;
            /// <summary>
            /// The number of used slots, which is also the value enumerators snapshot and compare
            /// against.
            /// </summary>
            [NotObfuscateAttribute]
            public int Count                                =   0;
            [NotObfuscateAttribute]
            public bool IsUnique                            =   false;
            /// <summary>
            /// The initial size, and the size used when growing from, or setting, a zero-length
            /// array.
            /// </summary>
            [NotObfuscateAttribute]
            public const int DefaultCapacity                =   16;

            /// <summary>
            /// Check the target array for validity.
            /// </summary>
            /// <param name="array">The array to be checked.</param>
            /// <param name="arrayIndex">The index into the array.</param>
            public void CheckTargetArray(
                Array array,
                int arrayIndex)
            {
                if (array == null)
                    throw new BaseArgumentNullException("array");
                if (array.Rank > 1)
                    throw new BaseArgumentException("Argument cannot be multidimensional.", "array");
                // An empty source copied to index 0 is accepted even into a zero-length array,
                // which the arrayIndex >= Length check below would otherwise reject.
                if (arrayIndex == 0 && Count == 0)
                    return;
                if (arrayIndex < 0)
                    throw new BaseArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
                if (arrayIndex >= array.Length)
                    throw new BaseArgumentException("Argument must be less than array length.",
                        "arrayIndex");
                // There must be room for Count items from arrayIndex: with Count 3, a 5-element
                // array accepts index 2 but not index 3.
                if (Count > array.Length - arrayIndex)
                    throw new BaseArgumentException("Argument section must be large enough for collection.",
                        "array");
            }

            /// <summary>
            /// Ensures that the array m_items has a certain capacity.
            /// </summary>
            /// <param name="minimum">The minimum size of the array.</param>
            public void EnsureCapacity(
                int minimum)
            {
                // Doubling keeps repeated Adds cheap on average, and a zero-length array jumps
                // straight to 16.
                int capacity = Items.Length == 0 ?
                    DefaultCapacity : Items.Length * 2;
                if (capacity < minimum)
                    capacity = minimum;
                SetCapacity(capacity);
            }

            /// <summary>
            /// Sets the array m_items to a given size.
            /// </summary>
            /// <param name="capacity">The new size.</param>
            public void SetCapacity(int capacity)
            {
                if (capacity == Items.Length)          //no change
                    return;
                // A capacity of zero never produces an empty array; it restores the default 16
                // slots.
                if (capacity == 0)                           //set to default
                {
                    Items =
                        new VertexTriangle3[DefaultCapacity];
                    return;
                }
                VertexTriangle3[] newItems =
                    new VertexTriangle3[capacity];
                // Only the used prefix is copied; the callers keep capacity at or above Count, so
                // nothing is truncated.
                Array.Copy(Items, newItems, Count);    //size may be < cap.
                Items = newItems;
            }
        }

		/// <summary>
		/// Supports simple ForEach style iteration over the members of the collection.
		/// </summary>
		[Serializable]
		private sealed class VertexTriangle3ListEnumerator : IVertexTriangle3Enumerator, IEnumerator
		{
			private readonly	Data		_data;
			private				int			_version;
			private				int			_index;




			// Constructors  - - - - - - - - - - - - - - - - -




			/// <summary>
			/// Initializes a new instance of the VertexTriangle3ListEnumerator class.
			/// </summary>
			/// <param name="data">The data instance encapsulating the collection data.</param>
			internal VertexTriangle3ListEnumerator(Data data)
			{
				_data		=	data;
				// Count is snapshotted as the version, and MoveNext throws once Count differs from
				// it, so Adds and removals made during iteration are detected.
				_version	=	data.Count;
				// The value -1 places the enumerator before the first element, so Current throws
				// until MoveNext is called.
				_index		=	-1;
			}




			/// <summary>
			/// Gets the current element in the collection.
			/// </summary>
			public VertexTriangle3 Current
			{
				get
				{
					if(_index < 0 || _index >= _data.Count)
						throw new InvalidOperationException("Enumerator is not on a collection element.");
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




			/// <summary>
			/// Advances the enumerator to the next element of the collection.
			/// </summary>
			/// <returns>True if the enumerator was successfully advanced to the next element, 
			/// false if the enumerator has reached the end of the collection.</returns>
			public bool MoveNext()
			{
				if(_version != _data.Count)
					throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
				// Advances and reports whether the new index is below the snapshot count; for
				// three items, the fourth call returns false.
				return ++_index < _version;
			}
			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first element in the collection.
			/// </summary>
			public void Reset()
			{
				// Takes a fresh Count snapshot, so an enumerator that a change has invalidated
				// becomes usable again after Reset.
				_version	=	_data.Count;
				_index		=	-1;
			}
		}

		/// <summary>
		/// Shares the source list's Data through the private constructor. Each virtual mutator
		/// throws, while reads and the non-virtual members fall through to the base class.
		/// </summary>
		private sealed class ReadOnlyVertexTriangle3List : VertexTriangle3List
		{
			// Constructors  - - - - - - - - - - - - - - - - -




			public ReadOnlyVertexTriangle3List(Data data) : base(data)
			{
			}




			// Properties    - - - - - - - - - - - - - - - - -




			public override int Capacity
			{
				get
				{
					return base.Capacity;   //readable even if not settable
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
			public override VertexTriangle3 this[int index]
			{
				get
				{
					return base[index];   //readable even if not writable
				}
				set
				{
					throw new BaseNotSupportedException("Read-only collections cannot be modified.");
				}
			}




			// Methods       - - - - - - - - - - - - - - - - -




			public override int Add(VertexTriangle3 value)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void AddRange(VertexTriangle3List collection)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void AddRange(VertexTriangle3[] array)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void Clear()
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override object Clone()
			{
				// base.Clone builds a writable copy with its own array, so wrapping its Data gives
				// a read-only clone that is independent of the source.
				return new ReadOnlyVertexTriangle3List(((VertexTriangle3List)base.Clone())._data);
			}
			public override void Insert(int index, VertexTriangle3 value)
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
