using System;
using System.Drawing;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 4: 2D lines, their intersections, distances, parallels and pixel lines.
	/// </summary>
	public class Line2Tests
	{
		private static Poly2 Square(double x0, double y0, double x1, double y1)
		{
			return new Poly2(new Vector2List { new Vector2(x0, y0), new Vector2(x1, y0), new Vector2(x1, y1), new Vector2(x0, y1) }, true);
		}

		[Fact]
		public void CrossingLinesGiveWorkedPointDistancesAndOffsets()
		{
			// a runs along the x axis from 0 to 4, b is vertical at x = 1 from y = -1 to 3:
			// they cross at (1, 0), a quarter along each.
			Line2 a = new Line2(0, 0, 4, 0);
			Line2 b = new Line2(1, -1, 1, 3);

			IntersectionResult hit = a.Intersection(b);
			Assert.True(hit.IsIntersecting);
			Assert.Equal(0.25, hit.LambdaA, 10);
			Assert.Equal(0.25, hit.LambdaB, 10);
			Assert.True(hit.Intersection2.NearEqual(new Vector2(1, 0)));

			Vector2 crossing = new Vector2();
			Assert.Equal(Line2.IntersectLineResult.InsideBoth, a.IntersectLine(b, crossing));
			Assert.True(crossing.NearEqual(new Vector2(1, 0)));

			Intersection2.LineIntersectionResult two = Intersection2.IntersectionTwoLines(a, b);
			Assert.True(two.Hit);
			Assert.Equal(Intersection2.LineIntersectionType.InsideBoth, two.Type);
			Assert.True(two.IntersectionPoint.NearEqual(new Vector2(1, 0)));

			// Distance is signed: positive left of start->end.
			Assert.Equal(3.0, a.GetDistanceTo(new Vector2(2, 3)), 10);
			Assert.Equal(-3.0, a.GetDistanceTo(new Vector2(2, -3)), 10);

			// A positive parallel lies to the right (y = -2), the perpendicular point to the left.
			Assert.True(a.CreateParallel(2).NearEqual(new Line2(0, -2, 4, -2)));
			Assert.True(a.CreatePerpendicularPointInDistance(1, 2).NearEqual(new Vector2(1, 2)));
			Assert.True(a.PerpendicularPoint(new Vector2(6, 5)).NearEqual(new Vector2(6, 0)));

			Assert.True(a.OnLineSegmentEx(new Vector2(3, 0)));
			Assert.False(a.OnLineSegmentEx(new Vector2(5, 0)));
		}

		[Fact]
		public void IntersectLineTellsWhichSegmentHoldsTheCrossing()
		{
			Line2 a = new Line2(0, 0, 4, 0);
			Vector2 result = new Vector2();

			// (6, 0) is beyond a but a quarter along (6,-1)-(6,3).
			Assert.Equal(Line2.IntersectLineResult.InsideSubject, a.IntersectLine(new Line2(6, -1, 6, 3), result));
			Assert.True(result.NearEqual(new Vector2(6, 0)));
			// (2, 0) is inside a but below (2,1)-(2,3).
			Assert.Equal(Line2.IntersectLineResult.InsideObject, a.IntersectLine(new Line2(2, 1, 2, 3), result));
			Assert.True(result.NearEqual(new Vector2(2, 0)));
			// (6, 0) is on neither segment, but the point is still written.
			Assert.Equal(Line2.IntersectLineResult.Outside, a.IntersectLine(new Line2(6, 1, 6, 3), result));
			Assert.True(result.NearEqual(new Vector2(6, 0)));

			// Touching the end counts, also 1e-6 beyond it (1/4 of that as a fraction of a's length
			// is within the 1e-5 widening); 1e-3 beyond (2.5e-4 of the length) does not.
			Assert.Equal(Line2.IntersectLineResult.InsideBoth, a.IntersectLine(new Line2(4, -1, 4, 1), result));
			Assert.Equal(Line2.IntersectLineResult.InsideBoth, a.IntersectLine(new Line2(4.000001, -1, 4.000001, 1), result));
			Assert.Equal(Line2.IntersectLineResult.InsideSubject, a.IntersectLine(new Line2(4.001, -1, 4.001, 1), result));

			// Parallel and zero-length lines give None and leave the result alone.
			Vector2 untouched = new Vector2(9, 9);
			Assert.Equal(Line2.IntersectLineResult.None, a.IntersectLine(new Line2(0, 1, 4, 1), untouched));
			Assert.Equal(Line2.IntersectLineResult.None, a.IntersectLine(new Line2(2, -1, 2, -1), untouched));
			Assert.True(untouched.NearEqual(new Vector2(9, 9)));
			Assert.False(a.Intersection(new Line2(0, 1, 4, 1)).IsIntersecting);
			Assert.True(a.IsParallelTo(new Line2(4, 1, 0, 1)));
		}

		[Fact]
		public void IntersectionTwoLinesCoversAxisAlignedAndSlopedCases()
		{
			// First line vertical x = 1, second y = x / 2: (1, 0.5), on both.
			Intersection2.LineIntersectionResult r = Intersection2.IntersectionTwoLines(
				new Vector2(1, -1), new Vector2(1, 3), new Vector2(0, 0), new Vector2(4, 2));
			Assert.Equal(Intersection2.LineIntersectionType.InsideBoth, r.Type);
			Assert.True(r.IntersectionPoint.NearEqual(new Vector2(1, 0.5)));

			// Second line vertical x = 5, first y = x / 2 ends at x = 4: (5, 2.5) only on the second.
			r = Intersection2.IntersectionTwoLines(new Vector2(0, 0), new Vector2(4, 2), new Vector2(5, -1), new Vector2(5, 3));
			Assert.Equal(Intersection2.LineIntersectionType.InsideLine2, r.Type);
			Assert.True(r.IntersectionPoint.NearEqual(new Vector2(5, 2.5)));

			// First line horizontal y = 1, second y = x - 1 from x = 3: (2, 1) only on the first.
			r = Intersection2.IntersectionTwoLines(new Vector2(0, 1), new Vector2(4, 1), new Vector2(3, 2), new Vector2(5, 4));
			Assert.Equal(Intersection2.LineIntersectionType.InsideLine1, r.Type);
			Assert.True(r.IntersectionPoint.NearEqual(new Vector2(2, 1)));

			// Second line horizontal y = 4, first y = 2x: (2, 4) on neither.
			r = Intersection2.IntersectionTwoLines(new Vector2(0, 0), new Vector2(1, 2), new Vector2(3, 4), new Vector2(5, 4));
			Assert.True(r.Hit);
			Assert.Equal(Intersection2.LineIntersectionType.Outside, r.Type);
			Assert.True(r.IntersectionPoint.NearEqual(new Vector2(2, 4)));

			// Both sloped: the diagonals of the square (0,0)-(4,4) cross at (2, 2).
			r = Intersection2.IntersectionTwoLines(new Vector2(0, 0), new Vector2(4, 4), new Vector2(0, 4), new Vector2(4, 0));
			Assert.Equal(Intersection2.LineIntersectionType.InsideBoth, r.Type);
			Assert.True(r.IntersectionPoint.NearEqual(new Vector2(2, 2)));

			r = Intersection2.IntersectionTwoLines(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 1), new Vector2(2, 3));
			Assert.False(r.Hit);
			Assert.Equal(Intersection2.LineIntersectionType.None, r.Type);
		}

		[Fact]
		public void PolygonRelationsCrossingNestedAndApart()
		{
			Poly2 big = Square(0, 0, 10, 10);
			Poly2 small = Square(2, 2, 4, 4);
			Poly2 crossing = Square(8, 8, 12, 12);
			Poly2 far = Square(20, 20, 22, 22);

			Assert.True(Intersection2.IntersectionTwoPolygons(big, crossing));
			Assert.False(Intersection2.IntersectionTwoPolygons(big, small));
			Assert.False(Intersection2.IntersectionTwoPolygons(null, big));

			Assert.Equal(Intersection2.PolyRelationType.Intersection, Intersection2.RelationTwoPolygons(big, crossing));
			Assert.Equal(Intersection2.PolyRelationType.P1InsideP2, Intersection2.RelationTwoPolygons(small, big));
			Assert.Equal(Intersection2.PolyRelationType.P2InsideP1, Intersection2.RelationTwoPolygons(big, small));
			Assert.Equal(Intersection2.PolyRelationType.None, Intersection2.RelationTwoPolygons(big, far));
			Assert.Equal(Intersection2.PolyRelationType.None, Intersection2.RelationTwoPolygons(big, null));
		}

		[Fact]
		public void PointTestsSideDistanceAndZeroLength()
		{
			Line2 a = new Line2(0, 0, 4, 0);

			// (2, 3) lies over the segment but 3 away from its foot: not on it, though both are set.
			Vector2 foot = new Vector2();
			double distance, u;
			Assert.False(a.OnLineSegment(new Vector2(2, 3), foot, 1e-5, out distance, out u));
			Assert.True(foot.NearEqual(new Vector2(2, 0)));
			Assert.Equal(3.0, distance, 10);
			Assert.Equal(0.5, u, 10);
			Assert.False(a.OnLineSegment(new Vector2(5, 0)));
			Assert.True(a.OnLineSegment(new Vector2(2, 0)));

			// OnLineSegmentEx needs collinearity and the box; end points only if asked for.
			Assert.False(a.OnLineSegmentEx(new Vector2(2, 0.5)));
			Assert.True(a.OnLineSegmentEx(new Vector2(4, 0)));
			Assert.False(a.OnLineSegmentEx(new Vector2(4, 0), false, 1e-5));
			Assert.True(a.OnLineSegmentEx(new Vector2(2, 0), false, 1e-5));

			Assert.Equal(Util.VectorSide.LeftSide, a.GetLocation(new Vector2(2, 1)));
			Assert.Equal(Util.VectorSide.RightSide, a.GetLocation(new Vector2(2, -1)));
			Assert.Equal(Util.VectorSide.Collinear, a.GetLocation(new Vector2(8, 0)));

			// GetDistanceToNew is unsigned and measures to the nearer end beyond the segment:
			// (7, 4) to (4, 0) is 5.
			Assert.Equal(5.0, a.GetDistanceToNew(new Vector2(7, 4)), 10);
			Assert.Equal(3.0, a.GetDistanceToNew(new Vector2(2, -3)), 10);

			// A zero-length line is a point: unsigned distance, and no direction to step along.
			Line2 dot = new Line2(1, 1, 1, 1);
			Assert.Equal(5.0, dot.GetDistanceTo(new Vector2(4, -3)), 10);
			Assert.Throws<InvalidOperationException>(() => dot.CreateCollinearPoint(1));
			Assert.Throws<InvalidOperationException>(() => dot.PerpendicularPoint(new Vector2(2, 2)));

			Line2 longer = new Line2(a);
			longer.Extend(1, 2);
			Assert.True(longer.NearEqual(new Line2(-1, 0, 6, 0)));
			Assert.True(a.CreateCollinearPointEx(0.75).NearEqual(new Vector2(3, 0)));
		}

		[Fact]
		public void PixelLineContainsWithinAPixelAndMeasuresSection()
		{
			LinePix diagonal = new LinePix(0, 0, 4, 4);
			// (2, 3) is 1/sqrt(2) = 0.71 px from the line, (1, 3) is sqrt(2) = 1.41 px.
			Assert.True(diagonal.Contains(new Point(2, 3)));
			Assert.False(diagonal.Contains(new Point(1, 3)));

			LinePix horizontal = new LinePix(0, 0, 4, 0);
			Assert.False(horizontal.Contains(new Point(2, 1)));
			Assert.True(horizontal.Contains(new Point(2, 0)));
			Assert.False(new LinePix(2, 2, 2, 2).Contains(new Point(2, 2)));

			// 1 at the start point, 0 at the end point; y is used for a vertical line.
			LinePix sloped = new LinePix(0, 0, 4, 2);
			Assert.Equal(0.75, sloped.SectionIndicator(new Point(1, 0)), 10);
			Assert.Equal(1.0, sloped.SectionIndicator(new Point(0, 0)), 10);
			Assert.Equal(0.75, new LinePix(2, 0, 2, 4).SectionIndicator(new Point(2, 1)), 10);
			Assert.Equal(0.0, new LinePix(2, 2, 2, 2).SectionIndicator(new Point(5, 5)), 10);

			Assert.Equal(5, new LinePix(0, 0, 3, 4).Length);
			Assert.Equal(new LinePix(3, 4, 0, 0), new LinePix(0, 0, 3, 4));
		}

		[Fact]
		public void EqualsComparesPointValuesAndDirection()
		{
			Line2 line = new Line2(0, 0, 3, 4);
			Assert.True(line.Equals(new Line2(new Vector2(0, 0), new Vector2(3, 4))));
			Assert.False(line.Equals(new Line2(3, 4, 0, 0)));
			Assert.True(line.Equals(new Line2(new Vector3(0, 0, 7), new Vector3(3, 4, 7))));
		}
	}
}
