using System;
using Cad.CyUtil;
using Cad.JalneRel;
using Cad.JalneRel.Geo3D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 12: 3D lines and planes - intersections, distance, projection and angle to a plane.
	/// </summary>
	public class Line3Tests
	{
		[Fact]
		public void DiagonalsMeetAndCrossTheSlopedPlane()
		{
			// a(t) = (2t, 2t, 2t) and b(s) = (2 - 2s, 2s, 2s) meet at t = s = 0.5 in (1, 1, 1).
			Line3 a = new Line3(0, 0, 0, 2, 2, 2);
			Line3 b = new Line3(2, 0, 0, 0, 2, 2);
			IntersectionResult cross = a.Intersection(b);
			Assert.True(cross.IsIntersecting);
			Assert.Equal(0.5, cross.LambdaA, 9);
			Assert.Equal(0.5, cross.LambdaB, 9);
			Assert.True(cross.Intersection3.NearEqual(new Vector3(1, 1, 1), 1e-9));

			// The plane x + y + z = 3 through the three axis points; a reaches it at 6t = 3.
			Plane slope = new Plane(new Vector3(3, 0, 0), new Vector3(0, 3, 0), new Vector3(0, 0, 3));
			IntersectionResult hit = a.Intersection(slope);
			Assert.True(hit.IsIntersecting);
			Assert.Equal(0.5, hit.LambdaA, 9);
			Assert.True(hit.Intersection3.NearEqual(new Vector3(1, 1, 1), 1e-9));

			// (2,0,0) onto the direction (1,1,1)/sqrt3: foot at t = 2/3, distance
			// |(2,0,0) x (1,1,1)| / sqrt3 = |(0,-2,2)| / sqrt3 = sqrt(8/3).
			Vector3 p = new Vector3(2, 0, 0);
			Assert.True(a.Project(p).NearEqual(new Vector3(2 / 3.0, 2 / 3.0, 2 / 3.0), 1e-9));
			Assert.Equal(Math.Sqrt(8.0 / 3.0), a.GetDistanceTo(p), 9);

			// Rise 2 over a run of sqrt(8) in xy: atan(1 / sqrt2).
			Assert.Equal(Math.Atan(1 / Math.Sqrt(2)), a.GetAngleTo(Util.PlaneType.PlaneXY), 9);
		}

		[Fact]
		public void LineIntersectionReachesPastTheEndsButNotSkewOrParallel()
		{
			// The lambdas are not limited to 0..1: a (0,0,0)-(1,0,0) meets the line x = 3 at a = 3,
			// halfway along b.
			Line3 a = new Line3(0, 0, 0, 1, 0, 0);
			IntersectionResult beyond = a.Intersection(new Line3(3, -1, 0, 3, 1, 0));
			Assert.True(beyond.IsIntersecting);
			Assert.Equal(3.0, beyond.LambdaA, 9);
			Assert.Equal(0.5, beyond.LambdaB, 9);
			Assert.True(beyond.Intersection3.NearEqual(new Vector3(3, 0, 0), 1e-9));

			// Skew: a line along y at height 1.
			Assert.False(a.Intersection(new Line3(0.5, -1, 1, 0.5, 1, 1)).IsIntersecting);
			// Parallel in one plane.
			Assert.False(a.Intersection(new Line3(0, 1, 0, 1, 1, 0)).IsIntersecting);

			// A second line starting on the first one: IntersectionNew turns it round, so the
			// touch point (0.5,0,0) is found at its far end (lambda 1).
			IntersectionResult touch = a.IntersectionNew(new Line3(0.5, 0, 0, 0.5, 2, 0));
			Assert.True(touch.IsIntersecting);
			Assert.Equal(0.5, touch.LambdaA, 9);
			Assert.Equal(1.0, touch.LambdaB, 9);
			Assert.True(touch.Intersection3.NearEqual(new Vector3(0.5, 0, 0), 1e-9));
		}

		[Fact]
		public void PlaneFormsAgreeAndDegenerateCasesDoNotIntersect()
		{
			// z = 2 written three ways: Normal.p = distance, normal and point, three points.
			Plane byDistance = new Plane(new Vector3(0, 0, 5), 2.0);
			Plane byPoint = new Plane(new Vector3(0, 0, 1), new Vector3(7, -3, 2));
			Plane byPoints = new Plane(new Vector3(0, 0, 2), new Vector3(1, 0, 2), new Vector3(0, 1, 2));
			foreach (Plane plane in new[] { byDistance, byPoint, byPoints })
			{
				Assert.True(plane.Normal.NearEqual(new Vector3(0, 0, 1), 1e-12));
				Assert.Equal(-2.0, plane.D, 12);
				Assert.Equal(-1.5, plane.GetDistance(new Vector3(4, 4, 0.5)), 12);
				Assert.True(plane.Project(new Vector3(4, 4, 0.5)).NearEqual(new Vector3(4, 4, 2), 1e-12));
			}

			// A segment that stops short of the plane still hits it, beyond its end (lambda 2).
			IntersectionResult past = byPoint.Intersection(new Line3(0, 0, 0, 1, 1, 1));
			Assert.True(past.IsIntersecting);
			Assert.Equal(2.0, past.LambdaA, 12);
			Assert.True(past.Intersection3.NearEqual(new Vector3(2, 2, 2), 1e-12));

			// Parallel to the plane, and of zero length: no intersection.
			Assert.False(byPoint.Intersection(new Line3(0, 0, 5, 1, 0, 5)).IsIntersecting);
			Assert.False(byPoint.Intersection(new Line3(1, 1, 1, 1, 1, 1)).IsIntersecting);

			// Collinear points still give a plane through their line; a zero normal is refused.
			Plane throughLine = new Plane(new Vector3(1, 1, 1), new Vector3(2, 2, 2), new Vector3(4, 4, 4));
			Assert.Equal(0.0, throughLine.GetDistance(new Vector3(3, 3, 3)), 12);
			Assert.Equal(1.0, throughLine.Normal.Length, 12);
			Assert.Throws<BaseArgumentException>(() => new Plane(new Vector3(0, 0, 0), 1.0));
		}

		[Fact]
		public void DistanceIsSignedInAGivenPlaneAndZeroOnTheLine()
		{
			Line3 line = new Line3(0, 0, 0, 2, 0, 0);
			Plane xy = new Plane();
			// Left of the direction is positive, right negative; height above the plane is dropped.
			Assert.Equal(3.0, line.GetDistanceTo(new Vector3(1, 3, 5), xy), 9);
			Assert.Equal(-3.0, line.GetDistanceTo(new Vector3(1, -3, 0), xy), 9);
			// Without a plane the distance is to the endless line, so an end or a point on the
			// extension gives 0.
			Assert.Equal(0.0, line.GetDistanceTo(new Vector3(2, 0, 0)), 9);
			Assert.Equal(0.0, line.GetDistanceTo(new Vector3(5, 0, 0)), 9);

			// The segment test does bound the point to the segment.
			Assert.True(line.OnLineSegment(new Vector3(1, 0, 0)));
			Assert.False(line.OnLineSegment(new Vector3(5, 0, 0)));
			Assert.False(line.OnLineSegment(new Vector3(1, 0.001, 0)));

			// A zero-length line has no direction to project on.
			Line3 dot = new Line3(1, 1, 1, 1, 1, 1);
			Assert.Throws<InvalidOperationException>(() => dot.Project(new Vector3(0, 0, 0)));
			Assert.Throws<InvalidOperationException>(() => Line3.PerpendicularPoint(dot.p1, dot.p2, new Vector3()));
		}

		[Fact]
		public void AngleToReferencePlaneIsSignedAndZeroWhenUndefined()
		{
			// Falling 3 over a run of 3: -45 degrees to xy.
			Assert.Equal(-Math.PI / 4, new Line3(0, 0, 0, 3, 0, -3).GetAngleTo(Util.PlaneType.PlaneXY), 9);
			// A vertical line is 90 degrees to xy but lies in xz and yz.
			Line3 upright = new Line3(1, 1, 0, 1, 1, 2);
			Assert.Equal(Math.PI / 2, upright.GetAngleTo(Util.PlaneType.PlaneXY), 9);
			Assert.Equal(0.0, upright.GetAngleTo(Util.PlaneType.PlaneXZ), 9);
			// Rising in y by 1 over a run of 1 in x: 45 degrees to xz; running along y: -90 to xz.
			Assert.Equal(Math.PI / 4, new Line3(0, 0, 0, 1, 1, 0).GetAngleTo(Util.PlaneType.PlaneXZ), 9);
			Assert.Equal(-Math.PI / 2, new Line3(0, 0, 0, 0, -4, 0).GetAngleTo(Util.PlaneType.PlaneXZ), 9);
			// A line of no length has no angle.
			Assert.Equal(0.0, new Line3(2, 2, 2, 2, 2, 2).GetAngleTo(Util.PlaneType.PlaneYZ), 9);
		}
	}
}
