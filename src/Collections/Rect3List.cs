using System;
using System.Collections;
using Cad.JalneRel.Geo3D;
using Cad.CyUtil;
using NineRays.Obfuscator;

namespace Cad.JalneRel.Collections
{
  /// <summary>
  /// Represents a strongly typed list of objects that can be accessed by index.
  /// Provides methods to search, sort, and manipulate lists.
  /// </summary>   
  [Serializable]
  public class Rect3List : IRect3List, IList, ICollection, IEnumerable, ICloneable
  {
    [NotObfuscate]
    private readonly Data _data;

    /// <summary>
    /// Shares the given Data without copying it. ReadOnlyRect3List uses this so that it works as a
    /// view over another list's storage.
    /// </summary>
    private Rect3List(Data a)
    {
      _data = a;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rect3List"/> class that is 
    /// empty and has the default initial capacity.
    /// </summary>   
    public Rect3List()
    {
      _data = new Data();
      _data.Items = new Rect3[Data.DefaultCapacity];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rect3List"/> class that is 
    /// empty and has the specified initial capacity.
    /// </summary>
    /// <param name="capacity">
    /// The number of elements that the new list can initially store.
    /// </param>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Argument cannot be negative.
    /// </exception>
    public Rect3List(int capacity)
    {
      if (capacity < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(capacity), capacity, "Argument cannot be negative.");
      }

      _data = new Data();
      _data.Items = new Rect3[capacity];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rect3List"/> class 
    /// that contains elements copied from the specified collection and 
    /// has sufficient capacity to accommodate the number of elements copied.
    /// </summary>
    /// <param name="collection">
    /// The <see cref="Rect3List"/> whose elements are copied to the new list.
    /// </param>
    /// <exception cref="BaseArgumentNullException">Argument cannot be null.</exception>
    public Rect3List(Rect3List collection)
    {
      if (collection == null)
      {
        throw new BaseArgumentNullException(nameof(collection));
      }

      _data = new Data();
      // Capacity is exactly the source count. For an empty source this is a zero-length array, and
      // AddRange returns at once.
      _data.Items = new Rect3[collection.Count];
      // The backing array of another list may be longer than its Count, so the count is passed
      // explicitly to copy only the used items.
      AddRange(collection._data.Items, collection.Count);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rect3List"/> class 
    /// that contains elements copied from the specified array.
    /// </summary>
    /// <param name="array">
    /// An array of elements to copy to the new list.
    /// </param>
    /// <exception cref="BaseArgumentNullException">Argument cannot be null.</exception>
    public Rect3List(Rect3[] array)
    {
      if (array == null)
      {
        throw new BaseArgumentNullException(nameof(array));
      }

      _data = new Data();
      _data.Items = new Rect3[array.Length];
      AddRange(array, array.Length);
    }

    #region IList Members

    /// <summary>
    /// Gets or sets the number of elements that the list can contain without 
    /// allocating more storage.
    /// </summary>   
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Value cannot be less than Count.
    /// </exception>
    public virtual int Capacity
    {
      // Reports the backing array length, which can be larger than Count.
      get => _data.Items.Length;
      set
      {
        // Shrinking below Count would drop stored items, so it is rejected.
        if (value < _data.Count)
        {
          throw new BaseArgumentOutOfRangeException(
            nameof(Capacity), value, "Value cannot be less than Count.");
        }

        _data.SetCapacity(value);
      }
    }

    /// <summary>
    /// Gets the number of elements that the list currently contains.
    /// </summary>
    public int Count => _data.Count;

    /// <summary>
    /// Gets whether the list has a fixed size.
    /// </summary>
    public virtual bool IsFixedSize => false;

    /// <summary>
    /// Gets a value indicating whether the list is read-only.
    /// </summary>
    public virtual bool IsReadOnly => false;

    /// <summary>
    /// Gets a value indicating whether list access is synchronized (thread-safe).
    /// </summary>
    public bool IsSynchronized => false;

    /// <summary>
    /// Gets or sets whether the list must contain only unique items.
    /// </summary>
    /// <exception cref="InvalidOperationException">Collection cannot contain duplicate elements.</exception>
    public virtual bool IsUnique
    {
      get => _data.IsUnique;
      set
      {
        // Setting the current value again is a no-op, so it never rescans the list.
        if (value == _data.IsUnique)
        {
          return;
        }

        // Existing items are checked before the flag is set. If the check throws, IsUnique stays
        // false.
        if (value)
        {
          AssertUnique();
        }

        _data.IsUnique = value;
      }
    }

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index of the element to get or set.
    /// </param>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Index is negative / Index must be less than Count.
    /// </exception>
    public virtual Rect3 this[int index]
    {
      get
      {
        if (index < 0)
        {
          throw new BaseArgumentOutOfRangeException(
            nameof(index), index, "Argument cannot be negative.");
        }

        // Indices up to Capacity - 1 are valid array slots, but only indices below Count hold list
        // items.
        if (index >= _data.Count)
        {
          throw new BaseArgumentOutOfRangeException(
            nameof(index), index, "Argument must be less than Count.");
        }

        return _data.Items[index];
      }
      set
      {
        if (index < 0)
        {
          throw new BaseArgumentOutOfRangeException(
            nameof(index), index, "Argument cannot be negative.");
        }

        if (index >= _data.Count)
        {
          throw new BaseArgumentOutOfRangeException(
            nameof(index), index, "Argument must be less than Count.");
        }

        // The duplicate check runs after the range checks and before the assignment, so a rejected
        // value leaves the slot unchanged.
        if (_data.IsUnique)
        {
          AssertUnique(value, index);
        }

        _data.Items[index] = value;
      }
    }

    object IList.this[int index]
    {
      get => this[index];
      // A value that is not a Rect3 throws InvalidCastException. Null passes the cast and is
      // stored as null.
      set => this[index] = (Rect3)value;
    }

    /// <summary>
    /// Gets an object that can be used to synchronize access to the collection.
    /// </summary>
    public object SyncRoot => _data;

    public double Area
    {
      get
      {
        double p = 0;
        // Sums over the list's own enumerator, so only the first Count items are included. An
        // empty list gives 0.
        foreach (Rect3 rect in this)
        {
          // A null item here throws NullReferenceException, because Area is read from each
          // element.
          p += rect.Area;
        }
        return p;
      }
    }

    #endregion

    #region IList Methods

    /// <summary>
    /// Adds an element to the list.
    /// </summary>
    /// <param name="value">
    /// The value to add to the <see cref="Rect3List"/>.
    /// </param>
    /// <returns>
    /// The position into which the new element was inserted.
    /// </returns>
    /// <exception cref="BaseNotSupportedException">Unique collections cannot contain duplicate elements.</exception>
    public virtual int Add(Rect3 value)
    {
      if (_data.IsUnique)
      {
        AssertUnique(value);
      }

      int count = _data.Count;
      // Growth is only needed when every slot is in use. EnsureCapacity may grow by more than one
      // slot.
      if (count == _data.Items.Length)
      {
        _data.EnsureCapacity(count + 1);
      }

      _data.Items[count] = value;
      // Returns the index the item was stored at, which is the count before the increment.
      return _data.Count++;
    }

    int IList.Add(object value)
    {
      return Add((Rect3)value);
    }

    /// <summary>
    /// Adds the elements of the specified collection to list.
    /// </summary>
    /// <param name="collection">
    /// The <see cref="Rect3List"/> whose elements should be added to the end of the <see cref="Rect3List"/>.
    /// </param>
    /// <exception cref="BaseArgumentNullException">Argument cannot be null.</exception>
    public virtual void AddRange(Rect3List collection)
    {
      if (collection == null)
      {
        throw new BaseArgumentNullException(nameof(collection));
      }

      AddRange(collection._data.Items, collection.Count);
    }

    /// <summary>
    /// Adds the elements of the specified array to list.
    /// </summary>
    /// <param name="array">
    /// An array whose elements should be added to the end of the <see cref="Rect3List"/>.
    /// </param>
    /// <exception cref="BaseArgumentNullException">Argument cannot be null.</exception>
    public virtual void AddRange(Rect3[] array)
    {
      if (array == null)
      {
        throw new BaseArgumentNullException(nameof(array));
      }

      AddRange(array, array.Length);
    }
    /// <summary>
    /// Searches the elements of a sorted list for the specified search object,
    /// using a specified <see cref="IComparer"/> and returns the zero-based
    /// index of the element.
    /// </summary>
    /// <param name="value">The object to search for.</param>
    /// <param name="comparer">
    /// The <see cref="IComparer"/> to use when comparing elements.
    /// </param>
    /// <returns>
    /// The zero-based index of value in the list, if value is found;
    /// otherwise, a negative number, which is the bitwise complement of the index
    /// of the next element that is larger than value or, if there is no larger element,
    /// the bitwise complement of Count.
    /// </returns>
    /// <exception cref="InvalidOperationException">Comparer failed.</exception>
    /// <exception cref="ArgumentException">Array is multidimensional.</exception>
    public int BinarySearch(Rect3 value, IComparer comparer)
    {
      // The search is limited to the first Count slots, so the null spare slots are never
      // compared. The list must already be sorted by the same comparer for the result to be
      // meaningful.
      return Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);
    }

    /// <summary>
    /// Searches the elements of a sorted list for the specified search object,
    /// using a specified <see cref="IComparer"/> and returns the zero-based
    /// index of the element.
    /// </summary>
    /// <param name="index">
    /// The zero-based starting index of the section that should be searched.
    /// </param>
    /// <param name="count">
    /// The number of elements in the section that should be searched.
    /// </param>
    /// <param name="value">The object to search for.</param>
    /// <param name="comparer">
    /// The <see cref="IComparer"/> to use when comparing elements.
    /// </param>
    /// <returns>
    /// The zero-based index of value in the list, if value is found; otherwise,
    /// a negative number, which is the bitwise complement of the index of the next
    /// element that is larger than value or, if there is no larger element, the
    /// bitwise complement of Count.
    /// </returns>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Index is negative / Count is negative.
    /// </exception>
    /// <exception cref="BaseArgumentException">Range is invalid.</exception>
    /// <exception cref="InvalidOperationException">Comparer failed.</exception>
    public int BinarySearch(int index, int count, Rect3 value, IComparer comparer)
    {
      if (index < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(index), index, "Argument cannot be negative.");
      }

      if (count < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(count), count, "Argument cannot be negative.");
      }

      // The range must end within Count. For example, with Count 5, index 3 and count 2 is valid,
      // but index 3 and count 3 is not.
      if (index + count > _data.Count)
      {
        throw new BaseArgumentException("Arguments denote invalid range of elements.");
      }

      return Array.BinarySearch(_data.Items, index, count, value, comparer);
    }

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    public virtual void Clear()
    {
      // An empty list returns without touching the array.
      if (_data.Count == 0)
      {
        return;
      }

      // Only the used part is cleared, to drop references. Capacity is kept.
      Array.Clear(_data.Items, 0, _data.Count);
      _data.Count = 0;
    }

    /// <summary>
    /// Creates a shallow copy of the list.
    /// </summary>
    /// <returns>A shallow copy of the collection.</returns>
    public virtual object Clone()
    {
      // Shallow copy: both lists hold the same Rect3 references. Capacity is trimmed to Count, and
      // the IsUnique flag carries over.
      Rect3List collection = new Rect3List(_data.Count);
      Array.Copy(_data.Items, 0, collection._data.Items, 0, _data.Count);
      collection._data.Count = _data.Count;
      collection._data.IsUnique = _data.IsUnique;
      return collection;
    }

    /// <summary>
    /// Determines whether list contains an element with the specified value.
    /// </summary>
    /// <param name="value">
    /// The value to locate in the list.
    /// </param>
    public bool Contains(Rect3 value)
    {
      // Uses IndexOf, so containment is by reference.
      return IndexOf(value) >= 0;
    }

    bool IList.Contains(object value)
    {
      return Contains((Rect3)value);
    }

    /// <summary>
    /// Creates a copy of a <see cref="Rect3List"/> collection with cloned elements.
    /// </summary>
    public Rect3List Copy()
    {
      int count = this._data.Count;
      Rect3List collection = new Rect3List(count);
      Rect3[] sourceItems = this._data.Items;
      Rect3[] items = collection._data.Items;
      for (int i = 0; i < count; ++i)
      {
        // Null entries stay null. Every other item is replaced by its own Clone, so changes to the
        // copy's rectangles do not reach this list.
        if (sourceItems[i] != null)
        {
          items[i] = (Rect3)sourceItems[i].Clone();
        }
      }
      // Only items and Count are set here. IsUnique of the result stays at its default of false.
      collection._data.Count = count;
      return collection;
    }

    /// <summary>
    /// Copies the entire list to a compatible one-dimensional array,
    /// starting at the beginning of the target array.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional array that is the destination of the 
    /// elements copied from list. The array must have zero-based indexing.
    /// </param>
    /// <exception cref="BaseArgumentNullException">Argument cannot be null.</exception>
    /// <exception cref="ArgumentException">
    /// Argument cannot be multidimensional /
    /// Argument must be less than array length /
    /// Argument section must be large enough for collection.
    /// </exception>
    public void CopyTo(Rect3[] array)
    {
      ((ICollection)this).CopyTo(array, 0);
    }

    /// <summary>
    /// Copies the entire list to a compatible one-dimensional array,
    /// starting at the specified index of the target array.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional array that is the destination of the 
    /// elements copied from <see cref="Rect3List"/>. The Array must have zero-based
    /// indexing.
    /// </param>
    /// <param name="arrayIndex">
    /// The zero-based index in array at which copying begins.
    /// </param>
    /// <exception cref="BaseArgumentNullException">Argument cannot be null.</exception>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// ArrayIndex is negative.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// Argument cannot be multidimensional /
    /// Argument must be less than array length /
    /// Argument section must be large enough for collection.
    /// </exception>
    public void CopyTo(Rect3[] array, int arrayIndex)
    {
      ((ICollection)this).CopyTo(array, arrayIndex);
    }

    void ICollection.CopyTo(Array array, int arrayIndex)
    {
      _data.CheckTargetArray(array, arrayIndex);
      // Copies only the used slots, never the spare capacity.
      Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
    }

    /// <summary>
    /// Returns an enumerator that can iterate through the list.
    /// </summary>
    /// <returns>
    /// An <see cref="IRect3Enumerator"/> for the entire list.
    /// </returns>
    public IRect3Enumerator GetEnumerator()
    {
      return new Rect3ListEnumerator(_data);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return (IEnumerator)GetEnumerator();
    }

    /// <summary>
    /// Searches the list for the specified element, comparing by reference,
    /// and returns the zero-based index of its first occurrence.
    /// </summary>
    /// <param name="value">
    /// The object to locate. The value can be null.
    /// </param>
    /// <returns>
    /// The zero-based index of the first occurrence of value in the list,
    /// if found; otherwise, -1.
    /// </returns>
    public int IndexOf(Rect3 value)
    {
      int count = _data.Count;
      Rect3[] items = _data.Items;
      // Null is looked up separately so that a null argument finds the first null slot.
      if (value == null)
      {
        for (int i = 0; i < count; ++i)
        {
          if (items[i] == null)
          {
            return i;
          }
        }
        return -1;
      }

      for (int i = 0; i < count; ++i)
      {
        // Matching is by reference only. An equal rectangle held in a different instance is not
        // found.
        if (ReferenceEquals(value, items[i]))
        {
          return i;
        }
      }
      return -1;
    }

    int IList.IndexOf(object value)
    {
      return IndexOf((Rect3)value);
    }

    /// <summary>
    /// Inserts an element into the list at the specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which value should be inserted.
    /// </param>
    /// <param name="value">
    /// The value to insert.
    /// </param>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Index is negative / Index cannot exceed Count.
    /// </exception>
    /// <exception cref="BaseNotSupportedException">Unique collections cannot contain duplicate elements.</exception>
    public virtual void Insert(int index, Rect3 value)
    {
      int count = _data.Count;
      if (index < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(index), index, "Argument cannot be negative.");
      }

      if (index > count)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(index), index, "Argument cannot exceed Count.");
      }

      // The duplicate check runs before any change, so a rejected insert leaves the list
      // untouched.
      if (_data.IsUnique)
      {
        AssertUnique(value);
      }

      // Growth happens before shifting, because shifting needs one free slot at the end.
      if (count == _data.Items.Length)
      {
        _data.EnsureCapacity(count + 1);
      }

      // Appending at index == Count needs no shift. Otherwise items from index onward move up one
      // slot. Capacity has already been ensured, so the last item has room.
      if (index < count)
      {
        Array.Copy(_data.Items, index, _data.Items,
          index + 1, count - index);
      }
      _data.Items[index] = value;
      ++_data.Count;
    }

    void IList.Insert(int index, object value)
    {
      Insert(index, (Rect3)value);
    }

    /// <summary>
    /// Creates a new read-only <see cref="Rect3List"/> wrapper
    /// around an existing <see cref="Rect3List"/>.
    /// </summary>
    /// <param name="collection">The collection to wrap.</param>
    /// <exception cref="BaseArgumentNullException">Argument cannot be null.</exception>
    public static Rect3List ReadOnly(Rect3List collection)
    {
      if (collection == null)
      {
        throw new BaseArgumentNullException(nameof(collection));
      }

      // The wrapper gets the same Data instance, not a copy. Any later change made through the
      // original list shows up through the wrapper, and the wrapper's enumerators check the same
      // Count.
      return new ReadOnlyRect3List(collection._data);
    }

    /// <summary>
    /// Removes the first occurrence of a specific value from the collection.
    /// </summary>
    /// <param name="value">The value to locate.</param>
    public void Remove(Rect3 value)
    {
      int index = IndexOf(value);
      if (index >= 0)
      {
        RemoveAt(index);
      }
    }

    void IList.Remove(object value)
    {
      Remove((Rect3)value);
    }

    /// <summary>
    /// Removes the element at the specified index of the collection.
    /// </summary>
    /// <param name="index">
    /// The zero-based index of the element to remove.
    /// </param>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Index is negative / Index must be less than Count.
    /// </exception>
    public virtual void RemoveAt(int index)
    {
      if (index < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(index), index, "Argument cannot be negative.");
      }

      if (index >= _data.Count)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(index), index, "Argument must be less than Count.");
      }

      // The decremented count is the index of the slot that becomes unused after shifting left.
      int size = --_data.Count;
      Rect3[] items = _data.Items;
      if (index < size)
      {
        Array.Copy(items, index + 1, items, index, size - index);
      }
      // Nulls the vacated last slot so it no longer holds a reference.
      items[size] = null;
    }

    /// <summary>
    /// Removes a range of elements from the list.
    /// </summary>
    /// <param name="index">
    /// The zero-based starting index of the range of elements to remove.
    /// </param>
    /// <param name="count">
    /// The number of elements to remove.
    /// </param>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Index is negative / Count is negative.
    /// </exception>
    /// <exception cref="BaseArgumentException">Range is invalid.</exception>
    public virtual void RemoveRange(int index, int count)
    {
      if (index < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(index), index, "Argument cannot be negative.");
      }

      if (count < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(count), count, "Argument cannot be negative.");
      }

      if (index + count > _data.Count)
      {
        throw new BaseArgumentException("Arguments denote invalid range of elements.");
      }

      if (count == 0)
      {
        return;
      }

      // Count is lowered first so the shift length is measured from the new end. For example, with
      // Count 10, index 2 and count 3: Count becomes 7, items 5 to 9 move to 2 to 6, and slots 7
      // to 9 are cleared.
      _data.Count -= count;
      if (index < _data.Count)
      {
        Array.Copy(_data.Items, index + count,
          _data.Items, index, _data.Count - index);
      }
      // Clears the vacated tail so that the removed references are no longer held by the backing
      // array.
      Array.Clear(_data.Items, _data.Count, count);
    }

    /// <summary>
    /// Reverses the order of the elements in the entire list.
    /// </summary>
    public virtual void Reverse()
    {
      if (_data.Count > 1)
      {
        // With fewer than two items there is nothing to reverse.
        Array.Reverse(_data.Items, 0, _data.Count);
      }
    }

    /// <summary>
    /// Reverses the order of the elements in the specified range.
    /// </summary>
    /// <param name="index">
    /// The zero-based starting index of the range to reverse.
    /// </param>
    /// <param name="count">
    /// The number of elements in the range to reverse.
    /// </param>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Index is negative / Count is negative.
    /// </exception>
    /// <exception cref="BaseArgumentException">Range is invalid.</exception>
    public virtual void Reverse(int index, int count)
    {
      if (index < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(index), index, "Argument cannot be negative.");
      }

      if (count < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(count), count, "Argument cannot be negative.");
      }

      if (index + count > _data.Count)
      {
        throw new BaseArgumentException("Arguments denote invalid range of elements.");
      }

      // Ranges of zero or one item are already in order, so Array.Reverse is skipped.
      if (count > 1 && _data.Count > 1)
      {
        Array.Reverse(_data.Items, index, count);
      }
    }

    /// <summary>
    /// Sorts the elements in the entire list using the default comparer.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// List items do not implement IComparable.
    /// </exception>
    public virtual void Sort()
    {
      if (_data.Count > 1)
      {
        // Sorting covers only the first Count slots, so the null spare slots stay at the end.
        Array.Sort(_data.Items, 0, _data.Count);
      }
    }

    /// <summary>
    /// Sorts the elements in the entire list using the specified comparer.
    /// </summary>
    /// <param name="comparer">
    /// The <see cref="IComparer"/> implementation to use when comparing elements.
    /// </param>
    /// <exception cref="InvalidOperationException">Comparer failed.</exception>
    public virtual void Sort(IComparer comparer)
    {
      if (_data.Count > 1)
      {
        Array.Sort(_data.Items, 0, _data.Count, comparer);
      }
    }

    /// <summary>
    /// Sorts the elements in a section of the list using the 
    /// specified comparer.
    /// </summary>
    /// <param name="index">
    /// The zero-based starting index of the range to sort.
    /// </param>
    /// <param name="count">
    /// The length of the range to sort.
    /// </param>
    /// <param name="comparer">
    /// The <see cref="IComparer"/> implementation to use when comparing elements.
    /// </param>
    /// <exception cref="BaseArgumentOutOfRangeException">
    /// Index is negative / Count is negative.
    /// </exception>
    /// <exception cref="BaseArgumentException">Range is invalid.</exception>
    /// <exception cref="InvalidOperationException">Comparer failed.</exception>
    public virtual void Sort(int index, int count, IComparer comparer)
    {
      if (index < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(index), index, "Argument cannot be negative.");
      }

      if (count < 0)
      {
        throw new BaseArgumentOutOfRangeException(
          nameof(count), count, "Argument cannot be negative.");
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
    /// Copies the elements of the list to a new array.
    /// </summary>
    /// <returns>An array containing copies of the elements of the list.</returns>
    public Rect3[] ToArray()
    {
      Rect3[] items = new Rect3[_data.Count];
      Array.Copy(_data.Items, items, _data.Count);
      return items;
    }

    /// <summary>
    /// Sets the capacity to the number of element the list currently contains.
    /// </summary>
    public virtual void TrimToSize()
    {
      _data.SetCapacity(_data.Count);
    }
    #endregion

    #region Methods

    private void AddRange(Rect3[] array, int count)
    {
      // An empty range returns before any uniqueness check or growth.
      if (count == 0)
      {
        return;
      }

      if (_data.IsUnique)
      {
        for (int i = 0; i < count; ++i)
        {
          AssertUnique(array[i]);
          for (int j = 0; j < i; ++j)
          {
            if (ReferenceEquals(array[i], array[j]))
            {
              throw new BaseNotSupportedException(
                "Unique collections cannot contain duplicate elements.");
            }
          }
        }
      }

      if (_data.Count + count > _data.Items.Length)
      {
        _data.EnsureCapacity(_data.Count + count);
      }

      // Copies the first count items of the source, starting at its index 0, into the slots after
      // the current last item.
      Array.Copy(array, 0, _data.Items, _data.Count, count);
      _data.Count += count;
    }

    /// <exception cref="InvalidOperationException">Collection cannot contain duplicate elements.</exception>
    private void AssertUnique()
    {
      Rect3[] items = _data.Items;
      // IndexOf returns the first slot holding the same reference, so a result below i means an
      // earlier duplicate exists. Index 0 is skipped because nothing precedes it. For example,
      // with [a, b, a], i = 2 gives IndexOf(a) = 0, and the method throws. Two null entries also
      // count as duplicates, because IndexOf(null) finds the first null.
      for (int i = _data.Count - 1; i > 0; --i)
      {
        if (IndexOf(items[i]) < i)
        {
          throw new InvalidOperationException(
            "Collection cannot contain duplicate elements.");
        }
      }
    }

    /// <exception cref="BaseNotSupportedException">Unique collections cannot contain duplicate elements.</exception>
    private void AssertUnique(Rect3 value)
    {
      // Uniqueness is by reference, through IndexOf. A distinct instance with equal coordinates is
      // not treated as a duplicate.
      if (IndexOf(value) >= 0)
      {
        throw new BaseNotSupportedException(
          "Unique collections cannot contain duplicate elements.");
      }
    }

    /// <exception cref="BaseNotSupportedException">Unique collections cannot contain duplicate elements.</exception>
    private void AssertUnique(Rect3 value, int index)
    {
      int i = IndexOf(value);
      // The value may already sit at the very index being replaced. Assigning the same reference
      // back into its own slot is therefore allowed in a unique list.
      if (i >= 0 && i != index)
      {
        throw new BaseNotSupportedException(
          "Unique collections cannot contain duplicate elements.");
      }
    }

    #endregion

    #region Nested types

    [Serializable]
    [NotObfuscate]
    private sealed class Data
    {
      /// <summary>
      /// Used by the parameterless constructor, on the first growth of an empty array, and whenever
      /// a capacity of zero is requested.
      /// </summary>
      [NotObfuscate] public const int DefaultCapacity = 16;

      /// <summary>
      /// Only the first Count slots hold list items. Slots from Count to the end are kept null.
      /// </summary>
      [NotObfuscate] public Rect3[] Items;
      [NotObfuscate] public int Count;
      [NotObfuscate] public bool IsUnique;

      public void CheckTargetArray(Array array, int arrayIndex)
      {
        if (array == null)
        {
          throw new BaseArgumentNullException(nameof(array));
        }

        if (array.Rank > 1)
        {
          throw new BaseArgumentException("Argument cannot be multidimensional.", nameof(array));
        }

        // Copying an empty list to index 0 succeeds even for a zero-length array, which the length
        // check below would otherwise reject.
        if (arrayIndex == 0 && Count == 0)
        {
          return;
        }

        if (arrayIndex < 0)
        {
          throw new BaseArgumentOutOfRangeException(
            nameof(arrayIndex), arrayIndex, "Argument cannot be negative.");
        }

        if (arrayIndex >= array.Length)
        {
          throw new BaseArgumentException(
            "Argument must be less than array length.", nameof(arrayIndex));
        }

        // The target must have room for all Count items after arrayIndex. For example, with an
        // array of length 10 and arrayIndex 7, at most 3 items fit.
        if (Count > array.Length - arrayIndex)
        {
          throw new BaseArgumentException(
            "Argument section must be large enough for collection.", nameof(array));
        }
      }

      public void EnsureCapacity(int minimum)
      {
        // Growth doubles the current length, or starts at DefaultCapacity when the array is empty.
        // If that is still too small, the requested minimum wins. For example, with length 16 a
        // single Add grows to 32. With 30 items in a 32-slot array, adding 40 needs 70, which is
        // more than 64, so the new capacity is 70.
        int capacity = Items.Length == 0 ? DefaultCapacity : Items.Length * 2;
        if (capacity < minimum)
        {
          capacity = minimum;
        }
        SetCapacity(capacity);
      }

      public void SetCapacity(int capacity)
      {
        // Returning early when the length already matches avoids reallocating and copying.
        if (capacity == Items.Length)
        {
          return;
        }

        // A requested capacity of zero allocates DefaultCapacity slots instead. TrimToSize or
        // Capacity = 0 on an empty list therefore leaves Capacity at 16, not 0.
        if (capacity == 0)
        {
          Items = new Rect3[DefaultCapacity];
          return;
        }

        Rect3[] items = new Rect3[capacity];
        // Only the first Count slots are copied. Every slot past Count in the new array is null.
        Array.Copy(Items, items, Count);
        Items = items;
      }
    }

    [Serializable]
    private sealed class Rect3ListEnumerator : IRect3Enumerator, IEnumerator
    {
      /// <summary>
      /// The enumerator reads the live Data, not a copy of the items.
      /// </summary>
      private readonly Data _list;
      private int _count;
      private int _index;

      internal Rect3ListEnumerator(Data list)
      {
        _list = list;
        _count = list.Count;
        _index = -1;
      }

      public Rect3 Current
      {
        get
        {
          // Current checks the live Count, so it throws before the first MoveNext and after the
          // last one.
          if (_index < 0 || _index >= _list.Count)
          {
            throw new InvalidOperationException(
              "Enumerator is not on a collection element.");
          }

          return _list.Items[_index];
        }
      }

      object IEnumerator.Current => Current;

      /// <exception cref="InvalidOperationException">
      /// Enumerator invalidated by modification to collection.</exception>
      public bool MoveNext()
      {
        // The count taken at creation or Reset is compared with the live Count on each step. Only
        // changes that alter Count are detected; replacing, sorting or reversing items in place
        // keeps Count the same.
        if (_count != _list.Count)
        {
          throw new InvalidOperationException(
            "Enumerator invalidated by modification to collection.");
        }

        // Iteration stops at the snapshot count, not at the array length, so unused capacity slots
        // are never visited.
        return ++_index < _count;
      }

      public void Reset()
      {
        // Reset takes a fresh count, so an enumerator can be reused after the list changes.
        _count = _list.Count;
        _index = -1;
      }
    }

    private sealed class ReadOnlyRect3List : Rect3List
    {
      public ReadOnlyRect3List(Data data)
        : base(data)
      {
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override int Capacity
      {
        get => base.Capacity;
        // Reading Capacity still reports the shared array's length.
        set => throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <summary>
      /// Reports a fixed size because every member that changes the number of items throws here.
      /// </summary>
      public override bool IsFixedSize => true;

      public override bool IsReadOnly => true;

      public override bool IsUnique
      {
        get => base.IsUnique;
        set => throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseArgumentOutOfRangeException">
      /// Index is negative / Index must be less than Count.
      /// </exception>
      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override Rect3 this[int index]
      {
        // Reads still go through the base indexer and its range checks, against the shared Data.
        get => base[index];
        set => throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override int Add(Rect3 value)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void AddRange(Rect3List collection)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void AddRange(Rect3[] array)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void Clear()
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      public override object Clone()
      {
        // The copy is wrapped again so it stays read-only. It gets its own Data from base.Clone,
        // so it no longer shares storage with the list this wrapper views.
        return new ReadOnlyRect3List(((Rect3List)base.Clone())._data);
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void Insert(int index, Rect3 value)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void RemoveAt(int index)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void RemoveRange(int index, int count)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void Reverse()
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void Reverse(int index, int count)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void Sort()
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void Sort(IComparer comparer)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void Sort(int index, int count, IComparer comparer)
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      /// <exception cref="BaseNotSupportedException">
      /// Read-only collections cannot be modified.
      /// </exception>
      public override void TrimToSize()
      {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
    }

    #endregion
  }
}
