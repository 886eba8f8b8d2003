using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 6: polygons with holes: add holes, dissect into strips, boolean difference, to a GraphicsPath.
	/// </summary>
	public class Poly2ExTests
	{
		private static Poly2 Square(double minX, double minY, double maxX, double maxY)
		{
			return Poly2.CreateShapeRectangular(minX, minY, maxX, maxY);
		}

		private static Poly2Ex SquareWithHole()
		{
			Poly2Ex ring = new Poly2Ex();
			ring.AddContour(Square(0, 0, 10, 10));
			ring.AddHole(Square(3, 3, 7, 7));
			return ring;
		}

		[Fact]
		public void SquareWithHoleDissectsIntoStripsOfTheRingsArea()
		{
			// 10 x 10 with a 4 x 4 hole: 100 - 16 = 84. The cuts at x 3 and 7 give the strips
			// 3 x 10, two of 4 x 3 above and below the hole, and 3 x 10 again: 30 + 24 + 30 = 84.
			Poly2Ex ring = SquareWithHole();
			Assert.True(ring.ContourIsHole(1));
			Assert.Equal(84.0, ring.Area, 9);

			DissectionResult2 strips = ring.Dissect();
			double area = strips.Rectangles.Area + strips.Triangles.Area + strips.Trapezoids.Area;
			if (strips.Polygons != null)
			{
				foreach (Poly2 p in strips.Polygons)
				{
					area += p.Area;
				}
			}
			Assert.Equal(84.0, area, 6);
			// No strip covers the hole's middle.
			foreach (Rect2 r in strips.Rectangles)
			{
				Assert.False(r.CreatePolygon().IsPointInside(new Vector2(5, 5)));
			}
			// The polygon is back at its place after the dissection.
			Assert.True(ring[0].IsPointOfPoly(new Vector2(10, 10), 1e-9));
			Assert.True(ring[1].IsPointOfPoly(new Vector2(3, 7), 1e-9));

			// A concave four-point piece is cut along its inner diagonal, so its triangles keep its
			// area of 4.
			Poly2List dart = new Poly2List();
			dart.Add(new Poly2(new Vector2List { new Vector2(4, 0), new Vector2(1, 1), new Vector2(0, 4), new Vector2(0, 0) }, true));
			Assert.Equal(4.0, new DissectionResult2(dart).Triangles.Area, 9);
		}

		[Fact]
		public void DifferenceCutsThroughContourAndHole()
		{
			// Cutting the right half (x > 5) off the ring leaves a C: 5 x 10 less the 2 x 4 part
			// of the hole, 50 - 8 = 42, one counter-clockwise outline of 8 corners. The cutter may
			// be given clockwise.
			Poly2 cutter = Square(5, -1, 11, 11);
			cutter.Winding = Util.WindingRule.Clockwise;
			Poly2List result = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, SquareWithHole(), new Poly2List { cutter });

			Assert.Single(result);
			Assert.Equal(8, result[0].PointCount);
			Assert.Equal(42.0, result[0].Area, 6);
			Assert.Equal(Util.WindingRule.CounterClockwise, result[0].Winding);
			Assert.True(result[0].IsPointOfPoly(new Vector2(5, 3), 1e-6));
			Assert.True(result[0].IsPointOfPoly(new Vector2(3, 7), 1e-6));

			// Two overlapping cutters together still cut only once: x > 3 and y > 2 leave the
			// 3 x 2 corner at the origin.
			Poly2List corner = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, SquareWithHole(),
				new Poly2List { Square(3, -1, 11, 11), Square(-1, 2, 11, 11) });
			Assert.Single(corner);
			Assert.Equal(6.0, corner[0].Area, 6);
		}

		[Fact]
		public void GraphicsPathHoldsBothContoursAndReadsBack()
		{
			// Four points for the contour, four for the hole, written clockwise as stored:
			// (3,3),(3,7),(7,7),(7,3). Filled by winding, the hole stays empty.
			GraphicsPath path = SquareWithHole().ToGraphicsPath();
			Assert.Equal(8, path.PointCount);
			PointF[] points = path.PathPoints;
			Assert.Equal(new PointF(0, 0), points[0]);
			Assert.Equal(new PointF(3, 3), points[4]);
			Assert.Equal(new PointF(7, 3), points[7]);
			path.FillMode = FillMode.Winding;
			Assert.False(path.IsVisible(5, 5));
			Assert.True(path.IsVisible(1, 1));

			Poly2Ex back = new Poly2Ex(path);
			Assert.Equal(2, back.ContourCount);
			Assert.True(back.ContourIsHole(1));
			Assert.Equal(84.0, back.Area, 9);

			// A figure left open adds nothing; the closed one after it is the contour.
			GraphicsPath mixed = new GraphicsPath();
			mixed.AddLine(20, 20, 30, 30);
			mixed.AddPolygon(new[] { new PointF(0, 0), new PointF(4, 0), new PointF(4, 4), new PointF(0, 4) });
			Poly2Ex read = new Poly2Ex(mixed);
			Assert.Equal(1, read.ContourCount);
			Assert.Equal(16.0, read.Area, 9);
		}

		[Fact]
		public void BadHolesAndEmptyResults()
		{
			// A hole needs an external contour; a hole of two points is only logged and left out.
			Poly2Ex empty = new Poly2Ex();
			Assert.Throws<InvalidPolygonException>(() => empty.AddHole(Square(3, 3, 7, 7)));
			Poly2Ex ring = SquareWithHole();
			ring.AddHole(new Poly2(new Vector2List { new Vector2(1, 1), new Vector2(2, 2) }, true));
			Assert.Equal(2, ring.ContourCount);

			// A hole outside the contour takes nothing away, and adds nothing either: the
			// difference with nothing to cut is the 10 x 10 square alone.
			Poly2Ex outside = new Poly2Ex();
			outside.AddContour(Square(0, 0, 10, 10));
			outside.AddHole(Square(12, 0, 14, 2));
			Poly2List kept = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, outside, new Poly2List());
			Assert.Single(kept);
			Assert.Equal(100.0, kept[0].Area, 6);

			// A cutter over the whole ring leaves nothing: an empty list, not null.
			Poly2List none = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, SquareWithHole(), new Poly2List { Square(-1, -1, 11, 11) });
			Assert.NotNull(none);
			Assert.Empty(none);
		}
	}
}
