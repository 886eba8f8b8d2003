namespace Cad.JalneRel.Interpolation
{
	/// <summary>
	/// Arithmetic on <see cref="Vector2"/> values for <see cref="GenericInterpolator{T, TCalculator}"/>.
	/// </summary>
	public class Vector2Calculator : ICalculator<Vector2>
	{
		public Vector2 Add(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public Vector2 Multiply(Vector2 a, double factor)
		{
			return new Vector2(a.x * factor, a.y * factor);
		}
	}
}
