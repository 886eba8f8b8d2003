using System;
using System.Collections;

using Cad.JalneRel.Geo2D;
using Cad.CyUtil;
using NineRays.Obfuscator;

namespace Cad.JalneRel.Collections
{
  /// <summary>Implements a collection of <see cref="Rect2"/> objects.</summary>
  [Serializable]
  public class Rect2List : IRect2List, IList, ICollection, IEnumerable, ICloneable
  {

    /// <summary>Initializes a new instance of the <see cref="Rect2List"/> class.</summary>
    public Rect2List() 
    {
      // Capacity starts at 16 slots, so the first 16 Adds never reallocate.
      _data = new Data();
      _data.Items = new Rect2[Data.DefaultCapacity];
    }

    /// <summary>Initializes a new instance of the <see cref="Rect2List"/> class.</summary>
    public Rect2List(int capacity) 
    {
      if (capacity < 0)
        throw new BaseArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
      _data = new Data();
      _data.Items = new Rect2[capacity];
    }

    /// <summary>Initializes a new instance of the <see cref="Rect2List"/> class.</summary>
    public Rect2List(Rect2List collection) 
    {
      if (collection == null) 
        throw new BaseArgumentNullException("collection");
      _data = new Data();
      // The array is sized to the source's Count, not its capacity, so the copy fits without
      // growing.
      _data.Items = new Rect2[collection.Count];
      // The new list is not unique yet, so duplicates in the source are copied as they are.
      AddRange(collection._data.Items, collection.Count);
    }

    /// <summary>Initializes a new instance of the <see cref="Rect2List"/> class.</summary>
    public Rect2List(Rect2[] array) 
    {
      if (array == null) 
        throw new BaseArgumentNullException("array");
      _data = new Data();
      _data.Items = new Rect2[array.Length];
      AddRange(array, array.Length);
    }

    [NineRays.Obfuscator.NotObfuscateAttribute]
    private readonly Data _data;
    /// <summary>
    /// Shares the Data instance instead of copying it. A read-only wrapper made this way sees every
    /// later change to the list it wraps.
    /// </summary>
    private Rect2List(Data data) 
    {
      _data = data;
    }

    /// <summary>Gets the number of elements the collection can hold without growing.</summary>
    public virtual int Capacity 
    {
      get { return _data.Items.Length; }
      set 
      {
        // Shrinking below Count would drop live elements, so that is rejected here. SetCapacity(0)
        // still yields DefaultCapacity slots.
        if (value < _data.Count) 
          throw new BaseArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
        _data.SetCapacity(value);
      }
    }

    /// <summary>Gets the number of elements contained in the collection.</summary>
    public int Count 
    {
      get { return _data.Count; }
    }

    /// <summary>Gets a value indicating whether the collection has a fixed size.</summary>
    public virtual bool IsFixedSize 
    {
      get { return false; }
    }

    /// <summary>Gets a value indicating whether the collection is read-only.</summary>
    public virtual bool IsReadOnly 
    {
      get { return false; }
    }

    /// <summary>Gets a value indicating whether access to the collection is synchronized (thread-safe).</summary>
    public bool IsSynchronized 
    {
      get { return false; }
    }

    /// <summary>Gets or sets a value indicating whether the collection is unique.</summary>
    public virtual bool IsUnique 
    {
      get { return _data.IsUnique; }
      set 
      {
        // EnsureUnique runs before the flag is set. If duplicates exist, it throws and the flag
        // stays false.
        if (value == _data.IsUnique)
          return;
        if (value)
          EnsureUnique();
        _data.IsUnique = value;
      }
    }

    /// <summary>Gets or sets the element at the specified index.</summary>
    public virtual Rect2 this[int index] 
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
        // The index is passed so that writing an element back into its own slot is not seen as a
        // duplicate.
        if (_data.IsUnique)
          EnsureUnique(value, index);
        _data.Items[index] = value;
      }
    }

    object IList.this[int index] 
    {
      get { return this[index]; }
      set { this[index] = (Rect2)value; }
    }

    /// <summary>Gets an object that can be used to synchronize access to the collection.</summary>
    public object SyncRoot 
    {
      // Returns the shared Data, so a list and its read-only wrapper lock on the same object.
      get { return _data; }
    }

    /// <summary>Gets area of all Rects</summary>
    public double Area
    {
      get
      {
        double area = 0;
        foreach (Rect2 rt in this)
        {
          area += rt.Area;
        }
        return area;
      }
    }

    /// <summary>
    /// Combine rectangles if possible
    /// </summary>
    public void CombineRectangles()
    {
      // l1 collects the intersections. l2 collects the originals that took part in one.
      Rect2List l1 = new Rect2List ();
      Rect2List l2 = new Rect2List ();
      // Count is read once, before any element is removed or added.
      int cnt = Count;
      for (int i=0;i<cnt;i++)
      {
        bool inList = false;
        // Membership in l2 is tested by reference, so an equal but distinct rectangle is not
        // skipped.
        foreach (Rect2 rt2 in l2)
        {
          if (ReferenceEquals(rt2, this[i]))
          {
            inList = true;
            break;
          }
        }
        if (inList)
          continue;
        for (int j=0; j<cnt; j++)
        {
          if (j==i)
            continue;
          // A null result from Intersect is treated as no overlap. Every non-null result is kept,
          // one per ordered pair tested.
          Rect2 rt = this[i].Intersect(this[j]);
          if (rt != null)
          {
            l1.Add(rt);
            l2.Add(this[i]);
            l2.Add(this[j]);
          }
        }
      }
      // Remove matches by reference and removes only the first occurrence. An original added to l2
      // twice is attempted twice.
      foreach (Rect2 rt in l2)
      {
        Remove(rt);
      }
      // The intersections go to the end, after the surviving originals. If IsUnique is set, this
      // can throw for a repeated instance.
      AddRange(l1);
    }

    /// <summary>Adds an element at the end of the collection.</summary>
    public virtual int Add(Rect2 value) 
    {
      // функция для проверки значения на принадлежность к элементам коллекции
      if (_data.IsUnique) 
        EnsureUnique(value);
      // расчет позиции для добавления нового значения

      int index = _data.Count;

      // проверяем размер выделенной памяти под вектор хранения значений, если вектор не содержит свободных мест, то
      // увеличиваем размерность 
      if (index == _data.Items.Length) 
      {
        // Grows to double the length, or to 16 if the length is 0. For example, a full 16-slot
        // array becomes 32.
        _data.EnsureCapacity(index + 1); 
      }

      // добавляем значение в конец области данных
      _data.Items[index] = value;
      // возвращаем индекс позиции добавленного значения и увеличиваем размер коллекции на 1-цу
      return _data.Count++;
    }

    int IList.Add(object value) 
    {
      return Add((Rect2)value);
    }

    /// <summary>
    /// Добавляет в коллекцию указанный набор элементов другой коллекции <see cref="Rect2List"/>.
    /// </summary>
    public virtual void AddRange(Rect2List collection) 
    {
      // првоеряем коллекцию на не существование
      if (collection == null) 
        throw new BaseArgumentNullException("collection");
      // в целевую коллекцию записываем нужный массив с нужным кол-вом элементов
      AddRange(collection._data.Items, collection.Count);
    }

    /// <summary>
    /// Добавляет в коллекцию указанный набор элементов типа <see cref="Rect2"/>.
    /// </summary>
    public virtual void AddRange(Rect2[] array) 
    {
      if (array == null) 
        throw new BaseArgumentNullException("array");
      AddRange(array, array.Length);
    }

    /// <summary>
    /// Выполняет бинарный поиск <see cref="Rect2"/>  весь в коллекции.
    /// </summary>
    public int BinarySearch(Rect2 value, IComparer comparer) 
    {
      // The result is meaningful only if the first Count items are sorted by the same comparer. A
      // negative result is the bitwise complement of the insertion point.
      return Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);
    }

    /// <summary>
    /// Выполняет бинарный поиск <see cref="Rect2"/> в коллекции начиная с указанной позиции.
    /// </summary>
    /// <param name="index">Start search index</param>
    /// <param name="count">items count</param>
    public int BinarySearch(int index, int count, Rect2 value, IComparer comparer) 
    {
      if (index < 0) 
        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
      if (count < 0) 
        throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
      // index + count may equal Count, so an empty range at the end is allowed.
      if (index + count > _data.Count) 
        throw new BaseArgumentException("Arguments denote invalid range of elements.");
      return Array.BinarySearch(_data.Items, index, count, value, comparer);
    }

    /// <summary>Removes all elements from the collection.</summary>
    public virtual void Clear() 
    {
      if (_data.Count == 0)
        return;
      // Clears the used slots so removed rectangles are no longer referenced by the array.
      // Capacity is kept.
      Array.Clear(_data.Items, 0, _data.Count);
      _data.Count = 0;
    }

    /// <summary>Creates a shallow copy of the collection.</summary>
    public virtual object Clone() 
    {
      // A shallow copy shares the same Rect2 instances and keeps the IsUnique setting.
      Rect2List list = new Rect2List(_data.Count);
      Array.Copy(_data.Items, 0, list._data.Items, 0, _data.Count);
      list._data.Count = _data.Count;
      list._data.IsUnique = _data.IsUnique;
      return list;
    }

    /// <summary>Determines whether the collection contains the specified element.</summary>
    public bool Contains(Rect2 value) 
    {
      return IndexOf(value) >= 0;
    }

    bool IList.Contains(object value) 
    {
      return Contains((Rect2)value);
    }

    /// <summary>Creates a deep copy of the collection.</summary>
    public Rect2List Copy() 
    {
      int count = _data.Count;
      // Each rectangle is cloned and null slots stay null. The copy does not take over IsUnique,
      // so it starts non-unique.
      Rect2List list = new Rect2List(count);
      Rect2[] itemsThis = _data.Items;
      Rect2[] itemsList = list._data.Items;
      for (int i = 0; i < count; i ++) {
        if (itemsThis[i] != null)
          itemsList[i] = (Rect2)itemsThis[i].Clone();
      }
      list._data.Count = count;
      return list;
    }

    /// <summary>Copies the entire collection to a compatible one-dimensional array.</summary>
    public void CopyTo(Rect2[] array) 
    {
      ((ICollection)this).CopyTo(array, 0);
    }

    /// <summary>Copies the entire collection to a compatible one-dimensional array, starting at the specified index of the target array.</summary>
    public void CopyTo(Rect2[] array, int arrayIndex) 
    {
      ((ICollection)this).CopyTo(array, arrayIndex);
    }

    void ICollection.CopyTo(Array array, int arrayIndex) 
    {
      // Only the first Count items are copied. Spare capacity is never written to the target.
      _data.CheckTargetArray(array, arrayIndex);
      Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
    }

    /// <summary>Returns an enumerator that can iterate through the collection.</summary>
    public IRect2Enumerator GetEnumerator() 
    {
      return new Cad.JalneRel.Collections.Rect2List.RectListEnumerator(_data);
    }

    IEnumerator IEnumerable.GetEnumerator() 
    {
      return (IEnumerator)GetEnumerator();
    }

    /// <summary>Searches for the specified <see cref="Rect2"/> and returns the zero-based index of the first occurrence within the entire collection.</summary>
    public int IndexOf(Rect2 value) 
    {
      int count = _data.Count;
      Rect2[] items = _data.Items;
      // Null is matched against null slots. Any other value is matched by reference only, never by
      // value equality.
      if (value == null) 
      {
        for (int i = 0; i < count; i++) 
          if (items[i] == null) 
            return i;
        return -1;
      }
      for (int i = 0; i < count; i++) 
        if (ReferenceEquals(value, items[i])) 
          return i;
      return -1;
    }

    int IList.IndexOf(object value) 
    {
      return IndexOf((Rect2)value);
    }

    /// <summary>Inserts an element into the collection at the specified index.</summary>
    public virtual void Insert(int index, Rect2 value) 
    {
      int count = _data.Count;
      if (index < 0) 
        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
      if (index > count) 
        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
      if (_data.IsUnique) 
        EnsureUnique(value);
      // Capacity is made sufficient before the shift, so the shift cannot run past the array end.
      if (count == _data.Items.Length) 
        _data.EnsureCapacity(count + 1);
      // Inserting at index == Count appends without moving anything.
      if (index < count) 
        Array.Copy(_data.Items, index, _data.Items, index + 1, count - index);
      _data.Items[index] = value;
      _data.Count++;
    }

    void IList.Insert(int index, object value) 
    {
      Insert(index, (Rect2)value);
    }

    /// <summary>Returns a read-only IList wrapper for the specified collection.</summary>
    public static Rect2List ReadOnly(Rect2List collection) 
    {
      if (collection == null) 
        throw new BaseArgumentNullException("collection");
      return new ReadOnlyRect2List(collection._data);
    }

    /// <summary>Removes the first occurrence of a specific object from the collection.</summary>
    public void Remove(Rect2 value) 
    {
      int index = IndexOf(value);
      if (index >= 0) 
        RemoveAt(index);
    }

    void IList.Remove(object value) 
    {
      Remove((Rect2)value);
    }

    /// <summary>Removes the element at the specified index.</summary>
    public virtual void RemoveAt(int index) 
    {
      if (index < 0) 
        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
      if (index >= _data.Count) 
        throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
      // Count is decremented first, so count is now the index of the last live slot.
      int count = --_data.Count;
      Rect2[] items = _data.Items;
      if (index < count) 
        Array.Copy(items, index + 1, items, index, count - index);
      // The vacated last slot is cleared so the array no longer refers to the removed rectangle.
      items[count] = null;
    }

    /// <summary>Removes a range of elements from the collection.</summary>
    public virtual void RemoveRange(int index, int count) 
    {
      if (index < 0) 
        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
      if (count < 0) 
        throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
      if (index + count > _data.Count) 
        throw new BaseArgumentException("Arguments denote invalid range of elements.");
      if (count == 0)
        return;
      // The new Count marks where the tail lands. For example, with Count 10, index 2 and count 3,
      // Count becomes 7, items 5..9 move to 2..6, and slots 7..9 are cleared.
      _data.Count -= count;
      if (index < _data.Count) 
        Array.Copy(_data.Items, index + count, _data.Items, index, _data.Count - index);
      Array.Clear(_data.Items, _data.Count, count);
    }

    /// <summary>Reverses the order of the elements in the collection.</summary>
    public virtual void Reverse() 
    {
      // Only the live portion is reversed. Spare slots stay at the end.
      if (_data.Count > 1) 
        Array.Reverse(_data.Items, 0, _data.Count);
    }

    /// <summary>Reverses the order of the specified range of elements in the collection.</summary>
    public virtual void Reverse(int index, int count) 
    {
      if (index < 0) 
        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
      if (count < 0) 
        throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
      if (index + count > _data.Count) 
        throw new BaseArgumentException("Arguments denote invalid range of elements.");
      // A range of 0 or 1 elements is already in its own reverse order.
      if (count > 1 && _data.Count > 1) 
        Array.Reverse(_data.Items, index, count);
    }

    /// <summary>Sorts the elements in the collection.</summary>
    public virtual void Sort() 
    {
      // Uses each element's IComparable. Sorting is limited to the live portion so null spare
      // slots are not included.
      if (_data.Count > 1) 
        Array.Sort(_data.Items, 0, _data.Count);
    }

    /// <summary>Sorts the elements in the collection using the specified comparer.</summary>
    public virtual void Sort(IComparer comparer) 
    {
      if (_data.Count > 1) 
        Array.Sort(_data.Items, 0, _data.Count, comparer);
    }

    /// <summary>Sorts the specified range of elements in the collection using the specified comparer.</summary>
    public virtual void Sort(int index, int count, IComparer comparer) 
    {
      if (index < 0) 
        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
      if (count < 0) 
        throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
      if (index + count > _data.Count) 
        throw new BaseArgumentException("Arguments denote invalid range of elements.");
      if (count > 1 && _data.Count > 1) 
        Array.Sort(_data.Items, index, count, comparer);
    }

    /// <summary>Copies the elements of the collection to a new array.</summary>
    public Rect2[] ToArray() 
    {
      Rect2[] array = new Rect2[_data.Count];
      Array.Copy(_data.Items, array, _data.Count);
      return array;
    }

    /// <summary>Sets the capacity to the actual number of elements in the collection.</summary>
    public virtual void TrimToSize() 
    {
      // With Count 0, this resolves to DefaultCapacity, not to an empty array.
      _data.SetCapacity(_data.Count);
    }

    /// <summary>
    /// count may be smaller than array.Length when the source is another list's backing array. Only
    /// the first count items are copied.
    /// </summary>
    private void AddRange(Rect2[] array, int count) 
    {
      if (count == 0)
        return;
      if (_data.IsUnique) 
      {
        // Each of the first count values is checked against the current contents and against the
        // earlier values in the range, before any of them is added.
        for (int i = 0; i < count; i++) 
        {
          EnsureUnique(array[i]);
          for (int j = 0; j < i; j++) 
            if (ReferenceEquals(array[i], array[j]))
              throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
        }
      }
      // One EnsureCapacity call covers the whole range, so at most one reallocation happens per
      // AddRange.
      if (_data.Count + count > _data.Items.Length) 
        _data.EnsureCapacity(_data.Count + count);
      Array.Copy(array, 0, _data.Items, _data.Count, count);
      _data.Count += count;
    }

    private void EnsureUnique() 
    {
      Rect2[] items = _data.Items;
      // Stops at 1 because the element at index 0 has no earlier slot to repeat.
      for (int i = _data.Count - 1; i > 0; i--) 
        if (IndexOf(items[i]) < i)
          throw new InvalidOperationException("Collection cannot contain duplicate elements.");
    }

    private void EnsureUnique(Rect2 value) 
    {
      if (IndexOf(value) >= 0)
        throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
    }

    private void EnsureUnique(Rect2 value, int index) 
    {
      // A match at the slot being replaced is allowed.
      int i = IndexOf(value);
      if (i >= 0 && i != index)
        throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
    }

		[Serializable]
		[NotObfuscateAttribute]
		private sealed class Data 
		{
			[NotObfuscateAttribute]
			public const int DefaultCapacity = 16;
			[NotObfuscateAttribute]
			public Rect2[] Items;
			[NotObfuscateAttribute]
			public int Count;
			[NotObfuscateAttribute]
			public bool IsUnique;

			public void CheckTargetArray(Array array, int arrayIndex) 
			{
				if (array == null) 
					throw new BaseArgumentNullException("array");
				if (array.Rank > 1) 
					throw new BaseArgumentException("Argument cannot be multidimensional.", "array");
				// Copying an empty list to index 0 is accepted even when the target array is
				// empty.
				if (arrayIndex == 0 && Count == 0)
					return;
				if (arrayIndex < 0) 
					throw new BaseArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
				// This check is reached only when there is something to copy or arrayIndex is
				// non-zero.
				if (arrayIndex >= array.Length) 
					throw new BaseArgumentException("Argument must be less than array length.", "arrayIndex");
				// The remaining room from arrayIndex must hold all Count items. For example, a
				// 10-element array at arrayIndex 4 takes at most 6.
				if (Count > array.Length - arrayIndex) 
					throw new BaseArgumentException("Argument section must be large enough for collection.", "array");
			}

			public void EnsureCapacity(int minimum) 
			{
				// Doubles the length, or starts at 16 from an empty array. If the doubled size is
				// still below minimum, minimum is used instead.
				int capacity = Items.Length == 0 ? DefaultCapacity : Items.Length * 2;
				if (capacity < minimum) 
					capacity = minimum;
				SetCapacity(capacity);
			}

			public void SetCapacity(int capacity) 
			{
				if (capacity == Items.Length) 
					return;
				// A zero capacity is turned into DefaultCapacity slots instead of an empty array.
				if (capacity == 0) 
				{
					Items = new Rect2[DefaultCapacity];
					return;
				}
				Rect2[] items = new Rect2[capacity];
				// Only the first Count items are copied. Elements past the new length are assumed
				// not to exist, which Capacity's Count check ensures.
				Array.Copy(Items, items, Count);
				Items = items;
			}
		}

    [Serializable]
    private sealed class RectListEnumerator : IRect2Enumerator, IEnumerator 
    {
      private readonly Data _data;
      private int _version;
      private int _index;

      /// <summary>
      /// The enumerator reads the shared Data, so it sees the live contents of the list or wrapper
      /// it came from.
      /// </summary>
      internal RectListEnumerator(Data data) 
      {
        _data = data;
        // The count at creation is the only change marker. Changes that keep Count the same, such
        // as the indexer setter, Sort or Reverse, are not detected.
        _version = data.Count;
        _index = -1;
      }

      public Rect2 Current 
      {
        get 
        {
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
        // The bound is the snapshot count, which equals the live Count after the check above.
        return ++_index < _version;
      }

      public void Reset() 
      {
        // Reset takes a new snapshot, so an enumerator can be reused after the list has changed.
        _version = _data.Count;
        _index = -1;
      }
    }

    #region ReadOnlyRect2List
    private sealed class ReadOnlyRect2List : Rect2List 
    {
      /// <summary>
      /// Wraps the source's Data without copying it. Changes made through the source stay visible
      /// here.
      /// </summary>
      public ReadOnlyRect2List(Data data) : base(data) {}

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

      public override Rect2 this[int index] 
      {
        get { return base[index]; }
        set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
      }

      public override int Add(Rect2 value) 
      {
        throw new BaseNotSupportedException("Read-only collections cannot be modified.");
      }

      public override void AddRange(Rect2List collection) 
      {
        throw new BaseNotSupportedException("Read-only collections cannot be modified.");
      }

      public override void AddRange(Rect2[] array) 
      {
        throw new BaseNotSupportedException("Read-only collections cannot be modified.");
      }

      public override void Clear() 
      {
        throw new BaseNotSupportedException("Read-only collections cannot be modified.");
      }

      public override object Clone() 
      {
        // The clone copies the current items into new Data and wraps that copy as read-only,
        // detached from the source.
        return new ReadOnlyRect2List(((Rect2List)base.Clone())._data);
      }

      public override void Insert(int index, Rect2 value) 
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
    #endregion ReadOnlyRect2List
  }
}
