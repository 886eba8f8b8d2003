using System;
using Cad.CyUtil;

namespace Cad.JalneRel
{
	/// <summary>
	/// A 2D point or direction with double coordinates and an optional user tag.
	/// </summary>
	[Serializable]
	public class Vector2 : ICloneable
	{
		public double x;
		public double y;

		/// <summary>
		/// User data attached to the point. It is not serialized.
		/// </summary>
		[field: NonSerialized]
		public object Tag { get; set; }

		//-------------------Constructors-----------------------------------------------
		public Vector2()
		{
		}

		public Vector2(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public Vector2(double x, double y, object tag)
		{
			this.x = x;
			this.y = y;
			this.Tag = tag;
		}

		/// <summary>
		/// Copy constructor; the tag reference is copied too.
		/// </summary>
		public Vector2(Vector2 source)
		{
			if (source == null)
			{
				throw new BaseArgumentNullException("source");
			}
			x = source.x;
			y = source.y;
			Tag = source.Tag;
		}

		/// <summary>
		/// Takes x and y of a 3D vector; z is dropped.
		/// </summary>
		public Vector2(Vector3 source)
		{
			if (source == null)
			{
				throw new BaseArgumentNullException("source");
			}
			x = source.x;
			y = source.y;
		}

		/// <summary>
		/// Projects a 3D vector along the given axis: the two other coordinates remain, in x, y, z order.
		/// </summary>
		public Vector2(Vector3 source, Util.AxisType dropAxis)
		{
			if (source == null)
			{
				throw new BaseArgumentNullException("source");
			}
			x = dropAxis == Util.AxisType.XAxis ? source.y : source.x;
			y = dropAxis == Util.AxisType.ZAxis ? source.y : source.z;
		}

		/// <summary>
		/// The origin, as a new instance on every call so the shared value cannot be changed.
		/// </summary>
		public static Vector2 zeroVector => new Vector2();

		//-------------------Properties-------------------------------------------------
		public double Length => Math.Sqrt(x * x + y * y);

		public double LengthSquared => x * x + y * y;

		/// <summary>
		/// Direction angle in radians measured from the positive x axis, in (-PI, PI].
		/// </summary>
		public double Angle => Math.Atan2(y, x);

		//-------------------Methods----------------------------------------------------
		public object Clone()
		{
			return new Vector2(this);
		}

		/// <summary>
		/// Copies x and y from source; the tag is left unchanged.
		/// </summary>
		public void CopyValuesFrom(Vector2 source)
		{
			x = source.x;
			y = source.y;
		}

		/// <summary>
		/// Copies x and y into dest; the tag of dest is left unchanged.
		/// </summary>
		public void CopyValuesTo(Vector2 dest)
		{
			dest.x = x;
			dest.y = y;
		}

		/// <summary>
		/// z component of the 3D cross product; positive when v turns counter-clockwise from this.
		/// </summary>
		public double CrossProduct(Vector2 v)
		{
			return x * v.y - y * v.x;
		}

		public double GetDistanceTo(Vector2 p)
		{
			double dx = p.x - x;
			double dy = p.y - y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		public Vector2 Inverted()
		{
			return new Vector2(-x, -y);
		}

		public Vector2 Subtracted(Vector2 v)
		{
			return new Vector2(x - v.x, y - v.y);
		}

		/// <summary>
		/// A direction counts as negative when it points to negative x, or straight down to
		/// negative y when x is zero within Util.EpsDefault.
		/// </summary>
		public bool IsNegative()
		{
			if (Math.Abs(x) <= Util.EpsDefault)
			{
				return y < 0.0;
			}
			return x < 0.0;
		}

		/// <summary>
		/// Scales the vector to length 1. A zero vector is left unchanged.
		/// </summary>
		public void Normalize()
		{
			double len = Length;
			if (len > 0.0)
			{
				x /= len;
				y /= len;
			}
		}

		public bool NearEqual(Vector2 v)
		{
			return NearEqual(this, v, Util.GeoEps2D);
		}

		public bool NearEqual(Vector2 v, double tolerance)
		{
			return NearEqual(this, v, tolerance);
		}

		public static bool NearEqual(Vector2 a, Vector2 b)
		{
			return NearEqual(a, b, Util.GeoEps2D);
		}

		/// <summary>
		/// True when the distance between a and b is at most tolerance.
		/// </summary>
		public static bool NearEqual(Vector2 a, Vector2 b, double tolerance)
		{
			return a.GetDistanceTo(b) <= tolerance;
		}

		/// <summary>
		/// Cross product of (b - a) and (c - a): positive when c lies left of the directed line
		/// a→b (counter-clockwise turn), negative when right, zero when collinear.
		/// </summary>
		public static double N1(Vector2 a, Vector2 b, Vector2 c)
		{
			return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
		}

		public Util.VectorSide GetLocation(Vector2 a, Vector2 b)
		{
			return GetLocation(a, b, Util.GeoEps2D);
		}

		/// <summary>
		/// Side of this point relative to the directed line a→b. As in Line2.GetLocation, the
		/// tolerance is applied to the cross product, not to a distance.
		/// </summary>
		public Util.VectorSide GetLocation(Vector2 a, Vector2 b, double tolerance)
		{
			double f = N1(a, b, this);
			if (Util.NearZero(f, tolerance))
			{
				return Util.VectorSide.Collinear;
			}
			return (f > 0.0) ? Util.VectorSide.LeftSide : Util.VectorSide.RightSide;
		}

		public bool OnLeftSide(Vector2 a, Vector2 b)
		{
			return GetLocation(a, b) == Util.VectorSide.LeftSide;
		}

		/// <summary>
		/// True when p1 and p2 are on the same side of the line through a and b; a point on the
		/// line counts for either side.
		/// </summary>
		public static bool OnSameSide(Vector2 p1, Vector2 p2, Vector2 a, Vector2 b)
		{
			return N1(a, b, p1) * N1(a, b, p2) >= 0.0;
		}

		/// <summary>
		/// True when this point is within Util.GeoEps2D of the segment a-b.
		/// </summary>
		public bool OnLineSegment(Vector2 a, Vector2 b)
		{
			return DistanceToSegment(this, a, b) <= Util.GeoEps2D;
		}

		/// <summary>
		/// Distance from p to the nearest point of the segment a-b.
		/// </summary>
		internal static double DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			double dx = b.x - a.x;
			double dy = b.y - a.y;
			double len2 = dx * dx + dy * dy;
			double u = 0.0;
			if (len2 > 0.0)
			{
				u = ((p.x - a.x) * dx + (p.y - a.y) * dy) / len2;
				u = Math.Max(0.0, Math.Min(1.0, u));
			}
			double ex = a.x + u * dx - p.x;
			double ey = a.y + u * dy - p.y;
			return Math.Sqrt(ex * ex + ey * ey);
		}

		/// <summary>
		/// Angle in radians (0..PI) at vertex between the directions to a and to b.
		/// </summary>
		public static double AngleBetweenThreePoints(Vector2 vertex, Vector2 a, Vector2 b)
		{
			double ax = a.x - vertex.x;
			double ay = a.y - vertex.y;
			double bx = b.x - vertex.x;
			double by = b.y - vertex.y;
			return Math.Abs(Math.Atan2(ax * by - ay * bx, ax * bx + ay * by));
		}

		//-------------------Transformations (in place)---------------------------------
		public void Translate(double dx, double dy)
		{
			x += dx;
			y += dy;
		}

		public void Translate(Vector2 offset)
		{
			x += offset.x;
			y += offset.y;
		}

		public void Scale(double sx, double sy)
		{
			x *= sx;
			y *= sy;
		}

		/// <summary>
		/// Rotates counter-clockwise about the origin; angle in radians.
		/// </summary>
		public void Rotate(double angle)
		{
			Rotate(0.0, 0.0, Math.Sin(angle), Math.Cos(angle));
		}

		/// <summary>
		/// Rotates counter-clockwise about center; angle in radians.
		/// </summary>
		public void Rotate(Vector2 center, double angle)
		{
			Rotate(center.x, center.y, Math.Sin(angle), Math.Cos(angle));
		}

		/// <summary>
		/// Rotates about center with the precomputed sine and cosine of the angle.
		/// </summary>
		public void Rotate(Vector2 center, double sin, double cos)
		{
			Rotate(center.x, center.y, sin, cos);
		}

		private void Rotate(double cx, double cy, double sin, double cos)
		{
			double dx = x - cx;
			double dy = y - cy;
			x = cx + dx * cos - dy * sin;
			y = cy + dx * sin + dy * cos;
		}

		/// <summary>
		/// Transforms the point as the row vector (x, y, 0, 1) times matrix.
		/// </summary>
		public void Transform(Matrix4 matrix)
		{
			double nx = x * matrix[0, 0] + y * matrix[1, 0] + matrix[3, 0];
			double ny = x * matrix[0, 1] + y * matrix[1, 1] + matrix[3, 1];
			x = nx;
			y = ny;
		}

		//-------------------Operators--------------------------------------------------
		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator -(Vector2 a)
		{
			return new Vector2(-a.x, -a.y);
		}

		public static Vector2 operator *(double s, Vector2 a)
		{
			return new Vector2(a.x * s, a.y * s);
		}

		public static Vector2 operator /(Vector2 a, double s)
		{
			return new Vector2(a.x / s, a.y / s);
		}

		/// <summary>
		/// Exact comparison of the coordinates; the tag is not compared. NearEqual allows a tolerance.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			return !(a is null) && !(b is null) && a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2 a, Vector2 b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Exact comparison of the coordinates, as with ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this == (obj as Vector2);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() * 397);
		}
	}
}
