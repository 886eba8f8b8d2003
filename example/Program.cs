/*
 * Runs one fixed demonstration of the library and prints each result to the console. Main works
 * through independent sections in turn: text calculation, a 3D placement, measures of an L-shaped
 * polygon, a line-and-arc path, dissection of a square ring, and hidden-line removal of two
 * squares. The sections share no state. AddSquare feeds the hidden-line processor two triangles
 * per square, and Compute is called only after both squares are added.
 */
using System;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.HiddenLine;

namespace Example
{
	/// <summary>
	/// A caller of the library: evaluates a typed-in value, places a point, measures a polygon and a
	/// path, dissects a ring and finds the visible lines of a small mesh.
	/// </summary>
	internal static class Program
	{
		private static void Main(string[] args)
		{
			// The first command-line argument, when given, replaces the built-in expression.
			string input = args.Length > 0 ? args[0] : "2*(3+4)^2/7 + sqrt(16)";
			// The status comes back through the out parameter next to the value, so both are
			// printed together.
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

			// The six corners enclose a 4 by 1 bar plus a 1 by 2 upright, so the area is 4 + 2 =
			// 6. The test point (0.5, 2) lies in the upright.
			Poly2 lShape = new Poly2(new Vector2List { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 1),
				new Vector2(1, 1), new Vector2(1, 3), new Vector2(0, 3) }, true);
			Vector2 centroid = lShape.GetCentroid();
			Console.WriteLine("L-shape: area {0:0.###}, centroid ({1:0.###}, {2:0.###}), (0.5, 2) inside: {3}",
				lShape.Area, centroid.x, centroid.y, lShape.IsPointInside(new Vector2(0.5, 2)));

			Path2 path = new Path2(new Vector2(0, 0));
			path.AddLine(0, 10);
			path.AddArc(5, -Util.HalfPI, Util.PI, 8);
			Poly2 outline = path.GetPolygon();
			BBox2 box = path.GetBBox();
			Console.WriteLine("path: {0} points, box ({1:0.###}, {2:0.###}) - ({3:0.###}, {4:0.###})",
				outline.PointCount, box.min.x, box.min.y, box.max.x, box.max.y);

			Poly2Ex ring = new Poly2Ex();
			// A 10 by 10 outer square with a 4 by 4 hole leaves a ring covering 100 - 16 = 84.
			ring.AddContour(new Poly2(new BBox2(0, 0, 10, 10)));
			ring.AddHole(new Poly2(new BBox2(3, 3, 7, 7)));
			DissectionResult2 strips = ring.Dissect();
			Console.WriteLine("ring: area {0:0.###}, dissected into {1} rectangles of area {2:0.###}",
				ring.Area, strips.Rectangles.Count, strips.Rectangles.Area);

			HiddenLineProcessor hidden = new HiddenLineProcessor(eUnitOfMeasurement.mm);
			// The second square is shifted by 2 and lies at z = 1, so it overlaps the first
			// square's upper-right quarter.
			AddSquare(hidden, 0, 0, 4, 0);
			AddSquare(hidden, 2, 2, 4, 1);
			Poly2List visible = hidden.Compute();
			// Compute may yield null, so the printed count falls back to 0 and the loop below is
			// skipped.
			Console.WriteLine("visible lines of two overlapping squares: {0}", visible == null ? 0 : visible.Count);
			if (visible != null)
			{
				foreach (Poly2 line in visible)
				{
					Console.WriteLine("  {0}", string.Join(" ", Array.ConvertAll(line.Points.ToArray(),
						p => string.Format("({0:0.###}, {1:0.###})", p.x, p.y))));
				}
			}
		}

		/// <summary>
		/// Adds a square as two triangles whose shared diagonal is not drawn.
		/// </summary>
		private static void AddSquare(HiddenLineProcessor hidden, double x, double y, double size, double z)
		{
			Vector3 a = new Vector3(x, y, z);
			Vector3 b = new Vector3(x + size, y, z);
			Vector3 c = new Vector3(x + size, y + size, z);
			Vector3 d = new Vector3(x, y + size, z);
			// The first three flags follow the vertex order (ab, bc, ca), so the diagonal a-c is
			// off in both triangles and only the four sides remain.
			hidden.AddTriangle(a, b, c, true, true, false, false, null);
			hidden.AddTriangle(a, c, d, false, true, true, false, null);
		}
	}
}
