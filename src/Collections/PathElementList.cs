namespace Cad.JalneRel.Collections {
    using System;
    using System.Collections;
    using NineRays.Obfuscator;

    using Cad.JalneRel.Geo2D;
    using Cad.CyUtil;

    /// <summary>
    /// Represents a strongly-typed, strictly-ordered collection of <see cref="PathElement"/> objects.
    /// </summary>
    [ Serializable ]
    public class PathElementList : IPathElementList, IPathElementCollection, IList, ICollection, IEnumerable, ICloneable {
        /// <summary>
        /// All state lives in Data so that a list and its read-only views can share one instance.
        /// </summary>
        [ NotObfuscate ]
        private readonly PathElementList.Data _data;

        /// <summary>
        /// Initializes a new instance of the <see cref="PathElementList"/> class.
        /// </summary>
        public PathElementList() {
            this._data = new PathElementList.Data();
            this._data.Items = new PathElement[PathElementList.Data.DefaultCapacity];
        }

        #region Readonly Collection Constructor

        /// <summary>
        /// Used only by the read-only wrapper, so that it shares the caller's Data instead of
        /// allocating its own.
        /// </summary>
        private PathElementList(PathElementList.Data data) {
            this._data = data;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PathElementList"/> class
        /// with the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of elements the collection can initially store.</param>
        public PathElementList(int capacity) {
            // Zero is allowed here and gives an empty backing array. The first Add then grows it
            // to DefaultCapacity.
            if (capacity < 0) {
                throw new BaseArgumentOutOfRangeException("capacity", capacity,
                    "Argument cannot be negative.");
            }

            this._data = new PathElementList.Data();
            this._data.Items = new PathElement[capacity];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathElementList"/> class that contains
        /// elements copied from the specified collection.
        /// </summary>
        /// <param name="collection">The collection whose elements are copied to the new collection.</param>
        /// <exception cref="BaseArgumentNullException"><Paramref name="collection"/> is a null reference (Nothing in Visual Basic).</exception>
        public PathElementList(PathElementList collection) {
            if (collection == null) {
                throw new BaseArgumentNullException("collection");
            }

            this._data = new PathElementList.Data();
            // The new list starts with capacity equal to the source Count, so AddRange does not
            // need to grow it. The new list is not unique, so no duplicate check runs, and the
            // source's IsUnique setting is not carried over.
            this._data.Items = new PathElement[collection.Count];
            this.AddRange(collection._data.Items, collection.Count);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathElementList"/> class that contains
        /// elements copied from the specified <see cref="PathElement"/> array.
        /// </summary>
        /// <param name="array">The <see cref="PathElement"/> array whose elements are copied to the new collection.</param>
        /// <exception cref="BaseArgumentNullException"><Paramref name="array"/> is a null reference (Nothing in Visual Basic).</exception>
        public PathElementList(PathElement[] array) {
            if (array == null) {
                throw new BaseArgumentNullException("array");
            }

            this._data = new PathElementList.Data();
            // Capacity matches the array length exactly. Null entries are copied as they are.
            this._data.Items = new PathElement[array.Length];
            this.AddRange(array, array.Length);
        }

        #region IList Members

        /// <summary>
        /// Gets or sets the number of elements that the collection can store.
        /// </summary>
        /// <exception cref="BaseArgumentOutOfRangeException">
        /// <b>Capacity</b> was set to a value less than <see cref="Count"/>.
        /// </exception>
        public virtual int Capacity {
            get { return this._data.Items.Length; }
            set {
                // Capacity may never drop below Count, because SetCapacity copies only Count
                // elements into the new array.
                if (value < this._data.Count) {
                    throw new BaseArgumentOutOfRangeException("Capacity", value,
                        "Value cannot be less than Count.");
                }

                this._data.SetCapacity(value);
            }
        }

        ///<summary>
        ///Gets the number of elements actually contained in the collection.
        ///</summary>
        public int Count {
            get { return this._data.Count; }
        }

        ///<summary>
        ///Gets a value indicating whether the collection has a fixed size.
        ///</summary>
        ///<returns>true if the collection has a fixed size; otherwise, false.</returns>
        public virtual bool IsFixedSize {
            get { return false; }
        }

        ///<summary>
        ///Gets a value indicating whether the collection is read-only.
        ///</summary>
        ///<returns>true if the collection is read-only; otherwise, false.</returns>
        public virtual bool IsReadOnly {
            get { return false; }
        }

        public bool IsSynchronized {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether collection contains no duplicate elements.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// <b>IsUnique</b> was set to <b>true</b> on collection containing duplicate elements.
        /// </exception>
        public virtual bool IsUnique {
            get { return this._data.IsUnique; }
            set {
                // Setting the current value again does nothing, which avoids a full duplicate
                // scan.
                if (value == this._data.IsUnique) {
                    return;
                }

                // The duplicate scan runs before the flag changes. If duplicates exist, the
                // exception leaves IsUnique false.
                if (value) {
                    this.EnsureUnique();
                }

                this._data.IsUnique = value;
            }
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public virtual PathElement this[ int index ] {
            get {
                if (index < 0) {
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                }

                if (index >= this._data.Count) {
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
                }

                return this._data.Items[ index ];
            }
            set {
                if (index < 0) {
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
                }

                if (index >= this._data.Count) {
                    throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
                }

                // The bounds are checked before uniqueness, so an invalid index reports a range
                // error even when the value is a duplicate.
                if (this._data.IsUnique) {
                    this.EnsureUnique(value, index);
                }

                this._data.Items[ index ] = value;
            }
        }

        object IList.this[ int index ] {
            get { return this[ index ]; }
            set { this[ index ] = (PathElement)value; }
        }

        public object SyncRoot {
            // Returns the shared Data object, so a list and every read-only view over it lock on
            // the same object.
            get { return this._data; }
        }

        ///<summary>
        ///Adds an element to the end of the collection.
        ///</summary>
        ///<param name="value">The object to be added to the end of the collection.</param>
        ///<returns>The collection index at which the <b>value</b> has been added.</returns>
        ///<exception cref="BaseNotSupportedException"><b>IsUnique</b> property is set to <b>true</b> and <b>value</b> already exists in the collection.</exception>
        public virtual int Add(PathElement value) {
            // The duplicate check runs before any growth or write, so a rejected value leaves the
            // list unchanged.
            if (this._data.IsUnique) {
                this.EnsureUnique(value);
            }

            // Holds the current Count, which is also the slot the new element goes into.
            int capacity = this._data.Count;
            if (capacity == this._data.Items.Length) {
                this._data.EnsureCapacity(capacity + 1);
            }

            this._data.Items[ capacity ] = value;
            // Post-increment returns the old Count, which is the index of the new element, as
            // IList.Add requires.
            return this._data.Count++;
        }

        int IList.Add(object value) {
            return this.Add((PathElement)value);
        }

        ///<summary>
        ///Adds the elements of another collection to the end of the collection.
        ///</summary>
        ///<param name="collection">The collection whose elements should be added to the end of the collection.</param>
        ///<exception cref="BaseArgumentNullException"><b>collection</b> is a null reference (Nothing in Visual Basic).</exception>
        ///<exception cref="BaseNotSupportedException"><b>IsUnique</b> property is set to <b>true</b> and <b>collection</b> contains duplicate values or already exist in the collection.</exception>
        public virtual void AddRange(PathElementList collection) {
            if (collection == null) {
                throw new BaseArgumentNullException("collection");
            }

            this.AddRange(collection._data.Items, collection.Count);
        }

        ///<summary>
        ///Adds the elements of an <see cref="PathElement"/> array to the end of the collection.
        ///</summary>
        ///<param name="array">The array whose elements should be added to the end of the collection.</param>
        ///<exception cref="BaseArgumentNullException"><b>array</b> is a null reference (Nothing in Visual Basic).</exception>
        ///<exception cref="BaseNotSupportedException"><b>IsUnique</b> property is set to <b>true</b> and <b>array</b> contains duplicate values or already exist in the collection.</exception>
        public virtual void AddRange(PathElement[] array) {
            if (array == null) {
                throw new BaseArgumentNullException("array");
            }

            this.AddRange(array, array.Length);
        }

        ///<summary>
        ///Returns the index of an element in the sorted collection if it contains the specified <b>value</b>; otherwise, a negative number.
        ///</summary>
        ///<param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.<br/>-or-<br/>null to use the <see cref="IComparable"/> implementation of each element.</param>
        ///<returns>The zero-based index of <b>value</b> in the sorted collection, if <b>value</b> is found; otherwise, a negative number.
        ///If <b>value</b> is not found and <b>value</b> is less than one or more elements in the collection, the negative number returned is the bitwise complement of the index of the first
        ///element that is larger than <b>value</b>.
        ///If <b>value</b> is not found and <b>value</b> is greater than all the elements in the collection, the negative number returned is the bitwise complement
        ///of (the index of the last element plus 1).
        ///If this method is called with a non-sorted collection, the return value can be incorrect and a negative number could be returned, even if the
        ///collection contains <b>value</b>.</returns>
        ///<exception cref="InvalidOperationException">
        ///<b>comparer</b> is null, and <b>value</b> or one of the elements of the collection does not implement the <see cref="IComparable"/> interface.<br/>-or-<br/>
        ///<b>comparer</b> is null, and neither <b>value</b> nor the elements of the collection implement the <see cref="IComparable{PathElement}"/> generic interface.<br/>-or-<br/>
        ///<b>comparer</b> is null, and types of <b>value</b> and one of the element do not implement <see cref="IComparable.CompareTo"/> and <see cref="IComparable{T}.CompareTo"/> methods.<br/>-or-<br/>
        ///<b>comparer</b> is not null, and neither of the types are assignable to the <b>value</b> and the elements of the collection.<br/>-or-<br/>
        ///<b>comparer</b> is null, and neither the type of the <b>value</b> nor the types of the collection elements are assignable to the other.</exception>
        public int BinarySearch(PathElement value, IComparer comparer) {
            // Passes Count as the length, so the unused null slots past Count never take part in
            // the search.
            return Array.BinarySearch(this._data.Items, 0, this._data.Count, value, comparer);
        }

        ///<summary>
        ///Returns the index of an element in the specified range of sorted elements of the collection if <b>value</b> is contained there;
        ///otherwise, a negative number.
        ///</summary>
        ///<param name="index">The zero-based starting index of the range to search.</param>
        ///<param name="count">The length of the range to search.</param>
        ///<param name="value">The <b>value</b> to locate.</param>
        ///<param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.<br/>-or-<br/>null to use the <see cref="IComparable"/> implementation of each element.</param>
        ///<returns>The zero-based index of <b>value</b> in the sorted collection, if <b>value</b> is found; otherwise, a negative number.
        ///If <b>value</b> is not found and <b>value</b> is less than one or more elements in the range of the collection, the negative number returned is the bitwise complement of the index of the first
        ///element in the range that is larger than <b>value</b>.
        ///If <b>value</b> is not found and <b>value</b> is greater than all the elements in the range of the collection, the negative number returned is the bitwise complement
        ///of (the index of the last element plus 1).
        ///If this method is called with a non-sorted collection, the return value can be incorrect and a negative number could be returned, even if the
        ///collection contains <b>value</b>.</returns>
        ///<exception cref="BaseArgumentOutOfRangeException"><b>index</b> or <b>count</b> is negative.</exception>
        ///<exception cref="BaseArgumentException">
        ///<b>index</b> and <b>count</b> do not denote a valid range of elements in the collection.<br/>-or-<br/>
        ///<b>comparer</b> is null, and <b>value</b> is of a type that is not compatible with the elements of the collection.</exception>
        ///<exception cref="InvalidOperationException">
        ///<b>comparer</b> is null, and either of the elements in the specified range of the collection or <b>value</b> does not implement the <see cref="IComparable"/> interface.<br/>-or-<br/>
        ///<b>comparer</b> is null, and neither <b>value</b> nor the elements of the collection implement the <see cref="IComparable{PathElement}"/> generic interface.<br/>-or-<br/>
        ///<b>comparer</b> is null, and types of <b>value</b> and one of the element do not implement <see cref="IComparable.CompareTo"/> and <see cref="IComparable{T}.CompareTo"/> methods.<br/>-or-<br/>
        ///<b>comparer</b> is not null, and neither of the types are assignable to the <b>value</b> and the elements of the collection.<br/>-or-<br/>
        ///<b>comparer</b> is null, and neither the type of the <b>value</b> nor the types of the collection elements are assignable to the other.</exception>
        public int BinarySearch(int index, int count, PathElement value, IComparer comparer) {
            if (index < 0) {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }

            if (count < 0) {
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }

            // For example, with Count 10, index 8 and count 3 is rejected, while index 10 and
            // count 0 is accepted.
            if (index + count > this._data.Count) {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }

            return Array.BinarySearch(this._data.Items, index, count, value, comparer);
        }

        ///<summary>
        ///Removes all items from the collection.
        ///</summary>
        public virtual void Clear() {
            if (this._data.Count == 0) {
                return;
            }

            // Only the used slots are cleared, so removed elements are not held by the array.
            // Capacity is kept.
            Array.Clear(this._data.Items, 0, this._data.Count);
            this._data.Count = 0;
        }

        ///<summary>
        ///Creates a shallow copy of the <see cref="PathElementList"/> collection.
        ///</summary>
        ///<returns>New instance of the <see cref="PathElementList"/> collection whose items
        ///are copied from the original one.</returns>
        public virtual object Clone() {
            // A shallow copy: both lists refer to the same element objects. Count and IsUnique are
            // set directly, since the source already meets its own uniqueness rule.
            var clone = new PathElementList(this._data.Count);
            Array.Copy(this._data.Items, 0, clone._data.Items, 0, this._data.Count);
            clone._data.Count = this._data.Count;
            clone._data.IsUnique = this._data.IsUnique;
            return clone;
        }

        ///<summary>
        ///Gets a value indicating whether collection contains the specified <b>value</b>.
        ///</summary>
        ///<returns>true if <b>value</b> is found in the collection; otherwise, false.</returns>
        public bool Contains(PathElement value) {
            return this.IndexOf(value) >= 0;
        }

        bool IList.Contains(object value) {
            return this.Contains((PathElement)value);
        }

        ///<summary>
        ///Creates a deep copy of the PathElementList.
        ///</summary>
        ///<returns>New PathElementList object with each element beeing a copy of an element of the original collection.</returns>
        public PathElementList Copy() {
            int count = this._data.Count;
            var copy = new PathElementList(count);
            PathElement[] source = this._data.Items;
            PathElement[] dest = copy._data.Items;

            // Null slots stay null, and every other element is replaced by its own Clone. The copy
            // starts with IsUnique false.
            for (int i = 0; i < count; i++) {
                if (source[ i ] != null) {
                    dest[ i ] = (PathElement)source[ i ].Clone();
                }
            }

            copy._data.Count = count;
            return copy;
        }

        ///<summary>
        ///Copies entire collection to a one-dimensional <see cref="Array"/>.
        ///</summary>
        ///<param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from collection.
        ///The <see cref="Array"/> must have zero-based indexing.</param>
        ///<exception cref="BaseArgumentNullException"><b>array</b> is a null reference (Nothing in Visual Basic).</exception>
        ///<exception cref="BaseArgumentException">
        ///<b>array</b> is multidimensional.<br/>-or-<br/>
        ///The number of elements in collection is greater than the available space from
        ///<b>arrayIndex</b> to the end of the destination <b>array</b>.
        ///</exception>
        public void CopyTo(PathElement[] array) {
            // Both typed overloads route through the ICollection implementation so that all
            // argument checks live in CheckTargetArray.
            ICollection ths = this;
            ths.CopyTo(array, 0);
        }

        ///<summary>
        ///Copies collection elements to a one-dimensional <see cref="Array"/> starting at the specified index in the <b>array</b>.
        ///</summary>
        ///<param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from collection.
        ///The <see cref="Array"/> must have zero-based indexing.</param>
        ///<param name="arrayIndex">The zero-based index in <b>array</b> at which copying begins.</param>
        ///<exception cref="BaseArgumentNullException"><b>array</b> is a null reference (Nothing in Visual Basic).</exception>
        ///<exception cref="BaseArgumentException">
        ///<b>array</b> is multidimensional.<br/>-or-<br/>
        ///The number of elements in collection is greater than the available space from
        ///<b>arrayIndex</b> to the end of the destination <b>array</b>.
        ///</exception>
        ///<exception cref="BaseArgumentOutOfRangeException"><b>arrayIndex</b> less than zero.</exception>
        public void CopyTo(PathElement[] array, int arrayIndex) {
            ICollection ths = this;
            ths.CopyTo(array, arrayIndex);
        }

        void ICollection.CopyTo(Array array, int arrayIndex) {
            this._data.CheckTargetArray(array, arrayIndex);
            Array.Copy(this._data.Items, 0, array, arrayIndex, this._data.Count);
        }

        ///<summary>
        ///Gets an <see cref="IPathElementEnumerator"/> that enumerates all the elements of the collection.
        ///</summary>
        ///<returns>An <see cref="IPathElementEnumerator"/> that enumerates the elements of the collection.</returns>
        public IPathElementEnumerator GetEnumerator() {
            return new PathElementList.ListEnumerator(this._data);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            // The cast relies on ListEnumerator implementing IEnumerator as well as
            // IPathElementEnumerator.
            return (IEnumerator)this.GetEnumerator();
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a value in the collection.
        /// </summary>
        /// <param name="value">The value to locate. The value can be null (Nothing) for reference types.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire collection,
        /// if found; otherwise, -1.</returns>
        public int IndexOf(PathElement value) {
            int count = this._data.Count;
            PathElement[] items = this._data.Items;

            // Null gets its own loop because the loop below compares with the == operator of
            // PathElement. A null argument only matches null slots.
            if (value == null) {
                for (int i = 0; i < count; i++) {
                    if (items[ i ] == null) {
                        return i;
                    }
                }

                return -1;
            }

            // Only the first Count slots are searched. Slots past Count are null and could
            // otherwise match.
            for (int i = 0; i < count; i++) {
                if (value == items[ i ]) {
                    return i;
                }
            }

            return -1;
        }

        int IList.IndexOf(object value) {
            return this.IndexOf((PathElement)value);
        }

        /// <summary>
        /// Inserts an element into the collection and at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="value"/> should be inserted.</param>
        /// <param name="value">The <see cref="PathElement"/> to insert.
        /// The value can be a null reference.</param>
        /// <exception cref="BaseArgumentOutOfRangeException"><paramref name="index"/> is less than zero.</exception>
        /// <exception cref="BaseArgumentOutOfRangeException"><paramref name="index"/> is greater than <see cref="Count"/>.</exception>
        /// <exception cref="BaseNotSupportedException"><b>IsUnique</b> property is set to <b>true</b> and <b>value</b> already exists in the collection.</exception>
        public virtual void Insert(int index, PathElement value) {
            int count = this._data.Count;

            if (index < 0) {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }

            if (index > count) {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
            }

            // Uniqueness is checked before elements are shifted, so a rejected insert leaves the
            // order untouched.
            if (this._data.IsUnique) {
                this.EnsureUnique(value);
            }

            if (count == this._data.Items.Length) {
                this._data.EnsureCapacity(count + 1);
            }

            // Inserting at index == Count appends and needs no shift. Otherwise the tail moves up
            // by one. For example, with Count 5 and index 2, the three elements at 2 to 4 move to
            // 3 to 5.
            if (index < count) {
                Array.Copy(this._data.Items, index, this._data.Items, index + 1, count - index);
            }

            this._data.Items[ index ] = value;
            this._data.Count++;
        }

        void IList.Insert(int index, object value) {
            this.Insert(index, (PathElement)value);
        }

        /// <summary>
        /// Returns the read-only collection of the specified collection.
        /// </summary>
        /// <param name="collection">The collection to wrap.</param>
        /// <returns>An read-only wrapper around the specified collection.</returns>
        public static PathElementList ReadOnly(PathElementList collection) {
            if (collection == null) {
                throw new BaseArgumentNullException("collection");
            }

            // The view wraps the same Data instance rather than a copy. Later changes made through
            // the original list show up in the view, and both share SyncRoot.
            return new PathElementList.ReadOnlyPathElementList(collection._data);
        }

        ///<summary>
        ///Removes the first occurrence of a specific object from the collection.
        ///</summary>
        ///<param name="value">The item to be removed from the collection.</param>
        public void Remove(PathElement value) {
            int index = this.IndexOf(value);
            if (index >= 0) {
                this.RemoveAt(index);
            }
        }

        void IList.Remove(object value) {
            this.Remove((PathElement)value);
        }

        ///<summary>
        ///Removes an element at the specified index from the collection.
        ///</summary>
        ///<param name="index">The zero-based index of the <see cref="PathElement"/> to remove.</param>
        public virtual void RemoveAt(int index) {
            if (index < 0) {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }

            if (index >= this._data.Count) {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
            }

            // Count is lowered first, so count now means the number of elements left and also the
            // index of the slot freed at the end.
            int count = --this._data.Count;
            PathElement[] items = this._data.Items;

            if (index < count) {
                Array.Copy(items, index + 1, items, index, count - index);
            }

            // Clears the freed slot so the array keeps no reference to the removed element.
            items[ count ] = null;
        }

        ///<summary>
        ///Removes range of elements from the collection.
        ///</summary>
        ///<param name="index">The zero-based starting index of the range of elements to remove.</param>
        ///<param name="count">The number of elements to remove.</param>
        ///<exception cref="BaseArgumentOutOfRangeException"><b>index</b> or <b>count</b> is negative.</exception>
        ///<exception cref="BaseArgumentException"><b>index</b> and <b>count</b> do not denote a valid range of elements in the collection.</exception>
        public virtual void RemoveRange(int index, int count) {
            if (index < 0) {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }

            if (count < 0) {
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }

            if (index + count > this._data.Count) {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }

            // An empty range returns after validation, so index == Count with count 0 is accepted
            // and changes nothing.
            if (count == 0) {
                return;
            }

            // For example, removing 3 elements at index 2 from 10 leaves Count 7. The 5 elements
            // from 5 to 9 move down to 2 to 6, then slots 7 to 9 are cleared.
            this._data.Count -= count;
            if (index < this._data.Count) {
                Array.Copy(this._data.Items, index + count, this._data.Items, index, this._data.Count - index);
            }

            Array.Clear(this._data.Items, this._data.Count, count);
        }

        ///<summary>
        ///Reverses the order of the elements in the entire collection.
        ///</summary>
        public virtual void Reverse() {
            // Lists with zero or one element are already reversed, so the array call is skipped.
            if (this._data.Count > 1) {
                Array.Reverse(this._data.Items, 0, this._data.Count);
            }
        }

        ///<summary>
        ///Reverses the order of the elements in the specified range.
        ///</summary>
        ///<param name="index">The zero-based starting index of the range to reverse.</param>
        ///<param name="count">The number of elements in the range to reverse.</param>
        ///<exception cref="BaseArgumentOutOfRangeException"><b>index</b> or <b>count</b> is negative.</exception>
        ///<exception cref="BaseArgumentException"><b>index</b> and <b>count</b> do not denote a valid range of elements in the collection.</exception>
        public virtual void Reverse(int index, int count) {
            if (index < 0) {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }

            if (count < 0) {
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }

            if (index + count > this._data.Count) {
                throw new BaseArgumentException(
                    "Arguments denote invalid range of elements.");
            }

            // A range of zero or one element is left as it is, but only after the range has been
            // validated.
            if (count > 1 && this._data.Count > 1) {
                Array.Reverse(this._data.Items, index, count);
            }
        }

        ///<summary>
        ///Sorts the elements in the entire collection.
        ///</summary>
        ///<exception cref="InvalidOperationException">Elements of the collection does not implement the <see cref="IComparable"/> interface.<br/>-or-<br/>
        ///One or more elements of the collection do not implement the <see cref="IComparable{PathElement}"/> generic interface.<br/>-or-<br/>
        ///Types of one of the elements do not implement <see cref="IComparable.CompareTo"/> and <see cref="IComparable{T}.CompareTo"/> methods.</exception>
        public virtual void Sort() {
            // Sorts only the first Count slots. The null tail past Count would otherwise be sorted
            // in among the elements.
            if (this._data.Count > 1) {
                Array.Sort(this._data.Items, 0, this._data.Count);
            }
        }

        ///<summary>
        ///Sorts the elements in the entire collection using the specified comparer.
        ///</summary>
        ///<param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.<br/>-or-<br/>null to use the <see cref="IComparable"/> implementation of each element.</param>
        ///<exception cref="InvalidOperationException"><b>comparer</b> is null, and one or more elements in the collection do not implement the <see cref="IComparable"/>.<br/>-or-<br/>
        ///<b>comparer</b> is null, and one or more elements in the collection do not implement the <see cref="IComparable{PathElement}"/> generic interface.<br/>-or-<br/>
        ///<b>comparer</b> is null, and types of one of the elements do not implement <see cref="IComparable.CompareTo"/> and <see cref="IComparable{T}.CompareTo"/> methods.<br/>-or-<br/>
        ///<b>comparer</b> is not null, and neither of the types are assignable to the elements of the collection.</exception>
        public virtual void Sort(IComparer comparer) {
            if (this._data.Count > 1) {
                Array.Sort(this._data.Items, 0, this._data.Count, comparer);
            }
        }

        ///<summary>
        ///Sorts the elements in the specified range of the collection using the specified comparer.
        ///</summary>
        ///<param name="index">The zero-based starting index of the range to sort.</param>
        ///<param name="count">The number of elements in the range to sort.</param>
        ///<param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.<br/>-or-<br/>null to use the <see cref="IComparable"/> implementation of each element.</param>
        ///<exception cref="BaseArgumentOutOfRangeException"><b>index</b> or <b>count</b> is negative.</exception>
        ///<exception cref="BaseArgumentException"><b>index</b> and <b>count</b> do not denote a valid range of elements in the collection.</exception>
        ///<exception cref="InvalidOperationException"><b>comparer</b> is null, and one or more elements in the collection do not implement the <see cref="IComparable"/>.<br/>-or-<br/>
        ///<b>comparer</b> is null, and one or more elements in the collection do not implement the <see cref="IComparable{PathElement}"/> generic interface.<br/>-or-<br/>
        ///<b>comparer</b> is null, and types of one of the elements do not implement <see cref="IComparable.CompareTo"/> and <see cref="IComparable{T}.CompareTo"/> methods.<br/>-or-<br/>
        ///<b>comparer</b> is not null, and neither of the types are assignable to the elements of the collection.</exception>
        public virtual void Sort(int index, int count, IComparer comparer) {
            if (index < 0) {
                throw new BaseArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }

            if (count < 0) {
                throw new BaseArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }

            if (index + count > this._data.Count) {
                throw new BaseArgumentException("Arguments denote invalid range of elements.");
            }

            if (count > 1 && this._data.Count > 1) {
                Array.Sort(this._data.Items, index, count, comparer);
            }
        }

        /// <summary>
        /// Copies the elements of the collection to a new PathElement array.
        /// </summary>
        /// <returns>The new array containing the elements of the collection.</returns>
        public PathElement[] ToArray() {
            var array = new PathElement[this._data.Count];
            // The new array has exactly Count slots, so the spare capacity is not included.
            Array.Copy(this._data.Items, array, this._data.Count);
            return array;
        }

        /// <summary>
        /// Sets the capacity of the collection to the current number of elements.
        /// </summary>
        public virtual void TrimToSize() {
            this._data.SetCapacity(this._data.Count);
        }

        #endregion

        #region Private Helper Methods

        private void AddRange(PathElement[] array, int count) {
            // An empty source returns at once. This is also why the copy constructors can start
            // from a zero-length array when the source is empty.
            if (count == 0) {
                return;
            }

            if (this._data.IsUnique) {
                for (int i = 0; i < count; i++) {
                    this.EnsureUnique(array[ i ]);
                    for (int j = 0; j < i; j++) {
                        if (array[ i ] == array[ j ]) {
                            throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
                        }
                    }
                }
            }

            // Grows at most once for the whole range rather than once per element.
            if (this._data.Count + count > this._data.Items.Length) {
                this._data.EnsureCapacity(this._data.Count + count);
            }

            // Copies count elements from the start of the source. Callers pass a list's backing
            // array together with its Count, so unused slots are never taken in.
            Array.Copy(array, 0, this._data.Items, this._data.Count, count);
            this._data.Count += count;
        }

        private void EnsureUnique() {
            PathElement[] items = this._data.Items;

            // Walks from the end and asks IndexOf for the first occurrence of each element. A
            // first index below i means an equal element sits earlier. Index 0 has nothing before
            // it, so the loop stops at 1. The cost grows with the square of Count.
            for (int i = this._data.Count - 1; i > 0; i--) {
                if (this.IndexOf(items[ i ]) < i) {
                    throw new InvalidOperationException("Collection cannot contain duplicate elements.");
                }
            }
        }

        /// <summary>
        /// Equality follows IndexOf, so two nulls count as duplicates, and a unique list can hold
        /// at most one null.
        /// </summary>
        private void EnsureUnique(PathElement value) {
            if (this.IndexOf(value) >= 0) {
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
            }
        }

        /// <summary>
        /// The element being replaced does not count as a duplicate. Assigning a value back to the
        /// index it already occupies passes, but a match at any other index fails.
        /// </summary>
        private void EnsureUnique(PathElement value, int index) {
            int foundIndex = this.IndexOf(value);
            if (foundIndex >= 0 && foundIndex != index) {
                throw new BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
            }
        }

        #endregion

        #region Data

        [ Serializable ]
        [ NotObfuscate ]
        private sealed class Data {
            /// <summary>
            /// Used both as the first growth size for an empty array and as the size chosen when a
            /// capacity of zero is requested.
            /// </summary>
            public const int DefaultCapacity = 16;

            [ NotObfuscate ]
            public PathElement[] Items;

            [ NotObfuscate ]
            public int Count;

            [ NotObfuscate ]
            public bool IsUnique;

            public void CheckTargetArray(Array array, int arrayIndex) {
                if (array == null) {
                    throw new BaseArgumentNullException("array");
                }

                if (array.Rank > 1) {
                    throw new BaseArgumentException(
                        "Argument cannot be multidimensional.",
                        "array");
                }

                // An empty collection copied at index 0 returns before the length check. Without
                // this, copying an empty list into a zero-length array would fail because
                // arrayIndex 0 is not less than a length of 0.
                if (arrayIndex == 0 && this.Count == 0) {
                    return;
                }

                if (arrayIndex < 0) {
                    throw new BaseArgumentOutOfRangeException("arrayIndex", arrayIndex,
                        "Argument cannot be negative.");
                }

                if (arrayIndex >= array.Length) {
                    throw new BaseArgumentException(
                        "Argument must be less than array length.",
                        "arrayIndex");
                }

                // The room from arrayIndex to the end must hold every element. For example, 5
                // elements at arrayIndex 3 need an array of at least 8.
                if (this.Count > array.Length - arrayIndex) {
                    throw new BaseArgumentException("Argument section must be large enough for collection.",
                        "array");
                }
            }

            public void EnsureCapacity(int minimum) {
                int capacity = this.Items.Length == 0
                    ? DefaultCapacity
                    : this.Items.Length * 2;

                if (capacity < minimum) {
                    capacity = minimum;
                }

                this.SetCapacity(capacity);
            }

            public void SetCapacity(int capacity) {
                if (capacity == this.Items.Length) {
                    return;
                }

                // A requested capacity of zero never leaves a zero-length array. It allocates
                // DefaultCapacity slots instead, so TrimToSize on an empty list ends with 16
                // slots, not 0.
                if (capacity == 0) {
                    this.Items = new PathElement[DefaultCapacity];
                    return;
                }

                // Only the first Count slots are copied, so the unused tail of the old array is
                // dropped. Callers must never pass a capacity below Count; the Capacity setter
                // checks this and TrimToSize passes Count itself.
                var newItems = new PathElement[capacity];
                Array.Copy(this.Items, newItems, this.Count);
                this.Items = newItems;
            }
        }

        #endregion

        #region Enumerator

        [ Serializable ]
        private sealed class ListEnumerator : IPathElementEnumerator, IEnumerator {
            /// <summary>
            /// Keeps the shared Data rather than the list, so enumerating through a read-only view
            /// sees the same changes as the original.
            /// </summary>
            internal ListEnumerator(PathElementList.Data data) {
                this._data = data;
                this._count = data.Count;
                this._index = -1;
            }

            private readonly PathElementList.Data _data;

            private int _count;

            private int _index;

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public PathElement Current {
                get {
                    // Checks against the live Count rather than the snapshot. Before the first
                    // MoveNext, or after it returns false, the index is out of range and this
                    // throws.
                    if (this._index < 0 || this._index >= this._data.Count) {
                        throw new InvalidOperationException("Enumerator is not on a collection element.");
                    }

                    return this._data.Items[ this._index ];
                }
            }

            object IEnumerator.Current {
                get { return this.Current; }
            }

            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            /// <returns>true if the enumerator was successfully advanced to the next element; false if enumerator moved past the last element.</returns>
            public bool MoveNext() {
                // The enumerator takes a snapshot of Count when it is created and on Reset. Any
                // later Add, Insert or Remove that changes Count makes the next MoveNext throw.
                // Changes that keep Count the same are not compared here.
                if (this._count != this._data.Count) {
                    throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
                }

                return ++this._index < this._count;
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            public void Reset() {
                // Resetting takes a new snapshot of Count. An enumerator that was invalidated by a
                // change in Count can be used again after Reset.
                this._count = this._data.Count;
                this._index = -1;
            }
        }

        #endregion

        #region Readonly Collection

        /// <summary>
        /// Every method that changes the list throws. Reading methods and enumeration go to the
        /// shared Data, so the view always reflects the wrapped list's current contents.
        /// </summary>
        private sealed class ReadOnlyPathElementList : PathElementList {
            public ReadOnlyPathElementList(PathElementList.Data data) : base(data) {
            }

            public override int Capacity {
                get { return base.Capacity; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            public override bool IsFixedSize {
                get { return true; }
            }

            public override bool IsReadOnly {
                get { return true; }
            }

            public override bool IsUnique {
                get { return base.IsUnique; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            public override PathElement this[ int index ] {
                get { return base[ index ]; }
                set { throw new BaseNotSupportedException("Read-only collections cannot be modified."); }
            }

            public override int Add(PathElement value) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(PathElementList collection) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(PathElement[] array) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Clear() {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override object Clone() {
                // base.Clone builds an ordinary list holding a shallow copy. Its Data is then
                // wrapped, so the clone is read-only but independent of the original.
                return new PathElementList.ReadOnlyPathElementList(((PathElementList)base.Clone())._data);
            }

            public override void Insert(int index, PathElement value) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void RemoveAt(int index) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void RemoveRange(int index, int count) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Reverse() {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Reverse(int index, int count) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Sort() {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Sort(IComparer comparer) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Sort(int index, int count, IComparer comparer) {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }

            public override void TrimToSize() {
                throw new BaseNotSupportedException("Read-only collections cannot be modified.");
            }
        }

        #endregion
    }
}
