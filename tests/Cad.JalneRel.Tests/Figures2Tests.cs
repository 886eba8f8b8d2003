using System;
using System.Drawing.Drawing2D;
using Cad.CyUtil;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 7: simple 2D figures (rectangle, triangle, quadrangle, trapezoid, triangle strip).
	/// </summary>
	public class Figures2Tests
	{
		private static void AssertPoint(double x, double y, Vector2 actual)
		{
			Assert.True(actual.NearEqual(new Vector2(x, y), 1e-9), $"expected ({x}, {y}), got ({actual.x}, {actual.y})");
		}

		[Fact]
		public void RectangleAndTriangleGiveAreaPolygonAndTurnAboutTheirCenter()
		{
			// Rectangle 4 x 2 with its left bottom corner at (1,1): right bottom (5,1), right top
			// (5,3), center (3,2), area 8.
			Rect2 rect = new Rect2(1, 1, 4, 2);
			AssertPoint(5, 1, rect.RightBottom);
			AssertPoint(3, 2, rect.GetCenter());
			Assert.Equal(8.0, rect.Area, 9);

			Poly2 poly = rect.CreatePolygon();
			Assert.True(poly.Closed);
			Assert.Equal(4, poly.PointCount);
			Assert.Equal(8.0, poly.SignedArea, 9);
			Assert.True(poly.IsPointInside(new Vector2(3, 2)));
			Assert.False(poly.IsPointInside(new Vector2(6, 2)));

			// A quarter turn about the center: LB (1,1) -> (4,0), LT (1,3) -> (2,0),
			// RT (5,3) -> (2,4), so RB = (4,0) + ((2,4) - (2,0)) = (4,4). The sides keep their
			// lengths and the box becomes 2 wide and 4 high.
			rect.Rotate(new Vector2(3, 2), Util.HalfPI);
			AssertPoint(4, 0, rect.leftBottom);
			AssertPoint(4, 4, rect.RightBottom);
			Assert.Equal(4.0, rect.Width, 9);
			Assert.Equal(2.0, rect.Height, 9);
			Assert.Equal(8.0, rect.Area, 9);
			BBox2 box = rect.GetBBox();
			AssertPoint(2, 0, box.min);
			AssertPoint(4, 4, box.max);

			// Right triangle (0,0), (4,0), (0,3) counter-clockwise: area 4 * 3 / 2 = 6. Moved by
			// (1,1) and scaled by 2 it covers (2,2)-(10,8) and has four times the area.
			Triangle2 tri = new Triangle2(new Vector2(0, 0), new Vector2(4, 0), new Vector2(0, 3));
			Assert.Equal(6.0, tri.Area, 9);
			Assert.Equal(Util.WindingRule.CounterClockwise, tri.Winding);
			tri.Translate(1, 1);
			tri.Scale(2, 2);
			Assert.Equal(24.0, tri.Area, 9);
			Assert.Equal(24.0, tri.CreatePolygon().Area, 9);
			BBox2 triBox = tri.GetBBox();
			AssertPoint(2, 2, triBox.min);
			AssertPoint(10, 8, triBox.max);
		}

		[Fact]
		public void RectangleFromPolygonTakesItsBoxAndNeedsAClosedFourPointPolygon()
		{
			// A diamond (1,0), (2,1), (1,2), (0,1) of area 2 gives its bounding rectangle
			// (0,0)-(2,2) of area 4.
			Poly2 diamond = new Poly2(new Vector2List { new Vector2(1, 0), new Vector2(2, 1), new Vector2(1, 2), new Vector2(0, 1) }, true);
			Rect2 rect = new Rect2(diamond);
			AssertPoint(0, 0, rect.leftBottom);
			AssertPoint(0, 2, rect.leftTop);
			AssertPoint(2, 2, rect.rightTop);
			Assert.Equal(4.0, rect.Area, 9);

			// A size vector gives a rectangle centered at the origin.
			Rect2 centered = new Rect2(new Vector2(4, 2));
			AssertPoint(-2, -1, centered.leftBottom);
			AssertPoint(2, 1, centered.rightTop);

			Poly2 open = new Poly2(diamond.Points, false);
			Assert.Throws<BaseInvalidOperationException>(() => new Rect2(open));
			Poly2 triangle = new Poly2(new Vector2List { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1) }, true);
			Assert.Throws<BaseInvalidOperationException>(() => new Rect2(triangle));
			Assert.Throws<BaseInvalidOperationException>(() => new Quadrangle2(open));
			Assert.Throws<BaseInvalidOperationException>(() => new Triangle2(diamond));
		}

		[Fact]
		public void TriangleValidityWindingAndEdgePoints()
		{
			// Collinear but distinct points are still valid; they have no winding.
			Triangle2 flat = new Triangle2(new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 2));
			Assert.True(flat.IsValid);
			Assert.Equal(Util.WindingRule.None, flat.Winding);
			Triangle2 coincident = new Triangle2(new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 0));
			Assert.False(coincident.IsValid);
			// (0,0), (0,3), (4,0) turns clockwise: the signed area is -6.
			Triangle2 clockwise = new Triangle2(new Vector2(0, 0), new Vector2(0, 3), new Vector2(4, 0));
			Assert.Equal(-6.0, clockwise.SignedArea, 9);
			Assert.Equal(Util.WindingRule.Clockwise, clockwise.Winding);

			// (2,0) lies on the edge (0,0)-(4,0); the flag decides whether it is inside.
			Triangle2 tri = new Triangle2(new Vector2(0, 0), new Vector2(4, 0), new Vector2(0, 3));
			Assert.True(tri.Contains(new Vector2(2, 0), true));
			Assert.False(tri.Contains(new Vector2(2, 0), false));
			Assert.True(tri.Contains(new Vector2(1, 1), false));
			// (3,2) is beyond the hypotenuse 3x + 4y = 12 (3*3 + 4*2 = 17).
			Assert.False(tri.Contains(new Vector2(3, 2), true));
		}

		[Fact]
		public void QuadrangleSignedAreaFollowsPointOrder()
		{
			// Square (0,0), (2,0), (2,2), (0,2) counter-clockwise: +4; reversed order: -4.
			Quadrangle2 ccw = new Quadrangle2(new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2));
			Assert.Equal(4.0, ccw.SignedArea, 9);
			Assert.Equal(Util.WindingRule.CounterClockwise, ccw.Winding);
			Quadrangle2 cw = new Quadrangle2(new Vector2(0, 2), new Vector2(2, 2), new Vector2(2, 0), new Vector2(0, 0));
			Assert.Equal(-4.0, cw.SignedArea, 9);
			Assert.Equal(4.0, cw.Area, 9);
			Assert.Equal(Util.WindingRule.Clockwise, cw.Winding);

			// A point on an edge is inside only on request; the center always is.
			Assert.True(ccw.Contains(new Vector2(2, 1), true));
			Assert.False(ccw.Contains(new Vector2(2, 1), false));
			Assert.True(ccw.Contains(new Vector2(1, 1), false));

			// Only coincident corners make a quadrangle invalid (here p4 equals p2).
			Quadrangle2 folded = new Quadrangle2(new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(2, 0));
			Assert.False(folded.IsValid);
		}

		[Fact]
		public void TrapezoidFindsItsParallelEdgesAndIsInvalidWithout()
		{
			// (0,0)-(4,0) is parallel to (3,2)-(1,2): area (4 + 2) / 2 * 2 = 6.
			Trapezoid2 first = new Trapezoid2(new Vector2(0, 0), new Vector2(4, 0), new Vector2(3, 2), new Vector2(1, 2));
			Assert.True(first.IsValid);
			Assert.Equal(6.0, first.Area, 9);
			Assert.Equal(4.0, first.GetParallelEdge(true).Length, 9);
			Assert.Equal(2.0, first.GetParallelEdge(false).Length, 9);

			// Here the other pair is parallel: (2,0)-(2,3) and (0,1)-(0,0).
			Trapezoid2 second = new Trapezoid2(new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 3), new Vector2(0, 1));
			Assert.True(second.IsValid);
			Assert.Equal(3.0, second.GetParallelEdge(true).Length, 9);
			Assert.Equal(1.0, second.GetParallelEdge(false).Length, 9);

			// No pair of opposite edges is parallel: a valid quadrangle but no trapezoid.
			Trapezoid2 none = new Trapezoid2(new Vector2(0, 0), new Vector2(4, 0), new Vector2(3, 3), new Vector2(0, 1));
			Assert.Equal(0.0, none.GetParallelEdge(true).Length);
			Assert.False(none.IsValid);
			Assert.True(new Quadrangle2(none.p1, none.p2, none.p3, none.p4).IsValid);
		}

		[Fact]
		public void TristripMakesOneTrianglePerPointAfterTheSecond()
		{
			// Five points make the three triangles 0-1-2, 1-2-3 and 2-3-4: nine path points.
			Vector2List points = new Vector2List { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1), new Vector2(2, 0) };
			Tristrip2 strip = new Tristrip2(points);
			using (GraphicsPath path = strip.ToGraphicsPath())
			{
				Assert.Equal(9, path.PointCount);
			}
			strip.Translate(1, 2);
			BBox2 box = strip.GetBBox();
			AssertPoint(1, 2, box.min);
			AssertPoint(3, 3, box.max);
			// The caller's list was copied, so moving the strip left it unchanged.
			AssertPoint(0, 0, points[0]);

			Assert.Throws<BaseArgumentOutOfRangeException>(() => strip[5]);
			Assert.Throws<BaseArgumentOutOfRangeException>(() => strip[-1]);
			Tristrip2 tooShort = new Tristrip2(new Vector2List { new Vector2(0, 0), new Vector2(1, 0) });
			Assert.Throws<InvalidOperationException>(() => tooShort.GetBBox());
		}
	}
}
