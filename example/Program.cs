using System;
using Cad.JalneRel;

namespace Example
{
	/// <summary>
	/// A caller of the library: evaluates a typed-in value and places a point.
	/// </summary>
	internal static class Program
	{
		private static void Main(string[] args)
		{
			string input = args.Length > 0 ? args[0] : "2*(3+4)^2/7 + sqrt(16)";
			double value = TextCalculator.Calculate(input, out TextCalculatorResult status);
			Console.WriteLine("{0} = {1} ({2})", input, value, status);
			Console.WriteLine("\"1,5\" reads as {0}", Util.ParseNumericString("1,5"));

			Transform3D placement = new Transform3D();
			placement.Scale(2, 2, 2);
			placement.RotateZ(Util.HalfPI);
			placement.Move(10, 0, 5);
			Vector3 point = new Vector3(1, 0, 0);
			point.Transform(placement.Matrix);
			Console.WriteLine("(1, 0, 0) placed: ({0:0.###}, {1:0.###}, {2:0.###})", point.x, point.y, point.z);
		}
	}
}
