using System.Collections;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// Stores int values, each wrapped in an IntegerObject.
	/// </summary>
	public class IntegerCollection : CollectionBase
	{
		public int Add(int val) {return(List.Add(new IntegerObject(val)));}
		public IntegerObject this[int i]
		{
			get {return((IntegerObject) this.List[i]);}
		}
	}

	/// <summary>
	/// An int value held as an object, as stored by IntegerCollection.
	/// </summary>
	public class IntegerObject
	{
		public int Value;

		public IntegerObject(int value)
		{
			Value = value;
		}
	}
}
