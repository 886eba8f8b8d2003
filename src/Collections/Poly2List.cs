using System;
using System.Collections;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.Geo3D;
using Cad.CyUtil;
using NineRays.Obfuscator;
using Util = Cad.JalneRel.Util;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// Provides a simple list of <b>Poly2</b>.
	/// </summary>
	/// <seealso cref="Poly2"/>
	[Serializable]
	public class Poly2List : IPoly2List, IPoly2Collection, IList, ICollection, IEnumerable, ICloneable
	{
		/// <summary>
		/// Constructs an instance as a read-only wrapper.
		/// </summary>
		private Poly2List(Data data) { _data = data; }
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly2List"/> class
		/// that contains nothing.
		/// </summary>
		public Poly2List() {
			_data = new Data();
			// The parameterless constructor starts with DefaultCapacity slots, so the first 16
			// adds cause no reallocation.
			_data.Items = new Poly2[Data.DefaultCapacity];
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly2List"/> class
		/// that contains the specified number of elements.
		/// </summary>
		/// <param name="capacity">
		/// The number of elements the new instance can initially store.
		/// Argument cannot be negative.
		/// </param>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>capacity</i> is negative.
		/// </exception>
		public Poly2List(int capacity) {
			if (capacity < 0) {
				throw new BaseArgumentOutOfRangeException(
					"capacity", capacity, "Argument cannot be negative."
				);
			}
			_data = new Data();
			// A capacity of 0 is accepted. The first Add then grows the array through
			// EnsureCapacity to DefaultCapacity.
			_data.Items = new Poly2[capacity];
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly2List"/> class
		/// that contains the same values as those in the specified collection.
		/// </summary>
		/// <param name="collection">
		/// The collection whose contents to copy to the new instance.
		/// </param>
		/// <exception cref="BaseArgumentNullException">
		/// <i>collection</i> is a null reference.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// <i>collection</i> contains an element that is not a <b>Poly2</b>.
		/// </exception>
		public Poly2List(Poly2List collection) {
			if (collection == null) {
				throw new BaseArgumentNullException("collection");
			}

			_data = new Data();
			_data.Items = new Poly2[collection.Count];
			// Only the first Count slots of the source are read, so spare capacity in the source
			// is never copied.
			this.AddRangeImpl(collection._data.Items, collection.Count);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly2List"/> class
		/// that contains the same values as those in the specified array.
		/// </summary>
		/// <param name="array">
		/// The array whose contents to copy to the new instance.
		/// </param>
		/// <exception cref="BaseArgumentNullException">
		/// <i>array</i> is a null reference.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// <i>array</i> contains an element that is not a <b>Poly2</b>.
		/// </exception>
		public Poly2List(Poly2[] array) {
			if (array == null) {
				throw new BaseArgumentNullException("array");
			}

			_data = new Data();
			_data.Items = new Poly2[array.Length];
			this.AddRangeImpl(array, array.Length);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly2List"/> class
		/// from Poly3List
		/// </summary>
		/// <param name="poly3List"></param>
		public Poly2List(Poly3List poly3List) {
			if (poly3List == null) {
				throw new BaseArgumentNullException("poly3List");
			}

			_data = new Data();
			// The array is sized to the source count in advance, so the Add calls below never
			// reallocate.
			_data.Items = new Poly2[poly3List.Count];
			foreach(Poly3 poly3 in poly3List) {
				Add(new Poly2(poly3, Util.AxisType.ZAxis));
			}

		}

		/// <summary>
		/// Gets or sets the total number of elements the internal data structure can hold
		/// without resizing.
		/// </summary>
		/// <value>
		/// The number of elements that the <see cref="Poly2List"/> can contain before resizing
		/// is required.
		/// </value>
		public virtual int Capacity {
			get { return _data.Items.Length; }
			set {
				// Capacity may not drop below Count, which keeps every stored item inside the new
				// array.
				if (value < _data.Count) {
					throw new BaseArgumentOutOfRangeException(
						"Capacity", value, "Value cannot be less than Count."
					);
				}
				_data.SetCapacity(value);
			}
		}
		/// <summary>
		/// Gets the number of elements actually contained in the <see cref="Poly2List"/>.
		/// </summary>
		/// <value>
		/// The number of elements actually contained in the <see cref="Poly2List"/>.
		/// </value>
		public Int32 Count {
			get { return _data.Count; }
		}
		/// <summary>
		/// Gets a value indicating whether the <see cref="Poly2List"/> is a fixed size.
		/// </summary>
		/// <value>
		/// <see langword="false"/>.
		/// </value>
		public virtual Boolean IsFixedSize {
			get { return false; }
		}
		/// <summary>
		/// Gets a value indicating whether the <see cref="Poly2List"/> is read-only.
		/// </summary>
		/// <value>
		/// <see langword="false"/>. Collection is read-only if and only if
		/// it is a wrapper returned by <see cref="ReadOnly"/>.
		/// </value>
		public virtual Boolean IsReadOnly {
			get { return false;	}
		}
		/// <summary>
		/// Gets a value indicating whether access to the collection is synchronized
		/// (thread-safe).
		/// </summary>
		/// <value>
		/// <see langword="false"/>. For thread-safe access, lock on
		/// <see cref="SyncRoot"/>.
		/// </value>
		public Boolean IsSynchronized {
			get { return false;	}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="Poly2List"/>
		/// can contain duplicate elements.
		/// </summary>
		/// <value>
		/// <see langword="false"/> if the collection can contain duplicates;
		/// otherwise, <see langword="true"/>.
		/// </value>
		/// <remarks>
		/// <para>
		/// When <b>IsUnique</b> is <see langword="true"/>, the collection
		/// disallows duplicate items &#8212;items that when compared using
		/// <b>=</b> or <b>:=</b> evaluate as equal values. The collection
		/// throws an error if it is asked to add a duplicate item or if it
		/// processes any operation that results in duplicates.
		/// </para>
		/// <para>
		/// Changing the uniqueness of the collection has no effect on previously
		/// stored elements, but if the collection is set to unique and contains
		/// duplicates at the time of the modification, subsequent inserts and updates
		/// may throw an exception.
		/// </para>
		/// </remarks>
		public virtual Boolean IsUnique {
			get { return _data.IsUnique; }
			set {
				if (value == _data.IsUnique) {
					return;
				}
				// Duplicates are only checked when switching on. If the check throws, the flag
				// stays unchanged, because the assignment comes after it.
				if (value) {
					VerifyUnique();
				}
				_data.IsUnique = value;
			}
		}
		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <value>
		/// The element at the specified <i>index</i>.
		/// </value>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is greater than or equal to <see cref="Count"/>.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// <i>value</i> is not a <b>Poly2</b>.
		/// </exception>
		public virtual Poly2 this[Int32 index] {
			get {
				if (index < 0) {
					throw new BaseArgumentOutOfRangeException(
						"index", index, "Argument cannot be negative."
					);
				}
				if (index >= _data.Count) {
					throw new BaseArgumentOutOfRangeException(
						"index", index, "Argument must be less than Count."
					);
				}
				return _data.Items[index];
			}
			set {
				if (index < 0) {
					throw new BaseArgumentOutOfRangeException(
						"index", index, "Argument cannot be negative."
					);
				}
				if (index >= _data.Count) {
					throw new BaseArgumentOutOfRangeException(
						"index", index, "Argument must be less than Count."
					);
				}
				// Otherwise update as usual
				if (_data.IsUnique) {
					// Passing the index lets the same polygon be stored again at its own position
					// without counting as a duplicate.
					VerifyUnique(value, index);
				}
				_data.Items[index] = value;
			}
		}
		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <value>
		/// The element at the specified <i>index</i>. This property returns the same
		/// value as the <see cref="this[]"/> property.
		/// </value>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is greater than or equal to <see cref="Count"/>.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// <i>value</i> is not a <b>Poly2</b>.
		/// </exception>
		/// <seealso cref="this[]"/>
		Object IList.this[Int32 index] {
			get { return this[index]; }
			set { this[index] = (Poly2)value; }
		}
		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		/// <value>
		/// An object that can be used to synchronize access to the collection.
		/// </value>
		/// <remarks>
		/// <b>SyncRoot</b> returns an object, rather than the collection itself,
		/// because the collection itself does not provide a synchronized
		/// wrapper around itself. Use this object for thread-safe operations
		/// on the collection.
		/// </remarks>
		public Object SyncRoot {
			// The Data object is the lock target. The original list and every read-only wrapper
			// over it share it, so locking either one guards the same storage.
			get { return _data; }
		}
		public object Tag {
			get { return tag; }
			set { tag = value; }
		}
		/// <summary>
		/// Adds an item to the <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="value">The <b>Object</b> to add to the <see cref="Poly2List"/>.</param>
		/// <returns>
		/// The position into which <i>value</i> was inserted.
		/// </returns>
		/// <exception cref="InvalidCastException">
		/// <i>value</i> is not a <b>Poly2</b>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// If there is already an element with the same value in the <see cref="Poly2List"/>
		/// and <see cref="IsUnique"/> is <see langword="true"/>.
		/// </exception>
		/// <seealso cref="Insert"/>
		/// <seealso cref="IsUnique"/>
		public virtual Int32 Add(Poly2 value) {
			if (_data.IsUnique) {
				VerifyUnique(value);
			}
			// Count is also the index of the first free slot. The array only grows when every slot
			// is used.
			Int32 index = _data.Count;
			if (index == _data.Items.Length) {
				_data.EnsureCapacity(index + 1);
			}
			_data.Items[index] = value;
			// The post-increment returns the old Count, which is the index just written. For
			// example, with 3 items the value goes to slot 3, 3 is returned and Count becomes 4.
			return _data.Count++;
		}
		/// <summary>
		/// Adds an item to the <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="value">The <b>Object</b> to add to the <see cref="Poly2List"/>.</param>
		/// <returns>
		/// The position into which <i>value</i> was inserted.
		/// </returns>
		/// <exception cref="InvalidCastException">
		/// <i>value</i> is not a <b>Poly2</b>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// If there is already an element with the same value in the <see cref="Poly2List"/>
		/// and <see cref="IsUnique"/> is <see langword="true"/>.
		/// </exception>
		/// <seealso cref="Insert"/>
		/// <seealso cref="IsUnique"/>
		Int32 IList.Add(Object value) {
			return Add((Poly2)value);
		}
		/// <summary>
		/// Adds the elements of another collection to the end of the <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="collection">
		/// The collection whose elements should be added to the end of the <see cref="Poly2List"/>.
		/// </param>
		/// <exception cref="BaseArgumentNullException">
		/// <i>collection</i> is a null reference.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// <i>collection</i> contains an element that is not a <b>Poly2</b>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// If there are elements in <i>collection</i> that duplicate elements in the
		/// current <see cref="Poly2List"/> and <see cref="IsUnique"/> is
		/// <see langword="true"/>.
		/// </exception>
		/// <seealso cref="InsertRange"/>
		/// <seealso cref="IsUnique"/>
		public virtual void AddRange(Poly2List collection) {
			if (collection == null) {
				throw new BaseArgumentNullException("collection");
			}
			AddRangeImpl(collection._data.Items, collection.Count);
		}
		/// <summary>
		/// Adds the elements of an array to the end of the <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="array">
		/// The array whose elements should be added to the end of the <see cref="Poly2List"/>.
		/// </param>
		/// <exception cref="BaseArgumentNullException">
		/// <i>array</i> is a null reference.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// <i>array</i> contains an element that is not a <b>Poly2</b>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// If there are elements in <i>array</i> that duplicate elements in the
		/// current <see cref="Poly2List"/> and <see cref="IsUnique"/> is
		/// <see langword="true"/>.
		/// </exception>
		/// <seealso cref="InsertRange"/>
		/// <seealso cref="IsUnique"/>
		public virtual void AddRange(Poly2[] array) {
			if (array == null) {
				throw new BaseArgumentNullException("array");
			}
			AddRangeImpl(array, array.Length);
		}
		/// <summary>
		/// Searches a <see cref="Poly2List"/> for an element using a binary search algorithm.
		/// </summary>
		/// <param name="value">
		/// The <b>Poly2</b> to locate. The value can be a null reference.
		/// </param>
		/// <param name="comparer">
		/// The implementation to use when comparing elements, or <see langword="null"/> to
		/// use the default <b>IComparer</b> implementation.
		/// </param>
		/// <returns>
		/// <para>
		/// The zero-based index of <i>value</i> in the sorted <see cref="Poly2List"/>, if
		/// <i>value</i> is found; otherwise, a negative number equal to the bitwise
		/// complement of the index of the next element that is larger than <i>value</i>
		/// or, if there is no larger element, the bitwise complement of <see cref="Count"/>.
		/// </para>
		/// <para>
		/// If a comparer is provided, this result is based on comparisons against
		/// the contents of the collection. Otherwise, the result is based on comparisons
		/// against the values the elements reference.
		/// </para>
		/// </returns>
		/// <exception cref="IEvaluationException">
		/// <para>
		/// <i>comparer</i> is not provided, and a value in the list does not
		/// implement the <i>IComparable</i> interface.
		/// </para>
		/// -or-
		/// <para>
		/// <i>comparer</i> is not provided, and <i>value</i> does not
		/// implement the <i>IComparable</i> interface.
		/// </para>
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// <i>comparer</i> is not provided, and neither<i>value</i> or any
		/// value in the list implement the <i>IComparable</i> interface.
		/// </exception>
		/// <remarks>
		/// The search performed by this method uses references as keys. Consequently,
		/// no assumptions may be made about the validity of the results for unequal
		/// but collatable objects, particularly objects with identical sort keys.
		/// </remarks>
		/// <seealso cref="IComparer"/>
		public Int32 BinarySearch(Poly2 value,IComparer comparer) {
			// Array.BinarySearch with a null comparer uses each element's IComparable. The result
			// is only meaningful if the used range is sorted with the same ordering.
			return Array.BinarySearch(_data.Items,0,_data.Count,value,comparer);
		}
		/// <summary>
		/// Searches a <see cref="Poly2List"/> for an element using a binary search algorithm.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range to search.</param>
		/// <param name="count">The size of the range to search.</param>
		/// <param name="value">
		/// The <b>Poly2</b> to locate. The value can be a null reference.
		/// </param>
		/// <param name="comparer">
		/// The implementation to use when comparing elements, or <see langword="null"/> to
		/// use the default <b>IComparer</b> implementation.
		/// </param>
		/// <returns>
		/// <para>
		/// The zero-based index of <i>value</i> in the sorted <see cref="Poly2List"/>, if
		/// <i>value</i> is found within <i>index</i> and <i>count</i>; otherwise, a
		/// negative number equal to the bitwise complement of the index of the
		/// next element that is larger than <i>value</i>  or, if there is no
		/// larger element, the bitwise complement of (<i>index</i> + <i>count</i>).
		/// </para>
		/// <para>
		/// If a comparer is provided, this result is based on comparisons against
		/// the contents of the collection. Otherwise, the result is based on comparisons
		/// against the values the elements reference.
		/// </para>
		/// </returns>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>count</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// <i>index</i> and <i>count</i> do not denote a valid range of elements in the
		/// <see cref="Poly2List"/>.
		/// </exception>
		/// <exception cref="IEvaluationException">
		/// <para>
		/// <i>comparer</i> is not provided, and a value in the list does not
		/// implement the <i>IComparable</i> interface.
		/// </para>
		/// -or-
		/// <para>
		/// <i>comparer</i> is not provided, and <i>value</i> does not
		/// implement the <i>IComparable</i> interface.
		/// </para>
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// <i>comparer</i> is not provided, and neither<i>value</i> or any
		/// value in the list implement the <i>IComparable</i> interface.
		/// </exception>
		/// <remarks>
		/// The search performed by this method uses references as keys. Consequently,
		/// no assumptions may be made about the validity of the results for unequal
		/// but collatable objects, particularly objects with identical sort keys.
		/// </remarks>
		/// <seealso cref="IComparer"/>
		public Int32 BinarySearch(Int32 index,Int32 count,Poly2 value,IComparer comparer) {
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative."
				);
			}
			if (count < 0) {
				throw new BaseArgumentOutOfRangeException(
					"count", count, "Argument cannot be negative."
				);
			}
			// The range must lie within the used slots. Spare capacity slots are never searched.
			if (index + count > _data.Count) {
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			}
			return Array.BinarySearch(_data.Items,index,count,value,comparer);
		}
		/// <summary>
		/// Removes all elements from the <see cref="Poly2List"/>.
		/// </summary>
		/// <seealso cref="Count"/>
		public virtual void Clear() {
			if (_data.Count==0) {
				return;
			}
			// Only the used slots are cleared. Capacity is kept, and the references are released.
			Array.Clear(_data.Items,0,_data.Count);
			_data.Count = 0;
		}
		/// <summary>
		/// Creates a shallow copy of the <see cref="Poly2List"/>.
		/// </summary>
		/// <returns>
		/// A shallow copy of the <see cref="Poly2List"/>.
		/// </returns>
		/// <remarks>
		/// Shallow copy means that the new collection comprises a new set of
		/// references to the same elements the original set of references
		/// reference. If the collection is read-only, the clone will be a
		/// writable copy. If <see cref="IsUnique"/> is <see langword="true"/>,
		/// the clone will not accept duplicate entries.
		/// </remarks>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsUnique"/>
		public virtual Object Clone() {
			Poly2List list = new Poly2List(_data.Count);
			Array.Copy(_data.Items,0,list._data.Items,0,_data.Count);

			list._data.Count = _data.Count;
			// The uniqueness setting is carried over to the clone. The elements themselves are
			// shared, not copied.
			list._data.IsUnique = _data.IsUnique;
			return list;
		}
		/// <summary>
		/// Determines whether an element is in the <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="value">
		/// The <b>Poly2</b> to locate in the <see cref="Poly2List"/>.
		/// The value can be a null reference.
		/// </param>
		/// <returns>
		/// <see langword="true"/> if <i>value</i> is found in the
		/// <see cref="Poly2List"/>; otherwise, <see langword="false"/>.
		/// </returns>
		/// <remarks>
		/// The search performed by this method uses references as keys. Consequently,
		/// no assumptions may be made about the validity of the results for unequal
		/// but collatable objects, particularly objects with identical sort keys.
		/// </remarks>
		public Boolean Contains(Poly2 value) {
			return IndexOf(value) >= 0;
		}
		/// <summary>
		/// Determines whether an element is in the <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="value">
		/// The <b>Object</b> to locate in the <see cref="Poly2List"/>.
		/// The value can be a null reference.
		/// </param>
		/// <returns>
		/// <see langword="true"/> if <i>value</i> is found in the
		/// <see cref="Poly2List"/>; otherwise, <see langword="false"/>.
		/// </returns>
		/// <exception cref="InvalidCastException">
		/// <i>value</i> is not a <b>Poly2</b>.
		/// </exception>
		/// <remarks>
		/// The search performed by this method uses references as keys. Consequently,
		/// no assumptions may be made about the validity of the results for unequal
		/// but collatable objects, particularly objects with identical sort keys.
		/// </remarks>
		Boolean IList.Contains(Object value) {
			return Contains((Poly2)value);
		}
		/// <summary>
		/// Returns a copy of the object.
		/// </summary>
		/// <returns>
		/// A new, separate copy of the collection.
		/// </returns>
		/// <remarks>
		/// Unlike <i>Clone()</i>, this is a true copy: all
		/// references are distinct from the original collection. The copy is new, unlocked,
		/// and allows duplicates.
		/// </remarks>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsUnique"/>
		public Poly2List Copy() {
			Int32 count = _data.Count;
			Poly2List copy = new Poly2List(count);
			Poly2[] sourceItems = _data.Items;
			Poly2[] copyItems = copy._data.Items;

			for (int i = 0; i < count; ++i) {
				// Null slots stay null in the copy. Every other element is replaced by its own
				// Clone.
				if (sourceItems[i] != null) {
					copyItems[i] = (Poly2)sourceItems[i].Clone();
				}
			}
			// The copy keeps the default IsUnique of false, whatever this list's setting is.
			copy._data.Count = count;
			return copy;
		}
		/// <summary>
		/// Copies the entire <see cref="Poly2List"/> to a one-dimensional
		/// array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional array that is the destination of the
		/// elements copied from <see cref="Poly2List"/>. The array
		/// must have zero-based indexing.
		/// </param>
		/// <exception cref="BaseArgumentNullException">
		/// <i>array</i> is a null reference.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// <i>array</i> is multidimensional.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// The number of elements in the source <see cref="Poly2List"/>
		/// is greater than the available space in the destination <i>array</i>.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// The type of the source <see cref="Poly2List"/> cannot be cast automatically
		/// to the type of the destination <i>array</i>.
		/// </exception>
		public void CopyTo(Poly2[] array) {
			// The default implementation is provided by ICollection.
			((ICollection)this).CopyTo(array,0);
		}
		/// <summary>
		/// Copies the <see cref="Poly2List"/> or a portion of it to a one-dimensional
		/// array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional array that is the destination of the
		/// elements copied from <see cref="Poly2List"/>. The array must have
		/// zero-based indexing.
		/// </param>
		/// <param name="arrayIndex">
		/// The zero-based index in <i>array</i> at which copying begins.
		/// </param>
		/// <exception cref="BaseArgumentNullException">
		/// <i>array</i> is a null reference.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>arrayIndex</i> is negative or not less than the length
		/// of the <i>array</i>.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// <i>array</i> is multidimensional.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// The number of elements in the source <see cref="Poly2List"/>
		/// is greater than the available space from <i>arrayIndex</i> to the end
		/// of the destination <i>array</i>.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// The type of the source <see cref="Poly2List"/> cannot be cast automatically
		/// to the type of the destination <i>array</i>.
		/// </exception>
		public void CopyTo(Poly2[] array,Int32 arrayIndex) {
			// The default implementation is provided by ICollection.
			((ICollection)this).CopyTo(array,arrayIndex);
		}
		/// <summary>
		/// Copies the entire <see cref="Poly2List"/> to a one-dimensional
		/// array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional array that is the destination of the
		/// elements copied from <see cref="Poly2List"/>. The array must have
		/// zero-based indexing.
		/// </param>
		/// <param name="arrayIndex">
		/// The zero-based index in <i>array</i> at which copying begins.
		/// </param>
		/// <exception cref="BaseArgumentNullException">
		/// <i>array</i> is a null reference.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>arrayIndex</i> is negative or not less than the length
		/// of the <i>array</i>.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// <i>array</i> is multidimensional.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// The number of elements in the source <see cref="Poly2List"/>
		/// is greater than the available space from <i>arrayIndex</i> to the end
		/// of the destination <i>array</i>.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// The type of the source <see cref="Poly2List"/> cannot be cast automatically
		/// to the type of the destination <i>array</i>.
		/// </exception>
		void ICollection.CopyTo(Array array,Int32 arrayIndex) {
			_data.CheckTargetArray(array,arrayIndex);
			Array.Copy(_data.Items,0,array,arrayIndex,_data.Count);
		}
		/// <summary>
		/// Returns an <see cref="IPoly2Enumerator"/> for the entire <see cref="Poly2List"/>.
		/// </summary>
		/// <returns>
		/// An <see cref="IPoly2Enumerator"/> for the entire <see cref="Poly2List"/>.
		/// </returns>
		/// <seealso cref="IEnumerator"/>
		public IPoly2Enumerator GetEnumerator()
		{
			return new Poly2ListEnumerator(_data);
		}
		/// <summary>
		/// Returns an <see cref="IEnumerator"/> for the entire <see cref="Poly2List"/>.
		/// </summary>
		/// <returns>
		/// An <see cref="IEnumerator"/> for the entire <see cref="Poly2List"/>.
		/// </returns>
		/// <seealso cref="IPoly2Enumerator"/>
		IEnumerator IEnumerable.GetEnumerator() {
			return (IEnumerator)GetEnumerator();
		}
		/// <summary>
		/// Searches for the specified <b>Poly2</b> and returns the
		/// zero-based index of the first occurrence within the entire
		/// <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="value">
		/// The <b>Poly2</b> to locate in the <see cref="Poly2List"/>.
		/// The value can be a null reference.
		/// </param>
		/// <returns>
		/// The zero-based index of the first occurrence of <i>value</i>
		/// in the <see cref="Poly2List"/>, if found; otherwise, -1.
		/// </returns>
		/// <remarks>
		/// The search performed by this method uses references as keys. Consequently,
		/// no assumptions may be made about the validity of the results for unequal
		/// but collatable objects, particularly objects with identical sort keys.
		/// </remarks>
		public Int32 IndexOf(Poly2 value) {
			Int32 count = _data.Count;
			Poly2[] items = _data.Items;
			// A null value matches only null slots.
			if (value == null) {
				for (int i = 0; i < count; i++) {
					if (items[i] == null) {
						return i;
					}
				}
				return -1;
			}
			for (int i = 0; i < count; i++) {
				// Casting to object forces reference comparison, so an equality operator defined
				// on Poly2 is not used. Two polygons with equal points are still different
				// entries.
				if ((object)value == (object)items[i]) {
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Searches for the specified <b>Poly2</b> and returns the
		/// zero-based index of the first occurrence within the entire
		/// <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="value">
		/// The <b>Object</b> to locate in the <see cref="Poly2List"/>.
		/// The value can be a null reference.
		/// </param>
		/// <returns>
		/// The zero-based index of the first occurrence of <i>value</i>
		/// in the <see cref="Poly2List"/>, if found; otherwise, -1.
		/// </returns>
		/// <exception cref="InvalidCastException">
		/// <i>value</i> is not a <b>Poly2</b>.
		/// </exception>
		/// <remarks>
		/// The search performed by this method uses references as keys. Consequently,
		/// no assumptions may be made about the validity of the results for unequal
		/// but collatable objects, particularly objects with identical sort keys.
		/// </remarks>
		Int32 IList.IndexOf(Object value) {
			return IndexOf((Poly2)value);
		}
		/// <summary>
		/// Inserts an element into the <see cref="Poly2List"/> at the specified index.
		/// </summary>
		/// <param name="index">
		/// The zero-based index at which <i>value</i> should be inserted.
		/// </param>
		/// <param name="value">The <b>Poly2</b> to insert into the <see cref="Poly2List"/>.
		/// The value can be a null reference.
		/// </param>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is greater than the number of elements in the
		/// <see cref="Poly2List"/>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// If <i>value</i> already exists in the collection and <see cref="IsUnique"/>
		/// is <see langword="true"/>.
		/// </exception>
		/// <seealso cref="IsUnique"/>
		public virtual void Insert(Int32 index,Poly2 value) {
			Int32 count = _data.Count;
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative."
				);
			}
			if (index > count) {
				throw new BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot exceed Count."
				);
			}
			if (_data.IsUnique) {
				VerifyUnique(value);
			}
			// Capacity is ensured before the shift, because the shift writes one slot past the
			// current Count.
			if (count == _data.Items.Length) {
				_data.EnsureCapacity(count + 1);
			}
			// The items from index up to Count - 1 move one slot right. When index equals Count
			// the value is simply appended.
			if (index < count) {
				Array.Copy(
					_data.Items,index,
					_data.Items,index + 1,
					count - index
				);
			}
			_data.Items[index] = value;
			_data.Count++;
		}
		/// <summary>
		/// Inserts an element into the <see cref="Poly2List"/> at the specified index.
		/// </summary>
		/// <param name="index">
		/// The zero-based index at which <i>value</i> should be inserted.
		/// </param>
		/// <param name="value">The <b>Object</b> to insert into the <see cref="Poly2List"/>.
		/// The value can be a null reference.
		/// </param>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is greater than the number of elements in the
		/// <see cref="Poly2List"/>.
		/// </exception>
		/// <exception cref="InvalidCastException">
		/// <i>value</i> is not a <b>Poly2</b>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// If <i>value</i> already exists in the collection and <see cref="IsUnique"/>
		/// is <see langword="true"/>.
		/// </exception>
		/// <seealso cref="IsUnique"/>
		void IList.Insert(Int32 index,Object value) {
			Insert(index,(Poly2)value);
		}
		/// <summary>
		/// Returns a read-only <see cref="Poly2List"/> wrapper for the specified list.
		/// </summary>
		/// <param name="collection">
		/// The <see cref="Poly2List"/> collection to wrap.
		/// </param>
		/// <returns>
		/// A read-only <see cref="Poly2List"/> wrapper around the collection.
		/// </returns>
		/// <exception cref="BaseArgumentNullException">
		/// <i>collection</i> is a null reference.
		/// </exception>
		public static Poly2List ReadOnly(Poly2List collection) {
			if (collection == null) {
				throw new BaseArgumentNullException("collection");
			}
			// The wrapper shares this list's Data, so later changes to the original are visible
			// through the wrapper. No elements are copied.
			return new ReadOnlyPoly2List(collection._data);
		}
		/// <summary>
		/// Removes the first occurrence of a specific element from the
		/// <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="value">
		/// The <b>Poly2</b> to remove from the <see cref="Poly2List"/>.
		/// The value can be a null reference.
		/// </param>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> is read-only.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> has a fixed size.
		/// </exception>
		/// <remarks>
		/// <para>If the value is not found in the <see cref="Poly2List"/>,
		/// no action is taken and the collection is not modified.</para>
		/// <para>
		/// This method determines equality by reference and essentially
		/// performs a pointer comparison in case the objects are of value type.
		/// No assumption may be made about the validity of the results for
		/// unequal but collatable objects, particluarly unequal objects with
		/// identical sort keys.
		/// </para>
		/// </remarks>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsFixedSize"/>
		public void Remove(Poly2 value) {
			Int32 index = IndexOf(value);
			if (index >= 0) {
				RemoveAt(index);
			}
		}
		/// <summary>
		/// Removes the first occurrence of a specific element from the
		/// <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="value">
		/// The <b>Object</b> to remove from the <see cref="Poly2List"/>.
		/// The value can be a null reference.
		/// </param>
		/// <exception cref="InvalidCastException">
		/// <i>value</i> is not a <b>Poly2</b>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> is read-only.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> has a fixed size.
		/// </exception>
		/// <remarks>
		/// <para>If the value is not found in the <see cref="Poly2List"/>,
		/// no action is taken and the collection is not modified.</para>
		/// <para>
		/// This method determines equality by reference and essentially
		/// performs a pointer comparison in case the objects are of value type.
		/// No assumption may be made about the validity of the results for
		/// unequal but collatable objects, particluarly unequal objects with
		/// identical sort keys.
		/// </para>
		/// </remarks>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsFixedSize"/>
		void IList.Remove(Object value) {
			Remove((Poly2)value);
		}
		/// <summary>
		/// Removes the element at the specified index from the
		/// <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is greater than or equal to <see cref="Count"/>.
		/// </exception>
		/// <seealso cref="Count"/>
		public virtual void RemoveAt(Int32 index) {
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative."
				);
			}
			if (index >= _data.Count) {
				throw new BaseArgumentOutOfRangeException(
					"index", index, "Argument must be less than Count."
				);
			}
			Data data = _data;
			// Count is lowered first, so newCount is both the number of items to keep and the slot
			// that is now vacant.
			Int32 newCount = --data.Count;
			Poly2[] items = _data.Items;

			if (index < newCount) {
				Array.Copy(items,index + 1,items,index,newCount - index);
			}
			// The vacated last slot is cleared so the array no longer holds a reference to the
			// removed polygon.
			items[newCount] = null;
		}
		/// <summary>
		/// Removes a range of elements from the <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="index">
		/// The zero-based starting index of the range of elements to remove.
		/// </param>
		/// <param name="count">The number of elements to remove.</param>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>count</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// <i>index</i> and <i>count</i> do not denote a valid range of
		/// elements in the <see cref="Poly2List"/>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> is read-only.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> has a fixed size.
		/// </exception>
		/// <seealso cref="Count"/>
		public virtual void RemoveRange(Int32 index,Int32 count) {
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative."
				);
			}
			if (count < 0) {
				throw new BaseArgumentOutOfRangeException(
					"count", count, "Argument cannot be negative."
				);
			}
			if (index + count > _data.Count) {
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			}
			if (count == 0) {
				return;
			}
			// For example, Count 10 with index 2 and count 3 leaves Count 7, moves items 5..9 down
			// to 2..6 (7 - 2 = 5 items), and then clears slots 7..9.
			_data.Count -= count;

			if (index < _data.Count) {
				Array.Copy(
					_data.Items,index + count,
					_data.Items,index,
					_data.Count - index
				);
			}
			// The tail slots freed by the move are cleared so they hold no references.
			Array.Clear(_data.Items,_data.Count,count);
		}
		/// <summary>
		/// Reverses the order of the elements in the entire
		/// <see cref="Poly2List"/>.
		/// </summary>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> is read-only.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> has a fixed size.
		/// </exception>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsFixedSize"/>
		public virtual void Reverse() {
			if (_data.Count > 1) {
				Array.Reverse(_data.Items,0,_data.Count);
			}
		}
		/// <summary>
		/// Reverses the order of the elements in a range of the
		/// <see cref="Poly2List"/>.
		/// </summary>
		/// <param name="index">
		/// The zero-based starting index of the range of elements to reverse.
		/// </param>
		/// <param name="count">The number of elements to reverse.</param>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>count</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// <i>index</i> and <i>count</i> do not denote a valid range of elements in the
		/// <see cref="Poly2List"/>.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> is read only.
		/// </exception>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsFixedSize"/>
		public virtual void Reverse(Int32 index,Int32 count) {
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative."
				);
			}
			if (count < 0) {
				throw new BaseArgumentOutOfRangeException(
					"count", count, "Argument cannot be negative."
				);
			}
			if (index + count > _data.Count) {
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			}
			if (count > 1 && _data.Count > 1) {
				Array.Reverse(_data.Items,index,count);
			}
		}
		/// <summary>
		/// Sorts the elements in the entire <see cref="Poly2List"/> using the
		/// <b>IComparable</b> implementation of each element.
		/// </summary>
		/// <exception cref="IEvaluationException">
		/// A value in the list does not implement the <i>IComparable</i> interface.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// No value in the list implements the <i>IComparable</i> interface.
		/// </exception>
		public virtual void Sort() {
			if (_data.Count > 1) {
				// Sorting only covers the used slots. Spare capacity slots are left out, so they
				// do not take part in comparisons.
				Array.Sort(_data.Items,0,_data.Count);
			}
		}
		/// <summary>
		/// Sorts the elements in the entire <see cref="Poly2List"/> using
		/// the specified comparer.
		/// </summary>
		/// <param name="comparer">
		/// The <b>IComparer</b> implementation to use when comparing
		/// elements, or <see langword="null"/> to use the <i>IComparable</i>
		/// implementation of each element.
		/// </param>
		/// <exception cref="IEvaluationException">
		/// <i>comparer</i> is <see langword="null"/>, and a value in
		/// the list does not implement the <i>IComparable</i> interface.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// <i>comparer</i> is <see langword="null"/>, and no value in
		/// the list implements the <i>IComparable</i> interface.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> is read-only.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> has a fixed size.
		/// </exception>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsFixedSize"/>
		public virtual void Sort(IComparer comparer) {
			if (_data.Count > 1) {
				Array.Sort(_data.Items,0,_data.Count,comparer);
			}
		}
		/// <summary>
		/// Sorts the elements in a range of the <see cref="Poly2List"/>
		/// using the specified comparer.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range to sort.</param>
		/// <param name="count">The size of the range to sort.</param>
		/// <param name="comparer">
		/// The <b>IComparer</b> implementation to use when comparing
		/// elements, or <see langword="null"/> to use the <i>IComparable</i>
		/// implementation of each element.
		/// </param>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>index</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentOutOfRangeException">
		/// <i>count</i> is negative.
		/// </exception>
		/// <exception cref="BaseArgumentException">
		/// <i>index</i> and <i>count</i> do not denote a valid range
		/// of elements in the <see cref="Poly2List"/>.
		/// </exception>
		/// <exception cref="IEvaluationException">
		/// <i>comparer</i> is <see langword="null"/>, and a value in
		/// the list does not implement the <i>IComparable</i> interface.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// <i>comparer</i> is <see langword="null"/>, and no value in
		/// the list implements the <i>IComparable</i> interface.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> is read-only.
		/// </exception>
		/// <exception cref="BaseNotSupportedException">
		/// The <see cref="Poly2List"/> has a fixed size.
		/// </exception>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsFixedSize"/>
		public virtual void Sort(Int32 index,Int32 count,IComparer comparer) {
			if (index < 0) {
				throw new BaseArgumentOutOfRangeException(
					"index", index, "Argument cannot be negative."
				);
			}
			if (count < 0) {
				throw new BaseArgumentOutOfRangeException(
					"count", count, "Argument cannot be negative."
				);
			}
			if (index + count > _data.Count) {
				throw new BaseArgumentException("Arguments denote invalid range of elements.");
			}
			if (count > 1 && _data.Count > 1) {
				Array.Sort(_data.Items,index,count,comparer);
			}
		}
		/// <summary>
		/// Copies the <see cref="Poly2List"/> elements to a new <b>Poly2</b>
		/// array.
		/// </summary>
		/// <returns>
		/// An array of all the elements in the <see cref="Poly2List"/>.
		/// </returns>
		/// <remarks>
		/// The caller of this method is responsible for the array thereafter;
		/// the collection maintains no reference to the array.
		/// </remarks>
		public Poly2[] ToArray() {
			Poly2[] copy = new Poly2[_data.Count];
			// The new array holds exactly Count items and does not share storage with the list.
			Array.Copy(_data.Items,copy,_data.Count);
			return copy;
		}
		/// <summary>
		/// Sets the capacity to the actual number of elements in the
		/// <see cref="Poly2List"/>.
		/// </summary>
		public virtual void TrimToSize() {
			// On an empty list this leaves DefaultCapacity slots, not zero.
			_data.SetCapacity(_data.Count);
		}

		/// <summary>
		/// Return the bounding box of the elements in the list.
		/// </summary>
		public BBox2 GetBBox() {
			// The box starts inverted, so any point replaces both corners. With no polygons, or no
			// points, the box returned keeps min at Double.MaxValue and max at Double.MinValue.
			Vector2 min = new Vector2(Double.MaxValue,Double.MaxValue);
			Vector2 max = new Vector2(Double.MinValue,Double.MinValue);
			foreach (Poly2 poly in this) {
				foreach (Vector2 v in poly.Points) {
					min.x = Util.Min(min.x,v.x);
					min.y = Util.Min(min.y,v.y);
					max.x = Util.Max(max.x,v.x);
					max.y = Util.Max(max.y,v.y);
				}
			}
			return new BBox2(min,max);
		}
		/// <summary>
		/// Rotate all points of contained Poly2's around specified center by angle.
		/// </summary>
		public void Rotate(Vector2 center,Double angle) {
			foreach (Poly2 poly in this) {
				poly.Rotate(center,angle);
			}
		}
		/// <summary>
		/// Translate all points of contained Poly2's by specified vector.
		/// </summary>
		public void Translate(Vector2 translation) {
			foreach (Poly2 poly in this) {
				poly.Translate(translation);
			}
		}
		/// <summary>
		/// Transform all points by the affine transformation described by
		/// the specified matrix.
		/// </summary>
		public void Transform(Matrix4 matrix) {
			foreach (Poly2 poly in this) {
				poly.Transform(matrix);
			}
		}
		/// <summary>
		/// Return convex hull of all referenced Poly2 and their points.
		/// </summary>
		public Poly2 ConvexHull() {
			Vector2List points = new Vector2List();
			foreach (Poly2 poly in this) {
				points.AddRange(poly.Points);
			}
			return Poly2.ConvexHull(points);
		}


		/// <summary>
		/// Remove all invalid polygons.
		/// </summary>
		public void RemoveInvalidPolygons() {
			// Matches are gathered first and removed afterwards, so removals never shift the
			// indices of the loop that is still scanning.
			Poly2List delList = new Poly2List();
			for (int i = 0; i < Count;++i) {
				if (!this[i].IsValid) {
					delList.Add(this[i]);
				}
			}
			foreach (Poly2 poly in delList) {
				Remove(poly);
			}
		}
		/// <summary>
		/// Remove all empty (with (nearly) zero area) polygons.
		/// </summary>
		/// <param name="onlyIfClosed">do nothing for unclosed contours</param>
		public void RemoveEmptyPolygons(bool onlyIfClosed) {
			Poly2List delList = new Poly2List();
			for (int i = 0; i < Count;++i) {
				// With onlyIfClosed set, open contours are kept whatever their area is.
				if (onlyIfClosed && !this[i].Closed) {
					continue;
				}
				// A polygon that appears more than once and matches is added once per occurrence,
				// so every occurrence is removed.
				if (Util.NearZero(this[i].Area)) {
					delList.Add(this[i]);
				}
			}
			foreach (Poly2 poly in delList) {
				Remove(poly);
			}
		}
		/// <summary>
		/// Remove polygons with area smaller than minArea
		/// </summary>
		/// <param name="onlyIfClosed">do nothing for unclosed contours</param>
		/// <param name="minArea">polygons with a smaller area are removed</param>
		public void RemoveSmallPolygons(bool onlyIfClosed,double minArea) {
			Poly2List delList = new Poly2List();
			for (int i = 0; i < Count;++i) {
				if (onlyIfClosed && !this[i].Closed) {
					continue;
				}
				// The comparison is strict, so a polygon whose area equals minArea is kept.
				if (this[i].Area < minArea) {
					delList.Add(this[i]);
				}
			}
			foreach (Poly2 poly in delList) {
				Remove(poly);
			}
		}
		/// <summary>
		/// Remove all unnecessary points.
		/// </summary>
		public void RemoveUnnecessaryPoints() {
			foreach (Poly2 poly in this) {
				poly.RemoveUnnecessaryPoints();
			}
		}
		/// <summary>
		/// Combine adjacent polygons with same Winding into one if possible.
		/// </summary>
		public void CombinePolygons() {
			if (Count==0) {
				return;
			}
			// The winding of the first polygon becomes the winding of every polygon in the list,
			// and of every merged polygon built below.
			Util.WindingRule winding = this[0].Winding;
			// set the same Winding to all polys, collect polygon edges
			foreach (Poly2 poly in this) {
				poly.Winding = winding;
				// This overwrites each polygon's Tag with its edge list, and the edge list is
				// still there when the method returns.
				poly.Tag = poly.GetEdges();
			}
			// combine polygons, all contours should be closed, each point in our list is unique
			Poly2List oldPolys = null;
			Poly2List newPolys = null;
			// Both loops enumerate this same list, so nothing may be added or removed inside them,
			// because MoveNext throws as soon as Count changes. Merged polygons are gathered in
			// newPolys and the replaced ones in oldPolys, and both are applied only after the
			// loops end.
			foreach (Poly2 p1 in this) {
				foreach (Poly2 p2 in this) {
					if ((object)p1!=(object)p2) {
						// A p2 that has already been merged into a new polygon is not paired
						// again.
						if (oldPolys==null || !oldPolys.Contains(p2)) {
							// do not look for bypass, if p2 is converted already
							Line2List edges1 = p1.Tag as Line2List;
							Line2List edges2 = p2.Tag as Line2List;
							if (edges1!=null && edges2!=null) {
								// find first common edge
								Line2 common = null;
								// Only the first shared edge found is used, scanning p1's edges in
								// order and then p2's edges.
								foreach (Line2 l1 in edges1) {
									foreach (Line2 l2 in edges2) {
										if (l1.NearEqual(l2,true)) {
											common = l1;
											break;
										}
									}
									if (common!=null) {
										break;
									}
								}
								if (common!=null) {
									// cut p1 and p2 and connect cutted polygons
									Poly2 p12 = new Poly2();
									p12.Closed = true;
									int p11 = p1.Points.IndexOf(common.StartPoint,true);
									int p12e = p1.Points.IndexOf(common.EndPoint,true);
									int p21 = p2.Points.IndexOf(common.StartPoint,true);
									int p22e = p2.Points.IndexOf(common.EndPoint,true);
									// This checks whether the shared edge's end point comes right
									// after its start point in p1's point order, counting the step
									// from the last point back to index 0. For example, with 5
									// points, start at 4 and end at 0 counts as forward, and so do
									// start 1 and end 2.
									if (p12e>p11 || p12e==0 && p11==p1.Points.Count-1) {
										p12.Points.AddRange(p1.Points,p12e);
									} else {
										p12.Points.AddRange(p1.Points,p11);
									}
									// The same direction test is applied to p2, so each polygon is
									// entered at whichever end of the shared edge its own order
									// gives.
									if (p22e>p21 || p22e==0 && p21==p2.Points.Count-1) {
										p12.Points.AddRange(p2.Points,p22e);
									} else {
										p12.Points.AddRange(p2.Points,p21);
									}
									p12.RemoveUnnecessaryPoints();
									p12.Winding = winding;
									if (newPolys==null) {
										newPolys = new Poly2List();
									}
									newPolys.Add(p12);
									if (oldPolys==null) {
										oldPolys = new Poly2List();
									}
									oldPolys.Add(p1);
									oldPolys.Add(p2);
									// This leaves the inner loop, so each p1 takes part in at most
									// one merge from its own outer step.
									break;
								}
							}
						}
					}
				}
			}
			// remove old polys, add new
			if (oldPolys!=null && newPolys!=null) {
				// Remove matches by reference and does nothing for a polygon that is already gone.
				// A polygon listed twice in oldPolys is therefore removed only as often as it
				// occurs in this list.
				foreach (Poly2 p in oldPolys) {
					Remove(p);
				}
				// Merged polygons are appended at the end, so the list order differs from the
				// order before the call.
				AddRange(newPolys);
			}
		}

		/// <summary>
		/// Copy all values (that are not read-only properties of course) from given list
		/// and equate count of Poly2 in both lists.
		/// </summary>
		public void CopyValuesFrom(Poly2List source) {
			if (source==null) {
				throw new BaseArgumentNullException("source");
			}
			// Extra polygons at the end of this list are dropped first, so afterwards Count never
			// exceeds source.Count.
			if (Count>source.Count) {
				RemoveRange(source.Count,Count-source.Count);
			}
			for (int i = 0;i<source.Count;i++) {
				if (i<Count) {
					// Existing polygons are updated in place, so references held elsewhere to them
					// stay valid.
					this[i].CopyValuesFrom(source[i]);
				} else {
					// Positions beyond this list's count get new Poly2 instances built from the
					// source. For example, with 2 items here and 4 in the source, 2 are updated
					// and 2 are added.
					Add(new Poly2(source[i]));
				}
			}
		}
		/// <summary>
		/// Copy all values (that are not read-only properties of course) to given list
		/// and equate count of Poly2 in both lists.
		/// </summary>
		public void CopyValuesTo(Poly2List target) {
			if (target==null) {
				throw new BaseArgumentNullException("target");
			}
			target.CopyValuesFrom(this);
		}


		// internal implementation of adding a range of values. The first n elements of the
		// provided array are copied to the end of the list.
		private void AddRangeImpl(Poly2[] items,Int32 n) {
			if (n==0) {
				return;
			}
			if (_data.IsUnique) {
				for (int i = 0; i < n; i++) {
					VerifyUnique(items[i]);
					for (int j = 0; j < i; j++) {
						if ((object)items[j] == (object)items[i]) {
							throw new BaseNotSupportedException(
								"Unique collections cannot contain duplicate elements."
							);
						}
					}
				}
			}
			// Capacity grows once for the whole range rather than once per item.
			if (_data.Count + n > _data.Items.Length) {
				_data.EnsureCapacity(_data.Count + n);
			}
			// Only the first n entries of items are copied, so a larger source array with spare
			// slots adds just n elements.
			Array.Copy(items,0,_data.Items,_data.Count,n);
			_data.Count += n;
		}
		// ensure collection is unique
		private void VerifyUnique() {
			Poly2[] items = _data.Items;
			// Each element is compared with the first index where it occurs. If that index is
			// lower, the element is a duplicate. Index 0 needs no check because nothing comes
			// before it.
			for (int i = _data.Count - 1;i>0;--i) {
				if (IndexOf(items[i])<i) {
					throw new InvalidOperationException(
						"Collection cannot contain duplicate elements."
					);
				}
			}
		}
		// ensure value is not in a unique collection
		private void VerifyUnique(Poly2 item) {
			if (IndexOf(item)>=0) {
				throw new BaseNotSupportedException(
					"Unique collections cannot contain duplicate elements."
				);
			}
		}
		// ensure item is not a duplicate for a unique collection
		private void VerifyUnique(Poly2 item,Int32 position) {
			Int32 index = IndexOf(item);
			// A match at the position being replaced is allowed, since that slot is about to be
			// overwritten.
			if (index>=0 && index!=position) {
				throw new BaseNotSupportedException(
					"Unique collections cannot contain duplicate elements."
				);
			}
		}


		#region Fields Data, Poly2ListEnumerator, ReadOnlyPoly2List

		[ NotObfuscate ]
		private readonly Data _data;
		/// <summary>
		/// The tag is not serialized, so it is null after deserialization.
		/// </summary>
		[NonSerialized]
		private object tag;

		// Underlying data structure
		[Serializable]
		[NotObfuscate]
		private sealed class Data {
			[ NotObfuscate ]
			public const Int32 DefaultCapacity = 16;

			// Array holding items
			[ NotObfuscate ]
			public Poly2[]  Items;

			// How many items do we actually have?
			[ NotObfuscate ]
			public Int32 Count;
			// Is this a unique collection (i.e., no dups)?
			[ NotObfuscate ]
			public Boolean IsUnique;

			// Ensure the target array can take all items from the given index
			public void CheckTargetArray(Array array,Int32 arrayIndex) {
				if (array == null) {
					throw new BaseArgumentNullException("array");
				}
				if (array.Rank > 1) {
					throw new BaseArgumentException(
						"Argument cannot be multidimensional.","array"
					);
				}
				// This early return lets an empty list copy into a zero-length array. Without it
				// the arrayIndex check below would reject index 0 of an empty array.
				if (arrayIndex == 0 && Count == 0) {
					return;
				}
				if (arrayIndex < 0) {
					throw new BaseArgumentOutOfRangeException(
						"arrayIndex", arrayIndex, "Argument cannot be negative."
					);
				}
				if (arrayIndex >= array.Length) {
					throw new BaseArgumentException(
						"Argument must be less than array length.","arrayIndex"
					);
				}
				// The room left after arrayIndex must hold all Count items. For example, array
				// length 10 with arrayIndex 7 takes at most 3.
				if (Count > array.Length - arrayIndex) {
					throw new BaseArgumentException(
						"Argument section must be large enough for collection.","array"
					);
				}
			}
			// ensures the item array is at least as big as the minimum given
			public void EnsureCapacity(Int32 minimum) {
				// Growth doubles the array, or starts at DefaultCapacity from an empty array, and
				// never goes below the requested minimum. For example, length 16 holding 16 items
				// plus AddRange of 40 asks for 56; doubling gives 32, so 56 is used.
				Int32 capacity = ((this.Items.Length == 0) ? DefaultCapacity :(this.Items.Length * 2));
				if (capacity < minimum) {
					capacity = minimum;
				}
				SetCapacity(capacity);
			}
			// sets the capacity to the given minimum.
			public void SetCapacity(Int32 capacity) {
				if (capacity == this.Items.Length) {
					return;
				}
				// A request for zero items allocates DefaultCapacity slots instead. Capacity and
				// TrimToSize only allow 0 when Count is 0, so no items are lost, but Capacity then
				// reads 16.
				if (capacity == 0) {
					this.Items = new Poly2[DefaultCapacity];
					return;
				}
				Poly2[] destinationArray = new Poly2[capacity];
				// Only the first Count slots are copied. Callers keep capacity at or above Count,
				// so every live item fits.
				Array.Copy(this.Items,destinationArray,this.Count);
				this.Items = destinationArray;
			}
		}
		[Serializable]
		private sealed class Poly2ListEnumerator : IPoly2Enumerator, IEnumerator {
			// just save the Data, it is faster than save primitive type fields
			private readonly Data _data;
			/// <summary>
			/// Only Count is recorded. Replacing an element through the indexer, sorting or
			/// reversing keeps Count the same and does not invalidate the enumerator.
			/// </summary>
			private Int32 indexLimit; // The initial Count; if this changes (collection modified), invalidate the enumerator
			private Int32 currentPosition; // The current position within the collection

			// Constructs an enumerator that traverses all the collection.
			// 'currentPosition' equales -1 when enumeration beginning, and greate or equale _data.Count when enumeration ending.
			// also, before MoveNext() returns true 'currentPosition' is index of current Poly2
			// and after MoveNext() returns false 'currentPosition' and 'Current' is undefined
			internal Poly2ListEnumerator(Data data) {
				_data = data;
				indexLimit = data.Count;
				currentPosition = -1;
			}


			public Poly2 Current {
				get {
					// This is checked against the live Count, not indexLimit. Reading Current
					// after MoveNext has returned false throws.
					if (currentPosition<0 || currentPosition>=_data.Count) {
						throw new InvalidOperationException(
							"Enumerator is not on a collection element."
						);
					}
					return _data.Items[currentPosition];
				}
			}
			Object IEnumerator.Current {
				get { return this.Current; }
			}
			public Boolean MoveNext() {
				// The check runs before the position moves. A change to Count made after the last
				// successful MoveNext is reported on the next call, including the one that would
				// otherwise end the loop.
				if (indexLimit != _data.Count) {
					throw new InvalidOperationException(
						"Enumerator invalidated by modification to collection."
					);
				}
				//increment current position and return it
				return ++currentPosition<indexLimit;
			}
			public void Reset() {
				// reset the original limit -- if this has changed, it will cause an error
				// on future calls to the enumerator.
				this.indexLimit = _data.Count;
				this.currentPosition = -1;
			}
		}
		// A class that provides read-only view to an existing list.
		private sealed class ReadOnlyPoly2List : Poly2List {
			/// <summary>
			/// The wrapper is built on the shared Data with the private base constructor, which
			/// does not allocate a new item array.
			/// </summary>
			public ReadOnlyPoly2List(Data data) : base(data) { }

			public override Int32 Capacity {
				get { return base.Capacity; }
				set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
			}
			public override Boolean IsFixedSize {
				get { return true; }
			}
			public override Boolean IsReadOnly {
				get { return true; }
			}
			public override Boolean IsUnique {
				get { return base.IsUnique; }
				set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
			}
			public override Poly2 this[Int32 index] {
				get { return base[index]; }
				set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
			}
			public override Int32 Add(Poly2 value) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void AddRange(Poly2List collection) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void AddRange(Poly2[] array) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void Clear() {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override Object Clone() {
				// The copy is made by the base Clone and then wrapped again, so a clone of a
				// read-only view is itself read-only, over its own separate array.
				return new ReadOnlyPoly2List(((Poly2List)base.Clone())._data);
			}
			public override void Insert(Int32 index,Poly2 value) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void RemoveAt(Int32 index) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void RemoveRange(Int32 index,Int32 count) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void Reverse() {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void Reverse(Int32 index,Int32 count) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void Sort() {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void Sort(IComparer comparer) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void Sort(int index, Int32 count,IComparer comparer) {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
			public override void TrimToSize() {
				throw new BaseNotSupportedException("Read-only collections cannot be modified.");
			}
		}
		#endregion
	}
}
