/*
 * Tests rays against axis-aligned boxes, planes and line spans, and the effect of a 4x4 matrix on
 * a ray. Each fact builds a ray from an origin and a direction, and reads the hit flag, the
 * distance along the ray, or the closest points from the result. The plane cases show that the
 * constructor takes the normal first and a point second: normal (1,0,0) through (3,0,0) is the
 * plane x 3.
 */
using Cad.JalneRel;
using Cad.JalneRel.Geo3D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 14: rays against boxes, planes and lines.
	/// </summary>
	public class RayTests
	{
		[Fact]
		public void RayHitsBoxAndPlaneAtWorkedDistances()
		{
			// The ray starts at z -5 and runs up z. It enters the box at face z -1, which is 4
			// along the ray.
			Ray ray = new Ray(new Vector3(0, 0, -5), new Vector3(0, 0, 1));
			IntersectResult box = ray.IntersectsBoundingBox(new Vector3(-1, -1, -1), new Vector3(1, 1, 1));
			Assert.True(box.Hit);
			Assert.Equal(4.0, box.Distance, 10);

			// This is the plane z 2, which lies 7 from the origin. Multiplying the ray by 7 gives
			// the point (0,0,2).
			Plane plane = new Plane(new Vector3(0, 0, 1), new Vector3(0, 0, 2));
			IntersectResult hit = ray.IntersectsPlane(plane);
			Assert.True(hit.Hit);
			Assert.Equal(7.0, hit.Distance, 10);
			Assert.True((ray * hit.Distance).NearEqual(new Vector3(0, 0, 2)));
		}

		[Fact]
		public void MissesBehindParallelAndBeyondLength()
		{
			// The ray starts at z 5 and points away from both the box and the plane z 2, so both
			// lie behind it.
			Ray ray = new Ray(new Vector3(0, 0, 5), new Vector3(0, 0, 1));
			Assert.False(ray.IntersectsBoundingBox(new Vector3(-1, -1, -1), new Vector3(1, 1, 1)).Hit);
			Assert.False(ray.IntersectsPlane(new Plane(new Vector3(0, 0, 1), new Vector3(0, 0, 2))).Hit);
			// The plane x 3 is parallel to a ray running along z.
			Assert.False(ray.IntersectsPlane(new Plane(new Vector3(1, 0, 0), new Vector3(3, 0, 0))).Hit);

			// The box entry is at distance 4, past this ray's length of 3.
			Ray shortRay = new Ray(new Vector3(0, 0, -5), new Vector3(0, 0, 1)) { length = 3 };
			Assert.False(shortRay.IntersectsBoundingBox(new BBox3(new Vector3(-1, -1, -1), new Vector3(1, 1, 1))).Hit);
		}

		[Fact]
		public void RayAgainstLineGivesClosestPoints()
		{
			Ray ray = new Ray(new Vector3(0, 0, 0), new Vector3(1, 0, 0));
			Vector3 onLine = new Vector3();
			Vector3 onRay = new Vector3();
			// The span is x 2, z 1, from y -1 to 1. Its closest approach to the x axis is (2,0,1)
			// on the span and (2,0,0) on the ray, a gap of 1.
			double gap = ray.IntersectsLine(new Vector3(2, -1, 1), new Vector3(2, 1, 1), false, onLine, onRay);
			Assert.Equal(1.0, gap, 10);
			Assert.True(onLine.NearEqual(new Vector3(2, 0, 1)));
			Assert.True(onRay.NearEqual(new Vector3(2, 0, 0)));
			// The closest point on this span's line would be at y 0, outside the given y 1 to 3,
			// and the call returns -1.
			Assert.Equal(-1.0, ray.IntersectsLine(new Vector3(2, 1, 1), new Vector3(2, 3, 1), false, onLine, onRay));
		}

		[Fact]
		public void RayTimesMatrixMovesOriginAndTurnsDirection()
		{
			Matrix4 m = new Matrix4();
			// Turning a quarter turn about z maps (1,0,0) to (0,1,0). This moves the origin and
			// turns the direction while the length of 2 is kept.
			m.InitZRotated(Util.HalfPI);
			Ray ray = new Ray(new Vector3(1, 0, 0), new Vector3(1, 0, 0)) { length = 2 };
			Ray moved = ray * m;
			Assert.True(moved.origin.NearEqual(new Vector3(0, 1, 0), 1e-9));
			Assert.True(moved.direction.NearEqual(new Vector3(0, 1, 0), 1e-9));
			Assert.Equal(2.0, moved.length, 9);
			// The plane x 3 lies exactly 2 from the origin, equal to the ray's length.
			IntersectionResult result = ray.Intersection(new Plane(new Vector3(1, 0, 0), new Vector3(3, 0, 0)));
			Assert.True(result.IsIntersecting);
			Assert.True(result.Intersection3.NearEqual(new Vector3(3, 0, 0)));
		}
	}
}
