/*
 * Keeps Tristrip3 references in a growable array and offers list operations, an optional rule
 * against holding the same reference twice, and a read-only view. All state lives in one private
 * Data object holding the array, count and unique flag. The list, its enumerators and any view
 * made by ReadOnly share that object, so changes made through the source show through the view.
 * Mutating methods check their arguments, enforce uniqueness through IndexOf when the flag is set,
 * grow storage through Data.EnsureCapacity, then shift or copy items with Array.Copy.
 */
using System;
using System.Collections;

using NineRays.Obfuscator;

using Cad.CyUtil;

using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// Provides both the typed members and the non-generic IList ones; the explicit IList members
	/// cast Object arguments to Tristrip3 and forward, so a value of another type throws
	/// InvalidCastException.
	/// </summary>
	[Serializable]
	public class Tristrip3List : ITristrip3List, ITristrip3Collection, IList, ICollection, IEnumerable, ICloneable
	{
		/// <summary>
		/// The only instance state; every member reads and writes through it, and ReadOnly hands
		/// this same instance to the wrapper.
		/// </summary>
		[NotObfuscate]
		private readonly Data _data;

		/// <summary>
		/// Used by ReadOnlyTristrip3List so the wrapper shares the source's Data rather than a copy
		/// of it.
		/// </summary>
		private Tristrip3List(Data data)
		{
			this._data = data;
		}
		
		public Tristrip3List()
		{
			this._data = new Data();
			this._data.Items = new Tristrip3[16];
		}

		public Tristrip3List(Int32 capacity)
		{
			if (capacity < 0) {
				throw new BaseArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
			}
			this._data = new Data();
			// A capacity of zero is allowed; the first Add then grows the array to DefaultCapacity
			// through EnsureCapacity.
			this._data.Items = new Tristrip3[capacity];
		}

		public Tristrip3List(Tristrip3List collection)
		{
			if (collection == null) {
				throw new BaseArgumentNullException("collection");
			}
			// The new Data starts with IsUnique false, so the result is not unique even when the
			// source is, and AddArray skips duplicate checks.
			this._data = new Data();
			this._data.Items = new Tristrip3[collection.Count];
			// Only the first Count slots are copied; the source's spare capacity is ignored.
			AddArray(collection._data.Items, collection.Count);
		}
		
		public Tristrip3List(Tristrip3[] array)
		{
			if (array == null) {
				throw new BaseArgumentNullException("array");
			}
			this._data = new Data();
			this._data.Items = new Tristrip3[array.Length];
			AddArray(array, array.Length);
		}
		

		public virtual Int32 Capacity {
			get {
				return _data.Items.Length;
			}
			set {
				if (value < _data.Count) {
					throw new BaseArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
				}
				_data.SetCapacity(value);
			}
		}

		public Int32 Count {
			get {
				return _data.Count;
			}
		}

		public virtual bool IsFixedSize {
			get {
				return false;
			}
		}

		public virtual bool IsReadOnly {
			get {
				return false;
			}
		}

		public bool IsSynchronized {
			get {
				return false;
			}
		}

		public virtual bool IsUnique {
			get {
				return _data.IsUnique;
			}
			set {
				// Turning the flag on first scans the existing items; if EnsureUnique throws, the
				// flag stays false. Turning it off needs no check.
				if (value == _data.IsUnique) {
					return;
				}
				if (value) {
					EnsureUnique();
				}
				_data.IsUnique = value;
			}
		}

		public virtual Tristrip3 this[Int32 index] {
			get {
				if (index < 0) {
					throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
				}
				if (index >= _data.Count) {
					throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
				}
				return _data.Items[index];
			}
			set {
				if (index < 0) {
					throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
				}
				if (index >= _data.Count) {
					throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
				}
				if (_data.IsUnique) {
					// The index is passed so that storing the item already at that slot passes:
					// with [a, b], setting [0] = a succeeds while [0] = b throws because b sits at
					// 1.
					EnsureUnique(value, index);
				}
				_data.Items[index] = value;
			}
		}

		Object IList.this[Int32 index] {
			get {
				return this[index];
			}
			set {
				this[index] = (Tristrip3)value;
			}
		}

		/// <summary>
		/// Returns the shared Data, so a list and read-only views over it lock the same object; the
		/// list itself takes no locks.
		/// </summary>
		public Object SyncRoot {
			get {
				return _data;
			}
		}
		

		public virtual Int32 Add(Tristrip3 value)
		{
			// The duplicate check runs before any change, so a rejected value leaves the list
			// untouched.
			if (_data.IsUnique) {
				EnsureUnique(value);
			}
			Int32 i = _data.Count;
			if (i == _data.Items.Length) {
				_data.EnsureCapacity(i + 1);
			}
			_data.Items[i] = value;
			// Post-increment returns the old Count, which is the slot the value went into: adding
			// to a list of 3 stores at 3 and returns 3.
			return _data.Count++;
		}

		Int32 IList.Add(Object value)
		{
			return Add((Tristrip3)value);
		}

		public virtual void AddRange(Tristrip3List collection)
		{
			if (collection == null) {
				throw new BaseArgumentNullException("collection");
			}

			// Passing the list to itself works when it is not unique, because the array reference
			// and Count are read before AddArray may replace Items. With IsUnique set it throws,
			// since every item is already present.
			AddArray(collection._data.Items, collection.Count);
		}

		public virtual void AddRange(Tristrip3[] array)
		{
			if (array == null) {
				throw new BaseArgumentNullException("array");
			}

			AddArray(array, array.Length);
		}
		

		/// <summary>
		/// The first Count items must already be ordered by the same comparer; the result follows
		/// Array.BinarySearch, a negative value being the bitwise complement of the insertion point
		/// when nothing matches.
		/// </summary>
		public Int32 BinarySearch(Tristrip3 value, IComparer comparer)
		{
			return Array.BinarySearch(_data.Items, /*index*/0, _data.Count, value, comparer);
		}

		public Int32 BinarySearch(Int32 index, Int32 count, Tristrip3 value, IComparer comparer)
		{
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (count < 0) {
				throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}
			// Example: Count 5, index 3, count 3 gives 6 > 5 and throws.
			if (index + count > _data.Count) {
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			}
			return Array.BinarySearch(_data.Items, index, count, value, comparer);
		}
		

		public virtual void Clear()
		{
			if (_data.Count == 0) {
				return;
			}
			// Nulls the used slots so removed items are no longer referenced; capacity is kept.
			Array.Clear(_data.Items, 0, _data.Count);
			_data.Count = 0;
		}

		/// <summary>
		/// Shallow: the new list holds the same Tristrip3 references and keeps the IsUnique flag.
		/// </summary>
		public virtual Object Clone()
		{
			Tristrip3List collection = new Tristrip3List(_data.Count);
			Array.Copy(_data.Items, 0, collection._data.Items, 0, _data.Count);
			collection._data.Count    = _data.Count;
			collection._data.IsUnique = _data.IsUnique;
			return collection;
		}
		

		public Boolean Contains(Tristrip3 value)
		{
			return IndexOf(value) >= 0;
		}

		Boolean IList.Contains(Object value)
		{
			return Contains((Tristrip3)value);
		}
		

		/// <summary>
		/// Deep: each non-null item is cloned with Tristrip3.Clone and nulls stay null. The result
		/// starts with IsUnique false.
		/// </summary>
		public Tristrip3List Copy()
		{
			Int32 i = _data.Count;
			Tristrip3List collection = new Tristrip3List(i);
			Tristrip3[] src = this._data.Items;
			Tristrip3[] dst = collection._data.Items;
			for (Int32 index = 0; index < i; index++) {
				if (src[index] != null) {
					dst[index] = (Tristrip3)src[index].Clone();
				}
			}
			collection._data.Count = i;
			return collection;
		}
		
		public void CopyTo(Tristrip3[] array)
		{
			((ICollection)this).CopyTo(array, 0);
		}

		public void CopyTo(Tristrip3[] array, Int32 arrayIndex)
		{
			((ICollection)this).CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Both typed CopyTo overloads land here; only the Count used items are copied, starting at
		/// arrayIndex.
		/// </summary>
		void ICollection.CopyTo(Array array, Int32 arrayIndex)
		{
			_data.CheckTargetArray(array, arrayIndex);
			Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
		}


		/// <summary>
		/// Enumerators share Data, so they see later in-place changes to items.
		/// </summary>
		public ITristrip3Enumerator GetEnumerator()
		{
			return new Enumerator(_data);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)this.GetEnumerator();
		}
		

		/// <summary>
		/// Matching is by reference identity, not Equals, because both sides are cast to Object;
		/// this same test drives Contains, Remove and every uniqueness check. A null value matches
		/// the first null slot, so a unique list can hold at most one null.
		/// </summary>
		public Int32 IndexOf(Tristrip3 value)
		{
			Int32 n = _data.Count;
			Tristrip3[] values = _data.Items;
			if (value == null) {
				for (Int32 i = 0; i < n; i++) {
					if (values[i] == null) {
						return i;
					}
				}
				return -1;
			}
			for (Int32 i = 0; i < n; i++) {
				if ((Object)value == (Object)values[i]) {
					return i;
				}
			}
			return -1;
		}

		Int32 IList.IndexOf(Object value)
		{
			return IndexOf((Tristrip3)value);
		}
		

		public virtual void Insert(Int32 index, Tristrip3 value)
		{
			Int32 i = _data.Count;
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			// An index equal to Count is allowed and appends.
			if (index > i) {
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
			}
			if (_data.IsUnique) {
				EnsureUnique(value);
			}
			// Growth happens before the shift so that the slot at Count exists.
			if (i == _data.Items.Length) {
				_data.EnsureCapacity(i + 1);
			}
			if (index < i) {
				// Array.Copy handles the overlap; with Count 4 and index 1, items 1..3 move to
				// 2..4.
				Array.Copy(_data.Items, index, _data.Items, index + 1, i - index);
			}
			_data.Items[index] = value;
			_data.Count++;
		}

		void IList.Insert(Int32 index, Object value)
		{
			Insert(index, (Tristrip3)value);
		}
		

		/// <summary>
		/// The view shares this list's Data, so later changes made through the source show through
		/// it; it is not a snapshot.
		/// </summary>
		public static Tristrip3List ReadOnly(Tristrip3List collection)
		{
			if (collection == null) {
				throw new BaseArgumentNullException("collection");
			}
			return new ReadOnlyTristrip3List(collection._data);
		}
		

		/// <summary>
		/// Removes only the first reference match; a value that is not present is ignored.
		/// </summary>
		public void Remove(Tristrip3 value)
		{
			Int32 i = IndexOf(value);
			if (i >= 0) {
				RemoveAt(i);
			}
		}

		void IList.Remove(Object value)
		{
			Remove((Tristrip3)value);
		}

		public virtual void RemoveAt(Int32 index)
		{
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (index >= _data.Count) {
				throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
			}
			// Count drops first so that it names the last used slot; with Count 5 and index 1,
			// items 2..4 move to 1..3 and slot 4 is cleared.
			Int32 count = --_data.Count;
			Tristrip3[] items = _data.Items;
			if (index < count) {
				Array.Copy(items, index + 1, items, index, count - index);
			}
			items[count] = null;
		}

		public virtual void RemoveRange(Int32 index, Int32 count)
		{
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (count < 0) {
				throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}
			if (index + count > _data.Count) {
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			}
			if (count == 0) {
				return;
			}
			// Example: Count 10, index 2, count 3: Count becomes 7, items 5..9 move to 2..6, and
			// slots 7..9 are cleared.
			_data.Count -= count;
			if (index < _data.Count) {
				Array.Copy(_data.Items, index + count, _data.Items, index, _data.Count - index);
			}
			Array.Clear(_data.Items, _data.Count, count);
		}
		

		public virtual void Reverse()
		{
			if (_data.Count > 1) {
				Array.Reverse(_data.Items, 0, _data.Count);
			}
		}

		public virtual void Reverse(Int32 index, Int32 count)
		{
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (count < 0) {
				throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}
			if (index + count > _data.Count) {
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			}
			// A range of 0 or 1 items needs no work.
			if (count > 1 && _data.Count > 1) {
				Array.Reverse(_data.Items, index, count);
			}
		}
		
		public virtual void Sort()
		{
			if (_data.Count > 1) {
				// Without a comparer, Array.Sort uses each element's IComparable and throws
				// InvalidOperationException if the items cannot be compared.
				Array.Sort(_data.Items, 0, _data.Count);
			}
		}


		public virtual void Sort(IComparer comparer)
		{
			if (_data.Count > 1) {
				Array.Sort(_data.Items, 0, _data.Count, comparer);
			}
		}

		public virtual void Sort(Int32 index, Int32 count, IComparer comparer)
		{
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			}
			if (count < 0) {
				throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			}
			if (index + count > _data.Count) {
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			}
			if (count > 1 && _data.Count > 1) {
				Array.Sort(_data.Items, index, count, comparer);
			}
		}
		

		/// <summary>
		/// The new array is sized exactly to Count and holds the same item references.
		/// </summary>
		public Tristrip3[] ToArray()
		{
			Tristrip3[] array = new Tristrip3[_data.Count];
			Array.Copy(_data.Items, array, _data.Count);
			return array;
		}

		public virtual void TrimToSize()
		{
			// On an empty list SetCapacity(0) allocates DefaultCapacity slots, so Capacity reads
			// 16 afterwards.
			_data.SetCapacity(_data.Count);
		}

		
		/// <summary>
		/// target is how many leading elements of array to append. When unique, each incoming item
		/// is checked against the current contents and against the earlier incoming items before
		/// anything is copied, so a duplicate leaves the list unchanged.
		/// </summary>
		private void AddArray(Tristrip3[] array, Int32 target)
		{
			if (target == 0) {
				return;
			}
			if (_data.IsUnique) {
				for (Int32 i = 0; i < target; i++) {
					EnsureUnique(array[i]);
					for (Int32 j = 0; j < i; j++) {
						if ((Object)array[j] == (Object)array[i]) {
							throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
						}
					}
				}
			}
			// Example: Count 16 in 16 slots plus 40 items needs 56; doubling gives 32, which is
			// too small, so EnsureCapacity uses 56.
			if (_data.Count + target > _data.Items.Length) {
				_data.EnsureCapacity(_data.Count + target);
			}
			Array.Copy(array, 0, _data.Items, _data.Count, target);
			_data.Count += target;
		}

		/// <summary>
		/// Walks from the end; IndexOf returns the first match, so a position below i means an
		/// earlier slot holds the same reference. This throws InvalidOperationException, unlike the
		/// per-value checks.
		/// </summary>
		private void EnsureUnique()
		{
			Tristrip3[] values = _data.Items;
			for (Int32 i = _data.Count - 1; i > 0; i--) {
				if (IndexOf(values[i]) < i) {
					throw new InvalidOperationException("Collection cannot contain duplicate elements.");
				}
			}
		}

		private void EnsureUnique(Tristrip3 value)
		{
			if (IndexOf(value) >= 0) {
				throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
			}
		}

		private void EnsureUnique(Tristrip3 value, Int32 index)
		{
			Int32 i = IndexOf(value);
			if (i >= 0 && i != index) {
				throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
			}
		}

		
		/// <summary>
		/// Holds the shared state; Items.Length is the capacity and only slots below Count hold
		/// items.
		/// </summary>
		[Serializable, NotObfuscate]
		private sealed class Data
		{
			[NotObfuscate]
			public const Int32 DefaultCapacity = 16;

			[NotObfuscate]
			public Tristrip3[] Items;

			[NotObfuscate]
			public Int32 Count;

			[NotObfuscate]
			public Boolean IsUnique;

			public void CheckTargetArray(Array array, Int32 arrayIndex)
			{
				if (array == null) {
					throw new BaseArgumentNullException("array");
				}
				if (array.Rank > 1) {
					throw new BaseArgumentException("Argument cannot be multidimensional.", "array");
				}
				// Returns early so that an empty collection can be copied into an empty array.
				// Example for the last check: Count 3, array length 5, arrayIndex 3 leaves 2 slots
				// and throws.
				if (arrayIndex == 0 && Count == 0) {
					return;
				}
				if (arrayIndex < 0) {
					throw new BaseArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
				}
				if (arrayIndex >= array.Length) {
					throw new BaseArgumentException("Argument must be less than array length.", "arrayIndex");
				}
				if (Count > array.Length - arrayIndex) {
					throw new BaseArgumentException("Argument section must be large enough for collection.", "array");
				}
			}

			/// <summary>
			/// Grows to double the current length, or to DefaultCapacity from zero, but never below
			/// minimum.
			/// </summary>
			public void EnsureCapacity(Int32 minimum)
			{
				Int32 n = (Items.Length == 0) ? DefaultCapacity : Items.Length * 2;
				if (n < minimum) {
					n = minimum;
				}
				SetCapacity(n);
			}

			/// <summary>
			/// Only the first Count items are carried into the new array. A request for zero yields
			/// DefaultCapacity slots rather than an empty array.
			/// </summary>
			public void SetCapacity(Int32 capacity)
			{
				if (capacity == Items.Length) {
					return;
				}
				if (capacity == 0) {
					Items = new Tristrip3[DefaultCapacity];
					return;
				}
				Tristrip3[] values = new Tristrip3[capacity];
				Array.Copy(Items, values, Count);
				Items = values;
			}
		}
		
		/// <summary>
		/// _version holds Count when the enumerator is created or reset, not a modification
		/// counter, so MoveNext only notices changes that alter Count; setting an item, sorting or
		/// reversing goes unnoticed.
		/// </summary>
		[Serializable]
		private sealed class Enumerator : ITristrip3Enumerator, IEnumerator
		{
			private readonly Data _data;
			private Int32 _version;
			private Int32 _index;

			internal Enumerator(Data data)
			{
				this._data    = data;
				this._version = data.Count;
				this._index   = -1;
			}

			public Tristrip3 Current {
				get {
					if (_index < 0 || _index >= _data.Count) {
						throw new InvalidOperationException("Enumerator is not on a collection element.");
					}
					return _data.Items[_index];
				}
			}

			Object IEnumerator.Current {
				get {
					return Current;
				}
			}

			public Boolean MoveNext()
			{
				if (_version != _data.Count) {
					throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
				}
				// Pre-increment moves from -1 to 0 on the first call; the walk ends once _index
				// reaches the captured count.
				return ++_index < _version;
			}

			public void Reset()
			{
				_version = _data.Count;
				_index   = -1;
			}

		}
		
		/// <summary>
		/// Every override that could change Data throws BaseNotSupportedException, and reads go to
		/// the base. Remove is not overridden: it fails through RemoveAt when the value is present
		/// and does nothing when it is absent. The explicit IList members forward to these virtual
		/// ones, so they throw too.
		/// </summary>
		private sealed class ReadOnlyTristrip3List : Tristrip3List
		{
			public ReadOnlyTristrip3List(Data data) 
				: base(data)
			{
			}

			public override Int32 Capacity {
				get {
					return base.Capacity;
				}
				set {
					throw new BaseNotSupportedException("Read-only collections cannot be modified.");
				}
			}

			public override Boolean IsFixedSize {
				get {
					return true;
				}
			}

			public override Boolean IsReadOnly {
				get {
					return true;
				}
			}

			public override Boolean IsUnique {
				get {
					return base.IsUnique;
				}
				set {
					throw new BaseNotSupportedException("Read-only collections cannot be modified.");
				}
			}

			public override Tristrip3 this[Int32 index] {
				get {
					return base[index];
				}
				set {
					throw new BaseNotSupportedException("Read-only collections cannot be modified.");
				}
			}


			public override Int32 Add(Tristrip3 value)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override void AddRange(Tristrip3List collection)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override void AddRange(Tristrip3[] array)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			

			public override void Clear()
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override Object Clone()
			{
				// base.Clone builds a plain Tristrip3List with its own Data; wrapping that Data
				// yields a read-only list detached from the source.
				return new ReadOnlyTristrip3List(((Tristrip3List)base.Clone())._data);
			}
			

			public override void Insert(Int32 index, Tristrip3 value)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			
			

			public override void RemoveAt(Int32 index)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override void RemoveRange(Int32 index, Int32 count)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			

			public override void Reverse()
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override void Reverse(Int32 index, Int32 count)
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

			public override void Sort(Int32 index, Int32 count, IComparer comparer)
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
