/*
 * Stores Geo3D.Poly3 references in a growable array with a separate count, and offers list
 * operations through both typed members and the non-generic IList and ICollection interfaces. All
 * storage lives in a nested Data object (Items, Count, IsUnique), so a read-only view or an
 * enumerator built on the same Data sees every later change the owning list makes. When IsUnique
 * is on, Add, Insert, the indexer and the range adds reject any reference already present. Growth
 * goes through Data.EnsureCapacity. Beyond list work, the class merges the polygons' bounding
 * boxes, moves or transforms each polygon in place, and copies values between lists element by
 * element.
 */
using System;
using System.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Collections {
  [Serializable]
  public class Poly3List : IPoly3List, IList, ICollection, IEnumerable, ICloneable {
    [NineRays.Obfuscator.NotObfuscate]
    private readonly Data _data;
    /// <summary>
    /// Tag holds data owned by the caller. Because it is NonSerialized, it comes back null after
    /// deserialization, and neither Clone nor Copy carries it over.
    /// </summary>
    [NonSerialized]
    private object        _tag;
    #region Constructors
    /// <summary>
    /// Wraps an existing Data without copying it. ReadOnly and ReadOnlyPoly3List use this so that
    /// both views share storage.
    /// </summary>
    private Poly3List (Data data) {
      _data = data;
    }

    public Poly3List () {
      _data       = new Data();
      // Starts with DefaultCapacity empty slots and Count 0.
      _data.Items = new Geo3D.Poly3[Data.DefaultCapacity];
    }

    /// <summary>
    /// Allocates exactly the requested size. A capacity of 0 gives an empty array, and the first
    /// Add then grows it to DefaultCapacity through EnsureCapacity.
    /// </summary>
    public Poly3List (int capacity) {
      if (capacity < 0) {
        throw new BaseArgumentOutOfRangeException(
          "capacity", capacity, "Argument cannot be negative.");
      }
      _data       = new Data();
      _data.Items = new Geo3D.Poly3[capacity];
    }

    public Poly3List (Poly3List collection) {
      if (collection == null) {
        throw new BaseArgumentNullException("collection");
      }
      _data       = new Data();
      // Only the source's counted items are copied, not its spare slots. The new list starts with
      // IsUnique false, so AddRangeInternal runs no duplicate check here.
      _data.Items = new Geo3D.Poly3[collection.Count];
      AddRangeInternal(collection._data.Items, collection.Count);
    }

    public Poly3List (Geo3D.Poly3[] array) {
      if (array == null) {
        throw new BaseArgumentNullException("array");
      }
      _data       = new Data();
      _data.Items = new Geo3D.Poly3[array.Length];
      AddRangeInternal(array, array.Length);
    }

    /// <summary>
    /// Builds a new Poly3 from each Poly2 at the given Z. The uniqueness flag is copied from the
    /// source without running the duplicate check again.
    /// </summary>
    public Poly3List (Poly2List collection, double defaultZ) {
      if (collection == null) {
        throw new BaseArgumentNullException("collection");
      }
      _data       = new Data();
      _data.Items = new Geo3D.Poly3[collection.Count];
      for (int i = 0; i < collection.Count; i++) {
        _data.Items[i] = new Geo3D.Poly3(collection[i], defaultZ);
      }
      _data.Count    = collection.Count;
      _data.IsUnique = collection.IsUnique;
    }

    /// <summary>
    /// Places every polygon at Z = 0.
    /// </summary>
    public Poly3List (Poly2List collection) : this(collection, 0) {
    }
    #endregion
    #region Properties
    public virtual int Capacity {
      get { return _data.Items.Length; }
      // Example: with Count 5, setting 3 throws, setting 5 trims the array to five slots, and
      // setting 40 reallocates to 40 slots and copies the five items.
      set {
        if (value < _data.Count) {
          throw new BaseArgumentOutOfRangeException(
            "Capacity", value, "Value cannot be less than Count.");
        }
        _data.SetCapacity(value);
      }
    }

    public int Count {
      get { return _data.Count; }
    }
    public virtual bool IsFixedSize {
      get { return false; }
    }
    public virtual bool IsReadOnly {
      get { return false; }
    }
    public bool IsSynchronized {
      get { return false; }
    }
    /// <summary>
    /// Turning the flag on first scans the existing items and throws InvalidOperationException on a
    /// duplicate, which leaves the flag off. Turning it off never checks anything.
    /// </summary>
    public virtual bool IsUnique {
      get { return _data.IsUnique; }
      set {
        if (value == _data.IsUnique)
          return;
        if (value) {
          ValidateUnique();
        }
        _data.IsUnique = value;
      }
    }

    public virtual Geo3D.Poly3 this[int index] {
      get {
        if (index < 0) {
          throw new BaseArgumentOutOfRangeException(
            "index", index, "Argument cannot be negative.");
        }
        if (index >= _data.Count) {
          throw new BaseArgumentOutOfRangeException(
            "index", index, "Argument must be less than Count.");
        }
        return _data.Items[index];
      }
      // ValidateUnique gets the index so the same object can be stored back into its own slot,
      // while it is still rejected if it sits at any other index.
      set {
        if (index < 0) {
          throw new BaseArgumentOutOfRangeException(
            "index", index, "Argument cannot be negative.");
        }
        if (index >= _data.Count) {
          throw new BaseArgumentOutOfRangeException(
            "index", index, "Argument must be less than Count.");
        }
        if (_data.IsUnique) {
          ValidateUnique(value, index);
        }
        _data.Items[index] = value;
      }
    }

    object IList.this[int index] {
      get { return this[index]; }
      // The cast lets null through and throws InvalidCastException for objects that are not Poly3.
      set { this[index] = (Geo3D.Poly3)value; }
    }
    /// <summary>
    /// The Data object is the lock, so this list and any read-only view over it lock on the same
    /// object.
    /// </summary>
    public object SyncRoot {
      get { return _data; }
    }
    public object Tag {
      get { return _tag; }
      set { _tag = value; }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Returns the new item's index, because Count++ yields the old count. Example: with 4 items,
    /// the value goes into slot 4, Add returns 4 and Count becomes 5. The array grows only when it
    /// is full.
    /// </summary>
    public virtual int Add (Geo3D.Poly3 value) {
      if (_data.IsUnique) {
        ValidateUnique(value);
      }
      int index = _data.Count;
      if (index == _data.Items.Length) {
        _data.EnsureCapacity(index + 1);
      }
      _data.Items[index] = value;
      return _data.Count++;
    }

    int IList.Add (object value) {
      return Add((Geo3D.Poly3)value);
    }

    public virtual void AddRange (Poly3List collection) {
      if (collection == null) {
        throw new BaseArgumentNullException("collection");
      }
      AddRangeInternal(collection._data.Items, collection.Count);
    }

    public virtual void AddRange (Geo3D.Poly3[] array) {
      if (array == null) {
        throw new BaseArgumentNullException("array");
      }
      AddRangeInternal(array, array.Length);
    }

    /// <summary>
    /// The counted range must already be sorted by the same comparer. A negative result is the
    /// bitwise complement of the insertion point, as with Array.BinarySearch.
    /// </summary>
    public int BinarySearch (Geo3D.Poly3 value, IComparer comparer) {
      return Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);
    }

    public int BinarySearch (int index, int count, Geo3D.Poly3 value,
                             IComparer comparer) {
      if (index < 0) {
        throw new BaseArgumentOutOfRangeException(
          "index", index, "Argument cannot be negative.");
      }
      if (count < 0) {
        throw new BaseArgumentOutOfRangeException(
          "count", count, "Argument cannot be negative.");
      }
      // Example: with Count 10, index 8 with count 2 is accepted, while index 8 with count 3
      // throws.
      if ((index + count) > _data.Count) {
        throw new BaseArgumentException(
          "Arguments denote invalid range of elements.");
      }
      return Array.BinarySearch(_data.Items, index, count, value, comparer);
    }

    public virtual void Clear () {
      if (_data.Count == 0)
        return;
      // Only the used slots are cleared, so the removed polygons are no longer referenced. The
      // array keeps its capacity.
      Array.Clear(_data.Items, 0, _data.Count);
      _data.Count = 0;
    }

    /// <summary>
    /// Shallow copy: the new list has its own array but holds the same Poly3 objects, and it keeps
    /// IsUnique.
    /// </summary>
    public virtual object Clone () {
      Poly3List cc = new Poly3List(_data.Count);
      Array.Copy(_data.Items, 0, cc._data.Items, 0, _data.Count);
      cc._data.Count    = _data.Count;
      cc._data.IsUnique = _data.IsUnique;
      return cc;
    }

    public bool Contains (Geo3D.Poly3 value) {
      return (IndexOf(value) >= 0);
    }

    bool IList.Contains (object value) {
      return Contains((Geo3D.Poly3)value);
    }

    /// <summary>
    /// Deep copy: each non-null element is cloned with Poly3.Clone and null slots stay null. The
    /// new list's IsUnique stays false.
    /// </summary>
    public Poly3List Copy () {
      int          n     = _data.Count;
      Poly3List    col   = new Poly3List(n);
      Geo3D.Poly3[] src = _data.Items;
      Geo3D.Poly3[] dst = col._data.Items;
      for (int i = 0; i < n; i++) {
        if (src[i] != null)
          dst[i] = (Geo3D.Poly3)src[i].Clone();
      }
      col._data.Count = n;
      return col;
    }

    public void CopyTo (Geo3D.Poly3[] array) {
      ((ICollection)this).CopyTo(array, 0);
    }

    public void CopyTo (Geo3D.Poly3[] array, int arrayIndex) {
      ((ICollection)this).CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Copies references only. CheckTargetArray validates the target first, so a failed check
    /// leaves the target untouched.
    /// </summary>
    void ICollection.CopyTo (Array array, int arrayIndex) {
      _data.CheckTargetArray(array, arrayIndex);
      Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
    }

    public Geo3D.BBox3 GetBBox () {
      // The box starts from double.MaxValue and double.MinValue, and each non-null polygon's box
      // is merged in with AddBounds. If there are no non-null polygons, that starting box is
      // returned as is.
      Geo3D.BBox3 bb = new Geo3D.BBox3(double.MaxValue, double.MinValue);
      foreach (Geo3D.Poly3 g in this) {
        if (g != null) {
          Geo3D.BBox3 gg = g.GetBBox();
          bb.AddBounds(gg);
        }
      }
      return bb;
    }

    /// <summary>
    /// The enumerator shares Data and records Count when it is created. Any change that alters
    /// Count makes its next MoveNext throw.
    /// </summary>
    public IPoly3Enumerator GetEnumerator () {
      return new Poly3ListEnumerator(_data);
    }

    IEnumerator IEnumerable.GetEnumerator () {
      return (IEnumerator)GetEnumerator();
    }

    /// <summary>
    /// Matching is by reference, not by value, so two equal but distinct Poly3 objects count as
    /// different; this is also what uniqueness means here. A null value finds the first null slot.
    /// </summary>
    public int IndexOf (Geo3D.Poly3 value) {
      int          n   = _data.Count;
      Geo3D.Poly3[] src = _data.Items;
      if (value == null) {
        for (int i = 0; i < n; i++) {
          if (src[i] == null)
            return i;
        }
        return -1;
      }
      for (int i = 0; i < n; i++) {
        if (ReferenceEquals(value, src[i]))
          return i;
      }
      return -1;
    }

    int IList.IndexOf (object value) {
      return IndexOf((Geo3D.Poly3)value);
    }

    /// <summary>
    /// The index may equal Count, which appends. Example: with Count 5, Insert(2, p) shifts slots
    /// 2..4 to 3..5 and stores p at 2.
    /// </summary>
    public virtual void Insert (int index, Geo3D.Poly3 value) {
      int n = _data.Count;
      if (index < 0) {
        throw new BaseArgumentOutOfRangeException(
          "index", index, "Argument cannot be negative.");
      }
      if (index > n) {
        throw new BaseArgumentOutOfRangeException(
          "index", index, "Argument cannot exceed Count.");
      }
      if (_data.IsUnique) {
        ValidateUnique(value);
      }
      if (n == _data.Items.Length) {
        _data.EnsureCapacity(n + 1);
      }
      if (index < n) {
        Array.Copy(_data.Items, index,
                   _data.Items, index + 1, n - index);
      }
      _data.Items[index] = value;
      _data.Count++;
    }

    void IList.Insert (int index, object value) {
      Insert(index, (Geo3D.Poly3)value);
    }

    /// <summary>
    /// The wrapper shares this list's Data, so later changes made through the original show up in
    /// the read-only view.
    /// </summary>
    public static Poly3List ReadOnly (Poly3List collection) {
      if (collection == null) {
        throw new BaseArgumentNullException("collection");
      }
      return new ReadOnlyPoly3List(collection._data);
    }

    /// <summary>
    /// Removes only the first slot holding this same reference, and does nothing when the reference
    /// is absent.
    /// </summary>
    public void Remove (Geo3D.Poly3 value) {
      int index = IndexOf(value);
      if (index >= 0) {
        RemoveAt(index);
      }
    }

    void IList.Remove (object value) {
      Remove((Geo3D.Poly3)value);
    }

    public virtual void RemoveAt (int index) {
      if (index < 0) {
        throw new BaseArgumentOutOfRangeException(
          "index", index, "Argument cannot be negative.");
      }
      if (index >= _data.Count) {
        throw new BaseArgumentOutOfRangeException(
          "index", index, "Argument must be less than Count.");
      }
      Data d = _data;
      int  n;
      Geo3D.Poly3[] items;
      // Count is decremented first, so n is the index of the last used slot. After the tail shifts
      // left by one, that slot is nulled to drop its leftover reference.
      n = --d.Count;
      items = _data.Items;
      if (index < n) {
        Array.Copy(items, index + 1,
                   items, index, n - index);
      }
      items[n] = null;
    }

    public virtual void RemoveRange (int index, int count) {
      if (index < 0) {
        throw new BaseArgumentOutOfRangeException(
          "index", index, "Argument cannot be negative.");
      }
      if (count < 0) {
        throw new BaseArgumentOutOfRangeException(
          "count", count, "Argument cannot be negative.");
      }
      if ((index + count) > _data.Count) {
        throw new BaseArgumentException(
          "Arguments denote invalid range of elements.");
      }
      if (count == 0)
        return;
      // Example: with Count 10, RemoveRange(2, 3) sets Count to 7, moves slots 5..9 to 2..6, then
      // clears slots 7..9.
      _data.Count -= count;
      if (index < _data.Count) {
        Array.Copy(_data.Items, index + count,
                   _data.Items, index, _data.Count - index);
      }
      Array.Clear(_data.Items, _data.Count, count);
    }

    public virtual void Reverse () {
      if (_data.Count > 1) {
        Array.Reverse(_data.Items, 0, _data.Count);
      }
    }

    public virtual void Reverse (int index, int count) {
      if (index < 0) {
        throw new BaseArgumentOutOfRangeException(
          "index", index, "Argument cannot be negative.");
      }
      if (count < 0) {
        throw new BaseArgumentOutOfRangeException(
          "count", count, "Argument cannot be negative.");
      }
      if ((index + count) > _data.Count) {
        throw new BaseArgumentException(
          "Arguments denote invalid range of elements.");
      }

      if ((count > 1) && (_data.Count > 1)) {
        Array.Reverse(_data.Items, index, count);
      }
    }

    /// <summary>
    /// Array.Sort orders the items by each element's IComparable implementation. It is not a stable
    /// sort, so equal elements may change their relative order.
    /// </summary>
    public virtual void Sort () {
      if (_data.Count > 1) {
        Array.Sort(_data.Items, 0, _data.Count);
      }
    }

    public virtual void Sort (IComparer comparer) {
      if (_data.Count > 1) {
        Array.Sort(_data.Items, 0, _data.Count, comparer);
      }
    }

    public virtual void Sort (int index, int count, IComparer comparer) {
      if (index < 0) {
        throw new BaseArgumentOutOfRangeException(
          "index", index, "Argument cannot be negative.");
      }
      if (count < 0) {
        throw new BaseArgumentOutOfRangeException(
          "count", count, "Argument cannot be negative.");
      }
      if ((index + count) > _data.Count) {
        throw new BaseArgumentException(
          "Arguments denote invalid range of elements.");
      }

      if ((count > 1) && (_data.Count > 1)) {
        Array.Sort(_data.Items, index, count, comparer);
      }
    }

    /// <summary>
    /// Returns an array of exactly Count length that holds the same references.
    /// </summary>
    public Geo3D.Poly3[] ToArray () {
      Geo3D.Poly3[] result = new Geo3D.Poly3[_data.Count];
      Array.Copy(_data.Items, result, _data.Count);
      return result;
    }

    /// <summary>
    /// When Count is 0 and the array is not already empty, SetCapacity puts in a new
    /// DefaultCapacity array rather than an empty one.
    /// </summary>
    public virtual void TrimToSize () {
      _data.SetCapacity(_data.Count);
    }

    /// <summary>
    /// Each polygon is changed in place, so any other holder of the same Poly3 objects sees the
    /// move.
    /// </summary>
    public void Translate (Vector3 translation) {
      foreach (Geo3D.Poly3 g in this) {
        g.Translate(translation);
      }
    }

    public void Transform (Matrix4 matrix) {
      foreach (Geo3D.Poly3 g in this) {
        g.Transform(matrix);
      }
    }

    /// <summary>
    /// Existing elements are overwritten in place with Poly3.CopyValuesFrom, which keeps their
    /// object identity. Extra trailing elements are removed, and missing ones are appended as new
    /// Poly3 copies. Example: a 5-item list given a 3-item source removes 2 items and overwrites 3;
    /// a 2-item list given 4 items overwrites 2 and adds 2.
    /// </summary>
    public void CopyValuesFrom (Poly3List source) {
      if (source == null) {
        throw new BaseArgumentNullException("source");
      }
      if (Count > source.Count) {
        RemoveRange(source.Count, Count - source.Count);
      }
      for (int i = 0; i < source.Count; i++) {
        if (i < Count) {
          this[i].CopyValuesFrom(source[i]);
        } else {
          Add(new Geo3D.Poly3(source[i]));
        }
      }
    }

    public void CopyValuesTo (Poly3List target) {
      if (target == null) {
        throw new BaseArgumentNullException("target");
      }
      target.CopyValuesFrom(this);
    }
    #endregion
    #region Internals
    /// <summary>
    /// arrayCount can be smaller than array.Length, because Poly3List sources pass their backing
    /// array together with their Count. All checks run before anything is copied, so a duplicate
    /// leaves the list unchanged.
    /// </summary>
    private void AddRangeInternal (Geo3D.Poly3[] array, int arrayCount) {
      if (arrayCount == 0)
        return;
      if (_data.IsUnique) {
        for (int i = 0; i < arrayCount; i++) {
          ValidateUnique(array[i]);
          // Catches duplicates within the incoming items themselves, which the IndexOf check
          // against the current list cannot see.
          for (int j = 0; j < i; j++) {
            if (ReferenceEquals(array[i], array[j])) {
              throw new BaseNotSupportedException(
                "Unique collections cannot contain duplicate elements.");
            }
          }
        }
      }
      if ((_data.Count + arrayCount) > _data.Items.Length) {
        _data.EnsureCapacity(_data.Count + arrayCount);
      }
      Array.Copy(array, 0, _data.Items, _data.Count, arrayCount);
      _data.Count += arrayCount;
    }

    /// <summary>
    /// IndexOf returns the first match, so a result lower than i means the same reference appears
    /// earlier in the list. The loop stops at index 1 because slot 0 has nothing before it. The
    /// cost grows with the square of Count.
    /// </summary>
    private void ValidateUnique () {
      Geo3D.Poly3[] src = _data.Items;
      for (int i = _data.Count - 1; i > 0; i--) {
        if (IndexOf(src[i]) < i) {
          throw new InvalidOperationException(
            "Collection cannot contain duplicate elements.");
        }
      }
    }

    private void ValidateUnique (Geo3D.Poly3 value) {
      if (IndexOf(value) >= 0) {
        throw new BaseNotSupportedException(
          "Unique collections cannot contain duplicate elements.");
      }
    }

    private void ValidateUnique (Geo3D.Poly3 value, int index) {
      int n = IndexOf(value);
      if ((n >= 0) && (n != index)) {
        throw new BaseNotSupportedException(
          "Unique collections cannot contain duplicate elements.");
      }
    }
    #endregion
    #region Types
    [Serializable]
    [NineRays.Obfuscator.NotObfuscate]
    private sealed class Data {
      [NineRays.Obfuscator.NotObfuscate]
      public const int DefaultCapacity = 16;
      [NineRays.Obfuscator.NotObfuscate]
      public Geo3D.Poly3[]   Items;
      [NineRays.Obfuscator.NotObfuscate]
      public int    Count;
      [NineRays.Obfuscator.NotObfuscate]
      public bool   IsUnique;

      /// <summary>
      /// Example: copying Count 3 into a length-5 array passes at arrayIndex 2 (3 ≤ 5 − 2) and
      /// fails at arrayIndex 3. Copying an empty list to index 0 is allowed even when the target
      /// has length 0.
      /// </summary>
      public void CheckTargetArray (Array array, int arrayIndex) {
        if (array == null) {
          throw new BaseArgumentNullException("array");
        }
        if (array.Rank > 1) {
          throw new BaseArgumentException(
            "Argument cannot be multidimensional.", "array");
        }
        if ((arrayIndex == 0) && (Count == 0))
          return;
        if (arrayIndex < 0) {
          throw new BaseArgumentOutOfRangeException(
            "arrayIndex", arrayIndex, "Argument cannot be negative.");
        }
        if (arrayIndex >= array.Length) {
          throw new BaseArgumentException(
            "Argument must be less than array length.",
            "arrayIndex");
        }
        if (Count > (array.Length - arrayIndex)) {
          throw new BaseArgumentException(
            "Argument section must be large enough for collection.",
            "array");
        }
      }

      /// <summary>
      /// Doubles the current length, or starts at DefaultCapacity when the length is zero, and uses
      /// minimum when doubling is not enough. Example: a length-16 array holding 10 items that must
      /// take 40 more needs 50 slots; 32 &lt; 50, so the new capacity is 50.
      /// </summary>
      public void EnsureCapacity (int minimum) {
        int capacity = (Items.Length == 0) ?
          DefaultCapacity : Items.Length * 2;
        if (capacity < minimum) {
          capacity = minimum;
        }
        SetCapacity(capacity);
      }

      /// <summary>
      /// Copies only the counted items, so callers must keep capacity at least Count, as the
      /// Capacity setter checks.
      /// </summary>
      public void SetCapacity (int capacity) {
        if (capacity == Items.Length)
          return;
        if (capacity == 0) {
          Items = new Geo3D.Poly3[DefaultCapacity];
          return;
        }
        Geo3D.Poly3[] newItems = new Geo3D.Poly3[capacity];
        Array.Copy(Items, newItems, Count);
        Items = newItems;
      }
    }
    [Serializable]
    private sealed class Poly3ListEnumerator : IPoly3Enumerator, IEnumerator {
      private readonly Data  _data;
      /// <summary>
      /// Stores the Count at creation time rather than a change counter, and iteration ends at this
      /// recorded count.
      /// </summary>
      private int     _version;
      private int     _index;

      internal Poly3ListEnumerator (Data data) {
        _data    = data;
        _version = data.Count;
        _index   = -1;
      }
      // IEnumerator.Current
      public Geo3D.Poly3 Current {
        get {
          // Checked against the live Count, so reading Current after items were removed can throw
          // even though MoveNext succeeded.
          if ((_index < 0) || (_index >= _data.Count)) {
            throw new InvalidOperationException(
              "Enumerator is not on a collection element.");
          }
          return _data.Items[_index];
        }
      }
      object IEnumerator.Current {
        get { return Current; }
      }
      // IEnumerator.MoveNext
      public bool MoveNext () {
        if (_version != _data.Count) {
          throw new InvalidOperationException(
            "Enumerator invalidated by modification to collection.");
        }
        // Example: with 3 items, MoveNext returns true for indexes 0, 1 and 2, then false once
        // _index reaches 3. Further calls keep returning false.
        return (++_index < _version);
      }
      // IEnumerator.Reset
      public void Reset () {
        // Records the Count again, so the enumerator can be reused after the list has changed.
        _version = _data.Count;
        _index   = -1;
      }
    }
    // This Poly3List is ReadOnly.  It holds another Poly3List internally
    // and delegates all reading operations to that collection.  Write
    // operations of IList cause an exception to be thrown.
    private sealed class ReadOnlyPoly3List : Poly3List {
      /// <summary>
      /// Shares the given Data. Every read member is inherited, and every overridden mutator throws
      /// BaseNotSupportedException. Translate and Transform are not overridden, so they still act
      /// on the shared polygons.
      /// </summary>
      public ReadOnlyPoly3List (Data data) : base(data) {
      }
      public override int Capacity {
        get { return base.Capacity; }
        set {
          throw new BaseNotSupportedException(
            "Read-only collections cannot be modified.");
        }
      }
      public override bool IsFixedSize {
        get { return true; }
      }
      public override bool IsReadOnly {
        get { return true; }
      }
      public override bool IsUnique {
        get { return base.IsUnique; }
        set {
          throw new BaseNotSupportedException(
            "Read-only collections cannot be modified.");
        }
      }
      public override Geo3D.Poly3 this[int index] {
        get { return base[index]; }
        set {
          throw new BaseNotSupportedException(
            "Read-only collections cannot be modified.");
        }
      }
      public override int Add (Geo3D.Poly3 value) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void AddRange (Poly3List collection) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void AddRange (Geo3D.Poly3[] array) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void Clear () {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override object Clone () {
        // base.Clone builds a mutable list with its own array. Wrapping that list's Data gives a
        // read-only copy that does not follow the original's later changes.
        return new ReadOnlyPoly3List(((Poly3List)base.Clone())._data);
      }
      public override void Insert (int index, Geo3D.Poly3 value) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      public override void RemoveAt (int index) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }

      public override void RemoveRange (int index, int count) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void Reverse () {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void Reverse (int index, int count) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void Sort () {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void Sort (IComparer comparer) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void Sort (int index, int count, IComparer comparer) {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
      public override void TrimToSize () {
        throw new BaseNotSupportedException(
          "Read-only collections cannot be modified.");
      }
    }
    #endregion
  } // Poly3List class
} // Cad.JalneRel.Collections namespace
