using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// Defines the methods and properties to be implemented by strongly typed collections of type VertexTriangle3.
	/// </summary>
	public interface IVertexTriangle3Collection
	{
		/// <summary>
		/// Gets the number of elements contained in the collection.
		/// </summary>
		int Count
		{
			// The number of elements actually stored, not the capacity of any backing storage.
			get;
		}
		/// <summary>
		/// Gets a value indicating whether access to the collection is synchronized (thread safe).
		/// </summary>
		bool IsSynchronized
		{
			// Implementations may report false and leave locking to the caller through SyncRoot.
			get;
		}
		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		object SyncRoot
		{
			// Callers lock on this object when several threads share the collection.
			get;
		}




		/// <summary>
		/// Copies the collection elements to an one-dimensional array.
		/// </summary>
		/// <param name="array">Array to which to copy collection elements.</param>
		/// <param name="arrayIndex">Writing start position.</param>
		void CopyTo(VertexTriangle3[] array, int arrayIndex);
		/// <summary>
		/// Gets a strongly typed enumerator that can iterate through the collection.
		/// </summary>
		IVertexTriangle3Enumerator GetEnumerator();
	}
}
