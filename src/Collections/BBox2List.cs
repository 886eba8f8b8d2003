/*
 * Keeps BBox2 references in a growable array, with an optional rule that no reference appears
 * twice, read-only views and an enumerator. The items array, the count of used slots and the
 * uniqueness flag all live in one Data object, which read-only views and enumerators share with
 * the list that made them. Mutating methods check their arguments and, when uniqueness is on,
 * check for duplicates before changing anything, so a rejected call leaves the list as it was.
 * Growth goes through Data.EnsureCapacity, and inserts and removals shift the tail with
 * Array.Copy.
 */
using System;
using System.Collections;
using Cad.JalneRel.Geo2D;

using Cad.CyUtil;
namespace Cad.JalneRel.Collections
{
	[Serializable]
	public class BBox2List : IBBox2List, IBBox2Collection, IList, ICollection, IEnumerable, ICloneable
	{
		/// <summary>
		/// The only state. It is shared by reference with any ReadOnlyList and ListEnumerator built
		/// from this list, so their views follow this list's changes.
		/// </summary>
		private readonly Data _data;

		public BBox2List()
		{
			_data = new Data();
			// Starts with DefaultCapacity slots, while the capacity constructor accepts 0 and
			// allocates an empty array. EnsureCapacity treats that empty array as a request for
			// DefaultCapacity.
			_data.Items = new BBox2[Data.DefaultCapacity];
		}

		public BBox2List(int capacity)
		{
			if (capacity < 0) throw new BaseArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
			_data = new Data();
			_data.Items = new BBox2[capacity];
		}

		public BBox2List(BBox2List collection)
		{
			if (collection == null) throw new BaseArgumentNullException("collection");
			_data = new Data();
			// Sized to the source's Count rather than its capacity. The new list is not unique, so
			// AddRange copies without duplicate checks even when the source is unique.
			_data.Items = new BBox2[collection.Count];
			AddRange(collection._data.Items, collection.Count);
		}

		public BBox2List(BBox2[] array)
		{
			if (array == null) throw new BaseArgumentNullException("array");
			_data = new Data();
			_data.Items = new BBox2[array.Length];
			AddRange(array, array.Length);
		}

		/// <summary>
		/// Wraps existing storage without copying. ReadOnly uses it so the wrapper sees later
		/// changes to the source list.
		/// </summary>
		private BBox2List(Data data)
		{
			_data = data;
		}

		public virtual int Capacity
		{
			get { return _data.Items.Length; }
			set
			{
				if (value < _data.Count) throw new BaseArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
				// SetCapacity(0) allocates DefaultCapacity slots, so setting Capacity to 0 on an
				// empty list makes the getter report 16.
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
				if (value == _data.IsUnique) return;
				// Turning the rule on checks the current items first and throws if any reference
				// repeats, leaving the flag false. Turning it off never checks.
				if (value) CheckUniqueItems();
				_data.IsUnique = value;
			}
		}

		public virtual BBox2 this[int index]
		{
			get
			{
				if (index < 0) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
				if (index >= _data.Count) throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
				return _data.Items[index];
			}
			set
			{
				if (index < 0) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
				if (index >= _data.Count) throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
				// The check passes when value already sits at this same index, so writing an item
				// back to its own slot is allowed.
				if (_data.IsUnique) CheckUniqueItem(value, index);
				_data.Items[index] = value;
			}
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (BBox2)value; }
		}

		public object SyncRoot
		{
			// Returns the shared Data object, so locking a list and a read-only view of it locks
			// the same object.
			get { return _data; }
		}

		public virtual int Add(BBox2 value)
		{
			// Checked before any growth or write, so a duplicate leaves Count and capacity
			// unchanged.
			if (_data.IsUnique) CheckUniqueItem(value);
			int count = _data.Count;
			if (count == _data.Items.Length) _data.EnsureCapacity(count + 1);
			_data.Items[count] = value;
			// The post-increment returns the old Count, which is the index the item was stored at.
			return _data.Count++;
		}

		int IList.Add(object value)
		{
			return Add((BBox2)value);
		}

		public virtual void AddRange(BBox2List collection)
		{
			if (collection == null) throw new BaseArgumentNullException("collection");
			AddRange(collection._data.Items, collection.Count);
		}

		public virtual void AddRange(BBox2[] array)
		{
			if (array == null) throw new BaseArgumentNullException("array");
			AddRange(array, array.Length);
		}

		public int BinarySearch(BBox2 value, IComparer comparer)
		{
			// Array.BinarySearch needs the used range sorted by the same comparer. On a miss it
			// returns the bitwise complement of the insertion point.
			return Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);
		}

		public int BinarySearch(int index, int count, BBox2 value, IComparer comparer)
		{
			if (index < 0) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (count < 0) throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if (index + count > _data.Count) throw new BaseArgumentException("Arguments denote invalid range of elements.");
			return Array.BinarySearch(_data.Items, index, count, value, comparer);
		}

		public virtual void Clear()
		{
			if (_data.Count == 0) return;
			// Nulls the used slots so the array holds no references after clearing, and keeps the
			// current capacity.
			Array.Clear(_data.Items, 0, _data.Count);
			_data.Count = 0;
		}

		/// <summary>
		/// Shallow copy: the new list holds the same BBox2 references and the same uniqueness flag,
		/// but has its own array sized to Count.
		/// </summary>
		public virtual object Clone()
		{
			BBox2List result = new BBox2List(_data.Count);
			Array.Copy(_data.Items, 0, result._data.Items, 0, _data.Count);
			result._data.Count = _data.Count;
			result._data.IsUnique = _data.IsUnique;
			return result;
		}

		public bool Contains(BBox2 value)
		{
			// Matches by reference identity through IndexOf, not by value.
			return this.IndexOf(value)>=0;
		}

		bool IList.Contains(object value)
		{
			return Contains((BBox2)value);
		}

		/// <summary>
		/// Deep copy: each non-null item is replaced by its Clone() result and null slots stay
		/// null. The new list is not unique, since fresh clones share no references with the
		/// source.
		/// </summary>
		public BBox2List Copy()
		{
			int c = _data.Count;
			BBox2List list = new BBox2List(c);
			BBox2[] sourceItems = _data.Items;
			BBox2[] copyItems = list._data.Items;
			for (int i = 0; i < c; i++)
			{
				if (sourceItems[i] != null)
					copyItems[i] = (BBox2)sourceItems[i].Clone();
			}
			list._data.Count = c;
			return list;
		}

		public void CopyTo(BBox2[] array)
		{
			((ICollection)this).CopyTo(array, 0);
		}

		public void CopyTo(BBox2[] array, int arrayIndex)
		{
			((ICollection)this).CopyTo(array, arrayIndex);
		}

		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			// Validation happens before Array.Copy, so a bad target array is rejected before any
			// element is written.
			_data.CheckTargetArray(array, arrayIndex);
			Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
		}

		public IBBox2Enumerator GetEnumerator()
		{
			return new ListEnumerator(_data);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)GetEnumerator();
		}

		/// <summary>
		/// Null is matched against null slots, and any other value only against the identical
		/// reference. Two boxes that compare equal but are different objects count as different,
		/// and uniqueness and Remove follow the same rule.
		/// </summary>
		public int IndexOf(BBox2 value)
		{
			int count = _data.Count;
			BBox2[] items = _data.Items;
			if (value == null)
			{
				for (int i = 0; i < count; i++)
				{
					if (items[i] == null)
					{
						return i;
					}
				}
				return -1;
			}
			for (int j = 0; j < count; j++)
			{
				if (object.ReferenceEquals(value, items[j]))
				{
					return j;
				}
			}
			return -1;

		}

		int IList.IndexOf(object value)
		{
			return IndexOf((BBox2)value);
		}

		public virtual void Insert(int index, BBox2 value)
		{
			int count = _data.Count;
			if (index < 0) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (index > count) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
			// Uniqueness is checked against existing items before the array is grown or shifted.
			if (_data.IsUnique) CheckUniqueItem(value);
			if (count == _data.Items.Length) _data.EnsureCapacity(count + 1);
			// Shifts items from index onward one slot to the right. When index equals Count, this
			// appends and nothing moves.
			if (index < count) Array.Copy(_data.Items, index, _data.Items, index + 1, count - index);
			_data.Items[index] = value;
			_data.Count++;
		}

		void IList.Insert(int index, object value)
		{
			this.Insert(index, (BBox2)value);
		}

		public static BBox2List ReadOnly(BBox2List collection)
		{
			if (collection == null) throw new BaseArgumentNullException("collection");
			// The returned view shares this list's Data, so it reflects later changes made through
			// the original list but refuses its own mutating calls.
			return new ReadOnlyList(collection._data);
		}

		public void Remove(BBox2 value)
		{
			int index = IndexOf(value);
			// Only the first reference-equal occurrence is removed, and a missing value is
			// silently ignored.
			if (index >= 0) RemoveAt(index);
		}

		void IList.Remove(object value)
		{
			Remove((BBox2)value);
		}

		public virtual void RemoveAt(int index)
		{
			if (index < 0) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (index >= _data.Count) throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
			int count;
			BBox2[] items;
			// Count is decremented first, so count is now the index of the last used slot, which
			// becomes empty after the shift.
			count = --_data.Count;
			items = _data.Items;
			if (index < count) Array.Copy(items, index + 1, items, index, count - index);
			// Clears the vacated slot so the array holds no stale reference to the moved last
			// item.
			items[count] = null;

		}

		public virtual void RemoveRange(int index, int count)
		{
			if (index < 0) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (count < 0) throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if (index + count > _data.Count) throw new BaseArgumentException("Arguments denote invalid range of elements.");
			if (count == 0) return;
			// Example: Count 10, index 2, count 3 makes Count 7, copies the 5 items at 5..9 down
			// to 2..6, then clears 7..9.
			_data.Count -= count;
			if (index < _data.Count)
			{
				Array.Copy(
					_data.Items, index + count,
					_data.Items, index,
					_data.Count - index);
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
			if (index < 0) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (count < 0) throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if (index + count > _data.Count) throw new BaseArgumentException("Arguments denote invalid range of elements.");
			if (count > 1 && _data.Count > 1)
			{
				Array.Reverse(_data.Items, index, count);
			}
		}

		public virtual void Sort()
		{
			if (_data.Count > 1)
			{
				// Uses the default comparer for BBox2, so the items must provide their own
				// ordering. Sorting only reorders the slots and leaves uniqueness intact.
				Array.Sort<BBox2>(_data.Items, 0, _data.Count);
			}
		}

		public virtual void Sort(IComparer comparer)
		{
			if (_data.Count > 1)
			{
				Array.Sort(_data.Items, 0, _data.Count, comparer);
			}
		}

		public virtual void Sort(int index, int count, IComparer comparer)
		{
			if (index < 0) throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
			if (count < 0) throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
			if (index + count > _data.Count) throw new BaseArgumentException("Arguments denote invalid range of elements.");
			if (count > 1 && _data.Count > 1)
			{
				Array.Sort(_data.Items, index, count, comparer);
			}
		}

		public BBox2[] ToArray()
		{
			// The result is exactly Count long, with no spare capacity slots.
			BBox2[] array = new BBox2[_data.Count];
			Array.Copy(_data.Items, array, _data.Count);
			return array;
		}

		public virtual void TrimToSize()
		{
			// On an empty list this gives DefaultCapacity slots, not zero, because of how
			// SetCapacity treats 0.
			_data.SetCapacity(_data.Count);
		}

		/// <summary>
		/// Shared by the constructors and public AddRange overloads. Only the first count entries
		/// of array are used, which lets another list's oversized Items array be passed directly.
		/// </summary>
		private void AddRange(BBox2[] array, int count)
		{
			if (count == 0) return;
			if (_data.IsUnique)
			{
				// Each incoming item is checked against the existing items and against the earlier
				// incoming items. All checks run before anything is copied, so a duplicate leaves
				// the list unchanged.
				for (int i = 0; i < count; i++)
				{
					CheckUniqueItem(array[i]);
					for (int j = 0; j < i; j++)
					{
						if (object.ReferenceEquals(array[i], array[j])) throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
					}
				}
			}
			if (_data.Count + count > _data.Items.Length) _data.EnsureCapacity(_data.Count + count);
			Array.Copy(array, 0, _data.Items, _data.Count, count);
			_data.Count += count;
		}

		private void CheckUniqueItems()
		{
			BBox2[] items = _data.Items;
			// IndexOf returns the first occurrence, so a result below i means the same reference
			// appears earlier. Index 0 has nothing before it and is skipped.
			for (int i = _data.Count-1; i > 0; i--)
			{
				if (IndexOf(items[i]) < i) throw new InvalidOperationException("Collection cannot contain duplicate elements.");
			}
		}

		private void CheckUniqueItem(BBox2 value)
		{
			if (IndexOf(value) >= 0) throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
		}

		private void CheckUniqueItem(BBox2 value, int index)
		{
			// Finding value at index itself is not a conflict, which the indexer setter relies on
			// when an item is stored back in place.
			int otherIndex = IndexOf(value);
			if (otherIndex >= 0 && otherIndex != index) throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
		}

		/// <summary>
		/// Subclass that shares another list's Data. Every member that would change items, order,
		/// capacity or the uniqueness flag throws, while reads fall through to the base class.
		/// </summary>
		private sealed class ReadOnlyList : BBox2List
		{
			public ReadOnlyList(Data data) : base(data)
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

			public override BBox2 this[int index]
			{
				get { return base[index]; }
				set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
			}

			public override int Add(BBox2 value)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override void AddRange(BBox2List collection)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override void AddRange(BBox2[] array)
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override void Clear()
			{
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}

			public override object Clone()
			{
				// The base Clone gives an independent shallow copy, which is then wrapped, so the
				// clone is read-only but no longer follows the source.
				BBox2List collection = (BBox2List)base.Clone();
				return new ReadOnlyList(collection._data);
			}

			public override void Insert(int index, BBox2 value)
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

		[Serializable]
		private sealed class Data
		{
			/// <summary>
			/// Used both when growing an empty array and when capacity 0 is requested.
			/// </summary>
			public const int DefaultCapacity = 16;

			public BBox2[] Items;
			public int Count;
			public bool IsUnique;

			public void CheckTargetArray(Array array, int arrayIndex)
			{
				if (array == null) throw new BaseArgumentNullException("array");
				if (array.Rank > 1) throw new BaseArgumentException("Argument cannot be multidimensional.", "array");
				// Copying an empty collection to index 0 is allowed even into a zero-length array.
				// Otherwise the later checks would reject index 0 of an empty array.
				if (arrayIndex == 0 && this.Count == 0) return;
				if (arrayIndex < 0) throw new BaseArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
				if (arrayIndex >= array.Length) throw new BaseArgumentException("Argument must be less than array length.", "arrayIndex");
				// Example: array length 5, arrayIndex 3, Count 3: only 2 slots remain, so this
				// throws.
				if (this.Count > array.Length-arrayIndex) throw new BaseArgumentException("Argument section must be large enough for collection.", "array");
			}

			public void EnsureCapacity(int minimum)
			{
				// Doubles the current length, or uses DefaultCapacity when it is empty, and takes
				// minimum if that is larger. Example: length 16 and minimum 17 gives 32, while
				// length 0 and minimum 40 gives 40.
				int capacity = (this.Items.Length == 0) ? DefaultCapacity : this.Items.Length * 2;
				if (capacity < minimum) capacity = minimum;
				SetCapacity(capacity);
			}

			public void SetCapacity(int capacity)
			{
				// Callers must keep capacity at or above Count, since only the first Count items
				// are copied into the new array.
				if (capacity == this.Items.Length) return;
				if (capacity == 0)
					this.Items = new BBox2[DefaultCapacity];
				else
				{
					BBox2[] items = new BBox2[capacity];
					Array.Copy(this.Items, items, this.Count);
					this.Items = items;
				}
			}
		}

		[Serializable]
		private sealed class ListEnumerator : IBBox2Enumerator, IEnumerator
		{
			private readonly Data _data;
			/// <summary>
			/// Holds the list's Count when enumeration began or was Reset, not a modification
			/// counter. Only a change in Count is detected, so replacing, sorting or reversing
			/// items during enumeration passes unnoticed.
			/// </summary>
			private int _version;
			private int _index;
			internal ListEnumerator(Data data)
			{
				_data = data;
				_version = data.Count;
				_index = -1;
			}

			public BBox2 Current
			{
				get
				{
					// Also throws before the first MoveNext and after the last, when _index is -1
					// or equals Count.
					if (_index < 0 || _index >= _data.Count) throw new InvalidOperationException("Enumerator is not on a collection element.");
					return _data.Items[_index];
				}
			}

			object IEnumerator.Current
			{
				get { return this.Current; }
			}

			public bool MoveNext()
			{
				if (_version != _data.Count) throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
				// Iteration stops at the recorded count. For an empty list the first call returns
				// false.
				return ++_index < _version;
			}

			public void Reset()
			{
				// Takes a fresh Count snapshot, so an enumerator invalidated by adds or removes
				// can be used again after Reset.
				_version = _data.Count;
				_index = -1;
			}
		}
	}
}
