using System;
using Cad.CyUtil;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel
{
	/// <summary>
	/// An infinite plane Normal·p + D = 0 with a unit normal, so D is minus the signed distance of
	/// the plane from the origin along the normal.
	/// </summary>
	public class Plane
	{
		private readonly Vector3 normal;
		private readonly double d;

		/// <summary>
		/// The xy-plane, normal (0, 0, 1).
		/// </summary>
		public Plane()
		{
			normal = new Vector3(0, 0, 1);
			d = 0.0;
		}

		/// <summary>
		/// The plane with the given normal whose signed distance from the origin along the (unit)
		/// normal is distance, i.e. Normal·p = distance.
		/// </summary>
		public Plane(Vector3 normal, double distance)
		{
			this.normal = UnitNormal(normal);
			d = -distance;
		}

		/// <summary>
		/// The plane through point with the given normal.
		/// </summary>
		public Plane(Vector3 normal, Vector3 point)
		{
			if (point == null)
				throw new BaseArgumentNullException("point");
			this.normal = UnitNormal(normal);
			d = -this.normal.DotProduct(point);
		}

		/// <summary>
		/// The plane through three points; the normal is (p2 - p1) x (p3 - p1), so counter-clockwise
		/// points seen from above give an upward normal. For collinear points some plane through
		/// their line is taken, for coincident points the plane parallel to xy.
		/// </summary>
		public Plane(Vector3 p1, Vector3 p2, Vector3 p3)
		{
			if (p1 == null)
				throw new BaseArgumentNullException("p1");
			if (p2 == null)
				throw new BaseArgumentNullException("p2");
			if (p3 == null)
				throw new BaseArgumentNullException("p3");
			Vector3 a = p2 - p1;
			Vector3 b = p3 - p1;
			Vector3 n = a.CrossProduct(b);
			if (n.Length <= Util.EpsPow2 * Math.Max(1.0, a.LengthSquared + b.LengthSquared))
			{
				Vector3 dir = (a.LengthSquared >= b.LengthSquared) ? a : b;
				if (dir.LengthSquared < Util.EpsPow2)
				{
					n = new Vector3(0, 0, 1);
				}
				else
				{
					// Any direction perpendicular to the line: cross it with the axis it is least
					// aligned with.
					double ax = Math.Abs(dir.x), ay = Math.Abs(dir.y), az = Math.Abs(dir.z);
					Vector3 other = (az <= ax && az <= ay) ? new Vector3(0, 0, 1)
						: (ay <= ax) ? new Vector3(0, 1, 0) : new Vector3(1, 0, 0);
					n = dir.CrossProduct(other);
				}
			}
			n.Normalize();
			normal = n;
			d = -normal.DotProduct(p1);
		}

		private static Vector3 UnitNormal(Vector3 normal)
		{
			if (normal == null)
				throw new BaseArgumentNullException("normal");
			Vector3 n = normal.Normalized();
			if (n.LengthSquared == 0.0)
				throw new BaseArgumentException("The plane normal must not be the zero vector.", "normal");
			return n;
		}

		/// <summary>
		/// The unit normal; the plane keeps this instance, so it should not be changed.
		/// </summary>
		public Vector3 Normal
		{
			get { return normal; }
		}

		public double D
		{
			get { return d; }
		}

		/// <summary>
		/// Signed distance of the point from the plane, positive on the side the normal points to.
		/// </summary>
		public double GetDistance(Vector3 point)
		{
			if (point == null)
				throw new BaseArgumentNullException("point");
			return normal.DotProduct(point) + d;
		}

		/// <summary>
		/// The foot of the perpendicular from the point onto the plane.
		/// </summary>
		public Vector3 Project(Vector3 point)
		{
			return point - normal * GetDistance(point);
		}

		/// <summary>
		/// The matrix from world coordinates into the plane's own frame, where the plane is z = 0:
		/// the frame's origin is the plane point nearest to the world origin and its axes are the
		/// world axes turned by Matrix4.InitNormalRotated(ZAxis, Normal). Its inverse maps back.
		/// </summary>
		public Matrix4 CreateInverseMatrix()
		{
			Matrix4 toWorld = new Matrix4();
			toWorld.InitNormalRotated(Util.AxisType.ZAxis, normal);
			toWorld.PostTranslate(normal * -d);
			return toWorld.Inverse();
		}

		/// <summary>
		/// The unit direction in the plane at the given angle from the x-axis of the plane's own
		/// frame (see CreateInverseMatrix), in world coordinates.
		/// </summary>
		public Vector3 GetDirection(double angle)
		{
			Matrix4 toWorld = new Matrix4();
			toWorld.InitNormalRotated(Util.AxisType.ZAxis, normal);
			Vector3 direction = new Vector3(Math.Cos(angle), Math.Sin(angle), 0.0);
			direction.TransformDirection(toWorld);
			return direction;
		}

		/// <summary>
		/// The angle of a world direction from the x-axis of the plane's own frame, seen along the
		/// normal; GetDirection turns it back.
		/// </summary>
		public double GetAngle(Vector3 direction)
		{
			Vector3 local = new Vector3(direction);
			local.TransformDirection(CreateInverseMatrix());
			return Math.Atan2(local.y, local.x);
		}

		/// <summary>
		/// Intersects the (endless) line through line.p1 and line.p2 with the plane. LambdaA is the
		/// parameter on the line (0 at p1, 1 at p2); LambdaB is 0 as the plane has no parameter. A
		/// line parallel to the plane, or of zero length, gives no intersection.
		/// </summary>
		public IntersectionResult Intersection(Line3 line)
		{
			if (line == null)
				throw new BaseArgumentNullException("line");
			Vector3 dir = line.p2 - line.p1;
			double denom = normal.DotProduct(dir);
			if (Math.Abs(denom) < Util.EpsDefault)
				return new IntersectionResult();
			double lambda = -GetDistance(line.p1) / denom;
			return new IntersectionResult(true, lambda, 0.0, line.p1 + dir * lambda);
		}

		/// <summary>
		/// Intersects the ray with the plane. Like Ray.IntersectsPlane, only hits at a distance
		/// 0..ray.length count; LambdaA is the distance along the direction (in units of the
		/// direction's length), LambdaB is 0.
		/// </summary>
		public IntersectionResult Intersection(Ray ray)
		{
			if (ray == null)
				throw new BaseArgumentNullException("ray");
			IntersectResult hit = ray.IntersectsPlane(this);
			if (!hit.Hit)
				return new IntersectionResult();
			return new IntersectionResult(true, hit.Distance, 0.0, ray * hit.Distance);
		}
	}
}
