using System;
using Cad.CyUtil;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel
{
	/// <summary>
	/// A point or direction in 3D space with an optional user tag.
	/// </summary>
	[Serializable]
	public class Vector3 : ICloneable
	{
		public double x;
		public double y;
		public double z;

		/// <summary>
		/// Opaque user data; copied together with the coordinates, but not serialized.
		/// </summary>
		[NonSerialized]
		private object tag;

		public Vector3()
		{
		}

		public Vector3(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(Vector3 source)
		{
			if (source == null)
				throw new BaseArgumentNullException("source");
			CopyValuesFrom(source);
		}

		/// <summary>
		/// Takes x, y and the tag of the 2D point; z is 0.
		/// </summary>
		public Vector3(Vector2 source) : this(source, 0.0)
		{
		}

		public Vector3(Vector2 source, double z)
		{
			if (source == null)
				throw new BaseArgumentNullException("source");
			this.x = source.x;
			this.y = source.y;
			this.z = z;
			this.tag = source.Tag;
		}

		/// <summary>
		/// A new unit vector along the z-axis on every access, so callers may change it.
		/// </summary>
		public static Vector3 unitZ
		{
			get { return new Vector3(0, 0, 1); }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public double Length
		{
			get { return Math.Sqrt(x * x + y * y + z * z); }
		}

		public double LengthSquared
		{
			get { return x * x + y * y + z * z; }
		}

		public object Clone()
		{
			return new Vector3(this);
		}

		public void CopyValuesFrom(Vector3 source)
		{
			if (source == null)
				throw new BaseArgumentNullException("source");
			x = source.x;
			y = source.y;
			z = source.z;
			tag = source.tag;
		}

		public void CopyValuesTo(Vector3 target)
		{
			if (target == null)
				throw new BaseArgumentNullException("target");
			target.CopyValuesFrom(this);
		}

		public void Translate(double dx, double dy, double dz)
		{
			x += dx;
			y += dy;
			z += dz;
		}

		public void Translate(Vector3 translation)
		{
			if (translation == null)
				throw new BaseArgumentNullException("translation");
			Translate(translation.x, translation.y, translation.z);
		}

		public void Scale(double sx, double sy, double sz)
		{
			x *= sx;
			y *= sy;
			z *= sz;
		}

		/// <summary>
		/// Rotates this point counter-clockwise about the z-axis through the origin.
		/// </summary>
		public void RotateZ(double angle)
		{
			double s = Math.Sin(angle);
			double c = Math.Cos(angle);
			double nx = x * c - y * s;
			y = x * s + y * c;
			x = nx;
		}

		/// <summary>
		/// Rotates this point about the line through center with direction axis, counter-clockwise
		/// when looking down the axis toward center; sin and cos are those of the angle.
		/// </summary>
		public void Rotate(Vector3 center, Vector3 axis, double sin, double cos)
		{
			if (center == null)
				throw new BaseArgumentNullException("center");
			if (axis == null)
				throw new BaseArgumentNullException("axis");
			Vector3 k = axis.Normalized();
			double px = x - center.x;
			double py = y - center.y;
			double pz = z - center.z;
			// Rodrigues: p cos + (k x p) sin + k (k . p)(1 - cos)
			double dot = (k.x * px + k.y * py + k.z * pz) * (1 - cos);
			double rx = px * cos + (k.y * pz - k.z * py) * sin + k.x * dot;
			double ry = py * cos + (k.z * px - k.x * pz) * sin + k.y * dot;
			double rz = pz * cos + (k.x * py - k.y * px) * sin + k.z * dot;
			x = center.x + rx;
			y = center.y + ry;
			z = center.z + rz;
		}

		/// <summary>
		/// Reflects this point about the axis line: it moves through its perpendicular foot on the
		/// line to the same distance on the other side. With endless false the foot is limited to
		/// the segment between the axis end points.
		/// </summary>
		public void Mirror(Line3 axis, bool endless)
		{
			if (axis == null)
				throw new BaseArgumentNullException("axis");
			Vector3 d = axis.p2 - axis.p1;
			double len2 = d.LengthSquared;
			if (len2 < Util.EpsPow2)
				throw new InvalidOperationException("Line has zero length.");
			double u = DotProduct(this - axis.p1, d) / len2;
			if (!endless)
				u = Math.Max(0.0, Math.Min(1.0, u));
			x = 2 * (axis.p1.x + u * d.x) - x;
			y = 2 * (axis.p1.y + u * d.y) - y;
			z = 2 * (axis.p1.z + u * d.z) - z;
		}

		/// <summary>
		/// Transforms this point by the matrix (row vector: p * m), including the translation.
		/// </summary>
		public void Transform(Matrix4 m)
		{
			if (m == null)
				throw new BaseArgumentNullException("m");
			double nx = x * m[0, 0] + y * m[1, 0] + z * m[2, 0] + m[3, 0];
			double ny = x * m[0, 1] + y * m[1, 1] + z * m[2, 1] + m[3, 1];
			double nz = x * m[0, 2] + y * m[1, 2] + z * m[2, 2] + m[3, 2];
			double w = x * m[0, 3] + y * m[1, 3] + z * m[2, 3] + m[3, 3];
			// Projective matrices need the homogeneous divide; affine ones have w = 1.
			if (w != 1.0 && w != 0.0)
			{
				nx /= w;
				ny /= w;
				nz /= w;
			}
			x = nx;
			y = ny;
			z = nz;
		}

		/// <summary>
		/// Transforms this direction by the matrix without its translation.
		/// </summary>
		public void TransformDirection(Matrix4 m)
		{
			if (m == null)
				throw new BaseArgumentNullException("m");
			double nx = x * m[0, 0] + y * m[1, 0] + z * m[2, 0];
			double ny = x * m[0, 1] + y * m[1, 1] + z * m[2, 1];
			double nz = x * m[0, 2] + y * m[1, 2] + z * m[2, 2];
			x = nx;
			y = ny;
			z = nz;
		}

		public Vector3 Transformed(Matrix4 m)
		{
			Vector3 result = new Vector3(this);
			result.Transform(m);
			return result;
		}

		/// <summary>
		/// Scales this vector to length 1; a zero vector stays unchanged.
		/// </summary>
		public void Normalize()
		{
			double len = Length;
			if (len > 0.0)
			{
				x /= len;
				y /= len;
				z /= len;
			}
		}

		public Vector3 Normalized()
		{
			Vector3 result = new Vector3(this);
			result.Normalize();
			return result;
		}

		public static Vector3 Normalize(Vector3 v)
		{
			if (v == null)
				throw new BaseArgumentNullException("v");
			return v.Normalized();
		}

		public Vector3 Inverted()
		{
			return new Vector3(-x, -y, -z);
		}

		public double DotProduct(Vector3 v)
		{
			return DotProduct(this, v);
		}

		public static double DotProduct(Vector3 a, Vector3 b)
		{
			if (a == null)
				throw new BaseArgumentNullException("a");
			if (b == null)
				throw new BaseArgumentNullException("b");
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public Vector3 CrossProduct(Vector3 v)
		{
			return CrossProduct(this, v);
		}

		public static Vector3 CrossProduct(Vector3 a, Vector3 b)
		{
			if (a == null)
				throw new BaseArgumentNullException("a");
			if (b == null)
				throw new BaseArgumentNullException("b");
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Add(Vector3 a, Vector3 b)
		{
			return a + b;
		}

		public static Vector3 Subtract(Vector3 a, Vector3 b)
		{
			return a - b;
		}

		public double GetDistanceTo(Vector3 p)
		{
			if (p == null)
				throw new BaseArgumentNullException("p");
			double dx = p.x - x;
			double dy = p.y - y;
			double dz = p.z - z;
			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public bool NearEqual(Vector3 v)
		{
			return NearEqual(v, Util.EpsDefault);
		}

		/// <summary>
		/// Compares each coordinate with the tolerance; a null vector is never equal.
		/// </summary>
		public bool NearEqual(Vector3 v, double tolerance)
		{
			if (v == null)
				return false;
			return Math.Abs(v.x - x) <= tolerance && Math.Abs(v.y - y) <= tolerance && Math.Abs(v.z - z) <= tolerance;
		}

		/// <summary>
		/// Tells whether this point, p1 and p2 lie on one line (p2 at most Util.EpsDefault away
		/// from the line through this point and p1). Coincident points count as collinear.
		/// </summary>
		public bool Collinear(Vector3 p1, Vector3 p2)
		{
			if (p1 == null)
				throw new BaseArgumentNullException("p1");
			if (p2 == null)
				throw new BaseArgumentNullException("p2");
			Vector3 d = p1 - this;
			double len = d.Length;
			if (len < Util.EpsDefault)
				return true;
			return CrossProduct(d, p2 - this).Length / len <= Util.EpsDefault;
		}

		/// <summary>
		/// Gets the axis of the largest absolute coordinate (x wins ties, then y).
		/// </summary>
		public Util.AxisType GetNormalAxis()
		{
			double ax = Math.Abs(x);
			double ay = Math.Abs(y);
			double az = Math.Abs(z);
			if (ax >= ay && ax >= az)
				return Util.AxisType.XAxis;
			return (ay >= az) ? Util.AxisType.YAxis : Util.AxisType.ZAxis;
		}

		/// <summary>
		/// Tells whether p lies on the segment p1-p2, within the absolute distance tolerance.
		/// </summary>
		public static bool OnLineSegment(Vector3 p, Vector3 p1, Vector3 p2, double tolerance)
		{
			if (p == null)
				throw new BaseArgumentNullException("p");
			if (p1 == null)
				throw new BaseArgumentNullException("p1");
			if (p2 == null)
				throw new BaseArgumentNullException("p2");
			Vector3 d = p2 - p1;
			double len2 = d.LengthSquared;
			double u = (len2 > 0.0) ? DotProduct(p - p1, d) / len2 : 0.0;
			u = Math.Max(0.0, Math.Min(1.0, u));
			return p.GetDistanceTo(p1 + d * u) <= Math.Abs(tolerance);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 v)
		{
			return new Vector3(-v.x, -v.y, -v.z);
		}

		public static Vector3 operator *(Vector3 v, double f)
		{
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public static Vector3 operator *(double f, Vector3 v)
		{
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public static Vector3 operator /(Vector3 v, double f)
		{
			return new Vector3(v.x / f, v.y / f, v.z / f);
		}

		/// <summary>
		/// Exact comparison of the coordinates; the tag is not compared. NearEqual allows a tolerance.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			return !(a is null) && !(b is null) && a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}
	}
}
