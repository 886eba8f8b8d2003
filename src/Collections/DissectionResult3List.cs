using System;
using System.Collections;
using Cad.CyUtil;
using Cad.JalneRel.Geo3D;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Collections {
	/// <summary>
	/// Typed growable list of DissectionResult3 values. All state lives in one ListStorage object,
	/// so a read-only view can share it with the list it wraps. Only the first Count slots of Items
	/// hold elements. Every slot from Count up to Items.Length is kept null by Clear, RemoveAt and
	/// RemoveRange.
	/// </summary>
	[Serializable]
	[NineRays.Obfuscator.NotObfuscate]
	public class DissectionResult3List : IDissectionResult3List, IList, ICollection, IEnumerable {
		[NineRays.Obfuscator.NotObfuscate]
		private readonly ListStorage _data;

		#region Construction and Destruction
		/// <summary>
		/// Wraps an existing storage object without copying it. ReadOnlyList uses this, so changes
		/// made through the original list are visible in the view.
		/// </summary>
		private DissectionResult3List(ListStorage data) {
			_data = data;
		}
		
		/// <summary>
		/// Constructs an empty collection.
		/// </summary>

		public DissectionResult3List() {
			// Starts at DefaultCapacity (16) slots, so the first 16 Adds need no reallocation.
			_data = new ListStorage();
			_data.Items = new DissectionResult3[ListStorage.DefaultCapacity];
		}
		
		/// <summary>
		/// Constructs an empty collection with the specified <paramref
		/// name="capacity"/>.
		/// </summary>
		/// 
		/// <param name="capacity">
		/// The number of elements the collection can initially store.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="capacity"/> is less than zero.</para>
		/// </exception>

		public DissectionResult3List(int capacity) {
			// A capacity of zero is accepted. The first Add then grows the array to
			// DefaultCapacity through EnsureCapacity.
			if (capacity < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"capacity", capacity, "Argument cannot be negative.");
			
			_data = new ListStorage();
			// Exactly capacity slots are allocated here. SetCapacity is not used, so zero really
			// does give an empty array.
			_data.Items = new DissectionResult3[capacity];
		}
		
		/// <summary>
		/// Constructs a collection around the information in <paramref
		/// name="collection"/>.
		/// </summary>
		/// 
		/// <param name="collection">
		/// The original collection to wrap up.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentNullException">
		/// <para><paramref name="collection"/> is a null reference.</para>
		/// </exception>

		public DissectionResult3List(DissectionResult3List collection) {
			// The new array is sized to the source's Count, not its capacity, so the copy carries
			// no spare slots. IsUnique is not carried over and starts false, so AddRange skips the
			// duplicate check.
			if (collection == null)
				throw new Cad.CyUtil.BaseArgumentNullException("collection");
			
			_data = new ListStorage();
			_data.Items = new DissectionResult3[collection.Count];
			// Only the first Count items of the source storage are copied. Its unused tail is
			// never read as elements.
			AddRange(collection._data.Items, collection.Count);
		}
		
		/// <summary>
		/// Constructs a collection around the information in <paramref
		/// name="array"/>.
		/// </summary>
		/// 
		/// <param name="array">
		/// The original array to wrap up.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentNullException">
		/// <para><paramref name="array"/> is a null reference.</para>
		/// </exception>

		public DissectionResult3List(DissectionResult3[] array) {
			// Null entries inside the array are accepted and copied as they stand.
			if (array == null)
				throw new Cad.CyUtil.BaseArgumentNullException("array");
			
			_data = new ListStorage();
			// With an empty array the storage is zero-length, and AddRange returns at once because
			// amount is 0.
			_data.Items = new DissectionResult3[array.Length];
			AddRange(array, array.Length);
		}
		#endregion

		#region Listing
		/// <summary>
		/// Gets or sets the number of elements the collection can store.
		/// </summary>
		/// 
		/// <value>
		/// The number of elements the collection can store.
		/// </value>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para>In a set operation, <paramref name="value"/> is less than <see
		/// cref="Count">Count</see>.</para>
		/// </exception>

		public virtual int Capacity {
			// This is the allocated length, not the element count. It is always at least Count.
			get {return _data.Items.Length;}
			set {
				// Shrinking below Count would drop live elements, so it is refused before storage
				// is touched.
				if (value < _data.Count)
					throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
						"Capacity", value, "Value cannot be less than Count.");
				
				// SetCapacity copies the existing elements into a new array of this length. A
				// value of 0 (possible only when Count is 0) allocates DefaultCapacity slots
				// rather than an empty array.
				_data.SetCapacity(value);
			}
		}
		
		/// <summary>
		/// Gets the number of elements actually contained in the collection.
		/// </summary>
		/// 
		/// <value>
		/// The number of elements actually contained in the collection.</value>
		
		public int Count {
			// Count, not Items.Length, bounds every read, search and copy in this class.
			get {return _data.Count;}
		}
		
		/// <summary>
		/// Gets a value indicating whether the collection has a fixed size.
		/// </summary>
		/// 
		/// <value>
		/// <para>false in all cases.</para>
		/// </value>
		
		public virtual bool IsFixedSize {
			get {return(false);}
		}
		
		/// <summary>
		/// Gets a value indicating whether the collection is read-only.
		/// </summary>
		/// 
		/// <value>
		/// <para>false in all cases.</para>
		/// </value>
		
		public virtual bool IsReadOnly {
			get {return(false);}
		}
		
		/// <summary>
		/// Gets a value indicating whether the collection is safe for multi-
		/// threaded operations.
		/// </summary>
		/// 
		/// <value>
		/// false in all cases.</value>
		
		public bool IsSynchronized {
			get {return(false);}
		}
		
		/// <summary>
		/// Gets or sets whether the collection is unique, that is it cannot
		/// contain duplicate elements.
		/// </summary>
		/// <value>
		/// Whether the collection is unique.
		/// </value>
		/// 
		/// <remarks>
		/// An attempt to make a non-unique collection unique will occur only if
		/// the collection does not already have duplicate elements.  If the
		/// collection contains duplicate elements, an InvalidOperationException
		/// is raised.
		/// </remarks>
		/// 
		/// <exception cref="System.InvalidOperationException">
		/// <para>
		/// A non-unique collection cannot be made unique because it already
		/// contains duplicate elements.
		/// </para>
		/// </exception>

		public virtual bool IsUnique {
			// Uniqueness is compared with IndexOf, which uses the == operator on
			// DissectionResult3.
			get {return(_data.IsUnique);}
			set {
				// Setting the same value again is a no-op and skips the full duplicate scan.
				if (value == _data.IsUnique)
					return;
				
				// Turning uniqueness on validates existing contents first. If a duplicate exists,
				// the flag stays false and InvalidOperationException propagates. Turning it off
				// never fails.
				if (value)
					CheckForDuplicates();
				
				_data.IsUnique = value;
			}
		}
		
		#endregion

		#region Indexed Listing
		/// <summary>
		/// Gets or sets the value for the specified collection index.
		/// </summary>
		/// 
		/// <param name="index">
		/// The collection index to get or set the value for.
		/// </param>
		/// 
		/// <returns>
		/// The value at the specified collection index.
		/// </returns>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is negative or not less than
		/// <see cref="Count">Count</see>.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>
		/// An attempt is being made to set a duplicate element in a unique
		/// collection, or an attempt is being made to set an element in a
		/// read-only collection.
		/// </para>
		/// </exception>

		public virtual DissectionResult3 this[int index] {
			// Both bounds are checked against Count rather than the array length, so spare
			// capacity slots can never be read.
			get {
				if (index < 0)
					throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
						"index", index, "Argument cannot be negative.");
					
				if (index >= _data.Count)
					throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
						"index", index, "Argument must be less than Count.");
				
				return(_data.Items[index]);
			}
			// Same bounds as the getter: the setter replaces an element and never extends the
			// list.
			set {
				if (index < 0)
					throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
						"index", index, "Argument cannot be negative.");
					
				if (index >= _data.Count)
					throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
						"index", index, "Argument must be less than Count.");
				
				// The index is passed so that writing a value back into the slot it already
				// occupies is not reported as a duplicate.
				if (_data.IsUnique)
					CheckForDuplicates(value, index);
				
				_data.Items[index] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the value for the specified collection index.
		/// </summary>
		/// 
		/// <param name="index">
		/// The collection index to get or set the value for.
		/// </param>
		/// 
		/// <value>
		/// The value at the specified collection index.
		/// </value>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is negative or not less than
		/// <see cref="Count">Count</see>.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>
		/// An attempt is being made to set a duplicate element in a unique
		/// collection, or an attempt is being made to set an element in a
		/// read-only collection.
		/// </para>
		/// </exception>

		object System.Collections.IList.this[int index] {
			get {return(this[index]);}
			// A value that is not a DissectionResult3 fails the cast with InvalidCastException
			// before any bounds check runs.
			set {this[index] = (DissectionResult3)value;}
		}
		
		/// <summary>
		/// Gets an object that can be used to synchronize collection access.
		/// </summary>
		/// 
		/// <value>
		/// An object that can be used to synchronize collection access.
		/// </value>
		
		public object SyncRoot {
			// The shared storage object is the lock target, so a read-only view and its source
			// list return the same SyncRoot.
			get {return(_data);}
		}
		#endregion

		#region Append
		/// <summary>
		/// Adds a value to the end of the collection.
		/// </summary>
		/// 
		/// <param name="value">
		/// The value to be added to the collection.
		/// </param>
		/// 
		/// <returns>
		/// The index of the added value.
		/// </returns>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>
		/// The value would be a duplicate in a unique collection, or the
		/// collection is read-only and therefore cannot be extended.
		/// </para>
		/// </exception>

		public virtual int Add(DissectionResult3 value) {
			// The duplicate check runs before any growth, so a rejected value leaves capacity and
			// Count unchanged.
			if (_data.IsUnique)
				CheckForDuplicates(value);
			
			int count = _data.Count;
			// Growth happens only when the array is exactly full. EnsureCapacity doubles it, so
			// appends cost amortised constant time. Example: a full 16-slot array grows to 32.
			if (count == _data.Items.Length)
				_data.EnsureCapacity(count + 1);
			
			_data.Items[count] = value;
			// Post-increment returns the index the value was stored at, which is the old Count.
			return(_data.Count++);
		}
		
		/// <summary>
		/// Adds a value to the end of the collection.
		/// </summary>
		/// 
		/// <param name="value">
		/// The value to be added to the collection.
		/// </param>
		/// 
		/// <returns>
		/// The index of the added value.
		/// </returns>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>
		/// The value would be a duplicate in a unique collection, or the
		/// collection is read-only and therefore cannot be extended.
		/// </para>
		/// </exception>

		int System.Collections.IList.Add(object value) {
			// The cast throws InvalidCastException for values of another type, as the IList
			// contract permits.
			return(Add((DissectionResult3)value));
		}
		
		/// <summary>
		/// Adds contents of <paramref name="collection"/> to the end of the
		/// collection.
		/// </summary>
		/// 
		/// <param name="collection">
		/// Values to be added to the end of the collection.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentNullException">
		/// <para><paramref name="collection"/> is a null reference.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>
		/// One or more of the values would be a duplicate in a unique
		/// collection, or the collection is read-only and therefore cannot be
		/// extended.
		/// </para>
		/// </exception>

		public virtual void AddRange(DissectionResult3List collection) {
			if (collection == null)
				throw new Cad.CyUtil.BaseArgumentNullException("collection");
			
			// Passes the source's raw storage together with its Count, so slots past Count are not
			// appended.
			AddRange(collection._data.Items, collection.Count);
		}

		/// <summary>
		/// Adds contents of <paramref name="array"/> to the end of the
		/// collection.
		/// </summary>
		/// 
		/// <param name="array">
		/// Values to be added to the end of the collection.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentNullException">
		/// <para><paramref name="array"/> is a null reference.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>
		/// One or more of the values would be a duplicate in a unique
		/// collection, or the collection is read-only and therefore cannot be
		/// extended.
		/// </para>
		/// </exception>

		public virtual void AddRange(DissectionResult3[] array) {
			if (array == null)
				throw new Cad.CyUtil.BaseArgumentNullException("array");
			
			// Every element of the array is appended, nulls included.
			AddRange(array, array.Length);
		}
		#endregion

		#region Search and Sort
		/// <summary>
		/// Searches the entire sorted array for a specified <paramref
		/// name="value"/> using the <paramref name="comparer"/> and returns the
		/// zero-based index of the element.
		/// </summary>
		/// <param name="value">
		/// The value to locate.
		/// </param>
		/// 
		/// <param name="comparer">
		/// The implementation of the <see cref="System.Collections.IComparer"
		/// />> to use when comparing.  <p>A null reference is permitted only if
		/// the value itself implements the <see cref="IComparable">IComparable
		/// </see> interface.  In this case a <paramref name="comparer"/> is not
		/// needed, and a null reference can be passed for <paramref
		/// name="comparer"/>.</p>
		/// </param>
		/// 
		/// <returns>
		/// The zero-based index of <paramref name="value"/> in the entire sorted
		/// array, if <paramref name="value"/> is found; otherwise, the bitwise
		/// complement of the index where <paramref name="value"/> 
		/// </returns>
		/// 
		/// <exception cref="System.InvalidOperationException">
		/// <para><paramref name="comparer"/> is a null reference.</para>
		/// <para>-and-</para>
		/// <para><paramref name="value"/> is not an <see cref="IComparable">
		/// IComparable</see>.</para>
		/// </exception>
		/// 
		/// <exception cref="System.ArgumentException">
		/// <para><paramref name="value"/> does not implement the <see
		/// cref="IComparable">IComparable</see> interface, and <paramref
		/// name="comparer"/> cannot perform comparisons on it.</para>
		/// </exception>
		
		public int BinarySearch(DissectionResult3 value,
				System.Collections.IComparer comparer) {
			// Only the first Count slots are searched. The result follows Array.BinarySearch: a
			// non-negative index when found, otherwise the bitwise complement of the insertion
			// point. Example: searching for a value between the elements at 2 and 3 returns ~3,
			// which is -4. The list must already be sorted by the same comparer, or the result is
			// undefined.
			return(Array.BinarySearch(_data.Items, 0, _data.Count, value,
				comparer));
		}
		
		/// <summary>
		/// Searches the entire sorted array for a specified <paramref
		/// name="value"/> using the <paramref name="comparer"/>, starting at
		/// <paramref name="index"/>, and returns the zero-based index of the
		/// element.
		/// </summary>
		/// <param name="index">
		/// The zero-based starting index of the range to search.
		/// </param>
		/// 
		/// <param name="count">
		/// The length of the range to search.
		/// </param>
		/// 
		/// <param name="value">
		/// The value to locate.
		/// </param>
		/// 
		/// <param name="comparer">
		/// The implementation of the <see cref="System.Collections.IComparer"
		/// />> to use when comparing.  <p>A null reference is permitted only if
		/// the value itself implements the <see cref="IComparable">IComparable
		/// </see> interface.  In this case a <paramref name="comparer"/> is not
		/// needed, and a null reference can be passed for <paramref
		/// name="comparer"/>.</p>
		/// </param>
		/// 
		/// <returns>
		/// The zero-based index of <paramref name="value"/> in the entire sorted
		/// array, if <paramref name="value"/> is found; otherwise, the bitwise
		/// complement of the index where <paramref name="value"/> 
		/// </returns>
		/// 
		/// <exception cref="System.InvalidOperationException">
		/// <para><paramref name="comparer"/> is a null reference.</para>
		/// <para>-and-</para>
		/// <para><paramref name="value"/> is not an <see cref="IComparable">
		/// IComparable</see>.</para>
		/// </exception>
		/// 
		/// <exception cref="System.ArgumentException">
		/// <para><paramref name="value"/> does not implement the <see
		/// cref="IComparable">IComparable</see> interface, and <paramref
		/// name="comparer"/> cannot perform comparisons on it.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <br/>
		/// <para>-or-</para>
		/// <br/>
		/// <para><paramref name="count"/> is less than zero.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentException">
		/// <para><paramref name="index"/> plus <paramref name="count"/>
		/// specifies an element not in the collection.</para>
		/// </exception>
		
		public int BinarySearch(int index, int count, DissectionResult3 value,
				System.Collections.IComparer comparer) {
			// The range is validated here against Count, because Array.BinarySearch would only
			// check it against the larger array length and could search unused slots.
			if (index < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative.");
					
			if (count < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"count", count, "Argument cannot be negative.");
					
			// index + count may equal Count, so a range ending at the last element is allowed.
			// Example: with Count 5, index 3 and count 2 are valid.
			if (index + count > _data.Count)
				throw new Cad.CyUtil.BaseArgumentException(
					"Arguments denote invalid range of elements.");

			return(Array.BinarySearch(_data.Items, index, count, value,
				comparer));
		}

		/// <summary>
		/// Removes all elements.
		/// </summary>
		
		public virtual void Clear() {
			// An empty list returns early, leaving the array untouched.
			if (_data.Count == 0)
				return;
				
			// Used slots are nulled so the array holds no references to removed elements. Capacity
			// is kept for reuse.
			Array.Clear(_data.Items, 0, _data.Count);
			_data.Count = 0;
		}
		
		/// <summary>
		/// Shallow-copies the collection.
		/// </summary>
		/// 
		/// <remarks>
		/// <para>
		/// The cloned copy should not return the same instance, rather an
		/// instance whose container is different but whose element values are
		/// the same.  However if elements are referenced types, they the
		/// cloned copy's elements will reference the same objects as the
		/// original.
		/// </para>
		/// </remarks>
		/// 
		/// <returns>
		/// The cloned copy of the collection.
		/// </returns>

		public virtual object Clone() {
			// The clone is sized to Count, so it has no spare capacity even if this list does.
			var list = new DissectionResult3List(_data.Count);
			// Only element references are copied. Both lists point at the same DissectionResult3
			// objects.
			Array.Copy(_data.Items, 0, list._data.Items, 0, _data.Count);
			
			// Count and IsUnique are written directly to storage. Going through the IsUnique
			// setter is unnecessary because the source already satisfied the rule.
			list._data.Count = _data.Count;
			// The clone keeps the source's uniqueness setting, unlike Copy and the copy
			// constructors.
			list._data.IsUnique = _data.IsUnique;
			return(list);
		}
		
		/// <summary>
		/// Determines whether an element is in the collection.
		/// </summary>
		/// 
		/// <param name="value">
		/// The value to locate in the collection.
		/// </param>
		/// 
		/// <returns>
		/// true if <paramref name="value"/> is found in the collection;
		/// otherwise, false.
		/// </returns>

		public bool Contains(DissectionResult3 value) {
			// Membership uses the same == comparison as IndexOf, so null can be found as an
			// element.
			return(IndexOf(value) >= 0);
		}
		
		/// <summary>
		/// Determines whether an element it s in the collection.
		/// </summary>
		/// 
		/// <param name="value">
		/// The value to locate in the collection.
		/// </param>
		/// 
		/// <returns>
		/// true if <paramref name="value"/> is found in the collection;
		/// otherwise, false.
		/// </returns>

		bool System.Collections.IList.Contains(object value) {
			return(Contains((DissectionResult3)value));
		}
		
		/// <summary>
		/// Creates a deep-copy the collection.
		/// </summary>
		/// 
		/// <remarks>
		/// <para>
		/// The deep-copy is like Clone(), except that if the elements are
		/// referenced types implementing the <see cref="ICloneable">ICloneable
		/// </see> interface, the Clone() methods for each element is invoked,
		/// and the copy almost never returns any original objects.
		/// </para>
		/// <para>
		/// The copy uses the <see cref="ICloneable">ICloneable</see> interface
		/// if the element type implements it, either quietly or by throwing an
		/// exception as appropriate.  If your element type does not implement
		/// this interface, but it has a method that acts like the <c>Clone()
		/// </c>> member of <see cref="ICloneable">ICloneable</see> then the
		/// <c>Copy()</c> method cannot be used, and you should use the <c>Clone(
		/// )</c> method.
		/// </para>
		/// </remarks>
		/// 
		/// <returns>
		/// The deep-copied collection.
		/// </returns>

		public DissectionResult3List Copy() {
			// Deep copy: each non-null element is replaced by its own Clone result, and null slots
			// stay null. IsUnique is not copied, so the result starts non-unique.
			int count = _data.Count;
			var list = new DissectionResult3List(count);
			
			DissectionResult3[] source = _data.Items;
			DissectionResult3[] target = list._data.Items;
			for (int i = 0; i < count; i++) {
				DissectionResult3 value = source[i];
				// Null elements are skipped because calling Clone on them would throw.
				if (value != null)
					target[i] = (DissectionResult3)value.Clone();
			}
			
			list._data.Count = count;
			return(list);
		}
		
		/// <summary>
		/// Copies the data in the collection to <paramref name="array"/> at
		/// index zero.
		/// </summary>
		/// 
		/// <param name="array">
		/// The array to hold the data in the collection.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentNullException">
		/// <para><paramref name="array"/> is a null reference.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentException">
		/// <para><paramref name="array"/> is multidimensional.</para>
		/// <para>-or-</para>
		/// <para><paramref name="array"/> does not have a length large
		/// enough to hold the collection.</para>
		/// </exception>

		public void CopyTo(DissectionResult3[] array) {
			((System.Collections.ICollection)this).CopyTo(array, 0);
		}
		
		/// <summary>
		/// Copies the data in the collection to <paramref name="array"/> at the>
		/// <paramref name="arrayIndex"/>.
		/// </summary>
		/// 
		/// <param name="array">
		/// The array to hold the data in the collection.
		/// </param>
		/// 
		/// <param name="arrayIndex">
		/// The index in <paramref name="array"/> where the collection should
		/// start copying its data.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentNullException">
		/// <para><paramref name="array"/> is a null reference.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="arrayIndex"/> is negative or not less than
		/// the length of <paramref name="array"/>.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentException">
		/// <para><paramref name="array"/> is multidimensional.</para>
		/// <para>-or-</para>
		/// <para><paramref name="array"/> does not have a length large
		/// enough to hold the collection past <paramref name="arrayIndex"/>.
		/// </para>
		/// </exception>

		public void CopyTo(DissectionResult3[] array, int arrayIndex) {
			((System.Collections.ICollection)this).CopyTo(array, arrayIndex);
		}
		
		/// <summary>
		/// Copies the data in the collection to <paramref name="array"/> at
		/// the <paramref name="arrayIndex"/>.
		/// </summary>
		/// 
		/// <param name="array">
		/// The array to hold the data in the collection.
		/// </param>
		/// 
		/// <param name="arrayIndex">
		/// The index in <paramref name="array"/> where the collection should
		/// start copying its data.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentNullException">
		/// <para><paramref name="array"/> is a null reference.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="arrayIndex"/> is negative or not less than
		/// the length of <paramref name="array"/>.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentException">
		/// <para><paramref name="array"/> is multidimensional.</para>
		/// <para>-or-</para>
		/// <para><paramref name="array"/> does not have a length large
		/// enough to hold the collection past <paramref name="arrayIndex"/>.
		/// </para>
		/// </exception>

		void System.Collections.ICollection.CopyTo(Array array,
				int arrayIndex) {
			// Validation is done first, so a bad target leaves the array unmodified. An empty list
			// copying to index 0 passes even for a zero-length array.
			_data.CheckTargetArray(array, arrayIndex);
			// Array.Copy raises an exception if the target's element type cannot hold
			// DissectionResult3.
			Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
		}
		
		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// 
		/// <returns>
		/// An enumerator that can iterate through the collection.
		/// </returns>

		public IDissectionResult3Enumerator GetEnumerator() {
			// The enumerator reads the live shared storage. It detects only changes to Count, so
			// replacing an element through the indexer during enumeration is not reported.
			return(new ListEnumerator(_data));
		}
		
		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// 
		/// <returns>
		/// An enumerator that can iterate through the collection.
		/// </returns>

		System.Collections.IEnumerator System.Collections.IEnumerable
				.GetEnumerator() {
			// ListEnumerator implements both enumerator interfaces, so this cast always succeeds.
			return (System.Collections.IEnumerator)GetEnumerator();
		}
		
		/// <summary>
		/// Returns the zero-based index of the first occurence of a value in
		/// the collection.
		/// </summary>
		/// 
		/// <param name="value">
		/// The value to locate in the collection.
		/// </param>
		/// 
		/// <returns>
		/// The zero-based index of the first occurence of <paramref
		/// name="value"/>.  <p>-1 if value is not found in the collection.</p>
		/// </returns>

		public int IndexOf(DissectionResult3 value) {
			// Storage fields are copied into locals once, before the linear scans.
			int count = _data.Count;
			DissectionResult3[] items = _data.Items;
			
			// Null is searched for separately so == is never asked to compare against a null
			// argument.
			if (value == null) {
				for (int i = 0; i < count; i++)
					if (items[i] == null)
						return(i);
				
				return(-1);
			}
			
			// Linear scan from the front, so the first match wins. Cost is O(Count) per call.
			for (int i = 0; i < count; i++) {
				if (value == items[i])
					return(i);
			}

			return(-1);
		}
		
		/// <summary>
		/// Returns the zero-based index of the first occurence of a value in
		/// the collection.
		/// </summary>
		/// 
		/// <param name="value">
		/// The value to locate in the collection.
		/// </param>
		/// 
		/// <returns>
		/// The zero-based index of the first occurence of <paramref
		/// name="value"/>.  <p>-1 if value is not found in the collection.</p>
		/// </returns>
		
		int System.Collections.IList.IndexOf(object value) {
			// A null object becomes a null element and searches for null slots.
			return IndexOf((DissectionResult3)value);
		}
		#endregion

		#region Insertion
		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">
		/// The zero-based index at which value should be inserted.
		/// </param>
		/// 
		/// <param name="value">
		/// The value to insert into the collection.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is negative or not less than
		/// the length of <paramref name="array"/>.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>
		/// <paramref name="value"/> would be a duplicate for a unique collection,
		/// or the collection is read-only and therefore cannot be extended.
		/// </para>
		/// </exception>

		public virtual void Insert(int index, DissectionResult3 value) {
			// Count is captured before any growth, because the shift below and the final write
			// both depend on the pre-insert length.
			int count = _data.Count;
			if (index < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative.");
					
			// index == Count is allowed and appends at the end.
			if (index > count)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot exceed Count.");
					
			// The duplicate check runs before growth or shifting, so a rejected insert leaves the
			// list unchanged.
			if (_data.IsUnique)
				CheckForDuplicates(value);
			
			// The array grows before the shift so that slot Count exists for the last element to
			// move into.
			if (count == _data.Items.Length)
				_data.EnsureCapacity(count + 1);
				
			// Elements from index to the end move up by one. Array.Copy handles the overlapping
			// ranges correctly. Example: inserting at 1 with Count 4 moves items 1..3 into 2..4.
			if (index < count) {
				Array.Copy(_data.Items, index, _data.Items, index + 1,
					count - index);
			}

			_data.Items[index] = value;
			// Count rises only after the value is stored, so an exception earlier leaves Count
			// unchanged.
			_data.Count++;
		}
		
		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		///
		/// <param name="index">
		/// The zero-based index at which value should be inserted.
		/// </param>
		/// 
		/// <param name="value">
		/// The value to add to the collection.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is negative or not less than
		/// the length of <paramref name="array"/>.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>
		/// <paramref name="value"/> would be a duplicate for a unique collection,
		/// or the collection is read-only and therefore cannot be extended.
		/// </para>
		/// </exception>

		void System.Collections.IList.Insert(int index, object value) {
			// The cast throws InvalidCastException for other types before the index is checked.
			Insert(index, (DissectionResult3)value);
		}
		
		/// <summary>
		/// Returns a read-only instance of this collection.
		/// </summary>
		/// 
		/// <param name="collection">
		/// The readable/writeable collection to produce a read-only instance
		/// of.
		/// </param>
		/// 
		/// <returns>
		/// A read-only version of <paramref name="collection"/>.
		/// </returns>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentNullException">
		/// <para><paramref name="collection"/> is a null reference.</para>
		/// </exception>
		
		public static DissectionResult3List ReadOnly(
				DissectionResult3List collection) {
			// The view shares the collection's storage instead of copying it. Later changes to the
			// collection appear through the view, while writes through the view throw.
			if (collection == null)
				throw new Cad.CyUtil.BaseArgumentNullException("collection");
				
			return(new ReadOnlyList(collection._data));
		}
		#endregion

		#region Removal
		/// <summary>
		/// Removes the first occurance of a value from the collection.
		/// </summary>
		/// 
		/// <param name="value">
		/// The value to locate and remove.
		/// </param>
		///
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>The collection is read-only.</para>
		/// </exception>

		public void Remove(DissectionResult3 value) {
			// Only the first match is removed. A missing value is ignored silently.
			int index = IndexOf(value);
			if (index >= 0)
				RemoveAt(index);
		}
		
		/// <summary>
		/// Removes the first occurance of a value from the collection.
		/// </summary>
		/// 
		/// <param name="value">
		/// The value to locate and remove.
		/// </param>
		///
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>The collection is read-only.</para>
		/// </exception>
		
		void System.Collections.IList.Remove(object value) {
			// A null object removes the first null element, if any.
			Remove((DissectionResult3)value);
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// 
		/// <param name="index">
		/// The zero-based index of the element to remove.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is negative or not less than
		/// the length of <paramref name="array"/>.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>The collection is read-only.</para>
		/// </exception>

		public virtual void RemoveAt(int index) {
			// Count is read before validation so both bounds use the same value.
			int count = _data.Count;
			if (index < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative.");
					
			if (index >= count)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"index", index, "Argument must be less than Count.");
					
			// Count is decremented first. last is then both the new Count and the slot index of
			// the old final element.
			int last = --_data.Count;
			DissectionResult3[] items = _data.Items;
			// Elements after index move down by one. Removing the last element needs no shift.
			if (index < last)
				Array.Copy(items, index + 1, items, index, last - index);

			// The vacated tail slot is nulled so the array holds no stale reference past Count.
			items[last] = null;
		}
		
		/// <summary>
		/// Removes the specified range of elements from the collection.
		/// </summary>
		/// <param name="index">
		/// The zero-based starting index of the range to remove.
		/// </param>
		/// 
		/// <param name="count">
		/// The length of the range to remove.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <br/>
		/// <para>-or-</para>
		/// <br/>
		/// <para><paramref name="count"/> is less than zero.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentException">
		/// <para><paramref name="index"/> plus <paramref name="count"/>
		/// specifies an element not in the collection.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
		/// <para>The collection is read-only.</para>
		/// </exception>

		public virtual void RemoveRange(int index, int count) {
			if (index < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative.");
					
			if (count < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"count", count, "Argument cannot be negative.");
					
			// The sum may equal Count, which removes through the final element.
			if (index + count > _data.Count)
				throw new Cad.CyUtil.BaseArgumentException(
					"Arguments denote invalid range of elements.");
					
			// A zero-length range is a no-op and skips copying and clearing.
			if (count == 0)
				return;
				
			// After this, _data.Count is the new length. The tail starting at index + count moves
			// down to index.
			_data.Count -= count;
			// If the removed range reached the end, nothing follows it and no shift is needed.
			// Example: Count 6, index 2, count 2 gives new Count 4 and moves items 4..5 to 2..3.
			if (index < _data.Count) {
				Array.Copy(_data.Items, index + count, _data.Items, index,
					_data.Count - index);
			}
			// The count slots beyond the new end are nulled, keeping the tail clear of references.
			Array.Clear(_data.Items, _data.Count, count);
		}
		#endregion

		#region Order Manipulation
		/// <summary>
		/// Reverses the order of elements.
		/// </summary>

		public virtual void Reverse() {
			// Lists of zero or one element are already in reverse order, so the call is skipped.
			if (_data.Count > 1)
				Array.Reverse(_data.Items, 0, _data.Count);
		}
		
		/// <summary>
		/// Reverses the order of elements in the specified range.
		/// </summary>
		/// <param name="index">
		/// The zero-based starting index of the range to reverse.
		/// </param>
		/// 
		/// <param name="count">
		/// The length of the range to reverse.
		/// </param>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <br/>
		/// <para>-or-</para>
		/// <br/>
		/// <para><paramref name="count"/> is less than zero.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentException">
		/// <para><paramref name="index"/> plus <paramref name="count"/>
		/// specifies an element not in the collection.</para>
		/// </exception>

		public virtual void Reverse(int index, int count) {
			if (index < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative.");
					
			if (count < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"count", count, "Argument cannot be negative.");
					
			// Checked against Count so Array.Reverse cannot reach unused slots.
			if (index + count > _data.Count)
				throw new Cad.CyUtil.BaseArgumentException(
					"Arguments denote invalid range of elements.");

			// A range shorter than two elements is unchanged by reversal.
			if (count > 1 && _data.Count > 1)
				Array.Reverse(_data.Items, index, count);
		}
		
		/// <summary>
		/// Sorts the elements of the collection.
		/// </summary>
		/// 
		/// <remarks>
		/// <para>
		/// The sort uses the <see cref="IComparable">IComparable</see>
		/// interface if the element type implements it, if is the type of an
		/// intrinsic, i.e. a number or a string, or if you provide a <see
		/// cref="System.Collections.IComparer">IComparer</see> with the Sort(
		/// <see cref="System.Collections.IComparer">IComparer</see>) method
		/// described below.
		/// </para>
		/// <para>
		/// If your element type does not implement <see 
		/// cref="IComparable">IComparable</see>, but it has a method that
		/// accomplishes the same thing as the <see cref="IComparable">IComparable
		/// </see>><c>CompareTo</c> method, then you should use the
		/// <see cref="System.Collections.IComparer">IComparer</see> version of
		/// the <c>Sort</c> method.  If your element type implements <see cref=
		/// "IComparable">IComparable</see>, or if it has methods for less than,
		/// greater than, and equals, then using the <see cref="System.Collections.IComparer">
		/// Comparable</see> version of the <c>Sort</c> method does no good.
		/// </para>
		/// <note>
		/// <para>
		/// After this method call, your collection will no longer be <see
		/// cref="IsUnique">unique</see>, yet its <see cref="IsUnique">IsUnique
		/// </see> property is not automatically changed.  This is because a
		/// collection with duplicate items can be sorted but not unique, so you
		/// don't want the <see cref="IsUnique">IsUnique</see> property arbitrarily
		/// set to false.  For collections that have this property set to true,
		/// certain operations like Add and InsertAt will fail even after you re-sort.
		/// At this point you'll need to re-set IsUnique explicitly to true, and
		/// your collection will be revalidated.
		/// </para>
		/// </note>
		/// </remarks>
		/// 
		/// <exception cref="System.InvalidOperationException">
		/// <para>The element type of the collection does not implement the
		/// <see cref="IComparable">IComparable</see> interface.</para>
		/// </exception>

		public virtual void Sort() {
			// Only the first Count slots are sorted, so null padding in spare capacity never takes
			// part. Array.Sort is not stable, so equal elements may change order.
			if (_data.Count > 1)
				Array.Sort(_data.Items, 0, _data.Count);
		}
		
		/// <summary>
		/// Sorts the elements of the collection using the specified comparer.
		/// </summary>
		/// <param name="comparer">
		/// The implementation of the <see cref="System.Collections.IComparer"
		/// />> to use when comparing elements.  <p>A null reference is
		/// permitted only if the element type implements the <see cref= 
		/// "IComparable">IComparable</see> interface.</p>
		/// </param>
		/// 
		/// <remarks>
		/// <para>
		/// The sort uses the <see cref="IComparable">IComparable</see>
		/// interface if the element type implements it, if is the type of an
		/// intrinsic, i.e. a number or a string, or if you provide a <see
		/// cref="System.Collections.IComparer">IComparer</see> with the Sort(
		/// <see cref="System.Collections.IComparer">IComparer</see>) method
		/// described below.
		/// </para>
		/// <para>
		/// If your element type does not implement <see 
		/// cref="IComparable">IComparable</see>, but it has a method that
		/// accomplishes the same thing as the <see cref="IComparable">IComparable
		/// </see>><c>CompareTo</c> method, then you should use the
		/// <see cref="System.Collections.IComparer">IComparer</see> version of
		/// the <c>Sort</c> method.  If your element type implements <see cref=
		/// "IComparable">IComparable</see>, or if it has methods for less than,
		/// greater than, and equals, then using the <see cref="System.Collections.IComparer">
		/// Comparable</see> version of the <c>Sort</c> method does no good.
		/// </para>
		/// <note>
		/// <para>
		/// After this method call, your collection will no longer be <see
		/// cref="IsUnique">unique</see>, yet its <see cref="IsUnique">IsUnique
		/// </see> property is not automatically changed.  This is because a
		/// collection with duplicate items can be sorted but not unique, so you
		/// don't want the <see cref="IsUnique">IsUnique</see> property arbitrarily
		/// set to false.  For collections that have this property set to true,
		/// certain operations like Add and InsertAt will fail even after you re-sort.
		/// At this point you'll need to re-set IsUnique explicitly to true, and
		/// your collection will be revalidated.
		/// </para>
		/// </note>
		/// </remarks>
		/// 
		/// <exception cref="System.InvalidOperationException">
		/// <para><paramref name="comparer"/> is a null reference and the element type doesn't
		/// implement the <see cref="IComparable">IComparable</see> interface,
		/// completely.</para>
		/// </exception>

		public virtual void Sort(System.Collections.IComparer comparer) {
			// Limited to Count for the same reason as Sort(). A null comparer falls back to
			// IComparable on the elements.
			if (_data.Count > 1)
				Array.Sort(_data.Items, 0, _data.Count, comparer);
		}
		
		/// <summary>
		/// Sorts the elements in a range of elements in the collection using the
		/// specified comparer.
		/// </summary>
		/// <param name="index">
		/// The zero-based starting index of the range to sort.
		/// </param>
		/// 
		/// <param name="count">
		/// The length of the range to sort.
		/// </param>
		/// 
		/// <param name="comparer">
		/// The implementation of the <see cref="System.Collections.IComparer"
		/// />> to use when comparing.  <p>A null reference is permitted only if
		/// the value itself implements the <see cref="IComparable">IComparable
		/// </see> interface.</p>
		/// </param>
		/// 
		/// <remarks>
		/// <para>
		/// The sort uses the <see cref="IComparable">IComparable</see>
		/// interface if the element type implements it, if is the type of an
		/// intrinsic, i.e. a number or a string, or if you provide a <see
		/// cref="System.Collections.IComparer">IComparer</see> with the Sort(
		/// <see cref="System.Collections.IComparer">IComparer</see>) method
		/// described below.
		/// </para>
		/// <para>
		/// If your element type does not implement <see 
		/// cref="IComparable">IComparable</see>, but it has a method that
		/// accomplishes the same thing as the <see cref="IComparable">IComparable
		/// </see>><c>CompareTo</c> method, then you should use the
		/// <see cref="System.Collections.IComparer">IComparer</see> version of
		/// the <c>Sort</c> method.  If your element type implements <see cref=
		/// "IComparable">IComparable</see>, or if it has methods for less than,
		/// greater than, and equals, then using the <see cref="System.Collections.IComparer">
		/// Comparable</see> version of the <c>Sort</c> method does no good.
		/// </para>
		/// <note>
		/// <para>
		/// After this method call, your collection will no longer be <see
		/// cref="IsUnique">unique</see>, yet its <see cref="IsUnique">IsUnique
		/// </see> property is not automatically changed.  This is because a
		/// collection with duplicate items can be sorted but not unique, so you
		/// don't want the <see cref="IsUnique">IsUnique</see> property arbitrarily
		/// set to false.  For collections that have this property set to true,
		/// certain operations like Add and InsertAt will fail even after you re-sort.
		/// At this point you'll need to re-set IsUnique explicitly to true, and
		/// your collection will be revalidated.
		/// </para>
		/// </note>
		/// </remarks>
		/// 
		/// <exception cref="System.InvalidOperationException">
		/// <para><paramref name="comparer"/> is a null reference and the element type doesn't
		/// implement the <see cref="IComparable">IComparable</see> interface,
		/// completely.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <br/>
		/// <para>-or-</para>
		/// <br/>
		/// <para><paramref name="count"/> is less than zero.</para>
		/// </exception>
		/// 
		/// <exception cref="Cad.CyUtil.BaseArgumentException">
		/// <para><paramref name="index"/> plus <paramref name="count"/>
		/// specifies an element not in the collection.</para>
		/// </exception>

		public virtual void Sort(int index, int count,
				System.Collections.IComparer comparer) {
			if (index < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative.");
					
			if (count < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
					"count", count, "Argument cannot be negative.");
					
			// The range is checked against Count, because Array.Sort would accept ranges that
			// reach into unused capacity.
			if (index + count > _data.Count)
				throw new Cad.CyUtil.BaseArgumentException(
					"Arguments denote invalid range of elements.");

			// Sorting fewer than two elements is a no-op.
			if (count > 1 && _data.Count > 1)
				Array.Sort(_data.Items, index, count, comparer);
		}

		/// <summary>
		/// Copies the collection data to <paramref name="array"/>.
		/// </summary>
		/// 
		/// <returns>
		/// The DissectionResult3 array containing the collection data.
		/// </returns>

		public DissectionResult3[] ToArray() {
			// The result is sized to Count and is a new array, so later changes to the list do not
			// affect it. An empty list gives a zero-length array.
			var array = new DissectionResult3[_data.Count];
			Array.Copy(_data.Items, array, _data.Count);
			return(array);
		}

		/// <summary>
		/// Sets the capacity to <see cref="Count">Count</see>.
		/// </summary>

		public virtual void TrimToSize() {
			// Lowers capacity to Count. For an empty list SetCapacity allocates DefaultCapacity
			// slots instead of zero.
			_data.SetCapacity(_data.Count);
		}
		#endregion

		/// <summary>
		/// Creates the polygons of every element in the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="Poly3List"/> holding the polygons of all elements.
		/// </returns>
	
		public Poly3List CreatePolygons() {
			// Polygons from every element are concatenated in list order into one new list.
			var output = new Poly3List();
			// This runs through the list's own enumerator, so changing Count inside CreatePolygons
			// makes MoveNext throw.
			foreach (DissectionResult3 dr in this) {
				// Each element is dereferenced, so a null element raises NullReferenceException
				// here.
				output.AddRange(dr.CreatePolygons());
			}
			return output;
		}	

		#region Internal Implementation
		/// <summary>
		/// Appends the first amount entries of array. amount is Count for list sources and Length
		/// for plain arrays.
		/// </summary>
		private void AddRange(DissectionResult3[] array, int amount) {
			// An empty source needs no check and no growth.
			if (amount == 0)
				return;
				
			// Duplicates are checked against existing contents before anything is copied, so a
			// rejected value leaves the list unchanged.
			if (_data.IsUnique) {
				for (int i = 0; i < amount; i++) {
					CheckForDuplicates(array[i]);
					for (int j = 0; j < i; j++)
						if (array[i] == array[j])
							throw new BaseNotSupportedException(
								"Unique collections cannot contain duplicate elements.");
				}
			}
			
			// Growth happens once for the whole batch rather than per element. EnsureCapacity
			// takes the larger of double the size and the exact need. Example: 16 slots with 10
			// used and 20 incoming gives 32.
			if (_data.Count + amount > _data.Items.Length)
				_data.EnsureCapacity(_data.Count + amount);
				
			// Appends at the current Count, then Count advances by amount.
			Array.Copy(array, 0, _data.Items, _data.Count, amount);
			_data.Count += amount;
		}
		
		/// <summary>
		/// Scans from the end. An element whose first occurrence lies earlier has a duplicate
		/// before it. Index 0 has nothing earlier, so the loop stops at 1. Cost is O(Count²).
		/// </summary>
		private void CheckForDuplicates() {
			DissectionResult3[] items = _data.Items;
			for (int i = _data.Count - 1; i > 0; i--) {
				// IndexOf returns the first match, so a value lower than i means an equal element
				// sits before i.
				if (IndexOf(items[i]) < i)
					throw new InvalidOperationException(
						"Collection cannot contain duplicate elements.");
			}
		}
		
		/// <summary>
		/// Used before an element is added. Any existing equal element, including null, is a
		/// duplicate.
		/// </summary>
		private void CheckForDuplicates(DissectionResult3 value) {
			if (IndexOf(value) >= 0)
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Unique collections cannot contain duplicate elements.");
		}
		
		/// <summary>
		/// Used by the indexer setter. A match at the slot being replaced is allowed.
		/// </summary>
		private void CheckForDuplicates(DissectionResult3 value, int index) {
			int i = IndexOf(value);
			if (i >= 0 && i != index)
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Unique collections cannot contain duplicate elements.");
		}
		#endregion

		/// <summary>
		/// Shared backing state. The list and any read-only views over it hold the same instance,
		/// so Items, Count and IsUnique stay in step.
		/// </summary>
		[Serializable]
		private sealed class ListStorage {
			[NineRays.Obfuscator.NotObfuscate]
			public const int DefaultCapacity = 16;
			[NineRays.Obfuscator.NotObfuscate]
			public DissectionResult3[] Items;
			[NineRays.Obfuscator.NotObfuscate]
			public int Count;
			[NineRays.Obfuscator.NotObfuscate]
			public bool IsUnique;
		
			/// <summary>
			/// Validates the target of a CopyTo before any element is written.
			/// </summary>
			public void CheckTargetArray(Array array, int arrayIndex) {
				if (array == null)
					throw new Cad.CyUtil.BaseArgumentNullException("array");
					
				// Array.Copy needs a one-dimensional target for this layout.
				if (array.Rank > 1)
					throw new Cad.CyUtil.BaseArgumentException(
						"Argument cannot be multidimensional.", "array");
						
				// Copying nothing to index 0 is allowed even into an empty array, so the length
				// checks below do not reject it.
				if (arrayIndex == 0 && Count == 0)
					return;
					
				if (arrayIndex < 0)
					throw new Cad.CyUtil.BaseArgumentOutOfRangeException(
						"arrayIndex", arrayIndex, "Argument cannot be negative.");
				
				// An index at or past the end would be rejected here even when a later check would
				// pass.
				if (arrayIndex >= array.Length)
					throw new Cad.CyUtil.BaseArgumentException(
						"Argument must be less than array length.", "arrayIndex");
						
				// Written as a subtraction so that arrayIndex + Count cannot overflow. Example:
				// Count 5 with a length-10 array allows arrayIndex up to 5.
				if (Count > array.Length - arrayIndex)
					throw new Cad.CyUtil.BaseArgumentException(
						"Argument section must be large enough for collection.",
						"array");
			}
			
			/// <summary>
			/// Doubling keeps repeated Adds at amortised constant cost. An empty array jumps
			/// straight to DefaultCapacity, and minimum wins when it is larger than double.
			/// </summary>
			public void EnsureCapacity(int minimum) {
				int capacity = Items.Length == 0 ? DefaultCapacity :
					Items.Length * 2;
				
				if (capacity < minimum)
					capacity = minimum;
				
				SetCapacity(capacity);
			}
			
			public void SetCapacity(int capacity) {
				// Same length means there is nothing to reallocate.
				if (capacity == Items.Length)
					return;
				
				// A zero request is replaced by DefaultCapacity slots, so Items never becomes
				// empty through this method.
				if (capacity == 0) {
					Items = new DissectionResult3[DefaultCapacity];
					return;
				}
				
				DissectionResult3[] array = new DissectionResult3[capacity];
				// Only the first Count elements are copied. The caller must ensure capacity is at
				// least Count.
				Array.Copy(Items, array, Count);
				Items = array;
			}
		}
		
		/// <summary>
		/// Enumerates the shared storage live rather than a snapshot.
		/// </summary>
		[Serializable]
		private sealed class ListEnumerator : IDissectionResult3Enumerator,
				System.Collections.IEnumerator {
			private readonly ListStorage _data; // Target Collection Data
			
			// Note that the _count field is used to detect attempts to
			// modify the collection while the enumerator is running.
			
			private int _count; // Cached Collection Count
			/// <summary>
			/// Starts at -1, before the first element. Current is only valid after MoveNext returns
			/// true.
			/// </summary>
			private int _index; // Current Index
			
			internal ListEnumerator(ListStorage data) {
				_data = data;
				// Count is captured when the enumerator is created. MoveNext compares against it
				// to detect additions or removals.
				_count = data.Count;
				_index = -1;
			}

			/// <summary>
			/// Gets the element in the collection at the current position of the
			/// enumerator.
			/// </summary>
			/// 
			/// <value>
			/// The element in the collection at the current position of the
			/// enumerator.
			/// </value>
			/// 
			/// <remarks>
			/// <para>
			/// <paramref name="index"/> is invalid (i.e. equal to the number of
			/// items in the list) if it is <see cref="Count">Count</see> or -1.
			/// </para>
			/// </remarks>
			/// 
			/// <exception cref="System.InvalidOperationException">
			/// <para><paramref name="index"/> is invalid.</para>
			/// </exception>

			public DissectionResult3 Current {
				get {
					// Bounds use the live Count, so an element removed after MoveNext is never
					// read from a cleared slot.
					if (_index < 0 || _index >= _data.Count)
						throw new InvalidOperationException(
							"Enumerator is not on a collection element.");
						
					return(_data.Items[_index]);
				}
			}
			
			/// <summary>
			/// Gets the element in the collection at the current position of the
			/// enumerator.
			/// </summary>
			/// 
			/// <value>
			/// The element in the collection at the current position of the
			/// enumerator.
			/// </value>
			/// 
			/// <remarks>
			/// <para>
			/// <paramref name="index"/> is invalid (i.e. equal to the number of
			/// items in the list) if it is <see cref="Count">Count</see> or -1.
			/// </para>
			/// </remarks>
			/// 
			/// <exception cref="System.InvalidOperationException">
			/// <para><paramref name="index"/> is invalid.</para>
			/// </exception>

			object System.Collections.IEnumerator.Current {
				get {return(Current);}
			}
			
			/// <summary>
			/// Advances the enumerator to the next element of the collection.
			/// </summary>
			/// 
			/// <returns>
			/// true if the enumerator was successfully advanced to the next
			/// element; false if the enumerator has passed the end of the
			/// collection.
			/// </returns>
			/// 
			/// <exception cref="System.InvalidOperationException">
			/// <para>
			/// The collection was modified after the enumerator was created.
			/// </para>
			/// </exception>

			public bool MoveNext() {
				// Any change in Count since creation or Reset invalidates the enumerator, even if
				// it is later restored.
				if (_count != _data.Count)
					throw new InvalidOperationException(
						"Enumerator invalidated by modification to collection.");
				
				// The index stays past the end after enumeration finishes, so Current keeps
				// throwing until Reset.
				return(++_index < _count);
			}
			
			/// <summary>
			/// Sets the enumerator to its initial position, which is before the
			/// first element in the collection.
			/// </summary>

			public void Reset() {
				// Re-caching Count makes the enumerator usable again after the collection has
				// changed.
				_count = _data.Count;
				_index = -1;
			}
		}
		
		/// <summary>
		/// Read-only view over another list's storage. Every mutating member throws
		/// BaseNotSupportedException, and reads go straight to the shared data.
		/// </summary>
		private sealed class ReadOnlyList : DissectionResult3List {
			public ReadOnlyList(ListStorage data) : base(data) {
			}

			/// <summary>
			/// Gets or sets the number of elements the collection can store.
			/// </summary>
			/// 
			/// <value>
			/// The number of elements the collection can store.
			/// </value>
			/// 
			/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
			/// <para>In a set operation, <paramref name="value"/> is less than the <see cref="Count">Count</see> property.</para>
			/// <br/>
			/// <para>In a set operation, the collection is read-only.</para>
			/// </exception>
	
			public override int Capacity {
				get {return(base.Capacity);}
				// Throws without checking value, so even setting the current capacity fails.
				set {throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");}
			}
			
			/// <summary>
			/// Gets a value indicating whether the collection has a fixed size.
			/// </summary>
			/// 
			/// <value>
			/// true in all cases.
			/// </value>
			
			public override bool IsFixedSize {
				get {return(true);}
			}
			
			/// <summary>
			/// Gets a value indicating whether the collection is read-only.
			/// </summary>
			/// 
			/// <value>
			/// true in all cases.
			/// </value>
			
			public override bool IsReadOnly {
				get {return(true);}
			}
			
			/// <summary>
			/// Gets or sets whether the collection is unique, i.e. it cannot
			/// contain duplicate elements.
			/// </summary>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>Attempt to modify read-only collection.</para>
			/// </exception>
		
			public override bool IsUnique {
				get {return(base.IsUnique);}
				// Throws even when value equals the current setting.
				set {throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");}
			}
	
			/// <summary>
			/// Gets or sets the value for the specified collection index.
			/// </summary>
			/// 
			/// <param name="index">
			/// The collection index to get or set the value for.
			/// </param>
			/// <returns>
			/// The value at the specified collection index.
			/// </returns>
			/// 
			/// <exception cref="Cad.CyUtil.BaseArgumentOutOfRangeException">
			/// <para><paramref name="index"/> is negative or not less than
			/// <see cref="Count">Count</see>.</para>
			/// </exception>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>
			/// An attempt is being made to set a duplicate element in a unique
			/// collection, or an attempt is being made to set an element in a
			/// read-only collection.
			/// </para>
			/// </exception>
			
			public override DissectionResult3 this[int index] {
				get {return(base[index]);}
				// The index is not validated before throwing, so any write reports read-only
				// rather than out of range.
				set {throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");}
			}
			
			/// <summary>
			/// Adds a value to the end of the collection.
			/// </summary>
			/// 
			/// <param name="value">
			/// The value to be added to the collection.
			/// </param>
			/// 
			/// <returns>
			/// The index of the added value.
			/// </returns>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>

			public override int Add(DissectionResult3 value) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
			
			/// <summary>
			/// Adds a contents of <paramref name="collection"/> to the end of the
			/// collection.
			/// </summary>
			/// 
			/// <param name="collection">
			/// Values to be added to the end of the collection.
			/// </param>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>

			public override void AddRange(DissectionResult3List collection) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}

			/// <summary>
			/// Adds a contents of <paramref name="array"/> to the end of the
			/// collection.
			/// </summary>
			/// 
			/// <param name="array">
			/// Values to be added to the end of the collection.
			/// </param>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>

			public override void AddRange(DissectionResult3[] array) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
			
			/// <summary>
			/// Removes all elements.
			/// </summary>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>
			
			public override void Clear() {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
			
			/// <summary>
			/// Shallow-copies the collection.
			/// </summary>
			/// 
			/// <remarks>
			/// <para>
			/// The cloned copy should return not the same instance, rather an
			/// instance whose container is different but whose element values
			/// is the same.  However if elements are referenced types, they the
			/// cloned copy's elements will reference the same objects as the
			/// original.
			/// </para>
			/// </remarks>
			/// 
			/// <returns>
			/// The cloned copy of the collection.
			/// </returns>

			public override object Clone() {
				// The base clone copies the elements into new storage. Wrapping that storage gives
				// an independent read-only list that does not follow later changes to the source.
				return(new ReadOnlyList(((DissectionResult3List)base.Clone()).
					_data));
			}
			
			/// <summary>
			/// Inserts an element into the <see cref="DissectionResult3List">
			/// DissectionResult3List</see> at the specified index.
			/// </summary>
			///
			/// <param name="index">
			/// The zero-based index at which value should be inserted.
			/// </param>
			/// <param name="value">
			/// The <see cref="DissectionResult3">DissectionResult3</see> value to insert into the <see cref=
			/// "DissectionResult3List">DissectionResult3List</see>.
			/// </param>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>
			
			public override void Insert(int index, DissectionResult3 value) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}

			/// <summary>
			/// Removes the element at the specified index.
			/// </summary>
			/// 
			/// <param name="index">
			/// The zero-based index of the element to remove.
			/// </param>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>

			public override void RemoveAt(int index) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
			
			/// <summary>
			/// Removes the specified range of elements from the collection.
			/// </summary>
			/// 
			/// <param name="index">
			/// The zero-based starting index of the range to remove.
			/// </param>
			/// 
			/// <param name="count">
			/// The length of the range to remove.
			/// </param>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>

			public override void RemoveRange(int index, int count) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
			
			/// <summary>
			/// Reverses the order of elements.
			/// </summary>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>

			public override void Reverse() {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}

			/// <summary>
			/// Reverses the order of elements in the specified range.
			/// </summary>
			/// 
			/// <param name="index">
			/// The zero-based starting index of the range to reverse.
			/// </param>
			/// 
			/// <param name="count">
			/// The length of the range to reverse.
			/// </param>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>

			public override void Reverse(int index, int count) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
			
			/// <summary>
			/// Sorts the elements of the collection.
			/// </summary>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>
			
			public override void Sort() {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
			
			/// <summary>
			/// Sorts the elements of the collection using the specified comparer.
			/// </summary>
			/// <param name="comparer">
			/// The implementation of the <see cref="System.Collections.IComparer">
			/// IComparer</see> to use when comparing items.
			/// </param>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>
			
			public override void Sort(System.Collections.IComparer comparer) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
			
			/// <summary>
			/// Sorts the elements in a range of elements in the collection using the
			/// specified comparer.
			/// </summary>
			/// 
			/// <param name="index">
			/// The zero-based starting index of the range to sort.
			/// </param>
			/// 
			/// <param name="count">
			/// The length of the range to sort.
			/// </param>
			/// 
			/// <param name="comparer">
			/// The implementation of the <see cref="System.Collections.IComparer">
			/// IComparer</see> to use when comparing.
			/// </param>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>

			public override void Sort(int index, int count,
					System.Collections.IComparer comparer) {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}

			/// <summary>
			/// Sets the number of elements the collection can store to the
			/// actual <see cref="Count">Count</see>..
			/// </summary>
			/// 
			/// <exception cref="Cad.CyUtil.BaseNotSupportedException">
			/// <para>The collection is read-only.</para>
			/// </exception>
			
			public override void TrimToSize() {
				throw new Cad.CyUtil.BaseNotSupportedException(
					"Read-only collections cannot be modified.");
			}
		}
	}
}
