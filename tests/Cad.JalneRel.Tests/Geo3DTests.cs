using System;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.Geo3D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 13: 3D polygons and figures - plane, flatten, validation, boxes, curves and holes.
	/// </summary>
	public class Geo3DTests
	{
		// The in-plane axes u = (1,0,0) and v = (0,0.6,0.8) span a plane tilted against xy, with
		// normal u x v = (0,-0.8,0.6).
		private static Vector3 InTiltedPlane(double x, double y, double u, double v)
		{
			return new Vector3(x, y, 0) + new Vector3(u, 0.6 * v, 0.8 * v);
		}

		private static Poly3 Closed(params Vector3[] points)
		{
			Poly3 poly = new Poly3(points.Length, true);
			foreach (Vector3 p in points)
				poly.Points.Add(p);
			return poly;
		}

		/// <summary>
		/// A 5 x 5 square in the tilted plane with its first corner at (1,2,3), counter-clockwise
		/// seen from the normal.
		/// </summary>
		private static Poly3 TiltedSquare()
		{
			Vector3 o = new Vector3(1, 2, 3);
			return Closed(o + InTiltedPlane(0, 0, 0, 0), o + InTiltedPlane(0, 0, 5, 0),
				o + InTiltedPlane(0, 0, 5, 5), o + InTiltedPlane(0, 0, 0, 5));
		}

		[Fact]
		public void TiltedSquareHasItsPlaneAndKeepsItsAreaWhenFlattened()
		{
			// Corners (1,2,3), (6,2,3), (6,5,7), (1,5,7).
			Poly3 square = TiltedSquare();
			Plane plane = square.GetPolygonPlane();
			// Normal (0,-0.8,0.6); D = -n.(1,2,3) = -(-1.6 + 1.8) = -0.2.
			Assert.True(plane.Normal.NearEqual(new Vector3(0, -0.8, 0.6), 1e-12));
			Assert.Equal(-0.2, plane.D, 12);
			Assert.Equal(0.0, plane.GetDistance(square.Points[2]), 12);

			// Flattened into its own plane the square keeps its 5 x 5 sides, winds counter-clockwise
			// and has area 25.
			Poly2 flat = square.Flatten(Util.PlaneType.PlaneSelf);
			Assert.Equal(4, flat.PointCount);
			Assert.Equal(25.0, flat.SignedArea, 9);
			Assert.Equal(5.0, flat.Points[0].GetDistanceTo(flat.Points[1]), 9);
			Assert.Equal(Math.Sqrt(50), flat.Points[0].GetDistanceTo(flat.Points[2]), 9);
			Assert.Equal(25.0, square.Area, 9);
			Assert.Equal(Util.WindingRule.CounterClockwise, square.Winding);

			// Dropping z instead gives the shadow on xy: 5 x 3 = 15.
			Assert.Equal(15.0, square.Flatten(Util.PlaneType.PlaneXY).Area, 9);

			// A slanted edge moved parallel ends on the lines of its neighbours, v = 0 and v = 2.
			Vector3 o = new Vector3(1, 2, 3);
			Poly3 trapezoid = Closed(o + InTiltedPlane(0, 0, 0, 0), o + InTiltedPlane(0, 0, 4, 0),
				o + InTiltedPlane(0, 0, 3, 2), o + InTiltedPlane(0, 0, 1, 2));
			Assert.True(trapezoid.MoveEdgeParallel(1, 1));
			Assert.True(trapezoid.Points[1].NearEqual(new Vector3(1 + 4 + Math.Sqrt(5) / 2, 2, 3), 1e-9));
			Assert.True(trapezoid.Points[2].NearEqual(new Vector3(1 + 3 + Math.Sqrt(5) / 2, 3.2, 4.6), 1e-9));
		}

		[Fact]
		public void TooFewPointsThrowOrMakeThePolygonInvalid()
		{
			Poly3 two = Closed(new Vector3(0, 0, 0), new Vector3(1, 0, 0));
			Assert.False(two.IsValid);
			Assert.Throws<InvalidPolygonException>(() => two.Area);
			Assert.Throws<InvalidOperationException>(() => two.GetPolygonPlane());

			// Open, two points are a valid polyline with a length, but still no plane.
			two.Closed = false;
			Assert.True(two.IsValid);
			Assert.Equal(1.0, two.Length, 12);
			Assert.Throws<InvalidOperationException>(() => two.GetPolygonPlane());

			// Collinear points have no plane of their own: the xy plane stands in, the area is 0.
			Poly3 line = Closed(new Vector3(0, 0, 1), new Vector3(1, 1, 1), new Vector3(2, 2, 1));
			Assert.True(line.GetPolygonPlane().Normal.NearEqual(new Vector3(0, 0, 1)));
			Assert.Equal(0.0, line.Area, 12);
		}

		[Fact]
		public void UserValidationStopsAtTheFirstFailedCheck()
		{
			const bool noMessage = false;
			// One corner of the unit square lifted by 1: not planar, but with area and no crossing.
			Poly3 warped = Closed(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 1),
				new Vector3(0, 1, 0));
			Assert.True(warped.UserValidation(Poly3.defaultUserValidationFlags, noMessage));
			Assert.False(warped.UserValidation(Poly3.UserValidationFlags.Coplanar, noMessage));
			Assert.True(TiltedSquare().UserValidation(Poly3.UserValidationFlags.Coplanar, noMessage));

			// A bow tie: its diagonals (0,0)-(2,2) and (2,0)-(0,2) cross at (1,1).
			Poly3 bowTie = Closed(new Vector3(0, 0, 0), new Vector3(2, 2, 0), new Vector3(2, 0, 0),
				new Vector3(0, 2, 0));
			Assert.True(bowTie.IsSelfIntersecting);
			Assert.False(bowTie.UserValidation(Poly3.UserValidationFlags.SelfIntersecting, noMessage));
			Assert.False(TiltedSquare().IsSelfIntersecting);

			// Points on a line have no area.
			Poly3 flat = Closed(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(3, 0, 0));
			Assert.False(flat.UserValidation(Poly3.UserValidationFlags.ZeroSize, noMessage));

			// Duplicates go only when every check has passed.
			Poly3 doubled = Closed(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 0),
				new Vector3(1, 1, 0));
			Assert.True(doubled.UserValidation(Poly3.allUserValidationFlags, noMessage));
			Assert.Equal(3, doubled.PointCount);
		}

		[Fact]
		public void PolygonWithHoleSubtractsTheHoleTurnedAgainstTheOuterContour()
		{
			// A 2 x 1 hole inside the tilted 5 x 5 square, given with the same winding.
			Vector3 o = new Vector3(1, 2, 3);
			Poly3 hole = Closed(o + InTiltedPlane(0, 0, 1, 1), o + InTiltedPlane(0, 0, 3, 1),
				o + InTiltedPlane(0, 0, 3, 2), o + InTiltedPlane(0, 0, 1, 2));
			Poly3Ex withHole = new Poly3Ex(TiltedSquare());
			withHole.AddHole(hole);
			Assert.Equal(2, withHole.ContourCount);
			Assert.Equal(23.0, withHole.Area, 9);
			Assert.True(withHole.Contours[1].GetPolygonPlane().Normal.NearEqual(new Vector3(0, 0.8, -0.6), 1e-12));

			// Flattened into the outer plane: outer counter-clockwise, hole clockwise.
			Poly2Ex flat = withHole.Flatten(Util.PlaneType.PlaneSelf);
			Assert.Equal(25.0, flat.Contours[0].SignedArea, 9);
			Assert.Equal(-2.0, flat.Contours[1].SignedArea, 9);

			// A hole with too few points is left out; without an outer contour a hole is refused.
			withHole.AddHole(Closed(new Vector3(2, 3, 4), new Vector3(3, 3, 4)));
			Assert.Equal(2, withHole.ContourCount);
			Assert.Throws<InvalidPolygonException>(() => new Poly3Ex().AddHole(TiltedSquare()));
		}

		[Fact]
		public void BoxesSortTheirCornersAndGrowByAddedBounds()
		{
			// Corners in any order: (3,1,5) and (0,4,2) give min (0,1,2) and max (3,4,5).
			BBox3 box = new BBox3(new Vector3(3, 1, 5), new Vector3(0, 4, 2));
			Assert.True(box.min.NearEqual(new Vector3(0, 1, 2)));
			Assert.True(box.max.NearEqual(new Vector3(3, 4, 5)));
			Assert.True(box.GetCenter().NearEqual(new Vector3(1.5, 2.5, 3.5)));

			box.AddBounds(new BBox3(new Vector3(-1, 2, 3), new Vector3(1, 9, 4)));
			Assert.True(box.min.NearEqual(new Vector3(-1, 1, 2)));
			Assert.True(box.max.NearEqual(new Vector3(3, 9, 5)));

			// The tilted square spans x 1..6, y 2..5, z 3..7.
			BBox3 squareBox = new Poly3Ex(TiltedSquare()).GetBBox();
			Assert.True(squareBox.min.NearEqual(new Vector3(1, 2, 3), 1e-12));
			Assert.True(squareBox.max.NearEqual(new Vector3(6, 5, 7), 1e-12));

			// Zero size means no width or no height; a box without depth passes.
			Assert.True(box.UserValidation(BBox3.defaultUserValidationFlags, false));
			Assert.False(new BBox3(new Vector3(1, 0, 0), new Vector3(1, 2, 3)).UserValidation(BBox3.defaultUserValidationFlags, false));
			Assert.False(new BBox3(new Vector3(0, 0, 3), new Vector3(1, 2, 3)).UserValidation(BBox3.defaultUserValidationFlags, false));
			Assert.True(new BBox3(new Vector3(0, 2, 0), new Vector3(1, 2, 3)).UserValidation(BBox3.defaultUserValidationFlags, false));
		}

		[Fact]
		public void CurvePointsLieOnTheCurveInItsPlane()
		{
			Vector3 center = new Vector3(1, 2, 3);
			Vector3 normal = new Vector3(0, -0.8, 0.6);
			Circle3 turned = new Circle3(center, 2, new Vector3(0, 0, 1));
			// A quarter turn about the x axis through the center tips the normal onto -y.
			turned.Rotate(center, new Vector3(1, 0, 0), Util.HalfPI);
			Assert.True(turned.Normal.NearEqual(new Vector3(0, -1, 0), 1e-12));
			Poly3 circle = new Circle3(center, 2, normal).Discretize(16);
			Assert.True(circle.PointCount >= 16);
			foreach (Vector3 p in circle.Points)
			{
				Assert.Equal(2.0, p.GetDistanceTo(center), 9);
				Assert.Equal(0.0, (p - center).DotProduct(normal), 9);
			}

			// Ellipse with radii 3 and 1 about (1,2,3) in a plane parallel to xy.
			Poly3 ellipse = new Ellipse3(center, 3, 1, new Vector3(0, 0, 1)).Discretize(16);
			Assert.True(ellipse.PointCount >= 16);
			foreach (Vector3 p in ellipse.Points)
			{
				double ex = (p.x - 1) / 3, ey = p.y - 2;
				Assert.Equal(1.0, ex * ex + ey * ey, 9);
				Assert.Equal(3.0, p.z, 9);
			}

			// A quarter arc of radius 2 about (0,0,5) from (2,0,5) to (0,2,5): it keeps its height.
			Vector3 arcCenter = new Vector3(0, 0, 5);
			Arc3 arc = new Arc3(arcCenter, 2, 2, new Vector3(2, 0, 5), new Vector3(0, 2, 5), new Vector3(0, 0, 1));
			Assert.Equal(0.0, arc.StartAngle, 9);
			Assert.Equal(Math.PI / 2, arc.SweepAngle, 9);
			Poly3 arcPoints = arc.Discretize(true, 4);
			Assert.True(arcPoints.FirstPoint.NearEqual(new Vector3(2, 0, 5), 1e-9));
			Assert.True(arcPoints.LastPoint.NearEqual(new Vector3(0, 2, 5), 1e-9));
			foreach (Vector3 p in arcPoints.Points)
				Assert.Equal(2.0, p.GetDistanceTo(arcCenter), 9);
			Assert.Equal(5.0, arc.GetBBox().GetCenter().z, 9);

			// A circle without radius fails validation (message off).
			Assert.False(new Circle3(center, 0, normal).UserValidation(Circle3.defaultUserValidationFlags, false));
			Assert.True(new Circle3(center, 2, normal).UserValidation(Circle3.defaultUserValidationFlags, false));
		}

		// The curve's points after its own transform are its old points moved by the matrix.
		private static void AssertMoved(Poly3 before, Matrix4 matrix, Poly3 after)
		{
			before.Transform(matrix);
			Assert.Equal(before.PointCount, after.PointCount);
			for (int i = 0; i < before.PointCount; i++)
				Assert.True(before.Points[i].NearEqual(after.Points[i], 1e-9), "point " + i);
		}

		[Fact]
		public void CurvesTurnAndGrowWithTheirTransform()
		{
			// A quarter turn about z, one about x, then twice the size: the xy-plane turns onto xz.
			Matrix4 quarter = new Matrix4();
			quarter.InitZRotated(Util.HalfPI);
			Matrix4 turn = new Matrix4();
			turn.InitXRotated(Util.HalfPI);
			Matrix4 matrix = new Matrix4();
			matrix.InitZRotated(Util.HalfPI);
			matrix.PostConcat(turn);
			Matrix4 twice = new Matrix4();
			twice.InitScaled(2, 2, 2);
			matrix.PostConcat(twice);
			Circle3 circle = new Circle3(new Vector3(1, 0, 0), 1, new Vector3(0, 0, 1));
			circle.Transform(matrix);
			Assert.True(circle.Normal.NearEqual(new Vector3(0, -1, 0), 1e-12));
			Assert.Equal(2.0, circle.Radius, 12);

			// A turned ellipse keeps its shape under the matrix and under a turn about its normal.
			Ellipse3 ellipse = new Ellipse3(new Vector3(1, 0, 0), 2, 1, new Vector3(0, 0, 1), 0.3);
			Poly3 before = ellipse.Discretize(8);
			ellipse.Transform(matrix);
			AssertMoved(before, matrix, ellipse.Discretize(8));
			ellipse = new Ellipse3(new Vector3(1, 0, 0), 2, 1, new Vector3(0, 0, 1), 0.3);
			before = ellipse.Discretize(8);
			ellipse.Rotate(new Vector3(0, 0, 0), new Vector3(0, 0, 1), Util.HalfPI);
			AssertMoved(before, quarter, ellipse.Discretize(8));

			// An arc of an ellipse standing upright (angle 90 degrees) starts at its parameter 0,
			// and keeps its shape under the matrix and under a turn about its normal.
			Arc3 arc = new Arc3(new Vector3(1, 0, 0), 2, 1, new Vector3(1, 2, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 1), Util.HalfPI);
			Assert.Equal(0.0, arc.StartAngle, 9);
			Assert.Equal(Util.HalfPI, arc.SweepAngle, 9);
			before = arc.Discretize(false, 4);
			arc.Transform(matrix);
			AssertMoved(before, matrix, arc.Discretize(false, 4));
			arc = new Arc3(new Vector3(1, 0, 0), 2, 1, new Vector3(1, 2, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 1), Util.HalfPI);
			before = arc.Discretize(false, 4);
			arc.Rotate(new Vector3(0, 0, 0), new Vector3(0, 0, 1), Util.HalfPI);
			AssertMoved(before, quarter, arc.Discretize(false, 4));
		}

		[Fact]
		public void DissectionPiecesKeepTheirAreasWhenPlacedIn3D()
		{
			// Triangle 4 x 3 / 2 = 6, rectangle 4 x 2 = 8, trapezoid (6 + 3) / 2 x 2 = 9, and a
			// pentagon that stays a polygon.
			Poly2List pieces = new Poly2List();
			pieces.Add(Poly2Of(0, 0, 4, 0, 0, 3));
			pieces.Add(Poly2Of(0, 0, 4, 0, 4, 2, 0, 2));
			pieces.Add(Poly2Of(0, 0, 6, 0, 4, 2, 1, 2));
			pieces.Add(Poly2Of(0, 0, 2, 0, 3, 1, 1, 2, -1, 1));
			DissectionResult2 flat = new DissectionResult2(pieces);

			// Stood upright (90 degrees about x) and lifted by 10.
			Matrix4 place = new Matrix4();
			place.InitAxisRotated(new Vector3(1, 0, 0), Math.PI / 2);
			place.PostTranslate(new Vector3(0, 0, 10));
			DissectionResult3 placed = new DissectionResult3(flat, place);

			Assert.Equal(6.0, placed.Triangles.Area, 9);
			Assert.Equal(8.0, placed.Rectangles.Area, 9);
			Assert.Equal(9.0, placed.Trapezoids.Area, 9);
			Assert.Single(placed.Polygons);

			// Only the triangles, rectangles and trapezoids become polygons, all upright (y = 0).
			Poly3List polys = placed.CreatePolygons();
			Assert.Equal(3, polys.Count);
			double total = 0;
			foreach (Poly3 p in polys)
			{
				total += p.Area;
				foreach (Vector3 v in p.Points)
					Assert.Equal(0.0, v.y, 9);
			}
			Assert.Equal(23.0, total, 9);
		}

		private static Poly2 Poly2Of(params double[] xy)
		{
			Poly2 poly = new Poly2();
			for (int i = 0; i < xy.Length; i += 2)
				poly.Points.Add(new Vector2(xy[i], xy[i + 1]));
			poly.Closed = true;
			return poly;
		}
	}
}
