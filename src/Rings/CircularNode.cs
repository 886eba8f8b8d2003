namespace Cad.JalneRel.Rings
{
   #region class CircularNode

	/// <summary>
	/// Node of a circular doubly linked ring; a single node links to itself, so Next and Prev are
	/// never null while it is in a ring.
	/// </summary>
	class CircularNode<T>
	{
		private CircularNode<T> prev, next;
		public T	val;

      /// <summary>
      /// initializes a new instance of the <see cref="CircularNode{T}"/> class.
      /// </summary>
      /// <param name="val">The val.</param>
		public CircularNode( T val)
		{
			this.val = val;
			// A new node forms a ring of one, which makes Size return 1 and the insert methods
			// work without special cases.
			this.next = this.prev = this;
		}

      /// <summary>
      /// Gets the previous.
      /// </summary>
      /// <value>The previous.</value>
		public CircularNode<T> Prev
		{
			get
			{
				return this.prev;
			}
		}

      /// <summary>
      /// Gets the next.
      /// </summary>
      /// <value>The next.</value>
		public CircularNode<T> Next
		{
			get
			{
				return this.next;
			}
		}

      /// <summary>
      /// Deletes this instance.
      /// </summary>
		public void Delete()
		{
			this.next.prev = this.prev;
			this.prev.next = this.next;
			// After Delete the node's links are null, so calling Size, Trace or an insert on it
			// throws.
			this.next = this.prev = null;
		}

      /// <summary>
      /// Prepends the specified elt.
      /// </summary>
      /// <param name="elt">The elt.</param>
      /// <returns></returns>
		public CircularNode<T>  Prepend( CircularNode<T>  elt)
		{
			// Inserts elt just before this node; elt's old links are overwritten, so it must not
			// still be in another ring.
			elt.next = this;
			elt.prev = this.prev;
			this.prev.next = elt;
			this.prev = elt;
			return elt;
		}

      /// <summary>
      /// Appends the specified elt.
      /// </summary>
      /// <param name="elt">The elt.</param>
      /// <returns></returns>
      public CircularNode<T> Append(CircularNode<T> elt)
		{
			// Inserts elt just after this node; the same rule about elt's old links applies.
			elt.prev = this;
			elt.next = this.next;
			this.next.prev = elt;
			this.next = elt;
			return elt;
		}

      /// <summary>
      /// Sizes this instance.
      /// </summary>
      /// <returns></returns>
		public int Size()
		{
			int	size = 0;
            CircularNode<T> dElement = this;
			// The do-while counts this node even when it is alone, so the result is at least 1.
			do
			{
				size++;
				dElement = dElement.next;
			} 
            while ( dElement != this);
			return size;
		}

      /// <summary>
      /// Traces this instance.
      /// </summary>
		public void Trace()
		{
            CircularNode<T> dElement = this;
			do
			{
				dElement = dElement.next;
			} 
            while ( dElement != this);
		}

      /// <summary>
      /// copy the values into List.
      /// </summary>
      /// <param name="vals">The vals.</param>
      /// <param name="i">The i.</param>
		public void CopyInto( T[] vals, int i)
		{
            // Writes the ring's values in Next order starting at index i; the array must have room
            // for Size() entries from i on.
            CircularNode<T> dElement = this;
			do
			{
				vals[ i++] = dElement.val;
				dElement = dElement.next;
			} 
            while ( dElement != this);
		}
	}

   #endregion class CircularNode
}
