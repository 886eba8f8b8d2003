namespace Cad.JalneRel.Collections {
    using System;
    using System.Collections;
    using Cad.JalneRel.Geo3D;
    using Cad.CyUtil;

    // Represents a strongly typed list of BBox3 objects that can be accessed by index. 
    // Provides methods to search, sort, and manipulate lists.
    //
    [Serializable]
    public class BBox3List : IBBox3List , IBBox3Collection , System.Collections.IList , System.Collections.ICollection , System.Collections.IEnumerable , ICloneable {
        [NineRays.Obfuscator.NotObfuscate]
        private readonly Data _data;

        // Constructors:

        // Initializes a new instance of the BBox3List class wrapping the specified collection.
        //
        private BBox3List(Data data) {
            // Shares the given Data rather than copying it; this is how ReadOnlyList views the
            // same storage as the list it wraps.
            _data = data;
        }

        // Initializes a new instance of the BBox3List class.
        //
        public BBox3List() {
            _data = new Data();
            _data.Items = new BBox3[Data.DefaultCapacity];
        }

        // Initializes a new instance of the BBox3List class that is empty and has
        // the specified initial capacity.
        //
        public BBox3List(int capacity) {
            if (capacity < 0)
                throw new BaseArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");

            _data = new Data();
            _data.Items = new BBox3[capacity];
        }

        // Initializes a new instance of the BBox3List class that contains
        // elements copied from the specified collection.
        //
        public BBox3List(BBox3List collection) {
            if (collection == null)
                throw new BaseArgumentNullException("collection");

            _data = new Data();
            // The new array is sized exactly to the source Count, so the copy below never needs to
            // grow.
            _data.Items = new BBox3[collection.Count];

            // Reads the source's backing array directly and passes its Count, so unused slots past
            // Count are never copied.
            AddRangeNoCheck(collection._data.Items, collection.Count);
        }

        // Initializes a new instance of the BBox3List class that contains
        // elements copied from the specified array.
        //
        public BBox3List(BBox3[] array) {
            if (array == null)
                throw new BaseArgumentNullException("array");

            _data = new Data();
            _data.Items = new BBox3[array.Length];

            AddRangeNoCheck(array, array.Length);
        }


        // Properties:

        // Gets or sets the number of elements that the list can contain.
        //
        public virtual int Capacity {
            get { return _data.Items.Length; }
            set {
                // Shrinking below Count would drop elements, so it is refused here before
                // SetCapacity copies Count items.
                if (value < _data.Count)
                    throw new BaseArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");

                _data.SetCapacity(value);
            }
        }

        // Gets the number of elements actually contained in the list.
        //
        public int Count {
            get { return _data.Count; }
        }

        // Gets a value indicating if this list has a fixed size.
        //
        public virtual bool IsFixedSize {
            get { return false; }
        }

        // Gets a value indicating if this list is read only.
        //
        public virtual bool IsReadOnly {
            get { return false; }
        }

        // Gets a value indicating if access to this list is synchronized (thread-safe).
        //
        public bool IsSynchronized {
            get { return false; }
        }

        // Gets or sets a value indicating if elements of this list are unique.
        //
        public virtual bool IsUnique {
            get { return _data.IsUnique; }
            set {
                if (value == _data.IsUnique)
                    return;

                // Check preceding elements for duplicates:
                if (value)
                    CheckDuplicates();

                _data.IsUnique = value;
            }
        }

        // Gets or sets the BBox3 element at the specified index.
        //
        public virtual BBox3 this[int index] {
            get {
                // Validate arguments:
                if ((uint) index >= (uint) _data.Count) {
                    if (index < 0)
                        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                    else
                        throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
                }

                return _data.Items[index];
            }
            set {
                // Validate arguments:
                if ((uint) index >= (uint) _data.Count) {
                    if (index < 0)
                        throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                    else
                        throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
                }

                // The element's own slot is excluded, so writing the same reference back into its
                // current index is allowed.
                if (_data.IsUnique)
                    CheckDuplicateAt(value, index);

                _data.Items[index] = value;
            }
        }

        // Gets or sets the element at the specified index.
        //
        object IList.this[int index] {
            get { return this[index]; }
            set { this[index] = (BBox3) value; }
        }

        // Gets an object that can be used to synchronize access to this list (thread-safe).
        //
        public object SyncRoot {
            // SyncRoot is the shared Data, so a list and its read-only wrappers lock on the same
            // object.
            get { return _data; }
        }


        // Methods:

        // Adds an object to the end of the list.
        //
        public virtual int Add(BBox3 value) {
            if (_data.IsUnique)
                CheckDuplicate(value);

            int count = _data.Count;

            // Optimize for cases when there's enough room to add another item:
            if (count == _data.Items.Length)
                _data.EnsureCapacity(count + 1);

            _data.Items[count] = value;
            // Post-increment returns the index the value was stored at, as IList.Add requires.
            return _data.Count++;
        }

        // Explicit interface implementation allows BBox3List class to safely add
        // objects of any other types without violating BBox3List type safety.
        //
        int IList.Add(object value) {
            return Add((BBox3) value);
        }

        // Adds the elements of the given collection to the end of this list.
        //
        public virtual void AddRange(BBox3List collection) {
            if (collection == null)
                throw new BaseArgumentNullException("collection");

            AddRangeNoCheck(collection._data.Items, collection.Count);
        }

        // Adds the elements of the given array to the end of this list.
        //
        public virtual void AddRange(BBox3[] array) {
            if (array == null)
                throw new BaseArgumentNullException("array");

            AddRangeNoCheck(array, array.Length);
        }

        // Searches the entire sorted list for an element using the specified
        // comparer and returns the zero-based index of the element.
        //
        public int BinarySearch(BBox3 value, IComparer comparer) {
            // Defer validation to System.Array.BinarySearch
            return Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);
        }

        // Searches a range of elements in the sorted list for an element using
        // the specified comparer and returns the zero-based index of the element.
        //
        public int BinarySearch(int index, int count, BBox3 value, IComparer comparer) {
            // Validate arguments:
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");

            if (count < 0)
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");

            // Range checks are done here because only Count elements are valid, while
            // Array.BinarySearch would accept any range inside the larger backing array.
            if (index + count > _data.Count)
                throw new BaseArgumentException("Arguments denote invalid range of elements.");

            // Let System.Array do the search:
            return Array.BinarySearch(_data.Items, index, count, value, comparer);
        }

        // Removes all elements from the list.
        //
        public virtual void Clear() {
            // An empty list needs no clearing; otherwise references are dropped before Count is
            // reset so removed elements are not kept alive.
            if (_data.Count == 0)
                return;

            // Clear all references to objects:
            Array.Clear(_data.Items, 0, _data.Count);
            _data.Count = 0;
        }

        // Creates a shallow copy of the list.
        //
        // Note, for collection of reference types this only performs a shallow copy.
        //
        public virtual object Clone() {
            BBox3List collection = new BBox3List(_data.Count);

            // Copies references only; the clone and the original share the same BBox3 instances,
            // unlike Copy.
            Array.Copy(_data.Items, 0, collection._data.Items, 0, _data.Count);

            // Copy fields:
            collection._data.Count = _data.Count;
            // Uniqueness is copied as a field without rechecking, since the source already
            // satisfied it.
            collection._data.IsUnique = _data.IsUnique;

            return collection;
        }

        // Determines whether the list contains specified element.
        //
        public bool Contains(BBox3 value) {
            // Defer to IndexOf which has fast path for null values:
            return IndexOf(value) >= 0;
        }

        // Explicit interface implementation allows BBox3List class to safely
        // test if it contains values of other types without violating BBox3List type safety.
        //
        bool IList.Contains(object value) {
            return Contains((BBox3) value);
        }

        // Creates a new list and copies all elements from this list to it.
        //
        public BBox3List Copy() {
            int count = _data.Count;

            BBox3List collection = new BBox3List(count);

            BBox3[] sourceItems = _data.Items;
            BBox3[] targetItems = collection._data.Items;

            for (int i = 0; i < count; ++i) {
                // Null slots stay null in the copy, because calling Clone on them would throw.
                if (sourceItems[i] != null) {
                    // Deep copy:
                    targetItems[i] = (BBox3) sourceItems[i].Clone();
                }
            }

            // The deep copy does not carry IsUnique over, so the new list always starts
            // non-unique.
            collection._data.Count = count;

            return collection;
        }

        // Copies the list to an array.
        //
        public void CopyTo(BBox3[] array) {
            ((ICollection) this).CopyTo(array, 0);
        }

        // Copies the list to an array.
        //
        public void CopyTo(BBox3[] array, int arrayIndex) {
            ((ICollection) this).CopyTo(array, arrayIndex);
        }

        // Copies the list to an array.
        //
        void ICollection.CopyTo(Array array, int arrayIndex) {
            // Validate arguments:
            _data.CheckTargetArray(array, arrayIndex);

            Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
        }

        // Returns an enumerator to iterate over the list.
        //
        public IBBox3Enumerator GetEnumerator() {
            return new ListEnumerator(_data);
        }

        // Returns an enumerator to iterate over the list.
        //
        IEnumerator IEnumerable.GetEnumerator() {
            return (IEnumerator) GetEnumerator();
        }

        // Searches list for an element and returns the zero-based index of the element.
        //
        // Elements are compared by reference.
        //
        public int IndexOf(BBox3 value) {
            int count = _data.Count;
            BBox3[] items = _data.Items;

            // Null entries are matched by a null test, while non-null values match only the same
            // reference; two equal but distinct boxes are different elements here.
            if (value == null) {
                for (int i = 0; i < count; ++i) {
                    if (items[i] == null)
                        return i;
                }
                return -1;
            }
            else {
                for (int i = 0; i < count; ++i) {
                    if (ReferenceEquals(value, items[i]))
                        return i;
                }
                return -1;
            }
        }

        // Explicit interface implementation allows BBox3List class to safely
        // return indices of objects of any other types without violating type safety.
        //
        int IList.IndexOf(object value) {
            // Defer to IndexOf which has type safe overload
            return this.IndexOf((BBox3) value);
        }

        // Inserts an element into the list at a specified index.
        //
        public virtual void Insert(int index, BBox3 value) {
            int count = _data.Count;

            // Validate arguments:
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");

            if (index > count)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");

            // Duplicate check runs before any shifting, so a rejected insert leaves the list
            // untouched.
            if (_data.IsUnique)
                CheckDuplicate(value);

            // Optimize for cases when there's enough room to add another item:
            if (count == _data.Items.Length)
                _data.EnsureCapacity(count + 1);

            // Open up slot if not append
            if (index < count) {
                // Shifts the tail up one slot; capacity was ensured above, so index count is
                // always within the array.
                Array.Copy(_data.Items, index, _data.Items, index + 1, count - index);
            }

            _data.Items[index] = value;
            _data.Count++;
        }

        // Explicit interface implementation allows BBox3List class to safely
        // insert objects of any other types without violating BBox3List type safety.
        //
        void IList.Insert(int index, object value) {
            Insert(index, (BBox3)value);
        }

        // Wraps an existing list in a read-only list.
        //
        public static BBox3List ReadOnly(BBox3List collection) {
            if (collection == null)
                throw new BaseArgumentNullException("collection");

            // The wrapper shares the same Data instance, so changes made through the original list
            // are visible through the read-only view.
            return new ReadOnlyList(collection._data);
        }

        // Removes the first occurrence of an element from the list.
        //
        public void Remove(BBox3 value) {
            int index = IndexOf(value);

            if (index >= 0)
                RemoveAt(index);
        }

        // Explicit interface implementation allows BBox3List class to safely
        // remove objects of any other types without violating BBox3List type safety.
        //
        void IList.Remove(object value) {
            // Defer to the type safe overload
            Remove((BBox3) value);
        }

        // Removes the element at the specified index of the list.
        //
        public virtual void RemoveAt(int index) {
            // Validate arguments:
            if ((uint) index >= (uint) _data.Count) {
                if (index < 0)
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                else
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
            }

            // Remove item, also take care of clearing vacating slot to avoid leaking items because of
            // references held by unused slots in the list:
            int newSize = --_data.Count;
            BBox3[] items = _data.Items;

            if (index < newSize) {
                Array.Copy(items, index + 1, items, index, newSize - index);
            }

            // The vacated last slot is nulled so the array holds no reference to a removed
            // element.
            items[newSize] = null;
        }

        // Removes a range of elements from the list.
        //
        public virtual void RemoveRange(int index, int count) {
            // Validate arguments:
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");

            if (count < 0)
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");

            // Range checks run before the zero-count early return, so an empty range past the end
            // still throws.
            if (index + count > _data.Count)
                throw new BaseArgumentException("Arguments denote invalid range of elements.");

            if (count == 0)
                return;

            // Remove items:
            _data.Count -= count;

            if (index < _data.Count) {
                // Moves the elements after the removed range down; with 10 elements, removing 3 at
                // index 2 copies 5 elements from index 5 to index 2.
                Array.Copy(_data.Items, index + count, _data.Items, index, _data.Count - index);
            }

            // Nulls the count slots now beyond the new Count for the same reason as RemoveAt.
            Array.Clear(_data.Items, _data.Count, count);
        }

        // Reverses the order of the elements in the entire list.
        //
        public virtual void Reverse() {
            // Defer validation to Array.Reverse()
            if (_data.Count > 1)
                Array.Reverse(_data.Items, 0, _data.Count);
        }

        // Reverses the order of the elements in the specified range.
        //
        public virtual void Reverse(int index, int count) {
            // Validate arguments:
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");

            if (count < 0)
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");

            if (index + count > _data.Count)
                throw new BaseArgumentException("Arguments denote invalid range of elements.");

            // Defer to Array.Reverse only if necessary:
            if (count > 1 && _data.Count > 1)
                Array.Reverse(_data.Items, index, count);
        }

        // Sorts the elements in the entire list using the IComparable interface
        // implemented by each element of the list.
        //
        public virtual void Sort() {
            // Defer validation to Array.Sort<BBox3>
            if (_data.Count > 1) {
                // The explicit range keeps the unused slots past Count, which are null, out of the
                // sort.
                Array.Sort<BBox3>(_data.Items, 0, _data.Count);
            }
        }

        // Sorts the elements in the entire list using the specified IComparer interface.
        //
        public virtual void Sort(IComparer comparer) {
            // Defer to Array.Sort only if necessary:
            if (_data.Count > 1)
                Array.Sort(_data.Items, 0, _data.Count, comparer);
        }

        // Sorts the elements in a range of elements in list using the specified comparer.
        //
        public virtual void Sort(int index, int count, IComparer comparer) {
            // Validate arguments:
            if (index < 0)
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");

            if (count < 0)
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");

            if (index + count > _data.Count)
                throw new BaseArgumentException("Arguments denote invalid range of elements.");

            // Defer to Array.Sort only if necessary:
            if (count > 1 && _data.Count > 1)
                Array.Sort(_data.Items, index, count, comparer);
        }

        // Copies the elements of the list to a new array.
        //
        public BBox3[] ToArray() {
            BBox3[] array = new BBox3[_data.Count];
            Array.Copy(_data.Items, array, _data.Count);
            return array;
        }

        // Sets the capacity to the actual number of elements.
        //
        public virtual void TrimToSize() {
            _data.SetCapacity(_data.Count);
        }


        // Internal Implementation:

        // Appends the first count elements of an array without validating the array.
        //
        private void AddRangeNoCheck(BBox3[] array, int count) {
            if (count == 0)
                return;

            if (_data.IsUnique) {
                // The uniqueness check visits only the first count slots of the source array and
                // compares each against elements already in this list and earlier in the range.
                for (int i = 0; i < count; ++i) {
                    CheckDuplicate(array[i]);
                    for (int j = 0; j < i; ++j)
                        if (ReferenceEquals(array[i], array[j]))
                            throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
                }
            }

            // Growth goes through EnsureCapacity so the doubling rule applies; a list of 10 in 16
            // slots receiving 10 more grows to 32.
            if (_data.Count + count > _data.Items.Length)
                _data.EnsureCapacity(_data.Count + count);

            // Copy happens only after every duplicate check has passed, so a rejected range leaves
            // the list unchanged.
            Array.Copy(array, 0, _data.Items, _data.Count, count);
            _data.Count += count;
        }

        // Throws if the list already contains duplicate elements.
        //
        private void CheckDuplicates() {
            BBox3[] items = _data.Items;

            for (int i = _data.Count - 1; i > 0; --i) {
                // IndexOf returns the first reference match, so a result below i means an earlier
                // slot holds the same element; scanning stops at 1 because slot 0 has nothing
                // before it.
                if (IndexOf(items[i]) < i)
                    throw new InvalidOperationException("Collection cannot contain duplicate elements.");
            }
        }

        // Throws if the list already contains the specified element.
        //
        private void CheckDuplicate(BBox3 value) {
            if (IndexOf(value) >= 0)
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
        }

        // Throws if the specified element is contained in the list at any index other than the given one.
        //
        private void CheckDuplicateAt(BBox3 value, int index) {
            int existing = IndexOf(value);

            // An element found only at the target index is the one being replaced, not a
            // duplicate.
            if (existing >= 0 && existing != index)
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
        }

        // Holds the state of a list, shared with read-only wrappers.
        //
        [Serializable]
        [NineRays.Obfuscator.NotObfuscate]
        private sealed class Data {
            [NineRays.Obfuscator.NotObfuscate]
            public const int DefaultCapacity = 16;
            [NineRays.Obfuscator.NotObfuscate]
            public BBox3[] Items; // Never null
            [NineRays.Obfuscator.NotObfuscate]
            public int Count; // Always <= Items.Length
            [NineRays.Obfuscator.NotObfuscate]
            public bool IsUnique; // Determines uniqueness of elements

            // Validates an array that is the target of copying.
            //
            public void CheckTargetArray(Array array, int arrayIndex) {
                // Validate arguments:
                if (array == null)
                    throw new BaseArgumentNullException("array");

                if (array.Rank > 1)
                    throw new BaseArgumentException("Argument cannot be multidimensional.", "array");

                // Nothing to copy from an empty list to the start of an array:
                if (arrayIndex == 0 && Count == 0)
                    return;

                if (arrayIndex < 0)
                    throw new BaseArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");

                // Any other copy needs arrayIndex inside the array, even when the list is empty.
                if (arrayIndex >= array.Length)
                    throw new BaseArgumentException("Argument must be less than array length.", "arrayIndex");

                // With an array of length 10 and arrayIndex 7, at most 3 elements fit.
                if (Count > (array.Length - arrayIndex))
                    throw new BaseArgumentException("Argument section must be large enough for collection.", "array");
            }

            // Makes sure that _items array can hold the specified number of items.
            //
            public void EnsureCapacity(int minimum) {
                // Doubling keeps appends amortized constant: a full 16-slot array grows to 32, and
                // an empty array jumps to 16.
                int capacity = (Items.Length == 0) ? DefaultCapacity : (Items.Length * 2); // Grow rapidly

                if (capacity < minimum) {
                    // A bulk add can need more than double; adding 40 items to a full 16-slot list
                    // grows straight to 56 rather than 32.
                    capacity = minimum; // But go at least the required size
                }

                SetCapacity(capacity);
            }

            // Sets the capacity of this list to the specified amount.
            //
            public void SetCapacity(int capacity) {
                if (capacity == Items.Length)
                    return;

                // A requested capacity of zero allocates DefaultCapacity slots instead, so
                // TrimToSize on an empty list leaves Capacity at 16, not 0.
                if (capacity == 0) {
                    Items = new BBox3[DefaultCapacity];
                    return;
                }

                BBox3[] newItems = new BBox3[capacity];
                // Only the first Count slots are copied; callers must never ask for a capacity
                // below Count or Array.Copy would overrun the new array.
                Array.Copy(Items, newItems, this.Count);
                Items = newItems;
            }
        }

        // Enumerates the elements of a list.
        //
        [Serializable]
        private sealed class ListEnumerator : IBBox3Enumerator , IEnumerator {
            private readonly Data _data;
            private int _version;
            private int _index;

            internal ListEnumerator(Data data) {
                _data = data;
                // The Count at creation serves as the version stamp, so the enumerator fails once
                // an add or remove changes the number of elements.
                _version = data.Count;
                _index = -1;
            }

            public BBox3 Current {
                get {
                    int index = _index;

                    // Casting both sides to uint folds the negative check into one comparison,
                    // since a negative index becomes a very large unsigned value; the extra index
                    // < 0 test adds nothing to that.
                    if ((uint) index >= (uint) _data.Count || index < 0)
                        throw new InvalidOperationException("Enumerator is not on a collection element.");

                    return _data.Items[index];
                }
            }

            object IEnumerator.Current {
                get { return Current; }
            }

            public bool MoveNext() {
                // Check version:
                if (_version != _data.Count)
                    throw new InvalidOperationException("Enumerator invalidated by modification to collection.");

                int index = _index + 1;
                _index = index;
                // The bound is the Count captured at start or Reset, not the live Count; MoveNext
                // above has already thrown if the two differ.
                return (uint) index < (uint) _version;
            }

            public void Reset() {
                // Reset re-reads Count, so an enumerator invalidated by a size change becomes
                // usable again after Reset.
                _version = _data.Count;
                _index = -1;
            }
        }

        // A read-only wrapper for a strongly typed BBox3 list.
        //
        private sealed class ReadOnlyList : BBox3List {
            // Constructors:

            // Initializes a new instance of the ReadOnlyList class wrapping
            // the specified collection.
            //
            public ReadOnlyList(Data data)
                : base(data) {
            }

            // Properties:

            // Gets or sets the number of elements that the list can contain.
            //
            public override int Capacity {
                get { return base.Capacity; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            // Gets a value indicating if this list has a fixed size.
            //
            public override bool IsFixedSize {
                get { return true; }
            }

            // Gets a value indicating if this list is read only.
            //
            public override bool IsReadOnly {
                get { return true; }
            }

            // Gets or sets a value indicating if list elements are unique.
            //
            public override bool IsUnique {
                get { return base.IsUnique; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            // Gets or sets the element at the specified index.
            //
            public override BBox3 this[int index] {
                get { return base[index]; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            // Methods:

            // Adds an element to the list.
            //
            public override int Add(BBox3 value) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Adds the elements of a collection to the list.
            //
            public override void AddRange(BBox3List collection) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Adds the elements of an array to the list.
            //
            public override void AddRange(BBox3[] array) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Removes all elements from the list.
            //
            public override void Clear() {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Returns a copy of this list (preserves read-only nature).
            //
            public override object Clone() {
                // Clones the underlying storage first and then wraps the copy, so the clone is
                // read-only and no longer tracks the original list.
                return new ReadOnlyList(((BBox3List) base.Clone())._data);
            }

            // Inserts an element into the list at a specified index.
            //
            public override void Insert(int index, BBox3 value) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Removes the element at the specified index of the list.
            //
            public override void RemoveAt(int index) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Removes a range of elements from the list.
            //
            public override void RemoveRange(int index, int count) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Reverses the order of the elements in the entire list.
            //
            public override void Reverse() {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Reverses the order of the elements in the specified range.
            //
            public override void Reverse(int index, int count) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Sorts the elements in the entire list using the IComparable interface
            // implemented by each element of the list.
            //
            public override void Sort() {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Sorts the elements in the entire list using the specified IComparer interface.
            //
            public override void Sort(IComparer comparer) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Sorts the elements in a range of elements in list using the specified comparer.
            //
            public override void Sort(int index, int count, IComparer comparer) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            // Sets the capacity to the actual number of elements.
            //
            public override void TrimToSize() {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
        }
    }
}
