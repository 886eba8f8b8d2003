using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// Defines the methods and properties to be implemented by strongly typed lists of VertexPoly3.
	/// </summary>
	public interface IVertexPoly3List : IVertexPoly3Collection
	{
		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		VertexPoly3 this[int index]
		{
			// The index must be at least zero and less than Count.
			get;
			set;
		}
		/// <summary>
		/// Gets a value indicating whether the collection has a fixed size.
		/// </summary>
		bool IsFixedSize
		{
			// When true, adding and removing are refused, but items can still be set.
			get;
		}
		/// <summary>
		/// Gets a value indicating whether the collection is read-only.
		/// </summary>
		bool IsReadOnly
		{
			get;
		}




		/// <summary>
		/// Adds an object to the end of the collection.
		/// </summary>
		/// <param name="value">The object to be added to the end of the collection.</param>
		/// <returns>The collection index at which the value was inserted.</returns>
		int Add(VertexPoly3 value);
		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		void Clear();
		/// <summary>
		/// Determines whether the collection contains a specific element.
		/// </summary>
		/// <param name="value">The element to locate in the collection.</param>
		/// <returns>true if the collection contains the specified value; otherwise, false.</returns>
		bool Contains(VertexPoly3 value);
		/// <summary>
		/// Determines whether the specified value is in the collection.
		/// </summary>
		/// <param name="value">The element to check for.</param>
		/// <returns>The zero-based index of value in the collection if it is found in the collection; otherwise, -1.</returns>
		int IndexOf(VertexPoly3 value);
		/// <summary>
		/// Inserts an item into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The object to insert.</param>
		void Insert(int index, VertexPoly3 value);
		/// <summary>
		/// Removes the specified value from the collection.
		/// </summary>
		/// <param name="value">The element to remove.</param>
		void Remove(VertexPoly3 value);
		/// <summary>
		/// Removes an item from the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		void RemoveAt(int index);
	}
}
