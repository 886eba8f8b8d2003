namespace Cad.JalneRel
{
	/// <summary>
	/// Coordinate axis.
	/// </summary>
	public enum eAxis
	{
		X,
		Y,
		Z
	}
}
