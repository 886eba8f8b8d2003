namespace Cad.JalneRel
{
	/// <summary>
	/// A double value held as an object, as stored by DoubleCollection.
	/// </summary>
	public class DoubleObject
	{
		public double Value;

		public DoubleObject(double value)
		{
			Value = value;
		}
	}
}
