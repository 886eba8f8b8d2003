namespace Cad.JalneRel
{
	/// <summary>
	/// Length unit of the model coordinates.
	/// </summary>
	public enum eUnitOfMeasurement
	{
		mm,
		cm,
		m
	}
}
