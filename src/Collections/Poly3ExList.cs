/*
 * Keeps an ordered, growable array of Poly3Ex values and adds geometry queries and bulk transforms
 * over them. All list state is held in one Data object: the backing array, the live count and the
 * uniqueness flag. The list, every enumerator it hands out and any read-only wrapper from ReadOnly
 * point at that same Data, so a change made through one is seen by the others. When unique mode is
 * on, every insertion path calls IndexOf, which compares with the element's Equals, and rejects a
 * duplicate before anything changes. The geometry helpers pick polygons by the plane normal of
 * their first contour, compare areas, or visit each element in order.
 */
using Cad.JalneRel.Geo3D;
using Cad.JalneRel.Geo2D;
using static Cad.JalneRel.Util;
using NineRays.Obfuscator;
using System;
using System.Collections;

namespace Cad.JalneRel.Collections
{
    [Serializable]
    public class Poly3ExList : IPoly3ExList, IPoly3ExCollection, IList, ICollection, IEnumerable, ICloneable
    {
        #region 实现

        // 数据结构
        [NotObfuscate]
        private readonly Data _data;
        /// <summary>
        /// 用户数据
        /// </summary>
        [NonSerialized]
        private object _tag;

        // Used by ReadOnlyPoly3ExList, which overrides many members.
        private Poly3ExList(Data d) => (_data) = d;

        // Default constructor
        public Poly3ExList()
        {
            // Data.Items has no initializer, so each constructor must assign the array before any
            // other member touches it.
            _data = new Data();
            _data.Items = new Poly3Ex[Data.DefaultCapacity];
        }

        // Constructor that initializes the list to a given initial capacity
        public Poly3ExList(int capacity)
        {
            if (capacity < 0)
                throw new System.ArgumentOutOfRangeException(
                  nameof(capacity), capacity, "Argument cannot be negative.");
            _data = new Data();
            // A capacity of 0 gives a zero-length array; the first Add then grows it to
            // DefaultCapacity (16) through EnsureCapacity.
            _data.Items = new Poly3Ex[capacity];
        }

        // Constructs a list from an existing collection
        public Poly3ExList(Poly3ExList collection)
        {
            if (collection == null)
                throw new System.ArgumentNullException(nameof(collection));
            _data = new Data();
            // Sized exactly to the source count, so AddRangeImp copies without growing; an empty
            // source leaves a zero-length array.
            _data.Items = new Poly3Ex[collection.Count];
            // Only the source's first Count slots are read, never its spare capacity.
            AddRangeImp(collection._data.Items, collection.Count);
        }

        // Constructs a list from an existing array
        public Poly3ExList(Poly3Ex[] array)
        {
            if (array == null)
                throw new System.ArgumentNullException(nameof(array));
            _data = new Data();
            _data.Items = new Poly3Ex[array.Length];
            AddRangeImp(array, array.Length);
        }

        /// <summary>
        /// Reports the backing array length, which can be larger than Count.
        /// </summary>
        public virtual int Capacity
        {
            get { return _data.Items.Length; }
            set
            {
                if (value < _data.Count)
                    throw new System.ArgumentOutOfRangeException(nameof(Capacity), value, "Value cannot be less than Count.");
                // Setting 0 on an empty list does not leave a zero-length array: SetCapacity
                // resets it to 16, so Capacity reads back as 16.
                _data.SetCapacity(value);
            }
        }

        /// <summary>集合中元素数量</summary>
        public int Count => _data.Count;

        public virtual bool IsFixedSize => false;

        public virtual bool IsReadOnly => false;

        public bool IsSynchronized => false;


        /// <summary>
        /// 特殊属性：是否集合中的每个元素全部唯一
        /// </summary>
        public virtual bool IsUnique
        {
            get => _data.IsUnique;
            set
            {
                // Turning the flag off never checks anything. Turning it on scans the current
                // items and throws InvalidOperationException on the first duplicate, leaving the
                // flag unchanged.
                if (value == _data.IsUnique) return;
                if (value) AssertUnique();
                _data.IsUnique = value;
            }
        }
        public virtual Poly3Ex this[int index]
        {
            get
            {
                if (index < 0)
                    throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot be negative.");
                if (index >= _data.Count)
                    throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument must be less than Count.");
                return _data.Items[index];
            }
            set
            {
                if (index < 0)
                    throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot be negative.");
                if (index >= _data.Count)
                    throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument must be less than Count.");
                // The index is passed in so that storing a value equal to the one already in that
                // slot is not counted as a duplicate.
                if (_data.IsUnique) AssertUnique(value, index);
                _data.Items[index] = (Poly3Ex)value;
            }
        }

        public virtual Poly3Ex this[Vector3 normal]
        {
            get
            {
                // Returns the first polygon whose first contour lies in a plane with a normal
                // NearEqual to the given one. Null items, items without contours and contours
                // without a plane are skipped, and null is returned when nothing matches.
                foreach (Poly3Ex poly in this)
                {
                    if (poly != null && poly.ContourCount > 0)
                    {
                        Plane plane = poly.Contours[0].GetPolygonPlane();
                        if (plane != null && plane.Normal.NearEqual(normal))
                            return poly;
                    }
                }
                return null;
            }
        }

        object IList.this[int index]
        {
            get => this[index];
            set => this[index] = (Poly3Ex)value;
        }

        /// <summary>
        /// Returns the shared Data, so a read-only wrapper and its source lock on the same object.
        /// </summary>
        public object SyncRoot => _data;

        /// <summary>
        /// 获取多个环的总面积
        /// </summary>
        public double Area
        {
            get
            {
                double area = 0;
                // Adds up each element's Area; an empty list gives 0.
                foreach (Poly3Ex poly in this)
                {
                    area += poly.Area;
                }
                return area;
            }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public virtual int Add(Poly3Ex value)
        {
            // The duplicate check comes before any write, so a rejected value leaves the list
            // unchanged.
            if (_data.IsUnique) AssertUnique(value);
            int index = _data.Count;
            // The array grows only when it is full. EnsureCapacity doubles it, for example from 16
            // to 32 slots when the 17th item is added.
            if (index == _data.Items.Length)
                _data.EnsureCapacity(index + 1);
            _data.Items[index] = value;
            // Post-increment returns the old count, which is the index the value was stored at.
            return _data.Count++;
        }

        int IList.Add(object value)
        {
            return this.Add((Poly3Ex)value);
        }

        public virtual void AddRange(Poly3ExList collection)
        {
            if (collection == null)
                throw new System.ArgumentNullException(nameof(collection));
            AddRangeImp(collection._data.Items, collection.Count);
        }

        public virtual void AddRange(Poly3Ex[] array)
        {
            if (array == null)
                throw new System.ArgumentNullException(nameof(array));
            AddRangeImp(array, array.Length);
        }

        /// <summary>
        /// Searches only the first Count slots and expects them sorted by the same comparer. A miss
        /// gives a negative number, as Array.BinarySearch defines it.
        /// </summary>
        public int BinarySearch(Poly3Ex value, IComparer comparer) => Array.BinarySearch(_data.Items, 0, _data.Count, value, comparer);

        public int BinarySearch(int index, int count, Poly3Ex value, IComparer comparer)
        {
            if (index < 0)
                throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot be negative.");
            if (count < 0)
                throw new System.ArgumentOutOfRangeException(nameof(count), count, "Argument cannot be negative.");
            // Checks the range against Count rather than Capacity, so spare slots are never
            // searched.
            if (index + count > _data.Count)
                throw new System.ArgumentException("Arguments denote invalid range of elements.");
            return Array.BinarySearch(_data.Items, index, count, value, comparer);
        }

        public virtual void Clear()
        {
            if (_data.Count > 0)
            {
                // Nulls out the used slots so the removed polygons are no longer referenced. The
                // array keeps its capacity.
                Array.Clear(_data.Items, 0, _data.Count);
                _data.Count = 0;
            }
        }

        public virtual object Clone()
        {
            // Makes a shallow copy: the new list has exactly Count slots and refers to the same
            // Poly3Ex objects. The unique flag is copied, Tag is not.
            Poly3ExList clone = new Poly3ExList(_data.Count);
            Array.Copy(_data.Items, 0, clone._data.Items, 0, _data.Count);
            clone._data.Count = _data.Count;
            clone._data.IsUnique = _data.IsUnique;
            return clone;
        }

        public bool Contains(Poly3Ex value) => (IndexOf(value) >= 0);


        bool IList.Contains(object value) => Contains((Poly3Ex)value);

        public Poly3ExList Copy()
        {
            int len = _data.Count;
            Poly3ExList copy = new Poly3ExList(len);
            Poly3Ex[] items = _data.Items;
            Poly3Ex[] itemsCopy = copy._data.Items;
            for (int i = 0; i < len; ++i)
            {
                if (items[i] != null) itemsCopy[i] = (Poly3Ex)items[i].Clone();
            }
            copy._data.Count = len;
            return copy;
        }

        public void CopyTo(Poly3Ex[] array) => CopyTo(array, 0);

        public void CopyTo(Poly3Ex[] array, int arrayIndex) => ((ICollection)this).CopyTo(array, arrayIndex);

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            // Checks the target and the room in it before any element is written, so a failing
            // call writes nothing.
            _data.CheckTargetArray(array, arrayIndex);
            Array.Copy(_data.Items, 0, array, arrayIndex, _data.Count);
        }


        /// <summary>
        /// Walks the shared Data from index -1. MoveNext throws once Count differs from the value
        /// recorded at creation or at the last Reset. Changes that keep Count the same, such as an
        /// indexer set or a Sort, are not detected.
        /// </summary>
        [Serializable]
        private sealed class Poly3ExListEnumerator : IPoly3ExEnumerator, IEnumerator
        {
            private readonly Data listData;
            private int size;
            private int index;

            // Used to create enumerator
            internal Poly3ExListEnumerator(Data d)
            {
                listData = d;
                // The count snapshot used for the fail-fast check in MoveNext.
                size = d.Count;
                index = -1;
            }

            public Poly3Ex Current
            {
                get
                {
                    // Checks against the live Count, so after the list shrinks, Current throws
                    // instead of returning a cleared slot.
                    if (index < 0 || index >= listData.Count)
                        throw new System.InvalidOperationException("Enumerator is not on a collection element.");
                    return listData.Items[index];
                }
            }
            public bool MoveNext()
            {
                // Throw fail-fast exception
                if (size != listData.Count)
                    throw new System.InvalidOperationException("Enumerator invalidated by modification to collection.");
                // Return false at end of list
                return (++index < size);
            }
            public void Reset()
            {
                // Update locals for fail-fast
                size = listData.Count;
                // Takes a new count snapshot, so an enumerator invalidated by a change can be used
                // again after Reset.
                index = -1;
            }


            object System.Collections.IEnumerator.Current => (this.Current);
        }


        // Returns a simple enumerator over this list.
        // The GetEnumerator() method is called automatically by C#'s
        // foreach statement.
        public IPoly3ExEnumerator GetEnumerator()
        {
            // Each call gives a new enumerator with its own position over the same Data.
            return new Poly3ExListEnumerator(_data);
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)GetEnumerator();
        }

        public int IndexOf(Poly3Ex value)
        {
            int size = _data.Count;
            Poly3Ex[] items = _data.Items;
            // A null value is matched by reference against null slots; any other value is compared
            // with its own Equals. Either way the first match wins, and -1 means no match.
            if (value == null)
            {  // explicit test required for speed
                for (int i = 0; i < size; i++)
                {
                    if (items[i] == null)
                    {
                        return i;
                    }
                }
                return -1;
            }
            else
            {
                for (int i = 0; i < size; i++)
                {
                    if (value.Equals(items[i]))
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        int IList.IndexOf(object value)
        {
            return this.IndexOf((Poly3Ex)value);
        }

        /// <summary>
        /// 添加一个元素
        /// </summary>
        /// <param name="index">新元素下标</param>
        /// <param name="value">新元素值</param>
        public virtual void Insert(int index, Poly3Ex value)
        {
            int size = _data.Count;
            if (index < 0)
                throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot be negative.");
            // An index equal to Count is allowed and appends the value.
            if (index > size)
                throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot exceed Count.");
            // The duplicate check and the growth both come before the shift, so a rejected value
            // leaves the items where they were.
            if (_data.IsUnique) AssertUnique(value);
            if (size == _data.Items.Length)
                _data.EnsureCapacity(size + 1);
            if (index < size)
            {
                // Moves the tail right by one slot to open index. For example, with Count 4 and
                // index 1, items 1 to 3 move to 2 to 4.
                Array.Copy(_data.Items, index, _data.Items, index + 1, size - index);
            }
            _data.Items[index] = value;
            _data.Count++;
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, (Poly3Ex)value);
        }

        public static Poly3ExList ReadOnly(Poly3ExList collection)
        {
            if (collection == null)
                throw new System.ArgumentNullException(nameof(collection));
            // The wrapper gets the same Data, not a copy, so later changes made through the source
            // list show through it.
            return new ReadOnlyPoly3ExList(collection._data);
        }

        public void Remove(Poly3Ex value)
        {
            // Removes only the first element that IndexOf matches.
            int index = IndexOf(value);
            if (index >= 0)
                RemoveAt(index);
        }

        void IList.Remove(object value)
        {
            this.Remove((Poly3Ex)value);
        }

        public virtual void RemoveAt(int index)
        {
            if (index < 0)
                throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot be negative.");
            if (index >= _data.Count)
                throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument must be less than Count.");
            Data data = _data;
            int size;
            Poly3Ex[] items;
            // Count is lowered first, so size is the index of the old last element. For example,
            // Count 5 and index 1 gives size 4: items 2 to 4 move to 1 to 3 and slot 4 is cleared.
            size = --data.Count;
            items = _data.Items;
            if (index < size)
            {
                Array.Copy(items, index + 1, items, index, size - index);
            }
            // Clears the vacated last slot so it no longer keeps the polygon referenced.
            items[size] = null;
        }

        public virtual void RemoveRange(int index, int count)
        {
            if (index < 0)
                throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot be negative.");
            if (count < 0)
                throw new System.ArgumentOutOfRangeException(nameof(count), count, "Argument cannot be negative.");
            if (index + count > _data.Count)
                throw new System.ArgumentException("Arguments denote invalid range of elements.");
            if (count == 0)
            {
                return;
            }
            // Example: Count 10, index 2, count 3 gives Count 7. Items 5 to 9 move to 2 to 6, then
            // slots 7 to 9 are cleared.
            _data.Count -= count;
            if (index < _data.Count)
            {
                Array.Copy(_data.Items, index + count, _data.Items, index, _data.Count - index);
            }
            Array.Clear(_data.Items, _data.Count, count);
        }

        public virtual void Reverse()
        {
            if (_data.Count > 1)
            {
                // Reverses only the used slots, never the spare capacity.
                Array.Reverse(_data.Items, 0, _data.Count);
            }
        }

        public virtual void Reverse(int index, int count)
        {
            if (index < 0)
                throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot be negative.");
            if (count < 0)
                throw new System.ArgumentOutOfRangeException(nameof(count), count, "Argument cannot be negative.");
            if (index + count > _data.Count)
                throw new System.ArgumentException("Arguments denote invalid range of elements.");
            if (count > 1 && _data.Count > 1)
            {
                Array.Reverse(_data.Items, index, count);
            }
        }

        public virtual void Sort()
        {
            if (_data.Count > 1)
            {
                // With no comparer, Array.Sort relies on the elements' IComparable and throws
                // InvalidOperationException if they do not provide it.
                Array.Sort(_data.Items, 0, _data.Count);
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
            if (index < 0)
                throw new System.ArgumentOutOfRangeException(nameof(index), index, "Argument cannot be negative.");
            if (count < 0)
                throw new System.ArgumentOutOfRangeException(nameof(count), count, "Argument cannot be negative.");
            if (index + count > _data.Count)
                throw new System.ArgumentException("Arguments denote invalid range of elements.");
            if (count > 1 && _data.Count > 1)
            {
                Array.Sort(_data.Items, index, count, comparer);
            }
        }

        /// <summary>
        /// 拷贝出来一个数组
        /// </summary>
        public Poly3Ex[] ToArray()
        {
            Poly3Ex[] array = new Poly3Ex[_data.Count];
            // The result has exactly Count slots and refers to the same polygons.
            Array.Copy(_data.Items, array, _data.Count);
            return array;
        }

        /// <summary>
        /// On an empty list this gives capacity 16, not 0, because SetCapacity treats 0 as a reset
        /// to the default.
        /// </summary>
        public virtual void TrimToSize() => _data.SetCapacity(_data.Count);



        /// <summary>
        /// 统一旋转
        /// </summary>
        public void Rotate(Vector3 center, Vector3 axis, double angle)
        {
            // Changes each polygon in place. Null elements are not skipped.
            foreach (Poly3Ex poly in this)
            {
                poly.Rotate(center, axis, angle);
            }
        }

        /// <summary>
        /// 统一平移
        /// </summary>
        public void Translate(Vector3 translation)
        {
            foreach (Poly3Ex poly in this)
            {
                poly.Translate(translation);
            }
        }

        /// <summary>
        /// 将内部每个环压平到指定的平面
        /// </summary>
        public Poly2ExList Flatten(PlaneType plane)
        {
            // Gives one flattened entry per element, in the same order as this list.
            Poly2ExList polyExList2 = new Poly2ExList();
            foreach (Poly3Ex poly3Ex in this)
            {
                polyExList2.Add(poly3Ex.Flatten(plane));
            }
            return polyExList2;
        }

        public double GetArea(Vector3 normal, bool sumUpAllFaces)
        {
            double area = 0;
            // Only the first contour's area of each matching polygon is added. With sumUpAllFaces
            // false, the loop stops after the first match.
            foreach (Poly3Ex poly in this)
            {
                if (poly.ContourCount > 0)
                {
                    Plane plane = poly.Contours[0].GetPolygonPlane();
                    if (plane != null)
                    {
                        if (plane.Normal.NearEqual(normal))
                        {
                            area += poly.Contours[0].Area;
                            if (!sumUpAllFaces) break;
                        }
                    }
                }
            }
            return area;
        }

        public virtual bool AddHole(Poly3 hole)
        {
            // The hole and each candidate's first contour are both built as Poly2 with
            // AxisType.ZAxis, then checked for containment.
            Poly2 poly2 = new Poly2(hole, AxisType.ZAxis);
            for (int i = 0; i < _data.Count; i++)
            {
                Poly3Ex polyOuter = _data.Items[i];
                if (polyOuter != null && polyOuter.Contours.Count > 0)
                {
                    Poly2 poly2Outer = new Poly2(polyOuter.Contours[0], AxisType.ZAxis);
                    // The hole goes to the first polygon in list order that contains it. Later
                    // candidates are not tried, and false means none contained it.
                    if (poly2.IsInside(poly2Outer))
                    {
                        polyOuter.AddHole(hole);
                        return true;
                    }
                }
            }
            return false;
        }
        public virtual Poly3ExList GetPolys(Vector3 normal)
        {
            // The result list shares the matching Poly3Ex objects with this list; nothing is
            // cloned.
            Poly3ExList poly3ExList2 = new Poly3ExList();
            for (int i = 0; i < _data.Count; i++)
            {
                Poly3Ex p = _data.Items[i];
                if (p != null && p.Contours.Count > 0)
                {
                    Plane plane = p.Contours[0].GetPolygonPlane();
                    if (plane != null)
                    {
                        if (plane.Normal.NearEqual(normal))
                        {
                            poly3ExList2.Add(p);
                        }
                    }
                }
            }
            return poly3ExList2;
        }

        /// <summary>
        /// 获取面积最大的多边形
        /// </summary>
        public virtual Poly3Ex GetLargestPoly()
        {
            Poly3Ex result = null;
            // Starting from double.MinValue means the first element is always taken. The strict
            // comparison keeps the earliest polygon on ties, and an empty list gives null.
            double num = double.MinValue;
            foreach (Poly3Ex p3 in this)
            {
                double area = p3.Area;
                if (area > num)
                {
                    result = p3;
                    num = area;
                }
            }
            return result;
        }
        public BBox3 GetBBox()
        {
            // Null elements are skipped. An empty list returns this starting box unchanged.
            BBox3 bbox = new BBox3(double.MaxValue, double.MinValue);
            foreach (Poly3Ex p3 in this)
            {
                if (p3 != null)
                {
                    var box3 = p3.GetBBox();
                    bbox.AddBounds(box3);
                }
            }
            return bbox;
        }


        public bool IsInstersecting(Poly3ExList polyList, bool ignoreHoles)
        {
            // Returns true at the first intersecting pair. If either list is empty the result is
            // false.
            foreach (Poly3Ex poly1 in this)
            {
                foreach (Poly3Ex poly2 in polyList)
                {
                    if (poly1.IsInstersecting(poly2, ignoreHoles))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        public bool NearEqual(Poly3ExList other)
        {
            // Compares position by position, so the same polygons in a different order are not
            // NearEqual.
            if (other._data.Count != _data.Count) return false;
            for (int i = 0; i < _data.Count; i++)
            {
                Poly3Ex poly1 = _data.Items[i];
                Poly3Ex poly2 = other._data.Items[i];
                // Two null slots count as equal; a null slot against a non-null one does not.
                if (poly1 == null && poly2 == null) continue;
                if (poly1 == null || poly2 == null) return false;
                if (!poly1.NearEqual(poly2)) return false;
            }
            return true;
        }
        private void AddRangeImp(Poly3Ex[] array, int count)
        {
            if (count == 0) return;
            // Each incoming item is checked against the current contents and against the earlier
            // incoming items. All checks finish before the copy, so a duplicate anywhere means
            // nothing is added.
            if (_data.IsUnique)
            {
                for (int i = 0; i < count; i++)
                {
                    AssertUnique(array[i]);
                    for (int j = 0; j < i; j++)
                        if (Equals(array[i], array[j]))
                            throw new System.NotSupportedException("Unique collections cannot contain duplicate elements.");
                }
            }
            // Grows at most once for the whole batch. EnsureCapacity picks the larger of double
            // the length and the needed size, for example 16 slots and 40 needed gives 40.
            if (_data.Count + count > _data.Items.Length)
                _data.EnsureCapacity(_data.Count + count);
            Array.Copy(array, 0, _data.Items, _data.Count, count);
            _data.Count += count;
        }
        /// <summary>
        /// Scans from the end. IndexOf gives the first match, so a result below i means an earlier
        /// equal item. For example, [A, B, A] fails at i = 2 because IndexOf(A) is 0.
        /// </summary>
        private void AssertUnique()
        {
            Poly3Ex[] items = _data.Items;
            for (int i = _data.Count - 1; i > 0; --i)
                if (IndexOf(items[i]) < i)
                    throw new System.InvalidOperationException("Collection cannot contain duplicate elements.");
        }
        private void AssertUnique(Poly3Ex value)
        {
            if (IndexOf(value) >= 0)
                throw new System.NotSupportedException("Unique collections cannot contain duplicate elements.");
        }
        /// <summary>
        /// Allows value to match only at index itself, which is the slot being overwritten.
        /// </summary>
        private void AssertUnique(Poly3Ex value, int index)
        {
            int i = IndexOf(value);
            if (i >= 0 && i != index)
                throw new System.NotSupportedException("Unique collections cannot contain duplicate elements.");
        }
        /// <summary>
        /// Plain state holder shared by the list, its enumerators and its read-only wrappers. Count
        /// is the number of live items, and slots from Count up to Items.Length are kept null by
        /// the remove and clear paths.
        /// </summary>
        [Serializable]
        [NotObfuscate]
        private sealed class Data
        {
            [NotObfuscate]
            public const int DefaultCapacity = 16;
            [NotObfuscate]
            public Poly3Ex[] Items;
            [NotObfuscate]
            public int Count;
            [NotObfuscate]
            public bool IsUnique;
            public void CheckTargetArray(Array array, int arrayIndex)
            {
                if (array == null)
                    throw new System.ArgumentNullException(nameof(array));
                if (array.Rank > 1)
                    throw new System.ArgumentException("Argument cannot be multidimensional.", nameof(array));
                // Returning early here lets an empty list copy into an empty array, which the
                // arrayIndex >= array.Length check below would reject.
                if ((arrayIndex == 0) && (Count == 0))
                    return;  // don't access array at all
                if (arrayIndex < 0)
                    throw new System.ArgumentOutOfRangeException(nameof(arrayIndex), arrayIndex, "Argument cannot be negative.");
                if (arrayIndex >= array.Length)
                    throw new System.ArgumentException("Argument must be less than array length.", nameof(arrayIndex));
                if (Count > array.Length - arrayIndex)
                    throw new System.ArgumentException("Argument section must be large enough for collection.", nameof(array));
            }

            // Ensures array has given number of elements or greater
            public void EnsureCapacity(int minimum)
            {
                // A zero-length array jumps to 16; otherwise the length doubles. A larger minimum
                // overrides both.
                int value = (Items.Length == 0) ? DefaultCapacity : Items.Length * 2;
                if (value < minimum) { value = minimum; }
                SetCapacity(value);
            }

            public void SetCapacity(int capacity)
            {
                if (capacity == Items.Length)
                    return;
                // A request for 0 gives a fresh 16-slot array instead of an empty one. Callers
                // only ask for this when Count is 0, so no items are lost.
                if (capacity == 0)
                {
                    Items = new Poly3Ex[DefaultCapacity]; // free data and reset to default capacity
                    return;
                }
                // reallocate array
                Poly3Ex[] newItems = new Poly3Ex[capacity];
                // Only the first Count slots are copied into the new array.
                Array.Copy(Items, newItems, Count);
                Items = newItems;
            }
        }
        /// <summary>
        /// A view over another list's Data. Every mutating member declared on the list is
        /// overridden to throw NotSupportedException, while reads, searches and copies go to the
        /// shared data.
        /// </summary>
        private sealed class ReadOnlyPoly3ExList : Poly3ExList
        {
            public ReadOnlyPoly3ExList(Data data) : base(data) { }
            public override int Capacity { get => base.Capacity; set => throw new NotSupportedException("Read-only collections cannot be modified."); }
            public override bool IsFixedSize => true;
            public override bool IsReadOnly => true;
            public override bool IsUnique { get => base.IsUnique; set => throw new NotSupportedException("Read-only collections cannot be modified."); }
            public override Poly3Ex this[int index] { get => base[index]; set => throw new NotSupportedException("Read-only collections cannot be modified."); }
            public override int Add(Poly3Ex value) => throw new System.NotSupportedException("Read-only collections cannot be modified.");
            public override void AddRange(Poly3ExList collection) => throw new NotSupportedException("Read-only collections cannot be modified.");
            public override void AddRange(Poly3Ex[] array) => throw new NotSupportedException("Read-only collections cannot be modified.");
            public override void Clear() => throw new NotSupportedException("Read-only collections cannot be modified.");

            /// <summary>
            /// Clones the shared data into a new Data and wraps it, so the clone is still read-only
            /// but no longer follows the source.
            /// </summary>
            public override object Clone() => new ReadOnlyPoly3ExList(((Poly3ExList)base.Clone())._data);

            public override void Insert(int index, Poly3Ex value) => throw new NotSupportedException("Read-only collections cannot be modified.");

            public override void RemoveAt(int index) => throw new NotSupportedException("Read-only collections cannot be modified.");
            public override void RemoveRange(int index, int count) => throw new NotSupportedException("Read-only collections cannot be modified.");
            public override void Reverse() => throw new NotSupportedException("Read-only collections cannot be modified.");
            public override void Reverse(int index, int count) => throw new NotSupportedException("Read-only collections cannot be modified.");
            public override void Sort() => throw new NotSupportedException("Read-only collections cannot be modified.");

            public override void Sort(IComparer comparer) => throw new NotSupportedException("Read-only collections cannot be modified.");

            public override void Sort(int index, int count, IComparer comparer) => throw new NotSupportedException("Read-only collections cannot be modified.");

            public override void TrimToSize() => throw new NotSupportedException("Read-only collections cannot be modified.");

        }
        #endregion
    }
}
