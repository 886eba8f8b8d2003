namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// The kinds of arch that <see cref="ShapeArch"/> can build.
	/// </summary>
	public enum ArchType
	{
		Segmental,
		Pointed,
		ThreeCentered
	}
}
