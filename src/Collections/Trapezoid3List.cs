/*
 * A growable list of Trapezoid3 values, backed by a nested holder that keeps the array, the live
 * count and a uniqueness flag. Every member reads and writes that holder. The array grows through
 * EnsureCapacity, and while the uniqueness flag is on, each insertion path uses IndexOf to reject
 * a value already present. Enumerators and read-only wrappers are given the same holder rather
 * than a copy, so they see later changes to the list. The read-only subclass's mutating overrides
 * throw instead of changing it.
 */
using System;
using System.Collections;
using Cad.JalneRel.Geo3D;


namespace Cad.JalneRel.Collections
{
	/// <summary>Таки наверно список</summary>
	[Serializable]
	[NineRays.Obfuscator.NotObfuscate]
	public class Trapezoid3List : ITrapezoid3List, ITrapezoid3Collection, IList, ICollection, IEnumerable, ICloneable
	{
		/// <summary>
		/// The only state of the list. Only slots below Count are live, and slots from Count up to
		/// Items.Length are kept null by Clear, RemoveAt and RemoveRange.
		/// </summary>
		[NineRays.Obfuscator.NotObfuscate]
		readonly ListData _data;
		/// <summary>
		/// Wraps an existing holder without copying it; ReadOnlyTrapezoid3List uses this so that
		/// wrapper and source share one array and count.
		/// </summary>
		Trapezoid3List(ListData data) {_data=data;}



		public Trapezoid3List() {_data=new ListData(); _data.Items=new Trapezoid3[ListData.DefaultCapacity];}
		/// <summary>
		/// A capacity of 0 is accepted; the first Add then grows the array to DefaultCapacity
		/// through EnsureCapacity.
		/// </summary>
		public Trapezoid3List(int capacity)
		{
			if(capacity<0) throw new CyUtil.BaseArgumentOutOfRangeException("capacity",capacity,"Argument cannot be negative.");
			_data=new ListData();
			_data.Items=new Trapezoid3[capacity];
		}
		/// <summary>
		/// Sizes the array to the source count before copying, so AddRangeInternal needs no growth
		/// here.
		/// </summary>
		public Trapezoid3List(Trapezoid3List collection)
		{
			if(collection==null) throw new CyUtil.BaseArgumentNullException("collection");
			_data=new ListData();
			_data.Items=new Trapezoid3[collection.Count];
			AddRangeInternal(collection._data.Items,collection.Count);
		}
		public Trapezoid3List(Trapezoid3[] array)
		{
			if(array==null) throw new CyUtil.BaseArgumentNullException("array");
			_data=new ListData();
			_data.Items=new Trapezoid3[array.Length];
			AddRangeInternal(array,array.Length);
		}



		public virtual int Capacity
		{
			get {return _data.Items.Length;}
			// Setting 0 on an empty list gives a 16-slot array, not an empty one, because
			// SetCapacity replaces a zero capacity with DefaultCapacity.
			set
			{
				if(value<_data.Count) throw new CyUtil.BaseArgumentOutOfRangeException("Capacity",value,"Value cannot be less than Count.");
				_data.SetCapacity(value);
			}
		}
		public int Count {get {return _data.Count;}}
		public virtual bool IsFixedSize {get {return false;}}
		public virtual bool IsReadOnly {get {return false;}}
		public bool IsSynchronized {get {return false;}}
		public virtual bool IsUnique
		{
			get {return _data.IsUnique;}
			set
			{
				// Turning the flag on scans the current items first and throws if any value occurs
				// twice. Turning it off needs no check.
				if(value==_data.IsUnique) return;
				if(value) AssertUnique();
				_data.IsUnique=value;
			}
		}
		public virtual Trapezoid3 this[int index]
		{
			get
			{
				if(index<0) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
				if(index>=_data.Count) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument must be less than Count.");
				return _data.Items[index];
			}
			set
			{
				if(index<0) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
				if(index>=_data.Count) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument must be less than Count.");
				// Passing index lets a value be written back into its own slot; only a copy found
				// at another position throws.
				if(_data.IsUnique) AssertUnique(value,index);
				_data.Items[index]=value;
			}
		}
		object IList.this[int index]
		{
			get {return this[index];}
			set {this[index]=(Trapezoid3)value;}
		}
		public object SyncRoot {get {return _data;}}



		/// <summary>
		/// Sums tr.Area over the items through the list's own enumerator; an empty list gives 0.0.
		/// </summary>
		public double Area
		{
			get {
                double st = 0.0;
                foreach (var tr in this)
                    st += tr.Area;
                return st; }
		}
		public virtual int Add(Trapezoid3 value)
		{
			if(_data.IsUnique) AssertUnique(value);
			// The current count is also the slot the new value goes into. For example, with Count
			// 16 and Items.Length 16, the array grows to 32 and the value lands at index 16.
			int data=_data.Count;
			if(data==_data.Items.Length) _data.EnsureCapacity(data+1);
			_data.Items[data]=value;
			// The post-increment returns the old count, which is the index of the added value.
			return _data.Count++;
		}
		int IList.Add(object value) {return this.Add((Trapezoid3)value);}
		public virtual void AddRange(Trapezoid3List collection)
		{
			if(collection==null) throw new CyUtil.BaseArgumentNullException("collection");
			AddRangeInternal(collection._data.Items,collection.Count);
		}
		public virtual void AddRange(Trapezoid3[] array)
		{
			if(array==null) throw new CyUtil.BaseArgumentNullException("array");
			AddRangeInternal(array,array.Length);
		}
		/// <summary>
		/// Searches only the live slots. As with Array.BinarySearch, the result is meaningful only
		/// if those slots are sorted by the same comparer, and a miss returns the bitwise
		/// complement of the insertion point.
		/// </summary>
		public int BinarySearch(Trapezoid3 value,IComparer comparer)
		{
			return Array.BinarySearch(_data.Items,0,_data.Count,value,comparer);
		}
		public int BinarySearch(int index,int count,Trapezoid3 value,IComparer comparer)
		{
			if(index<0) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
			if(count<0) throw new CyUtil.BaseArgumentOutOfRangeException("count",count,"Argument cannot be negative.");
			if(index+count>_data.Count) throw new CyUtil.BaseArgumentException("Arguments denote invalid range of elements.");
			return Array.BinarySearch(_data.Items,index,count,value,comparer);
		}
		public virtual void Clear()
		{
			if(_data.Count==0) return; // already empty
			Array.Clear(_data.Items,0,_data.Count);
			_data.Count=0;
		}
		/// <summary>
		/// A shallow copy: the new list holds the same element references and keeps the IsUnique
		/// flag. Copy, by contrast, clones each element.
		/// </summary>
		public virtual object Clone()
		{
			Trapezoid3List data=new Trapezoid3List(_data.Count);
			Array.Copy(_data.Items,0,data._data.Items,0,_data.Count);
			data._data.Count=_data.Count;
			data._data.IsUnique=_data.IsUnique;
			return data;
		}
		public bool Contains(Trapezoid3 value) {return this.IndexOf(value)>=0;}
		bool IList.Contains(object value) {return Contains((Trapezoid3)value);}
		/// <summary>
		/// Calls Clone on each non-null element, so the new list does not share those elements;
		/// null slots stay null. The new holder's IsUnique starts false.
		/// </summary>
		public Trapezoid3List Copy()
		{
			int count=_data.Count;
			Trapezoid3List testNewList=new Trapezoid3List(count);
			Trapezoid3[] sourceData=_data.Items;
			Trapezoid3[] targetData=testNewList._data.Items;
			for(int i=0;i<count;i++)
				if(sourceData[i]!=null) targetData[i]=(Trapezoid3)sourceData[i].Clone();
			testNewList._data.Count=count;
			return testNewList;
		}
		public void CopyTo(Trapezoid3[] array) {((ICollection)this).CopyTo(array,0);}
		public void CopyTo(Trapezoid3[] array,int arrayIndex) {((ICollection)this).CopyTo(array,arrayIndex);}
		void ICollection.CopyTo(Array array,int arrayIndex)
		{
			// Checks the target before Array.Copy, so a bad target throws with this class's
			// messages.
			_data.CheckTargetArray(array,arrayIndex);
			Array.Copy(_data.Items,0,array,arrayIndex,_data.Count);
		}
		/// <summary>
		/// The enumerator snapshots Count now; adding or removing items afterwards makes its next
		/// MoveNext throw.
		/// </summary>
		public ITrapezoid3Enumerator GetEnumerator() {return new TrapezoidEnumerator(_data);}
		IEnumerator IEnumerable.GetEnumerator() {return (IEnumerator)this.GetEnumerator();}
		public int IndexOf(Trapezoid3 value)
		{
			int count=_data.Count;
			Trapezoid3[] data=_data.Items;
			if(value==null)
			{
				for(int i=0;i<count;i++) if(data[i]==null) return i;
				return -1;
			}
			for(int i=0;i<count;i++) if(value==data[i]) return i; // referential equality
			return -1;
		}
		int IList.IndexOf(object value) {return this.IndexOf((Trapezoid3)value);}
		public virtual void Insert(int index,Trapezoid3 value)
		{
			int count=_data.Count;
			if(index<0) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
			if(index>count) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot exceed Count.");
			if(_data.IsUnique) AssertUnique(value);
			if(count==_data.Items.Length) _data.EnsureCapacity(count+1);
			// Opens a gap by shifting the tail right. With Count 3 and index 1, items 1..2 move to
			// 2..3. When index equals Count, nothing moves and the value is appended.
			if(index<count) Array.Copy(_data.Items,index,_data.Items,index+1,count-index);
			_data.Items[index]=value;
			_data.Count++;
		}
		void IList.Insert(int index,object value) {this.Insert(index,(Trapezoid3)value);}
		/// <summary>
		/// The wrapper shares the source's holder, so later changes made through the source list
		/// show up in the wrapper.
		/// </summary>
		public static Trapezoid3List ReadOnly(Trapezoid3List collection)
		{
			if(collection==null) throw new CyUtil.BaseArgumentNullException("collection");
			return new ReadOnlyTrapezoid3List(collection._data);
		}
		public void Remove(Trapezoid3 value)
		{
			// Only the first match is removed; a missing value is ignored without an exception.
			int index=IndexOf(value);
			if(index>=0) RemoveAt(index);
		}
		void IList.Remove(Object value) {this.Remove((Trapezoid3)value);}
		public virtual void RemoveAt(int index)
		{
			if(index<0) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
			if(index>=_data.Count) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument must be less than Count.");
			ListData sourceData=_data;
			// The count is decremented before the shift, so count is also the index of the last
			// old slot. With Count 5 and index 1, Count becomes 4, items 2..4 move to 1..3, and
			// slot 4 is then nulled.
			int count=--sourceData.Count;
			Trapezoid3[] data=_data.Items;
			if(index<count) Array.Copy(data,index+1,data,index,count-index);
			// Clearing the vacated tail slot keeps every slot past Count null and drops the list's
			// reference to the moved element.
			data[count]=null;
		}
		public virtual void RemoveRange(int index,int count)
		{
			if(index<0) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
			if(count<0) throw new CyUtil.BaseArgumentOutOfRangeException("count",count,"Argument cannot be negative.");
			if(index+count>_data.Count) throw new CyUtil.BaseArgumentException("Arguments denote invalid range of elements.");
			if(count==0) return; // nothing to do
			// With Count 8, index 2 and count 3: Count becomes 5, items 5..7 move to 2..4, and
			// slots 5..7 are cleared.
			_data.Count-=count;
			if(index<_data.Count) Array.Copy(_data.Items,index+count,_data.Items,index,_data.Count-index);
			Array.Clear(_data.Items,_data.Count,count);
		}
		public virtual void Reverse() {if(_data.Count>1) Array.Reverse(_data.Items,0,_data.Count);}
		public virtual void Reverse(int index,int count)
		{
			if(index<0) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
			if(count<0) throw new CyUtil.BaseArgumentOutOfRangeException("count",count,"Argument cannot be negative.");
			if(index+count>_data.Count) throw new CyUtil.BaseArgumentException("Arguments denote invalid range of elements.");
			if(count>1 && _data.Count>1) Array.Reverse(_data.Items,index,count);
		}
		/// <summary>
		/// The parameterless sort uses the elements' default comparison through Array.Sort, limited
		/// to the live slots.
		/// </summary>
		public virtual void Sort() {if(_data.Count>1) Array.Sort(_data.Items,0,_data.Count);}
		public virtual void Sort(IComparer comparer)
		{
			if(_data.Count>1) Array.Sort(_data.Items,0,_data.Count,comparer);
		}
		public virtual void Sort(int index,int count,IComparer comparer)
		{
			if(index<0) throw new CyUtil.BaseArgumentOutOfRangeException("index",index,"Argument cannot be negative.");
			if(count<0) throw new CyUtil.BaseArgumentOutOfRangeException("count",count,"Argument cannot be negative.");
			if(index+count>_data.Count) throw new CyUtil.BaseArgumentException("Arguments denote invalid range of elements.");
			if(count>1 && _data.Count>1) Array.Sort(_data.Items,index,count,comparer);
		}
		public Trapezoid3[] ToArray()
		{
			Trapezoid3[] array=new Trapezoid3[_data.Count];
			Array.Copy(_data.Items,array,_data.Count);
			return array;
		}
		/// <summary>
		/// An empty list trims to DefaultCapacity rather than to zero, because of how SetCapacity
		/// treats 0.
		/// </summary>
		public virtual void TrimToSize() {_data.SetCapacity(_data.Count);}
	
	

		/// <summary>
		/// Shared by both AddRange overloads and the copying constructors; collectionCount limits
		/// how much of the source array is read, since a list's backing array is longer than its
		/// count.
		/// </summary>
		void AddRangeInternal(Trapezoid3[] collection,int collectionCount)
		{
			if(collectionCount==0) return; // nothing to do
			// In unique mode each incoming value is checked against the current items and against
			// the earlier values of the same batch, before anything is copied, so a rejected batch
			// leaves the list unchanged.
			if(_data.IsUnique)
				for(int i=0;i<collectionCount;i++)
				{
					AssertUnique(collection[i]);
					for(int j=0;j<i;j++) if(collection[i]==collection[j]) throw new CyUtil.BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
				}
			// Grows at most once for the whole batch. For example, with Count 10, Length 16 and 40
			// incoming, doubling gives 32, which is below 50, so the capacity becomes 50.
			if(_data.Count+collectionCount>_data.Items.Length) _data.EnsureCapacity(_data.Count+collectionCount);
			Array.Copy(collection,0,_data.Items,_data.Count,collectionCount);
			_data.Count+=collectionCount;
		}
		/// <summary>
		/// IndexOf returns the first occurrence, so an item whose first occurrence lies before its
		/// own position is a duplicate. Index 0 is skipped because nothing precedes it.
		/// </summary>
		void AssertUnique()
		{
			Trapezoid3[] data=_data.Items;
			for(int i=_data.Count-1;i>0;i--)
				if(IndexOf(data[i])<i) throw new InvalidOperationException("Collection cannot contain duplicate elements.");
		}
		void AssertUnique(Trapezoid3 value) {if(IndexOf(value)>=0) throw new CyUtil.BaseNotSupportedException("Unique collections cannot contain duplicate elements.");}
		void AssertUnique(Trapezoid3 value,int index)
		{
			int existingIndex=IndexOf(value);
			if(existingIndex>=0 && existingIndex!=index) throw new CyUtil.BaseNotSupportedException("Unique collections cannot contain duplicate elements.");
		}
	
	
	#region ListData
		[Serializable]
		sealed class ListData
		{
			[NineRays.Obfuscator.NotObfuscate]
			public const int DefaultCapacity=16;
			[NineRays.Obfuscator.NotObfuscate]
			public Trapezoid3[] Items;
			[NineRays.Obfuscator.NotObfuscate]
			public int Count;
			[NineRays.Obfuscator.NotObfuscate]
			public bool IsUnique;
			
			
			/// <summary>
			/// arrayIndex is checked only after the empty-copy case. An empty list may therefore
			/// copy to index 0 of a zero-length array, which the arrayIndex &gt;= array.Length test
			/// would otherwise reject.
			/// </summary>
			public void CheckTargetArray(Array array,int arrayIndex)
			{
				if(array==null) throw new CyUtil.BaseArgumentNullException("array");
				if(array.Rank>1) throw new CyUtil.BaseArgumentException("Argument cannot be multidimensional.","array");
				if(arrayIndex==0 && this.Count==0) return; // nothing to do (0 targets allowed)
				if(arrayIndex<0) throw new CyUtil.BaseArgumentOutOfRangeException("arrayIndex",arrayIndex,"Argument cannot be negative.");
				if(arrayIndex>=array.Length) throw new CyUtil.BaseArgumentException("Argument must be less than array length.","arrayIndex");
				if(this.Count>array.Length-arrayIndex) throw new CyUtil.BaseArgumentException("Argument section must be large enough for collection.","array");
			}
			/// <summary>
			/// Doubles the current length, or starts at DefaultCapacity from an empty array, and
			/// takes minimum if that is larger. From length 0 with minimum 1, the result is 16.
			/// </summary>
			public void EnsureCapacity(int minimum)
			{
				int capacity=(this.Items.Length==0)?DefaultCapacity:this.Items.Length*2;
				if(capacity<minimum) capacity=minimum;
				SetCapacity(capacity);
			}
			/// <summary>
			/// Copies only the live Count items into the new array. A request for 0 yields a fresh
			/// DefaultCapacity array and drops the old one, which the Capacity setter only allows
			/// when Count is 0.
			/// </summary>
			public void SetCapacity(int capacity)
			{
				if(capacity==this.Items.Length) return; // nothing to do
				if(capacity==0) {this.Items=new Trapezoid3[DefaultCapacity]; return;}
				Trapezoid3[] data=new Trapezoid3[capacity];
				Array.Copy(this.Items,data,this.Count);
				this.Items=data;
			}
		}
	#endregion

		#region TrapezoidEnumerator
		[Serializable]
		sealed class TrapezoidEnumerator : ITrapezoid3Enumerator, IEnumerator
		{
			readonly ListData sourceData;
			int count;
			int index;
			/// <summary>
			/// index starts at -1, so Current throws until the first successful MoveNext.
			/// </summary>
			internal TrapezoidEnumerator(ListData sourceData) {this.sourceData=sourceData; this.count=sourceData.Count; this.index=-1;}
			public Trapezoid3 Current
			{
				get
				{
					// Checks against the list's live Count, so removing items can make Current
					// throw even without calling MoveNext.
					if(index<0 || index>=sourceData.Count) throw new InvalidOperationException("Enumerator is not on a collection element.");
					return sourceData.Items[index];
				}
			}
			object IEnumerator.Current {get {return this.Current;}}
			public bool MoveNext()
			{
				// Compares the snapshot taken at creation or Reset with the live count; after
				// Reset the enumerator works again on the changed list.
				if(count!=sourceData.Count) throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
				return ++index<count;
			}
			public void Reset() {count=sourceData.Count; index=-1;}
		}
		#endregion
	
		/// <summary>
		/// Mutating overrides throw NotSupportedException, while reads go through the base class on
		/// the shared holder.
		/// </summary>
		sealed class ReadOnlyTrapezoid3List : Trapezoid3List
		{
			public ReadOnlyTrapezoid3List(ListData data) : base(data) {}
			public override int Capacity
			{
				get {return base.Capacity;}
				set {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			}
			public override bool IsFixedSize {get {return true;}}
			public override bool IsReadOnly {get {return true;}}
			public override bool IsUnique
			{
				get {return base.IsUnique;}
				set {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			}
			public override Trapezoid3 this[int index]
			{
				get {return base[index];}
				set {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			}
			public override int Add(Trapezoid3 value) {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void AddRange(Trapezoid3List collection) {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void AddRange(Trapezoid3[] array) { throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void Clear() { throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			/// <summary>
			/// Clones into a new holder and wraps that, so the result is a read-only copy that no
			/// longer follows the source list.
			/// </summary>
			public override object Clone() {return new ReadOnlyTrapezoid3List(((Trapezoid3List)base.Clone())._data);}
			public override void Insert(int index,Trapezoid3 value) {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void RemoveAt(int index) {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void RemoveRange(int index,int count) {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void Reverse() {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void Reverse(int index,int count) {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void Sort() {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void Sort(IComparer comparer) {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void Sort(int index,int count,IComparer comparer) {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
			public override void TrimToSize() {throw new CyUtil.BaseNotSupportedException("Read-only collections cannot be modified.");}
		}
	}
}
