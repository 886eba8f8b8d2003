using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// Defines the methods and properties to be implemented by types which support simple iteration over any
	/// strongly typed collection of Trapezoid3.
	/// </summary>
	public interface ITrapezoid3Enumerator
	{
		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
		Trapezoid3 Current
		{
			// Read this only after MoveNext has returned true.
			get;
		}




		/// <summary>
		/// Advances the enumerator to the next element of the collection.
		/// </summary>
		/// <returns>true if the enumerator was successfully advanced to the next element; 
		/// false if the enumerator has reached the end of the collection.</returns>
		bool MoveNext();
		/// <summary>
		/// Sets the enumerator to its initial position, which is before the first element in the collection.
		/// </summary>
		void Reset();
	}
}
