/*
 * A growable list of VertexPoly3 references backed by an array that holds Count live slots
 * followed by spare capacity. All state sits in one shared Data object, which also serves as
 * SyncRoot. Enumerators and the read-only wrapper built by ReadOnly hold that same object, so they
 * see the owning list's later changes. When IsUnique is set, every insert path rejects a reference
 * that is already present, comparing by identity rather than Equals. Public mutators are virtual
 * so ReadOnlyList can override each one to throw.
 */
using System;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Collections
{

  /// <summary>
  /// This is a <b>Collection</b> class.
  /// </summary>
  [Serializable]
  public class VertexPoly3List : IVertexPoly3List , IVertexPoly3Collection , System.Collections.IList , System.Collections.ICollection , System.Collections.IEnumerable , ICloneable
  {
    #region Private Variables
    /// <summary>
    /// The list's only state. It is never replaced, so a ReadOnlyList or Enumerator built over it
    /// keeps seeing this list's later growth and edits.
    /// </summary>
    [NineRays.Obfuscator.NotObfuscate]
    private readonly Data _data = null;

    #endregion // Private Variables

    #region Constructors
    /// <summary>
    /// Wraps an existing Data without copying it. ReadOnlyList uses this to become a live view of
    /// another list.
    /// </summary>
    private VertexPoly3List ( Data data )
    {
      _data = data;
    }

    public VertexPoly3List ( )
    {
      // create default
      _data = new Data ( );
      // Starts with DefaultCapacity (16) empty slots and Count 0.
      _data.Items = new VertexPoly3 [ Data.DefaultCapacity ];
    }

    public VertexPoly3List ( int capacity )
    {
      if ( capacity < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "capacity" , capacity , "Argument cannot be negative." );
      }

      // create default
      _data = new Data ( );
      // A capacity of 0 gives an empty array, and the first Add then grows it to DefaultCapacity
      // through EnsureCapacity.
      _data.Items = new VertexPoly3 [ capacity ];
    }

    public VertexPoly3List ( VertexPoly3List collection )
    {
      if ( collection == null )
      {
        throw new Cad.CyUtil.BaseArgumentNullException ( "collection" );
      }

      // create copy
      _data = new Data ( );
      // The new array is sized to exactly the source's Count. The new list is not unique, so
      // InternalAddRange skips its duplicate checks and copies the references as they are.
      _data.Items = new VertexPoly3 [ collection.Count ];
      InternalAddRange ( collection._data.Items , collection.Count );
    }

    public VertexPoly3List ( VertexPoly3 [] array )
    {
      if ( array == null )
      {
        throw new Cad.CyUtil.BaseArgumentNullException ( "array" );
      }

      // create copy
      _data = new Data ( );
      // Copies the array's references, not the vertices, so both containers share the same element
      // objects.
      _data.Items = new VertexPoly3 [ array.Length ];
      InternalAddRange ( array , array.Length );
    }

    #endregion // Constructors

    #region Properties
    public virtual Int32 Capacity
    {
      get
      {
        return _data.Items.Length;
      }
      set
      {
        if ( value < _data.Count )
        {
          // Shrinking below Count would drop live elements, so it is refused before
          // Data.SetCapacity reallocates.
          throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "Capacity" , value , "Value cannot be less than Count." );
        }

        _data.SetCapacity ( value );
      }
    }

    public Int32 Count
    {
      get
      {
        return _data.Count;
      }
    }

    public virtual Boolean IsFixedSize
    {
      get
      {
        return false;
      }
    }

    public virtual Boolean IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public Boolean IsSynchronized
    {
      get
      {
        return false;
      }
    }

    public virtual Boolean IsUnique
    {
      get
      {
        // When true, Add, Insert, AddRange and the indexer setter reject any reference that is
        // already in the list.
        return _data.IsUnique;
      }
      set
      {
        // IsUnique does not change
        if ( value == _data.IsUnique )
        {
          return;
        }

        // if setting IsUnique, check for duplicates
        if ( value )
        {
          // Turning the flag on first scans the existing elements. If two slots hold the same
          // reference, CheckElements throws and the flag stays false.
          this.CheckElements ( );
        }

        // set new value
        _data.IsUnique = value;
      }
    } //IsUnique

    /// <summary>
    /// Gets or sets an element.
    /// </summary>
    /// <param name="index">Index of the element.</param>
    /// <returns>Element.</returns>
    public virtual VertexPoly3 this [ Int32 index ]
    {
      get
      {
        if ( index < 0 )
        {
          throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot be negative." );
        }

        if ( index >= _data.Count )
        {
          throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument must be less than Count." );
        }

        // Only the first Count slots are reachable. Spare capacity beyond them is never returned
        // even though the array holds it.
        return _data.Items [ index ];
      }
      set
      {
        if ( index < 0 )
        {
          throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot be negative." );
        }

        if ( index >= _data.Count )
        {
          throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument must be less than Count." );
        }

        // allow a new duplicate if it was previously there
        if ( _data.IsUnique )
        {
          // Passing the index lets a slot be reassigned the reference it already holds. A
          // reference found at any other slot throws.
          this.CheckValue ( value , index );
        }

        _data.Items [ index ] = value;
      }
    } //this [ Int32 index ]

    Object System.Collections.IList.this [ Int32 index ]
    {
      get
      {
        return this [ index ];
      }
      set
      {
        // The cast throws for objects that are not VertexPoly3, while null passes through and is
        // stored.
        this [ index ] = ( VertexPoly3 ) value;
      }
    } //System.Collections.IList.this [ Int32 index ]

    public Object SyncRoot
    {
      get
      {
        // Returns the shared Data, so a ReadOnly wrapper and its source lock on the same object.
        return _data;
      }
    } //SyncRoot

    #endregion // Properties

    #region Methods
    public virtual Int32 Add ( VertexPoly3 value )
    {
      // if adding to a unique collection, check for duplicates
      if ( _data.IsUnique )
      {
        this.CheckValue ( value );
      }

      // The new element goes at the current Count, for example slot 3 when Count is 3.
      Int32 i = _data.Count;
      // A full array is grown first. EnsureCapacity doubles the length, so 16 slots become 32.
      if ( i == _data.Items.Length )
      {
        // too small to accept new values, increase the capacity
        _data.EnsureCapacity ( i + 1 );
      }

      _data.Items [ i ] = value;
      // The post-increment returns the old Count, which is the index just written (3 in the
      // example), and leaves Count at 4.
      return _data.Count ++;
    } //Add ( VertexPoly3 value )

    Int32 System.Collections.IList.Add ( Object value )
    {
      return this.Add ( ( VertexPoly3 ) value );
    } //System.Collections.IList.Add ( Object value )

    public virtual void AddRange ( VertexPoly3List collection )
    {
      if ( collection == null )
      {
        throw new Cad.CyUtil.BaseArgumentNullException ( "collection" );
      }

      // Only the first Count slots of the source are copied, so its spare capacity is ignored.
      this.InternalAddRange ( collection._data.Items , collection.Count );
    } //AddRange(VertexPoly3List)

    public virtual void AddRange ( VertexPoly3 [] array )
    {
      if ( array == null )
      {
        throw new Cad.CyUtil.BaseArgumentNullException ( "array" );
      }

      this.InternalAddRange ( array , array.Length );
    } // AddRange(VertexPoly3[])

    public Int32 BinarySearch ( VertexPoly3 value , System.Collections.IComparer comparer )
    {
      // Searches only the live slots. Array.BinarySearch assumes that range is sorted by the same
      // comparer and returns a negative number when the value is absent.
      return Array.BinarySearch ( _data.Items , 0 , _data.Count , value , comparer );
    } //BinarySearch(VertexPoly3,IComparer)

    public Int32 BinarySearch ( Int32 index , Int32 count , VertexPoly3 value , System.Collections.IComparer comparer )
    {
      if ( index < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot be negative." );
      }

      if ( count < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "count" , count , "Argument cannot be negative." );
      }

      // Rejects a range that runs past the live elements, such as index 8 with count 5 when Count
      // is 10.
      if ( index + count > _data.Count )
      {
        throw new Cad.CyUtil.BaseArgumentException ( "Arguments denote invalid range of elements." );
      }

      return Array.BinarySearch ( _data.Items , index , count , value , comparer );
    } //BinarySearch(Int32,Int32,VertexPoly3,IComparer)

    public virtual void Clear ( )
    {
      if ( _data.Count == 0 )
      {
        return;
      }

      // Nulling the used slots drops the references while keeping the array, so Capacity is
      // unchanged.
      Array.Clear ( _data.Items , 0 , _data.Count );
      _data.Count = 0;
    } //Clear()

    /// <summary>
    /// Gives a shallow copy: the new list shares the element objects but has its own array sized to
    /// Count and the same IsUnique setting.
    /// </summary>
    public virtual Object Clone ( )
    {
      // copy values
      VertexPoly3List da = new VertexPoly3List ( _data.Count );
      // The copy's array has exactly Count slots, so copying Count elements fills it.
      Array.Copy ( _data.Items , 0 , da._data.Items , 0 , _data.Count );
      da._data.Count = _data.Count;

      // copy IsUnique
      da._data.IsUnique = _data.IsUnique;

      return da;
    } //Clone()

    public Boolean Contains ( VertexPoly3 value )
    {
      return ( this.IndexOf ( value ) >= 0 );
    } //Contains(VertexPoly3)

    Boolean System.Collections.IList.Contains ( Object value )
    {
      return this.Contains ( ( VertexPoly3 ) value );
    } //System.Collections.IList.Contains(Object)

    /// <summary>
    /// Gives a deep copy by calling Clone on each element. Null slots stay null in the new list.
    /// </summary>
    public VertexPoly3List Copy ( )
    {
      Int32 count = _data.Count;

      VertexPoly3List da = new VertexPoly3List ( count );
      VertexPoly3 [] sa = _data.Items;
      VertexPoly3 [] ta = da._data.Items;

      for ( Int32 i = 0 ; i < count ; i ++ )
      {
        if ( sa [ i ] != null )
        {
          // Clone returns object, so its result is cast back before it is stored.
          ta [ i ] = ( VertexPoly3 ) sa [ i ].Clone ( );
        }
      }

      da._data.Count = count;
      return da;
    } //Copy()

    public void CopyTo ( VertexPoly3 [] array )
    {
      ( ( System.Collections.ICollection ) this ).CopyTo ( array , 0 );
    } //CopyTo(VertexPoly3[])

    public void CopyTo ( VertexPoly3 [] array , int arrayIndex )
    {
      ( ( System.Collections.ICollection ) this ).CopyTo ( array , arrayIndex );
    }

    void System.Collections.ICollection.CopyTo ( System.Array array , Int32 arrayIndex )
    {
      // Validates the target before any element is copied, so a rejected call writes nothing.
      _data.CheckTargetArray ( array , arrayIndex );

      Array.Copy ( _data.Items , 0 , array , arrayIndex , _data.Count );
    } //CopyTo(Array,Int32)

    public IVertexPoly3Enumerator GetEnumerator ( )
    {
      // The enumerator records the current Count. Any later change to Count makes its next
      // MoveNext throw.
      return new Enumerator ( _data );
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ( )
    {
      return ( System.Collections.IEnumerator ) this.GetEnumerator ( );
    }

    public Int32 IndexOf ( VertexPoly3 value )
    {
      Int32 count = _data.Count;
      VertexPoly3 [] items = _data.Items;

      // Null is searched for separately, so a null entry can be found and counted as a duplicate
      // like any other value.
      if ( value == null )
      {
        // find first null
        for ( Int32 ii = 0 ; ii < count ; ii ++ )
        {
          if ( items [ ii ] == null )
          {
            return ii;
          }
        } //for ii
      }
      else
      {
        // find first object reference
        for ( Int32 i = 0 ; i < count ; i ++ )
        {
          // Casting both sides to Object forces reference comparison, so two distinct vertices
          // with equal contents count as different elements.
          if ( ( Object ) value == ( Object ) items [ i ] )
          {
            return i;
          }
        } //for i
      }

      return -1;
    } //IndexOf(VertexPoly3)

    Int32 System.Collections.IList.IndexOf ( Object value )
    {
      return this.IndexOf ( ( VertexPoly3 ) value );
    } //System.Collections.IList.IndexOf(Object)

    public virtual void Insert ( Int32 index , VertexPoly3 value )
    {
      Int32 count = _data.Count;

      if ( index < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot be negative." );
      }

      // Inserting at index Count is allowed and appends to the end.
      if ( index > count )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot exceed Count." );
      }

      // if inserting to a unique collection, check for duplicates
      if ( _data.IsUnique )
      {
        CheckValue ( value );
      }

      // Growth happens before the shift because the shift writes one slot past the current last
      // element.
      if ( count == _data.Items.Length )
      {
        _data.EnsureCapacity ( count + 1 );
      }

      if ( index < count )
      {
        // Moves the tail right by one. For example, with Count 4 and index 1, slots 1 to 3 move to
        // slots 2 to 4, which frees slot 1.
        Array.Copy ( _data.Items , index , _data.Items , index + 1 , count - index );
      }

      // insert element
      _data.Items [ index ] = value;
      _data.Count ++;
    } //Insert(Int32,VertexPoly3)

    void System.Collections.IList.Insert ( Int32 index , Object value )
    {
      this.Insert ( index , ( VertexPoly3 ) value );
    } //System.Collections.IList.Insert(Int32,Object)

    public static VertexPoly3List ReadOnly ( VertexPoly3List collection )
    {
      if ( collection == null )
      {
        throw new Cad.CyUtil.BaseArgumentNullException ( "collection" );
      }

      // The wrapper shares this list's Data, so it is a live read-only view rather than a
      // snapshot.
      return new ReadOnlyList ( collection._data );
    } // ReadOnly ( VertexPoly3List )

    public void Remove ( VertexPoly3 value )
    {
      // Only the first matching reference is removed, and a value that is absent is silently
      // ignored.
      Int32 index = this.IndexOf ( value );

      if ( index >= 0 )
      {
        this.RemoveAt ( index );
      }
    } //Remove(VertexPoly3)

    void System.Collections.IList.Remove ( Object value )
    {
      this.Remove ( ( VertexPoly3 ) value );
    } //System.Collections.IList.Remove(Object)

    public virtual void RemoveAt ( Int32 index )
    {
      if ( index < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot be negative." );
      }

      if ( index >= _data.Count )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument must be less than Count." );
      }

      // Count is lowered first, so count becomes the index of the old last slot. For example,
      // removing index 1 when Count is 5 leaves count at 4.
      Int32 count = -- _data.Count;
      VertexPoly3 [] items = _data.Items;

      if ( index < count )
      {
        // Moves the tail left over the removed slot. In the example, the 3 elements from slots 2
        // to 4 move to slots 1 to 3.
        Array.Copy ( items , index + 1 , items , index , count - index );
      }

      // erase last element
      items [ count ] = null;
    } //RemoveAt(Int32)

    /// <summary>
    /// This method deletes count elements starting at index and shifts the rest down.
    /// </summary>
    public virtual void RemoveRange ( Int32 index , Int32 count )
    {
      if ( index < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot be negative." );
      }

      if ( count < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "count" , count , "Argument cannot be negative." );
      }

      if ( index + count > _data.Count )
      {
        throw new Cad.CyUtil.BaseArgumentException ( "Arguments denote invalid range of elements." );
      }

      if ( count == 0 )
      {
        return;
      }

      // For example, index 2 and count 3 with Count 10 set Count to 7. The block then moves 5
      // elements from slot 5 down to slot 2.
      _data.Count -= count;

      if ( index < _data.Count )
      {
        Array.Copy ( _data.Items , index + count , _data.Items , index , _data.Count - index );
      }

      // clear vacated elements
      Array.Clear ( _data.Items , _data.Count , count );
    } //RemoveRange(Int32,Int32)

    public virtual void Reverse ( )
    {
      if ( _data.Count > 1 )
      {
        Array.Reverse ( _data.Items , 0 , _data.Count );
      }
    } //Reverse()

    public virtual void Reverse ( Int32 index , Int32 count )
    {
      if ( index < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot be negative." );
      }

      if ( count < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "count" , count , "Argument cannot be negative." );
      }

      if ( index + count > _data.Count )
      {
        throw new Cad.CyUtil.BaseArgumentException ( "Arguments denote invalid range of elements." );
      }

      if ( count > 1 && _data.Count > 1 )
      {
        Array.Reverse ( _data.Items , index , count );
      }
    } //Reverse(Int32,Int32)

    public virtual void Sort ( )
    {
      if ( _data.Count > 1 )
      {
        // With no comparer, Array.Sort uses the elements' own IComparable implementation.
        Array.Sort ( _data.Items , 0 , _data.Count );
      }
    } //Sort()

    public virtual void Sort ( System.Collections.IComparer comparer )
    {
      if ( _data.Count > 1 )
      {
        Array.Sort ( _data.Items , 0 , _data.Count , comparer );
      }
    } //Sort(IComparer)

    public virtual void Sort ( Int32 index , Int32 count , System.Collections.IComparer comparer )
    {
      if ( index < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "index" , index , "Argument cannot be negative." );
      }

      if ( count < 0 )
      {
        throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "count" , count , "Argument cannot be negative." );
      }

      if ( index + count > _data.Count )
      {
        throw new Cad.CyUtil.BaseArgumentException ( "Arguments denote invalid range of elements." );
      }

      if ( count > 1 && _data.Count > 1 )
      {
        Array.Sort ( _data.Items , index , count , comparer );
      }
    } //Sort(Int32,Int32,IComparer)

    public VertexPoly3 [] ToArray ( )
    {
      VertexPoly3 [] array = new VertexPoly3 [ _data.Count ];
      // The result has exactly Count slots and shares the element objects.
      Array.Copy ( _data.Items , array , _data.Count );
      return array;
    } //ToArray()

    public virtual void TrimToSize ( )
    {
      // Data.SetCapacity turns a request for zero slots into DefaultCapacity slots, so trimming an
      // empty list leaves 16.
      _data.SetCapacity ( _data.Count );
    } //TrimToSize()

    #endregion // Methods

    #region [Private] Methods
    /// <summary>
    /// Shared by both AddRange overloads and the copying constructors. count says how many leading
    /// entries of array to append.
    /// </summary>
    private void InternalAddRange ( VertexPoly3 [] array , Int32 count )
    {
      if ( count == 0 )
      {
        return;
      }

      // if adding to a unique collection, check for duplicates
      if ( _data.IsUnique )
      {
        // In a unique list, each of the first count elements is checked against the current
        // contents and the elements before it before anything is copied, so a rejected batch
        // leaves the list unchanged.
        for ( Int32 i = 0 ; i < count ; i ++ )
        {
          // The first check compares the entry with the current contents. The inner loop then
          // catches repeats within the batch itself.
          CheckValue ( array [ i ] );
          for ( Int32 j = 0 ; j < i ; j ++ )
          {
            if ( ( Object ) array [ i ] == ( Object ) array [ j ] )
            {
              throw new Cad.CyUtil.BaseNotSupportedException ( "Unique collections cannot contain duplicate elements." );
            }
          }
        }
      }

      // copy values
      if ( _data.Count + count > _data.Items.Length )
      {
        _data.EnsureCapacity ( _data.Count + count );
      }

      Array.Copy ( array , 0 , _data.Items , _data.Count , count );
      // Count is raised only after the copy, so Count never covers slots that have not been
      // filled.
      _data.Count += count;
    } //InternalAddRange(VertexPoly3[])

    /// <summary>
    /// A slot holds a duplicate when IndexOf finds the same reference at an earlier slot. Slot 0
    /// has nothing before it, which is why the loop stops at 1.
    /// </summary>
    private void CheckElements ( )
    {
      // check backwards for duplicates
      VertexPoly3 [] ia = _data.Items;
      for ( Int32 i = _data.Count - 1 ; i > 0 ; i -- )
      {
        if ( this.IndexOf ( ia [ i ] ) < i )
        {
          throw new System.InvalidOperationException ( "Collection cannot contain duplicate elements." );
        }
      }
    }

    /// <summary>
    /// This overload is used for new entries, so any existing match is an error.
    /// </summary>
    private void CheckValue ( VertexPoly3 value )
    {
      if ( this.IndexOf ( value ) >= 0 )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Unique collections cannot contain duplicate elements." );
      }
    }

    private void CheckValue ( VertexPoly3 value , Int32 index )
    {
      Int32 i = this.IndexOf ( value );
      if ( i >= 0 && i != index )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Unique collections cannot contain duplicate elements." );
      }
    }

    #endregion // [Private] Methods

    #region Nested Types
    /// <summary>
    /// Holds all of a list's state so it can be shared by the list, its enumerators and its
    /// read-only view.
    /// </summary>
    [Serializable]
    [NineRays.Obfuscator.NotObfuscate]
    private sealed class Data
    {
      public Data ( )
      {
      }

      /// <summary>
      /// The size used for a new default list, for growth from an empty array, and for a request of
      /// zero capacity.
      /// </summary>
      [NineRays.Obfuscator.NotObfuscate]
      public const Int32 DefaultCapacity = 16;

      /// <summary>
      /// Backing array. Only slots 0 to Count minus 1 are live, and the rest are kept null by the
      /// removal methods.
      /// </summary>
      [NineRays.Obfuscator.NotObfuscate]
      public VertexPoly3 [] Items = null;

      [NineRays.Obfuscator.NotObfuscate]
      public Int32 Count = 0;

      [NineRays.Obfuscator.NotObfuscate]
      public Boolean IsUnique = false;

      public void CheckTargetArray ( Array array , Int32 arrayIndex )
      {
        if ( array == null )
        {
          throw new Cad.CyUtil.BaseArgumentNullException ( "array" );
        }

        if ( array.Rank > 1 )
        {
          throw new Cad.CyUtil.BaseArgumentException ( "Argument cannot be multidimensional." , "array" );
        }

        // Copying an empty list to index 0 is accepted even for a zero-length array, which the
        // length check below would reject.
        if ( arrayIndex == 0 && this.Count == 0 )
        {
          return;
        }

        if ( arrayIndex < 0 )
        {
          throw new Cad.CyUtil.BaseArgumentOutOfRangeException ( "arrayIndex" , arrayIndex , "Argument cannot be negative." );
        }

        if ( arrayIndex >= array.Length )
        {
          throw new Cad.CyUtil.BaseArgumentException ( "Argument must be less than array length." , "arrayIndex" );
        }

        // For example, 5 elements cannot go into a 6-slot array at index 2, because only 4 slots
        // remain.
        if ( this.Count > array.Length - arrayIndex )
        {
          throw new Cad.CyUtil.BaseArgumentException ( "Argument section must be large enough for collection." , "array" );
        }
      }

      public void EnsureCapacity ( Int32 minimum )
      {
        // Doubles the current length, or starts at DefaultCapacity when the array is empty, so
        // repeated Adds reallocate only occasionally.
        Int32 n = ( Items.Length == 0 ? DefaultCapacity : Items.Length * 2 );

        if ( n < minimum )
        {
          n = minimum;
        }

        SetCapacity ( n );
      }

      public void SetCapacity ( Int32 capacity )
      {
        if ( capacity == Items.Length )
        {
          return;
        }

        if ( capacity == 0 )
        {
          Items = new VertexPoly3 [ DefaultCapacity ];
        }
        else
        {
          VertexPoly3 [] array = new VertexPoly3 [ capacity ];
          // Only the live Count elements are carried over to the new array.
          Array.Copy ( Items , array , Count );
          Items = array;
        }
      }
    }

    /// <summary>
    /// Walks the shared Data, reading Items afresh on each access so it follows any reallocation.
    /// </summary>
    [Serializable]
    private sealed class Enumerator : IVertexPoly3Enumerator , System.Collections.IEnumerator
    {
      private readonly Data _data = null;
      private Int32 _count = 0;
      private Int32 _index = -1;

      internal Enumerator ( Data data )
      {
        _data = data;
        _count = data.Count;
        _index = -1;
      }

      public VertexPoly3 Current
      {
        get
        {
          // Before the first MoveNext the index is minus 1, and after the last element it equals
          // Count, so both states throw here.
          if ( _index < 0 || _index >= _data.Count )
          {
            throw new System.InvalidOperationException ( "Enumerator is not on a collection element." );
          }
          return _data.Items [ _index ];
        }
      }

      Object System.Collections.IEnumerator.Current
      {
        get
        {
          return this.Current;
        }
      }

      public Boolean MoveNext ( )
      {
        // A change in Count since creation or Reset means elements were added or removed, so
        // enumeration stops with an error.
        if ( _count != _data.Count )
        {
          throw new System.InvalidOperationException ( "Enumerator invalidated by modification to collection." );
        }
        return ( ++ _index < _count );
      }

      public void Reset ( )
      {
        // Re-records Count, so an enumerator whose list has changed can be reused from the start.
        _count = _data.Count;
        _index = -1;
      }

    }

    /// <summary>
    /// A read-only view over another list's Data. It overrides every virtual mutator to throw,
    /// while reads pass through to the base class.
    /// </summary>
    private sealed class ReadOnlyList : VertexPoly3List
    {
      public ReadOnlyList ( Data data ) : base(data)
      {
      }

      #region Properties
      public override Int32 Capacity
      {
        get
        {
          return base.Capacity;
        }
        set
        {
          throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
        }
      }

      public override Boolean IsFixedSize
      {
        get
        {
          return true;
        }
      }

      public override Boolean IsReadOnly
      {
        get
        {
          return true;
        }
      }

      public override Boolean IsUnique
      {
        get
        {
          return base.IsUnique;
        }
        set
        {
          throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
        }
      }

      public override VertexPoly3 this [ Int32 index ]
      {
        get
        {
          return base [ index ];
        }
        set
        {
          throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
        }
      }

      #endregion // Properties

      #region Methods
      public override Int32 Add ( VertexPoly3 value )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void AddRange ( VertexPoly3List collection )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void AddRange ( VertexPoly3 [] array )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void Clear ( )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override Object Clone ( )
      {
        // base.Clone copies the shared elements into a new, separate Data. Wrapping that copy
        // gives a read-only snapshot that no longer follows the source list.
        VertexPoly3List da = (VertexPoly3List) (base.Clone ( ));
        return new ReadOnlyList ( da._data );
      }

      public override void Insert ( Int32 index , VertexPoly3 value )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void RemoveAt ( Int32 index )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void RemoveRange ( Int32 index , Int32 count )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void Reverse ( )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void Reverse ( Int32 index , Int32 count )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void Sort ( )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void Sort ( System.Collections.IComparer comparer )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      public override void Sort ( Int32 index , Int32 count , System.Collections.IComparer comparer )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      /// <summary>
      /// TrimToSize is refused too, because reallocating the array would change the source list's
      /// Data.
      /// </summary>
      public override void TrimToSize ( )
      {
        throw new Cad.CyUtil.BaseNotSupportedException ( "Read-only collections cannot be modified." );
      }

      #endregion // Methods
    }

    #endregion // Nested Types
  } //class VertexPoly3List

} //namespace Cad.JalneRel.Collections
