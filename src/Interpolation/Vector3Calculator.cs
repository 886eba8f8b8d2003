namespace Cad.JalneRel.Interpolation
{
	/// <summary>
	/// Arithmetic on <see cref="Vector3"/> values for <see cref="GenericInterpolator{T, TCalculator}"/>.
	/// </summary>
	public class Vector3Calculator : ICalculator<Vector3>
	{
		public Vector3 Add(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public Vector3 Multiply(Vector3 a, double factor)
		{
			return new Vector3(a.x * factor, a.y * factor, a.z * factor);
		}
	}
}
