namespace Cad.JalneRel.Interpolation
{
	/// <summary>
	/// Arithmetic on double values for <see cref="GenericInterpolator{T, TCalculator}"/>.
	/// </summary>
	public class DoubleCalculator : ICalculator<double>
	{
		public double Add(double a, double b)
		{
			return a + b;
		}

		public double Multiply(double a, double factor)
		{
			return a * factor;
		}
	}
}
