using Cad.CyUtil;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.Geo3D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 5: 2D polygons, their measures, offsets, clipping, raising to 3D and splitting.
	/// </summary>
	public class Poly2Tests
	{
		private static Poly2 Poly(bool closed, params double[] xy)
		{
			Vector2List points = new Vector2List();
			for (int i = 0; i < xy.Length; i += 2)
			{
				points.Add(new Vector2(xy[i], xy[i + 1]));
			}
			return new Poly2(points, closed);
		}

		private static void AssertPoints(Poly2 poly, params double[] xy)
		{
			Assert.Equal(xy.Length / 2, poly.PointCount);
			for (int i = 0; i < xy.Length; i += 2)
			{
				Vector2 p = poly.Points[i / 2];
				Assert.True(p.NearEqual(new Vector2(xy[i], xy[i + 1]), 1e-9), "point " + (i / 2) + ": " + p.x + ", " + p.y);
			}
		}

		[Fact]
		public void LShapeAreaCentroidInsideHullAndInflate()
		{
			// Counter-clockwise L: a 4x1 foot and a 1x2 upright on its left end.
			Poly2 l = Poly(true, 0, 0, 4, 0, 4, 1, 1, 1, 1, 3, 0, 3);
			// Area 4 + 2 = 6, positive for counter-clockwise.
			Assert.Equal(6.0, l.SignedArea, 10);
			Assert.Equal(Util.WindingRule.CounterClockwise, l.Winding);
			Assert.False(l.Convex);
			// Centroid: (4 * (2, 0.5) + 2 * (0.5, 2)) / 6 = (1.5, 1).
			Assert.True(l.GetCentroid().NearEqual(new Vector2(1.5, 1), 1e-9));

			Assert.True(l.IsPointInside(new Vector2(0.5, 2)));
			Assert.True(l.IsPointInside(new Vector2(3, 0.5)));
			Assert.False(l.IsPointInside(new Vector2(2, 2)));

			// The hull drops the inner corner (1, 1): (0,0),(4,0),(4,1),(1,3),(0,3), shoelace area 9.
			Poly2 hull = Poly2.ConvexHull(l.Points.Copy());
			Assert.Equal(5, hull.PointCount);
			Assert.Equal(9.0, hull.Area, 10);
			Assert.False(hull.IsPointOfPoly(new Vector2(1, 1), true));

			// Every edge moves out by 1: a 6x3 foot plus a 3x2 upright, area 24.
			Poly2 grown = new Poly2(l);
			Assert.True(grown.Inflate(1));
			AssertPoints(grown, -1, -1, 5, -1, 5, 2, 2, 2, 2, 4, -1, 4);
			Assert.Equal(24.0, grown.Area, 10);
		}

		[Fact]
		public void WindingGivesAreaSignAndInflateGrowsBothWindings()
		{
			Poly2 cw = Poly(true, 0, 0, 0, 4, 4, 4, 4, 0);
			Assert.Equal(-16.0, cw.SignedArea, 10);
			Assert.Equal(16.0, cw.Area, 10);
			Assert.Equal(Util.WindingRule.Clockwise, cw.Winding);
			Assert.True(cw.GetCentroid().NearEqual(new Vector2(2, 2), 1e-9));

			// Setting the winding reverses the order but keeps point 0 first.
			Poly2 ccw = Poly(true, 0, 0, 4, 0, 4, 4, 0, 4);
			ccw.Winding = Util.WindingRule.Clockwise;
			AssertPoints(ccw, 0, 0, 0, 4, 4, 4, 4, 0);
			ccw.Winding = Util.WindingRule.CounterClockwise;
			AssertPoints(ccw, 0, 0, 4, 0, 4, 4, 0, 4);

			// A positive offset grows the polygon in either winding, a negative one shrinks it.
			cw.Inflate(1);
			Assert.Equal(36.0, cw.Area, 10);
			Assert.True(cw.IsPointOfPoly(new Vector2(-1, -1), true));
			ccw.Inflate(1);
			Assert.Equal(36.0, ccw.Area, 10);
			ccw.Inflate(-2);
			Assert.Equal(4.0, ccw.Area, 10);
			Assert.True(ccw.IsPointOfPoly(new Vector2(1, 1), true));

			Assert.Equal(0.0, Poly(true, 0, 0, 4, 4).Area);
			Assert.Equal(Util.WindingRule.None, Poly(true, 0, 0, 1, 0, 2, 0).Winding);
		}

		[Fact]
		public void InflateCutsTheLoopOfAnInvertedShortEdge()
		{
			// A 6x4 block with a notch from the top: 2 wide at y = 4, 1 wide at its floor y = 3.
			// Inflating by 1 lifts the floor to y = 4 and moves the walls 2x - y = 4 and
			// 2x + y = 8 to 2x - y = 4 - sqrt5 and 2x + y = 8 + sqrt5; they now cross at
			// (3, 2 + sqrt5) above the floor, which is turned round.
			double r5 = System.Math.Sqrt(5);
			Poly2 notched = Poly(true, 0, 0, 6, 0, 6, 4, 4, 4, 3.5, 3, 2.5, 3, 2, 4, 0, 4);

			Poly2 raw = new Poly2(notched);
			raw.Inflate(1, true, false);
			AssertPoints(raw, -1, -1, 7, -1, 7, 5, (9 - r5) / 2, 5, (8 - r5) / 2, 4, (4 + r5) / 2, 4, (3 + r5) / 2, 5, -1, 5);

			// With the result check, the two wall ends and the floor between them give way to
			// the crossing point.
			Assert.True(notched.Inflate(1));
			AssertPoints(notched, -1, -1, 7, -1, 7, 5, (9 - r5) / 2, 5, 3, 2 + r5, (3 + r5) / 2, 5, -1, 5);
		}

		[Fact]
		public void PointInsideOnTheBoundaryFollowsTheFlags()
		{
			Poly2 square = Poly(true, 0, 0, 4, 0, 4, 4, 0, 4);
			Vector2 onRightEdge = new Vector2(4, 2);
			Vector2 corner = new Vector2(4, 4);

			// The ray test alone counts the right edge as outside.
			Assert.False(square.IsPointInside(onRightEdge));
			Assert.True(square.IsPointInside(onRightEdge, false, true));
			Assert.False(square.IsPointInside(onRightEdge, true, false));
			// A vertex is settled by the first flag alone.
			Assert.False(square.IsPointInside(corner, false, true));
			Assert.True(square.IsPointInside(corner, true, false));
			Assert.False(square.IsPointInside(new Vector2(5, 2), true, true));

			Assert.False(new Poly2().IsPointInside(new Vector2(0, 0)));
		}

		[Fact]
		public void MoveEdgeParallelShiftsToTheRightAndKeepsNeighbours()
		{
			Poly2 square = Poly(true, 0, 0, 2, 0, 2, 2, 0, 2);
			// Edge 1 runs up x = 2; its right side is +x, so it moves to x = 3 along edges 0 and 2.
			Assert.True(square.MoveEdgeParallel(1, 1));
			AssertPoints(square, 0, 0, 3, 0, 3, 2, 0, 2);
			// The closing edge 3 runs down x = 0; it moves to x = -1 and its end is point 0.
			square.MoveEdgeParallel(3, 1);
			AssertPoints(square, -1, 0, 3, 0, 3, 2, -1, 2);
			Assert.Equal(8.0, square.Area, 10);

			Assert.Throws<BaseArgumentOutOfRangeException>(() => square.MoveEdgeParallel(4, 1));
			Assert.Throws<BaseArgumentException>(() => square.MoveEdgesParallelEx(new double[] { 1, 1 }));
			Assert.Throws<InvalidPolygonException>(() => Poly(false, 1, 1).MoveEdgeParallel(0, 1));

			// Open polyline: edges move right, the joint is their crossing, the ends move along.
			Poly2 open = Poly(false, 0, 0, 4, 0, 4, 4);
			Assert.True(open.MoveEdgesParallel(1));
			AssertPoints(open, 0, -1, 5, -1, 5, 4);
			// Moving only its first edge trims that edge at its one neighbour; the free end stays.
			Poly2 hook = Poly(false, 0, 0, 4, 0, 4, 4);
			Assert.True(hook.MoveEdgeParallel(0, 1));
			AssertPoints(hook, 0, -1, 4, -1, 4, 4);
			// Closed: a straight joint (2, 0) stays, moved out with its two aligned edges.
			Poly2 jointed = Poly(true, 0, 0, 2, 0, 4, 0, 4, 4, 0, 4);
			Assert.True(jointed.MoveEdgesParallel(1));
			AssertPoints(jointed, -1, -1, 2, -1, 5, -1, 5, 5, -1, 5);
			Poly2 single = Poly(false, 0, 0, 4, 0);
			single.MoveEdgesParallel(1);
			AssertPoints(single, 0, -1, 4, -1);
		}

		[Fact]
		public void ClipLineKeepsThePiecesInsideOrOutside()
		{
			Poly2 square = Poly(true, 0, 0, 4, 0, 4, 4, 0, 4);

			Line2 through = new Line2(-2, 2, 6, 2);
			Assert.True(square.ClipLine(through));
			Assert.True(through.NearEqual(new Line2(0, 2, 4, 2)));

			Line2List outside = square.CreateClippedLines(new Line2(-2, 2, 6, 2), false);
			Assert.Equal(2, outside.Count);
			Assert.True(outside[0].NearEqual(new Line2(-2, 2, 0, 2)));
			Assert.True(outside[1].NearEqual(new Line2(6, 2, 4, 2)));

			Line2 fromInside = new Line2(2, 2, 6, 2);
			Assert.True(square.ClipLine(fromInside));
			Assert.True(fromInside.NearEqual(new Line2(2, 2, 4, 2)));

			// The diagonal enters and leaves through corners, each hit by two edges.
			Line2 diagonal = new Line2(-1, -1, 5, 5);
			Assert.True(square.ClipLine(diagonal));
			Assert.True(diagonal.NearEqual(new Line2(0, 0, 4, 4)));

			Line2 within = new Line2(1, 1, 3, 1);
			Assert.True(square.ClipLine(within));
			Assert.True(within.NearEqual(new Line2(1, 1, 3, 1)));
			Line2 apart = new Line2(5, 5, 6, 6);
			Assert.False(square.ClipLine(apart));
			Assert.True(apart.NearEqual(new Line2(5, 5, 6, 6)));
		}

		[Fact]
		public void RemoveUnnecessaryPointsDropsDuplicatesAndStraightRuns()
		{
			// (1,0) lies between (0,0) and (2,0) across the closing wrap, (2,0) is doubled and
			// (0,1) lies on the left side.
			Poly2 closed = Poly(true, 1, 0, 2, 0, 2, 0, 2, 2, 0, 2, 0, 1, 0, 0);
			closed.RemoveUnnecessaryPoints();
			AssertPoints(closed, 2, 0, 2, 2, 0, 2, 0, 0);

			// An open polyline keeps its end points.
			Poly2 open = Poly(false, 0, 0, 1, 0, 2, 0, 2, 1);
			open.RemoveUnnecessaryPoints();
			AssertPoints(open, 0, 0, 2, 0, 2, 1);

			// (2, 0.05) is 0.05 off the bottom edge: kept by default, removed with tolerance 0.1.
			Poly2 bumpy = Poly(true, 0, 0, 2, 0.05, 4, 0, 4, 4, 0, 4);
			bumpy.RemoveUnnecessaryPoints();
			Assert.Equal(5, bumpy.PointCount);
			bumpy.RemoveUnnecessaryPoints(0.1);
			AssertPoints(bumpy, 0, 0, 4, 0, 4, 4, 0, 4);
		}

		[Fact]
		public void RaiseLiftsPointsOntoThePlaneAlongEachAxis()
		{
			Poly2 square = Poly(true, 0, 0, 2, 0, 2, 2, 0, 2);

			// Normal.p = 2 with normal +z: every z is 2.
			Poly3 flat = square.Raise(Util.AxisType.ZAxis, new Plane(new Vector3(0, 0, 1), 2.0));
			Assert.True(flat.Closed);
			Assert.Equal(4, flat.PointCount);
			Assert.True(flat.Points[2].NearEqual(new Vector3(2, 2, 2), 1e-9));

			// Through (0,0,1), (1,0,2), (0,1,1): the plane z = 1 + x.
			Poly3 tilted = square.Raise(Util.AxisType.ZAxis, new Plane(new Vector3(0, 0, 1), new Vector3(1, 0, 2), new Vector3(0, 1, 1)));
			Assert.True(tilted.Points[2].NearEqual(new Vector3(2, 2, 3), 1e-9));
			Assert.True(tilted.Points[3].NearEqual(new Vector3(0, 2, 1), 1e-9));

			// X axis: 2D (x, y) become 3D (y, z) on the plane x = 5.
			Poly3 side = square.Raise(Util.AxisType.XAxis, new Plane(new Vector3(1, 0, 0), new Vector3(5, 0, 0)));
			Assert.True(side.Points[1].NearEqual(new Vector3(5, 2, 0), 1e-9));
			// Y axis: 2D (x, y) become 3D (x, z) on the plane y = 2 + z.
			Poly3 front = square.Raise(Util.AxisType.YAxis, new Plane(new Vector3(0, 1, -1), new Vector3(0, 2, 0)));
			Assert.True(front.Points[2].NearEqual(new Vector3(2, 4, 2), 1e-9));

			Assert.Throws<InvalidPolygonException>(() => Poly(true, 0, 0, 1, 1).Raise(Util.AxisType.ZAxis, new Plane()));
		}

		[Fact]
		public void SplitterCutsAtAVertexRestingOnAnEdge()
		{
			// A V notch from the top reaches down to (2, 0), the middle of the bottom edge:
			// two quadrilaterals of area 6 that touch there.
			Poly2 touching = Poly(true, 0, 0, 4, 0, 4, 4, 3, 4, 2, 0, 1, 4, 0, 4);
			Assert.Equal(12.0, touching.Area, 10);
			Poly2List parts = Poly2Splitter.Split(touching);
			Assert.NotNull(parts);
			Assert.Equal(2, parts.Count);
			AssertPoints(parts[0], 4, 0, 4, 4, 3, 4, 2, 0);
			AssertPoints(parts[1], 0, 0, 2, 0, 1, 4, 0, 4);
			Assert.Equal(6.0, parts[0].Area, 10);
			Assert.Equal(6.0, parts[1].Area, 10);

			// Two notches touch the bottom edge at (4, 0) and (8, 0): three parts, 7, 6 and 7,
			// and no part that was split again stays beside its own pieces.
			Poly2List three = Poly2Splitter.Split(Poly(true, 0, 0, 12, 0, 12, 2, 9, 2, 8, 0, 7, 2, 5, 2, 4, 0, 3, 2, 0, 2));
			Assert.Equal(3, three.Count);
			Assert.Equal(20.0, three[0].Area + three[1].Area + three[2].Area, 10);

			// A square on a spur along the bottom edge, beside a notched part: the spur's cut keeps
			// only the square, and the notched part is split once, so no piece comes twice.
			Poly2List spur = Poly2Splitter.Split(Poly(true, 4, 0, 2, 0, 2, 2, 0, 2, 0, 0, 10, 0, 10, 4, 9, 4, 8, 0, 7, 4, 5, 4));
			Assert.Equal(3, spur.Count);
			Assert.Equal(22.0, spur[0].Area + spur[1].Area + spur[2].Area, 10);

			// A simple polygon is not split; the list form replaces split polygons by their parts.
			Poly2 square = Poly(true, 0, 0, 4, 0, 4, 4, 0, 4);
			Assert.Null(Poly2Splitter.Split(square));
			Poly2List list = new Poly2List();
			list.Add(square);
			Assert.False(Poly2Splitter.Split(list));
			list.Add(Poly(true, 0, 0, 4, 0, 4, 4, 3, 4, 2, 0, 1, 4, 0, 4));
			Assert.True(Poly2Splitter.Split(list));
			Assert.Equal(3, list.Count);
			Assert.Same(square, list[0]);
			Assert.Equal(6.0, list[1].Area, 10);
			Assert.Equal(6.0, list[2].Area, 10);
		}

		[Fact]
		public void ConvexHullDropsCollinearPointsAndNeedsThreePoints()
		{
			// Corners, edge midpoints and the centre of the square (0,0)-(4,4): only the corners
			// remain.
			Vector2List grid = new Vector2List();
			for (int x = 0; x <= 4; x += 2)
			{
				for (int y = 0; y <= 4; y += 2)
				{
					grid.Add(new Vector2(x, y));
				}
			}
			Poly2 hull = Poly2.ConvexHull(grid);
			Assert.True(hull.Closed);
			Assert.Equal(4, hull.PointCount);
			Assert.Equal(16.0, hull.Area, 10);
			Assert.False(hull.IsPointOfPoly(new Vector2(2, 0), true));

			Assert.Throws<InvalidPolygonException>(() => Poly2.ConvexHull(new Vector2List { new Vector2(0, 0), new Vector2(1, 1) }));

			// Lines all on y = 0: the hull is their (flat) box; a single line stays an open polyline.
			Line2List flat = new Line2List();
			flat.Add(new Line2(0, 0, 4, 0));
			flat.Add(new Line2(1, 0, 6, 0));
			Poly2 box = Poly2.ConvexHull(flat);
			Assert.Equal(4, box.PointCount);
			Assert.Equal(6.0, box.GetBBox().Width, 10);
			Line2List one = new Line2List();
			one.Add(new Line2(0, 0, 4, 0));
			Poly2 single = Poly2.ConvexHull(one);
			Assert.False(single.Closed);
			Assert.Equal(2, single.PointCount);
		}
	}
}
