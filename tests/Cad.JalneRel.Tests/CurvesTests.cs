using System;
using Cad.CyUtil;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 8: curves to polygons (ellipse, circle, arc, spline).
	/// </summary>
	public class CurvesTests
	{
		private static readonly double Sqrt2 = Math.Sqrt(2.0);

		private static void AssertPoint(double x, double y, Vector2 actual)
		{
			Assert.True(actual.NearEqual(new Vector2(x, y), 1e-9), $"expected ({x}, {y}), got ({actual.x}, {actual.y})");
		}

		[Fact]
		public void CircleArcAndSplineBecomePolygonsThroughTheirDefiningPoints()
		{
			// Circle around (1,2) with radius 2 in 8 segments: a closed regular octagon starting
			// at (3,2), with (1,4) two steps on, and area 0.5 * 8 * 2^2 * sin(45 deg) = 8 * sqrt(2).
			Vector2 center = new Vector2(1, 2);
			Poly2 octagon = new Circle2(center, 2).Discretize(8);
			Assert.True(octagon.Closed);
			Assert.Equal(8, octagon.PointCount);
			foreach (Vector2 p in octagon.Points)
			{
				Assert.Equal(2.0, p.GetDistanceTo(center), 9);
			}
			AssertPoint(3, 2, octagon.Points[0]);
			AssertPoint(1, 4, octagon.Points[2]);
			Assert.Equal(8 * Sqrt2, octagon.Area, 9);

			// Quarter arc of the same circle from (3,2) to (1,4) in 4 segments: 5 points, the
			// middle one at 45 degrees, (1 + sqrt2, 2 + sqrt2).
			Poly2 arc = new Arc2(center, 2, 2, new Vector2(3, 2), new Vector2(1, 4), 0).Discretize(true, 4);
			Assert.False(arc.Closed);
			Assert.Equal(5, arc.PointCount);
			AssertPoint(3, 2, arc.Points[0]);
			AssertPoint(1 + Sqrt2, 2 + Sqrt2, arc.Points[2]);
			AssertPoint(1, 4, arc.Points[4]);

			// A closed spline through the corners of the square (0,0)-(2,2): with 8 segments every
			// second point is a control point; between (0,0) and (2,0) the Catmull-Rom weights
			// -1/16, 9/16, 9/16, -1/16 of (0,2), (0,0), (2,0), (2,2) give (1, -0.25).
			Poly2 square = new Poly2(new Vector2List { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) }, true);
			Poly2 smooth = new Spline2(square).Discretize(8);
			Assert.True(smooth.Closed);
			Assert.Equal(8, smooth.PointCount);
			for (int i = 0; i < 4; i++)
			{
				AssertPoint(square.Points[i].x, square.Points[i].y, smooth.Points[2 * i]);
			}
			AssertPoint(1, -0.25, smooth.Points[1]);
		}

		[Fact]
		public void ExplicitClosingAddsTheFirstPointAgainUnlessTheResultIsCleaned()
		{
			// 4 segments of the circle around (1,2) with radius 2: (3,2), (1,4), (-1,2), (1,0) and,
			// explicitly closed, (3,2) again. Cleaning drops the repeat; the square has area 8.
			Circle2 circle = new Circle2(new Vector2(1, 2), 2);
			Poly2 raw = circle.Discretize(4, false);
			Assert.True(raw.Closed);
			Assert.Equal(5, raw.PointCount);
			AssertPoint(3, 2, raw.Points[4]);
			Poly2 cleaned = circle.Discretize(4);
			Assert.Equal(4, cleaned.PointCount);
			AssertPoint(-1, 2, cleaned.Points[2]);
			Assert.Equal(8.0, cleaned.Area, 9);

			// Without explicit closing the polygon is still marked closed but has one point per
			// segment.
			Ellipse2 ellipse = new Ellipse2(new Vector2(0, 0), 3, 1);
			Assert.Equal(Ellipse2.DefaultDiscretizationSegments, ellipse.Discretize(false, false).PointCount);
			Assert.True(ellipse.Discretize(false, false).Closed);
			Assert.Equal(Ellipse2.DefaultDiscretizationSegments + 1, ellipse.Discretize(true, false).PointCount);
			Assert.Equal(Ellipse2.DefaultDiscretizationSegments, ellipse.Discretize().PointCount);

			// A part of the circle is an open polyline with both end points: half a turn from
			// (3,2) over (1,4) to (-1,2).
			Poly2 half = circle.DiscretizeSegments(2, 0, Math.PI);
			Assert.False(half.Closed);
			Assert.Equal(3, half.PointCount);
			AssertPoint(1, 4, half.Points[1]);
			AssertPoint(-1, 2, half.Points[2]);

			Assert.Throws<BaseArgumentOutOfRangeException>(() => circle.Discretize(0));
		}

		[Fact]
		public void RotatedEllipseTurnsItsPointsAndBox()
		{
			// Radii 2 and 1 turned by 90 degrees around (5,0): the long axis is vertical, so the
			// points at 0, 90, 180, 270 degrees are (5,2), (4,0), (5,-2), (6,0) (a rhombus of area
			// 4 * 2 / 2 = 4) and the box is (4,-2)-(6,2).
			Ellipse2 ellipse = new Ellipse2(new Vector2(5, 0), 2, 1, Util.HalfPI);
			AssertPoint(5, 2, ellipse.CalculatedPoint(0));
			AssertPoint(4, 0, ellipse.CalculatedPoint(Util.HalfPI));
			Poly2 rhombus = ellipse.Discretize(4);
			Assert.Equal(4, rhombus.PointCount);
			AssertPoint(5, -2, rhombus.Points[2]);
			Assert.Equal(4.0, rhombus.Area, 9);

			BBox2 box = ellipse.GetBBox();
			AssertPoint(4, -2, box.min);
			AssertPoint(6, 2, box.max);

			// Rotating turns the ellipse's own axes with its center.
			Ellipse2 turned = new Ellipse2(new Vector2(5, 0), 2, 1, 0);
			turned.Rotate(new Vector2(5, 0), Util.HalfPI);
			AssertPoint(5, 2, turned.CalculatedPoint(0));
		}

		[Fact]
		public void ArcRunsCounterClockwiseFromStartToEnd()
		{
			// From (1,4) to (3,2) on the circle around (1,2) counter-clockwise is three quarters:
			// start 90 degrees, sweep 270 degrees over (-1,2) and (1,0).
			Arc2 longWay = new Arc2(new Vector2(1, 2), 2, 2, new Vector2(1, 4), new Vector2(3, 2), 0);
			Assert.Equal(Util.HalfPI, longWay.StartAngle, 9);
			Assert.Equal(3 * Util.HalfPI, longWay.SweepAngle, 9);
			Poly2 poly = longWay.Discretize(true, 3);
			Assert.Equal(4, poly.PointCount);
			AssertPoint(1, 4, poly.Points[0]);
			AssertPoint(-1, 2, poly.Points[1]);
			AssertPoint(1, 0, poly.Points[2]);
			AssertPoint(3, 2, poly.Points[3]);

			// Ellipse with radii 2 and 1 turned by 90 degrees: (0,2) is at parameter 0 and
			// (-1,0) at parameter 90 degrees. Halfway, (2 cos 45, sin 45) turned by 90 degrees
			// is (-sqrt2/2, sqrt2). Without closing, the end point is left out.
			Arc2 rotated = new Arc2(new Vector2(0, 0), 2, 1, new Vector2(0, 2), new Vector2(-1, 0), Util.HalfPI);
			Assert.Equal(0.0, rotated.StartAngle, 9);
			Assert.Equal(Util.HalfPI, rotated.SweepAngle, 9);
			Poly2 closedArc = rotated.Discretize(true, 2);
			Assert.Equal(3, closedArc.PointCount);
			AssertPoint(-Sqrt2 / 2, Sqrt2, closedArc.Points[1]);
			AssertPoint(-1, 0, closedArc.Points[2]);
			Poly2 openArc = rotated.Discretize(false, 2);
			Assert.Equal(2, openArc.PointCount);
			AssertPoint(-Sqrt2 / 2, Sqrt2, openArc.Points[1]);

			// Given by angles: half of the same ellipse from parameter 0 over 180 degrees ends at
			// (0,-2) and passes (-1,0).
			Arc2 byAngles = new Arc2(2, 1, Util.HalfPI, 0, Math.PI);
			AssertPoint(0, 2, byAngles.StartPoint);
			AssertPoint(0, -2, byAngles.EndPoint);
			AssertPoint(-1, 0, byAngles.Discretize(true, 2).Points[1]);

			// Equal start and end points give no sweep.
			Assert.Equal(0.0, new Arc2(new Vector2(1, 2), 2, 2, new Vector2(3, 2), new Vector2(3, 2), 0).SweepAngle);
		}

		[Fact]
		public void SplineStepsEvenlyOverItsControlPointsOpenOrClosed()
		{
			// Open spline (0,0), (1,1), (2,0) in 4 steps of a quarter: t = 0 and t = 0.5 hit the
			// first two control points. Between them the end point is repeated as the outer
			// neighbour: -1/16 (0,0) + 9/16 (0,0) + 9/16 (1,1) - 1/16 (2,0) = (7/16, 9/16).
			Poly2 control = new Poly2(new Vector2List { new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 0) }, false);
			Spline2 spline = new Spline2(control);
			Poly2 poly = spline.Discretize(4);
			Assert.False(poly.Closed);
			AssertPoint(0, 0, poly.Points[0]);
			AssertPoint(7.0 / 16, 9.0 / 16, poly.Points[1]);
			AssertPoint(1, 1, poly.Points[2]);
			// An open spline of 4 segments has 5 points and ends at its last control point.
			Assert.Equal(5, poly.PointCount);
			AssertPoint(2, 0, poly.Points[4]);

			// A closed spline whose last point already repeats the first has one segment less
			// than its point count: the repeat is not a segment of its own.
			Poly2 loop = new Poly2(new Vector2List { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(0, 0) }, true);
			Poly2 smooth = new Spline2(loop).Discretize(8);
			Assert.Equal(8, smooth.PointCount);
			AssertPoint(2, 0, smooth.Points[2]);
			AssertPoint(0, 2, smooth.Points[6]);
			AssertPoint(1, -0.25, smooth.Points[1]);

			// Ten steps of 0.1 do not add up to exactly 1, yet the closed spline still gets one
			// point per segment and no near-copy of its first point at the end.
			Assert.Equal(10, new Spline2(loop).Discretize(10).PointCount);
		}
	}
}
