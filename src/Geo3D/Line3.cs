using Cad.JalneRel.Geo2D;
using Cad.CyUtil;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// A 3d line.
	/// </summary>
	[Serializable()]
	public class Line3 : IGeo3D, ITransformable, ICloneable, ISerializable
	{
		/// <summary>
		/// Result categories for line-to-line intersection tests; the numeric values are explicit,
		/// so keep them stable if they are stored or compared as integers.
		/// </summary>
		public enum IntersectLineResult
		{
			None = 0,
			Outside = 1,
			InsideBoth = 2,
			InsideObject = 3,
			InsideSubject = 4,
		}

		/// <summary>
		/// Starting point of the line.
		/// </summary>
		public Vector3 p1;

		/// <summary>
		/// Ending point of the line.
		/// </summary>
		public Vector3 p2;

		/// <summary>
		/// User data carried along by the copy constructor and the Line2 conversion; it is not
		/// written by GetObjectData, so a deserialized line always has a null tag.
		/// </summary>
		object tag = null;

		#region Constructor

		/// <summary>
		/// Creates a new instance of the 'Line3' class.
		/// </summary>
		public Line3()
		{
			p1 = new Vector3();
			p2 = new Vector3();
			tag = null;
		}

		/// <summary>
		/// Creates a new instance of the 'Line3' class.
		/// </summary>
		/// <param name="x1">X-coordinate of the start point.</param>
		/// <param name="y1">Y-coordinate of the start point.</param>
		/// <param name="z1">Z-coordinate of the start point.</param>
		/// <param name="x2">X-coordinate of the end point.</param>
		/// <param name="y2">Y-coordinate of the end point.</param>
		/// <param name="z2">Z-coordinate of the end point.</param>
		public Line3(double x1, double y1, double z1, double x2, double y2, double z2)
		{
			p1 = new Vector3(x1, y1, z1);
			p2 = new Vector3(x2, y2, z2);
			tag = null;
		}

		/// <summary>
		/// Creates a new instance of the 'Line3' class.
		/// </summary>
		/// <param name="p1">Start point.</param>
		/// <param name="p2">End point.</param>
		public Line3(Vector3 p1, Vector3 p2)
		{
			if (p1 == null)
				throw new BaseArgumentNullException("p1", "trying to initialize a 'Line3' object");
			if (p2 == null)
				throw new BaseArgumentNullException("p2", "trying to initialize a 'Line3' object");
			// The points are cloned so that later moves of this line never change the caller's
			// vectors, and the reverse.
			this.p1 = (Vector3)p1.Clone();
			this.p2 = (Vector3)p2.Clone();
			tag = null;
		}

		/// <summary>
		/// Creates a new instance of the 'Line3' class.
		/// </summary>
		/// <param name="p1">First point of the line.</param>
		/// <param name="dir">Direction of the line.</param>
		/// <param name="length">Length of the line.</param>
		public Line3(Vector3 p1, Vector3 dir, double length)
		{
			if (p1 == null)
				throw new BaseArgumentNullException("p1", "trying to initialize a 'Line3' object");
			if (dir == null)
				throw new BaseArgumentNullException("dir", "trying to initialize a 'Line3' object");
			this.p1 = (Vector3)p1.Clone();
			// p2 is built from the parameter p1, not the clone, so the new line and the caller's
			// vector stay separate; dir is not normalized here, so p2 lies length times the dir
			// vector away, e.g. dir (2,0,0) and length 3 give p2 = p1 + (6,0,0).
			p2 = p1 + dir * length;
			tag = null;
		}

		/// <summary>
		/// Creates a new instance of the 'Line3' class.
		/// </summary>
		/// <param name="line">2D line that will be converted.</param>
		public Line3(Line2 line)
		{
			if (line == null)
				throw new BaseArgumentNullException("line", "trying to initialize a 'Line3' object");
			// The 2D line has no z, so both points are built from its 2D points; the tag is
			// shared, not copied.
			p1 = new Vector3(line.StartPoint);
			p2 = new Vector3(line.EndPoint);
			tag = line.Tag;
		}

		/// <summary>
		/// Creates a new instance of the 'Line3' class.
		/// </summary>
		/// <param name="sourceLine">The source line.</param>
		public Line3(Line3 sourceLine)
		{
			if (sourceLine == null)
				throw new BaseArgumentNullException("sourceLine", "trying to initialize a 'Line3' object");
			p1 = (Vector3)sourceLine.p1.Clone();
			p2 = (Vector3)sourceLine.p2.Clone();
			tag = sourceLine.tag;
		}

		/// <summary>
		/// Constructor for the serialization.
		/// </summary>
		protected Line3(SerializationInfo info, StreamingContext context)
		{
			// Keys "P1" and "P2" must match the names written in GetObjectData, or stored lines
			// can no longer be read.
			p1 = (Vector3)info.GetValue("P1", typeof(Vector3));
			p2 = (Vector3)info.GetValue("P2", typeof(Vector3));
		}

		#endregion Constructor

		#region ITransformable Members

		/// <summary>
		/// Transforms this instance using the specified matrix.
		/// </summary>
		/// <param name="matrix">4x4 transformation matrix to transform by.</param>
		public void Transform(Matrix4 matrix)
		{
			// Both points are changed in place, so any code holding a reference to p1 or p2 sees
			// the new coordinates.
			p1.Transform(matrix);
			p2.Transform(matrix);
		}

		#endregion ITransformable Members

		#region IGeo3D Members

		/// <summary>
		/// Gets the bounding-box that encloses this line.
		/// </summary>
		/// <returns>The created 'BBox3' object.</returns>
		public BBox3 GetBBox()
		{
			return new BBox3(	Util.Min(p1.x, p2.x),
												Util.Min(p1.y, p2.y),
												Util.Min(p1.z, p2.z),
												Util.Max(p1.x, p2.x),
												Util.Max(p1.y, p2.y),
												Util.Max(p1.z, p2.z));
		}
    /// <summary>
    /// Translates the 'Line3' object by a vector.
    /// </summary>
    /// <param name="translation">Translation vector.</param>
    public void Translate(Vector3 translation)
    {
      p1.Translate(translation);
      p2.Translate(translation);
    }
		/// <summary>
		/// Rotates this instance.
		/// </summary>
		/// <param name="center">Rotation center.</param>
		/// <param name="axis">Rotation axis.</param>
		/// <param name="angle">The rotation angle given in radian.</param>
		public void Rotate(Vector3 center, Vector3 axis, double angle)
		{
			// Sine and cosine are computed once and passed to both points, which saves a second
			// evaluation and gives both the same rotation.
			double sin = Util.Sin(angle);
			double cos = Util.Cos(angle);

			p1.Rotate(center, axis, sin, cos);
			p2.Rotate(center, axis, sin, cos);
		}

		/// <summary>
		/// Copy the specified instance values to another instance.
		/// </summary>
		/// <param name="destination">Instance to copy values to.</param>
		public void CopyValuesTo(IGeo3D destination)
		{
			if (destination == null)
				throw new BaseArgumentNullException("destination");
			// Copying onto itself would do nothing, so it returns at once.
			if (destination == this)
				return;

			Line3 dest = destination as Line3;
			if (dest == null)
				throw new BaseArgumentNullException("destination", "Parameter has not the type 'Line3'.");

			// Values are copied into the destination's existing point objects, so references
			// others hold to dest.p1 or dest.p2 stay valid.
			p1.CopyValuesTo(dest.p1);
			p2.CopyValuesTo(dest.p2);
		}

		/// <summary>
		/// Copy values from the specified instance to another instance.
		/// </summary>
		/// <param name="source">Instance to copy values from.</param>
		public void CopyValuesFrom(IGeo3D source)
		{
			if (source == null)
				throw new BaseArgumentNullException("source");
			if (source == this)
				return;
			// The source does the copy, so copying from a different geometry type fails there.
			source.CopyValuesTo(this);
		}

		/// <summary>
		/// Creates a deep copy of this instance.
		/// </summary>
		/// <returns>The new cloned object.</returns>
		public object Clone()
		{
			// The copy constructor clones both points, so the clone shares no vectors with this
			// line; only the tag object is shared.
			return new Line3(this);
		}

		#endregion IGeo3D Members

		#region ISerializable Members

		/// <summary>
		/// Populates a System.Runtime.Serialization.SerializationInfo with the data needed to serialize the object.
		/// </summary>
		/// <param name="info">The System.Runtime.Serialization.SerializationInfo to populate with data.</param>
		/// <param name="context">The destination for this serialization (see System.Runtime.Serialization.StreamingContext).</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("P1", p1);
			info.AddValue("P2", p2);
		}

		#endregion ISerializable Members

		#region Properties

		/// <summary>
		/// Gets or sets the user-defined value.
		/// </summary>
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Gets the angle of this line to the x-axis. Good to work with lines on the xy-plane.
		/// </summary>
		public double Angle
		{
			get
			{
				double dx = p2.x - p1.x;
				double dy = p2.y - p1.y;

				// Start and end point are equal in the xy-plane.
				if (Util.Abs(dx) < Util.EpsDefault && Util.Abs(dy) < Util.EpsDefault)
					return 0.0;
				// Result is in the range -PI..PI, e.g. a line from (0,0) to (-1,-1) gives -3PI/4.
				return Util.Atan2(dy, dx);
			}
		}

		/// <summary>
		/// Gets the inclination of the line (works only on the xy-plane).
		/// </summary>
		public double Inclination
		{
			get
			{
				double dx = p2.x - p1.x;
				double dy = p2.y - p1.y;
				double ang = 0.0;
				// These tests compare dx without Abs, so any negative dx also enters them; the
				// Atan2 step below then replaces the value whenever |dx| is above the precision.
				if (dx <= Util.EpsDefault && dy > 0)
					ang = Util.HalfPI;
				if (dx <= Util.EpsDefault && dy < 0)
					ang = -Util.HalfPI;
				if (Util.Abs(dx) > Util.EpsDefault)
					ang = Util.Atan2(dy, dx);
				// Negative angles are shifted by 2PI so the result lies in 0..2PI, e.g. -PI/2
				// becomes 3PI/2.
				if (dy < 0.0)
					ang = Util.TwoPI + ang;
				return ang;
			}
		}

		/// <summary>
		/// Gets the length of this line.
		/// </summary>
		public double Length
		{
			get
			{
				return p1.GetDistanceTo(p2);
			}
		}

		/// <summary>
		/// Gets the slope of this line.
		/// </summary>
		public double Slope
		{
			get
			{
				// A line of near zero length returns 0 instead of dividing 0 by 0.
				if (Length < Util.EpsDefault)
					return 0.0;

				// A vertical line in the xy-plane reports double.MaxValue in place of an infinite
				// slope, whichever way y runs.
				if (Util.Abs(p2.x - p1.x) < Util.EpsDefault)
					return double.MaxValue;

				return (p2.y - p1.y) / (p2.x - p1.x);
			}
		}
		#endregion Properties

		#region Misc methods
		/// <summary>
		/// Translates the specified line.
		/// </summary>
		/// <param name="dx">X-translation value.</param>
		/// <param name="dy">Y-translation value.</param>
		/// <param name="dz">Z-translation value.</param>
		public void Translate(double dx, double dy, double dz)
		{
			p1.Translate(dx, dy, dz);
			p2.Translate(dx, dy, dz);
		}

		/// <summary>
		/// Swaps p1 and p2.
		/// </summary>
		public void SwapPoints()
		{
			// p1 must be saved in a new vector first, because CopyValuesFrom overwrites p1 in
			// place.
			Vector3 p3 = new Vector3(p1);
			p1.CopyValuesFrom(p2);
			p2.CopyValuesFrom(p3);
		}

		/// <summary>
		/// Gets the distance of this line to the specified point.
		/// </summary>
		/// <param name="p">Reference point.</param>
		/// <returns>The distance</returns>
		public double GetDistanceTo(Vector3 p)
		{
			// When the line is a single point, or the point is one of its ends, the three points
			// would not define a plane, so 0 is returned first.
			if (p1.NearEqual(p2) || p1.NearEqual(p) || p2.NearEqual(p))
				return 0.0;

			// The plane through both ends and the point turns the distance into a 2D problem.
			return GetDistanceTo(p, new Plane(p1, p2, p));
		}

		/// <summary>
		/// Gets the distance of the line to the specified point using the specified plane.
		/// </summary>
		/// <param name="p">The point.</param>
		/// <param name="plane">The plane.</param>
		/// <returns>The distance.</returns>
		public double GetDistanceTo(Vector3 p, Plane plane)
		{
			// A null plane also returns 0, like the degenerate cases above.
			if (p1.NearEqual(p2) || p1.NearEqual(p) || p2.NearEqual(p) || plane == null)
				return 0;

			// The point and a copy of the line are moved into the plane's own coordinates, where
			// only x and y are used.
			Vector3 projectedPoint = plane.Project(p);
			Matrix4 m = plane.CreateInverseMatrix();
			Line3 cpLine = new Line3(this);
			cpLine.Transform(m);
			Vector3 transformedPoint = projectedPoint.Transformed(m);

			double a = cpLine.p2.x - cpLine.p1.x;
			double b = cpLine.p2.y - cpLine.p1.y;
			double c = transformedPoint.x - cpLine.p1.x;
			double d = transformedPoint.y - cpLine.p1.y;

			if (Util.Abs(a) < Util.EpsDefault &&
				Util.Abs(b) < Util.EpsDefault)
				return Util.Sqrt(c * c + d * d);

			// The 2D cross product over the line length gives a signed distance: the sign shows
			// which side of the line the point lies on. Example: line (0,0)-(2,0), point (1,3):
			// a=2, b=0, c=1, d=3, result (2*3-0)/2 = 3.
			return (a * d - b * c) / Util.Sqrt(a * a + b * b);
		}

		/// <summary>
		/// Calculates lambda value of a perpendicula from a given point to the line.
		/// </summary>
		/// <param name="point">The given point.</param>
		/// <returns>The lambda value of the perpendicular.</returns>
		public double GetLambdaPerpendicular(Vector3 point)
		{
			// Normalize
			Vector3 linevector = Vector3.Normalize(p2 - p1);
			// If lines have zero length, there is no intersection
			if (Vector3.DotProduct(linevector, linevector) < 1e-10)
				return 1e+30;

			// Calculate perpendicular
			return Vector3.DotProduct(linevector, point - p1);
		}
		/// <summary>
		/// Gets the direction of this line (not normalized).
		/// </summary>
		/// <returns>The calculated direction.</returns>
		public Vector3 GetDirection()
		{
			return GetDirection(false);
		}

		/// <summary>
		/// Gets the direction of this line.
		/// </summary>
		/// <param name="normalized">True, if you want a normalized vector.</param>
		/// <returns>The calculated direction.</returns>
		public Vector3 GetDirection(bool normalized)
		{
			// The subtraction yields a new vector, so normalizing it leaves p1 and p2 unchanged.
			Vector3 v = this.p2 - this.p1;
			if (normalized)
				v.Normalize();
			return v;
		}

		/// <summary>
		/// Creates a new instance of the 'Line3' class with a defined distance to this line.
		/// </summary>
		/// <param name="distance">Distance from this line.</param>
		/// <param name="plane">Plane where the new line will be created.</param>
		/// <returns>The created line.</returns>
		public Line3 CreateParallel(double distance, Plane plane)
		{
			Line3 result = new Line3();

			if (plane != null)
			{
				// The line is moved into the plane's coordinates, offset there in x and y, and
				// moved back with the inverse matrix, so the offset lies in the given plane.
				Matrix4 mat = plane.CreateInverseMatrix();

				Line3 thisLine = new Line3(this);
				thisLine.Transform(mat);
				thisLine.CreateParallel(distance, result);
				result.Transform(mat.Inverse());
			}
			else
				CreateParallel(distance, result);

			return result;
		}

		/// <summary>
		/// Creates a new instance of the 'Line3' class with a defined distance to this line.
		/// </summary>
		/// <param name="distance">Distance from this line.</param>
		/// <returns>The created line.</returns>
		public Line3 CreateParallel(double distance)
		{
			Line3 result = new Line3();
			CreateParallel(distance, result);
			return result;
		}

		/// <summary>
		/// Creates a new instance of the 'Line3' class with a defined distance to this line.
		/// </summary>
		/// <param name="distance">Distance from this line.</param>
		/// <param name="result">The created line.</param>
		public void CreateParallel(double distance, Line3 result)
		{
			if (result == null)
				throw new BaseArgumentNullException("result");
			// Only x and y are used: the offset lies in the xy-plane and the z values of result
			// are never written.
			double xrange = (p2.x - p1.x);
			double yrange = (p2.y - p1.y);
			double length = Util.Sqrt(xrange * xrange + yrange * yrange);
			// A line with no extent in the xy-plane has no defined normal there, so the result
			// gets a plain copy and a warning is logged.
			if (length < Util.EpsDefault)
			{
				Logging.Log(this, "CreateParallel", "'Line3' object has zero length.", LoggingType.Warning);
				result.CopyValuesFrom(this);
				return;
			}
			// (k1, -k2) is the unit normal turned clockwise from the direction, so a positive
			// distance goes to the right side. Example: p1 (0,0), p2 (10,0), distance 2 gives
			// result (0,-2)-(10,-2).
			double k1 = yrange / length;
			double k2 = xrange / length;

			double dx = distance * k1;
			double dy = distance * -k2;
			result.p1.x = p1.x + dx;
			result.p1.y = p1.y + dy;
			result.p2.x = p2.x + dx;
			result.p2.y = p2.y + dy;
		}

		/// <summary>
		/// Gets a parallel line of this line within the specified plane - be careful!
		/// </summary>
		/// <param name="distance">The distance.</param>
		/// <param name="plane">The plane.</param>
		/// <returns>The created line.</returns>
		public Line3 CreateParallelEx(double distance, Plane plane)
		{
			Line3 result = new Line3();
			CreateParallelEx(distance, plane, result);
			return result;
		}

		/// <summary>
		/// Gets a parallel line of this line within the specified plane - be careful!
		/// </summary>
		/// <param name="distance">The distance.</param>
		/// <param name="plane">The plane.</param>
		/// <param name="result">The created line.</param>
		public void CreateParallelEx(double distance, Plane plane, Line3 result)
		{
			if (result == null)
				throw new BaseArgumentNullException("result");
			// The result is first set to this line, then moved as a whole along the in-plane
			// normal; plane must not be null.
			result.CopyValuesFrom(this);

			// Normal cross direction is perpendicular to the line and lies in the plane; the minus
			// sign sets which side a positive distance goes to.
			Vector3 v1 = plane.Normal.CrossProduct(GetDirection(true));
			result.Translate(v1 * -distance);
		}

		/// <summary>
		/// Creates a vector which is collinear to line:
		/// </summary>
		/// <param name="distFromP1">Distance from p1 of line.
		/// <remarks>
		/// If the distance is 0.0, this vector is equal to p1 of the line,
		/// negative distances lie before p1.
		/// </remarks>
		/// </param>
		/// <returns>Collinear vector.</returns>
		public Vector3 CreateCollinearPoint(double distFromP1)
		{
			double h = this.Length;
			if (h < Util.EpsDefault)
				throw new InvalidOperationException("'Line3' object has zero length.");

			// A distance of near zero returns a copy of p1 directly, which avoids small rounding
			// offsets.
			if (Util.Abs(distFromP1) > Util.EpsDefault)
			{
				// Each coordinate moves in proportion to the unit direction, e.g. a line
				// (0,0,0)-(0,0,4) with distance 2 gives (0,0,2); negative distances lie before p1.
				double dx = distFromP1 * (this.p2.x - this.p1.x) / h;
				double dy = distFromP1 * (this.p2.y - this.p1.y) / h;
				double dz = distFromP1 * (this.p2.z - this.p1.z) / h;
				return new Vector3(this.p1.x + dx, this.p1.y + dy, this.p1.z + dz);
			}
			else
			{
				return new Vector3(this.p1);
			}
		}


		/// <summary>
		/// Creates a vector which is collinear to line:
		/// </summary>
		/// <param name="u">Parameter between 0 and 1.
		/// <remarks>
		/// If u is 0.0, this vector is equal to p1 of the line,
		///       1.0                            p2 of
		///      -0.5							half the line with p1 and p2 reversed
		/// </remarks>
		/// </param>
		/// <returns>Collinear vector.</returns>
		public Vector3 CreateCollinearPointEx(double u)
		{
			double d = this.Length;
			if (d < Util.EpsDefault)
				throw new InvalidOperationException("'Line3' object has zero length.");

			// u is scaled by the length, e.g. u=0.5 on a line of length 8 gives a point 4 from p1.
			double dist = u * d;
			return CreateCollinearPoint(dist);

		}


		/// <summary>
		/// Extends this line.
		/// </summary>
		/// <param name="atStart">The extension length for p1.</param>
		/// <param name="atEnd">The extension length for p2.</param>
		public void Extend(double atStart, double atEnd)
		{
			// A negative distance from p1 moves p1 outward, so a positive atStart lengthens the
			// line at its start.
			if (!Util.NearZero(atStart))
			{
				Vector3 v = this.CreateCollinearPoint(-atStart);
				p1.CopyValuesFrom(v);
			}
			if (!Util.NearZero(atEnd))
			{
				// The ends are swapped so the same start-side step can extend p2, then swapped
				// back so the direction stays the same. The length is read again after p1 has
				// moved, but the direction does not change, so the result is the same.
				this.SwapPoints();
				Vector3 v = this.CreateCollinearPoint(-atEnd);
				p1.CopyValuesFrom(v);
				this.SwapPoints();
			}
		}

		/// <summary>
		/// Gets the perpendicular point of a line.
		/// </summary>
		/// <param name="lineP1">First point of the line.</param>
		/// <param name="lineP2">Second point of the line.</param>
		/// <param name="point">The point for which the perpendicular point is calculated.</param>
		/// <returns>The vector of the perpendicular point.</returns>
		public static Vector3 PerpendicularPoint(Vector3 lineP1, Vector3 lineP2, Vector3 point)
		{
			// The line is treated as unbounded: the returned foot point can lie outside the
			// segment.
			double dx = lineP2.x - lineP1.x;
			double dy = lineP2.y - lineP1.y;
			double dz = lineP2.z - lineP1.z;

			double d = dx * dx + dy * dy + dz * dz;

			// If line's length is zero, the perpendicular point can not be calculated.
			if (d < 1.0000000000000002e-10)
				throw new InvalidOperationException("Line has zero length.");

			// Terms (ending a and b) = 0: (ax + by + cz + d = 0) [General formula of a plane]
			// Insert x = p.x + (p2.x - p.x) * r, y = p.y + (p2.y - p.y) * r, z = p.z + (p2.z - p.z) * r in plane.
			d = ((point.x - lineP1.x) * dx + (point.y - lineP1.y) * dy + (point.z - lineP1.z) * dz) / d;

			// Calculate and return point.
			return new Vector3(lineP1.x + d * dx, lineP1.y + d * dy, lineP1.z + d * dz);
		}

		/// <summary>
		/// Gets a point perpendicular to this line (relative to the y-axis) at one of its end points.
		/// </summary>
		/// <param name="length">Distance of the point from the end point.</param>
		/// <param name="fromP1">True to start from p1, false to start from p2.</param>
		/// <returns>The calculated point.</returns>
		public Vector3 PerpendicularPoint(float length, bool fromP1)
		{
			// Crossing the direction with the y-axis gives a vector perpendicular to both; for a
			// line parallel to y this is the zero vector.
			Vector3 PerpVectorNegative = Vector3.CrossProduct(
					Vector3.Normalize(new Vector3(this.p2.x - this.p1.x, this.p2.y - this.p1.y, this.p2.z - this.p1.z)), new Vector3(0, 1, 0));
			PerpVectorNegative = Vector3.Normalize(PerpVectorNegative) * length;

			return Vector3.Add(fromP1 ? this.p1 : this.p2, PerpVectorNegative);
		}
		/// <summary>
		/// Gets the perpendicular point of the specified point on this line.
		/// </summary>
		/// <param name="point">The point for which the perpendicular point is calculated.</param>
		/// <returns>The vector of the perpendicular point.</returns>
		public Vector3 PerpendicularPoint(Vector3 point)
		{
			return PerpendicularPoint(p1, p2, point);
		}


		/// <summary>
		/// Gets the angle to reference plane.
		/// </summary>
		/// <param name="refPlane">Reference plane.</param>
		/// <returns>Angle to defined plane.</returns>
		public double GetAngleTo(Util.PlaneType refPlane)
		{
			double a = 0.0;
			double b = 0.0;
			// For each plane, a is the extent inside the plane and b the extent along the third
			// axis, so Atan2(b, a) is the angle in -PI/2..PI/2 between the line and the plane; any
			// other enum value keeps a and b at 0.
			switch (refPlane)
			{
				case Util.PlaneType.PlaneXY:
					a = Util.Sqrt((p2.x - p1.x) * (p2.x - p1.x) + (p2.y - p1.y) * (p2.y - p1.y));
					b = p2.z - p1.z;
					break;
				case Util.PlaneType.PlaneXZ:
					a = Util.Sqrt((p2.x - p1.x) * (p2.x - p1.x) + (p2.z - p1.z) * (p2.z - p1.z));
					b = p2.y - p1.y;
					break;
				case Util.PlaneType.PlaneYZ:
					a = Util.Sqrt((p2.y - p1.y) * (p2.y - p1.y) + (p2.z - p1.z) * (p2.z - p1.z));
					b = p2.x - p1.x;
					break;
			}

			// Line is perpendicular to the plane with no extent or its start and end points are the same.
			if (Util.Abs(a) < Util.EpsDefault && Util.Abs(b) < Util.EpsDefault)
				return 0.0;

			// Else: return angle.
			return Util.Atan2(b, a);
		}

		/// <summary>
		/// Projects the specified point onto this line.
		/// </summary>
		/// <param name="point">The point to project.</param>
		/// <returns>The projected point.</returns>
		public Vector3 Project(Vector3 point)
		{
			return Project(point, Util.EpsDefault);
		}

		/// <summary>
		/// Projects the specified point onto this line.
		/// </summary>
		/// <param name="point">The point to project.</param>
		/// <param name="tolerance">Minimum length of the line.</param>
		/// <returns>The projected point.</returns>
		public Vector3 Project(Vector3 point, double tolerance)
		{
			if (point == null)
				throw new BaseArgumentNullException("point");

			// Get the dir-vector of this line.
			Vector3 dir = this.p2 - this.p1;

			// Squared lengths are compared with the squared tolerance, which avoids a square root.
			double length = dir.LengthSquared;

			// Line has zero length.
			if (length < tolerance * tolerance)
				throw new InvalidOperationException("Line has zero length.");

			dir.Normalize();
			// Get the perpendicular of this line and point.
			length = Vector3.DotProduct(dir, point - this.p1);

			// At the end: Return this.p1 + v * r.
			return this.p1 + length * dir;
		}

		/// <summary>
		/// Intersections the specified plane.
		/// </summary>
		/// <param name="plane">The intersectingplane.</param>
		/// <returns>Result of the intersection.</returns>
		public IntersectionResult Intersection(Plane plane)
		{
			return plane.Intersection(this);
		}

		/// <summary>
		/// Intersects with the specified plane.
		/// </summary>
		/// <param name="plane">The intersectingplane.</param>
		/// <returns>A new <see cref="IntersectionResult"/>-object.</returns>
		public IntersectionResult IntersectionNew(Plane plane)
		{
			Line3 line = new Line3(this);
			// line.p1 is a copy of this.p1, so this test depends only on how Collinear treats its
			// arguments.
			if (line.p1.Collinear(this.p1, this.p2))
				line.SwapPoints();
			return plane.Intersection(line);
		}

		/// <summary>
		/// Intersections the specified line.
		/// </summary>
		/// <param name="line">The intersectingline.</param>
		/// <returns>Result of the intersection.</returns>
		public IntersectionResult Intersection(Line3 line)
		{
			// A plane through this line and line.p1; if line.p2 is off this plane the lines are
			// skew and an empty result is returned.
			Plane thisPlane = new Plane(this.p1, this.p2, line.p1);
			if (!Util.NearZero(Util.Abs(thisPlane.GetDistance(line.p2))))
			{
				return new IntersectionResult();
			}
			// Both lines are moved into the plane's coordinates, so the intersection can be solved
			// in 2D with x and y only.
			Matrix4 matrix = thisPlane.CreateInverseMatrix();
			Line3 ccmLine = (Line3)this.Clone();
			ccmLine.Transform(matrix);
			Line3 bbmLine = (Line3)line.Clone();
			bbmLine.Transform(matrix);
			Line2 line2D1 = new Line2(ccmLine.p1.x, ccmLine.p1.y, ccmLine.p2.x, ccmLine.p2.y);
			Line2 line2D2 = new Line2(bbmLine.p1.x, bbmLine.p1.y, bbmLine.p2.x, bbmLine.p2.y);
			IntersectionResult result = line2D1.Intersection(line2D2);
			if (result.IsIntersecting)
			{
				Vector3 vector = new Vector3(result.Intersection2);
				// The 2D point is moved back with the inverse matrix, so the returned point is in
				// world coordinates; the lambdas come from the 2D result unchanged.
				vector.Transform(matrix.Inverse());
				return new IntersectionResult(result.IsIntersecting, result.LambdaA, result.LambdaB,
				vector);
			}
			return result;
		}

		/// <summary>
		/// Intersects with the specified line.
		/// </summary>
		/// <param name="line">The intersectingline.</param>
		/// <returns>A new <see cref="IntersectionResult"/>-object.</returns>
		public IntersectionResult IntersectionNew(Line3 line)
		{
			Line3 line2 = new Line3(line);
			// The second line is reversed when its start lies on the line through this one, so the
			// plane built in Intersection uses its other point.
			if (line.p1.Collinear(this.p1, this.p2))
				line2.SwapPoints();
			return this.Intersection(line2);
		}


		/// <summary>
		/// Checks if a point is on the line.
		/// </summary>
		/// <param name="point">The point that will be checked.</param>
		/// <returns>True, if the point is on the line. Otherwise false.</returns>
		public bool OnLineSegment(Vector3 point)
		{
			return OnLineSegment(point, Util.EpsDefault);
		}

		/// <summary>
		/// Checks if a point is on the line.
		/// </summary>
		/// <param name="point">The point that will be checked.</param>
		/// <param name="tolerance">Tolerance.</param>
		/// <returns>True, if the point is on the line. Otherwise false.</returns>
		public bool OnLineSegment(Vector3 point, double tolerance)
		{
			double absTol = Util.Abs(tolerance);

			// The distance test comes first; the parameter then limits the point to the segment
			// with the same tolerance on both ends.
			if (Util.Abs(this.GetDistanceTo(point)) < absTol)
			{
				double t = SegmentParameter(point, absTol);
				return (((-tolerance < t) && (t < (1.0 + tolerance))));
			}

			return false;
		}

		/// <summary>
		/// Gets the parameter of the point within the line-segment (if it's on the line)
		/// </summary>
		/// <param name="point">the point</param>
		/// <returns>The segment parameter. Normal values in the range 0..1.</returns>
		/// <remarks>Doesn't check if the point is actually on the line.  Might result in 
		/// non-useful values if it is not.</remarks>
		public double SegmentParameter(Vector3 point)
		{
			return SegmentParameter(point, Util.EpsDefault);
		}

		/// <summary>
		/// Gets the parameter of the point within the line-segment (if it's on the line)
		/// </summary>
		/// <param name="point">the point</param>
		/// <param name="tolerance">if greater that 0, returns 0 when length of line-segment in "main-axis" is less than this value</param>
		/// <returns>The segment parameter. Normal values in the range 0..1.</returns>
		/// <remarks>Doesn't check if the point is actually on the line.  Might result in 
		/// non-useful values if it is not.</remarks>
		public double SegmentParameter(Vector3 point, double tolerance)
		{
			// The parameter is measured from p2 toward p1 along the axis of greatest extent, which
			// avoids dividing by a small difference. Example: p1 (10,0,0), p2 (0,0,0), point
			// (3,0,0) gives 3/10 = 0.3.
			double xlen = p1.x - p2.x;
			double ylen = p1.y - p2.y;
			double zlen = p1.z - p2.z;

			int axis = 1; // X

			double len = Math.Abs(xlen);

			if (len < Math.Abs(ylen))
			{
				axis = 2; // Y
				len = Math.Abs(ylen);
			}

			if (len < Math.Abs(zlen))
			{
				axis = 3; // Z
				len = Math.Abs(zlen);
			}

			// Prevent small -> big errors when close to line.
			if (len < tolerance)
				return 0.0;

			if (axis == 1)
				return (point.x - p2.x) / xlen;
			if (axis == 2)
				return (point.y - p2.y) / ylen;
			if (axis == 3)
				return (point.z - p2.z) / zlen;

			return 0.0;
		}


		/// <summary>
		/// Checks if a point is on the line.
		/// </summary>
		/// <param name="point">The point that will be checked.</param>
		/// <param name="tolerance">Tolerance.</param>
		/// <param name="u">Relative position on the line-segment. Only calculated if point is on
		/// 				the line-segment in other words only return value == true.</param>
		/// <returns>True if point is inside line-segment otherwise false</returns>
		public bool OnLineSegment(Vector3 point, double tolerance, out double u)
		{
			double distance;
			Vector3 intersection = new Vector3();
			return OnLineSegment(point, intersection, tolerance, out distance, out u);
		}

		/// <summary>
		/// Tests if a point is on the line-segment. Delivers the intersection-point
		/// 			if the point is inside.
		/// </summary>
		/// <param name="point">The point that will be checked.</param>
		/// <param name="intersection">Return: The intersection-point.</param>
		/// <param name="tolerance">Tolerance</param>
		/// <param name="distance">Distance between the point and the intersection-point.</param>
		/// <param name="u">Relative position on the line-segment.</param>
		/// <returns>True if point is inside line-segment otherwise false.</returns>
		public bool OnLineSegment(Vector3 point, Vector3 intersection, double tolerance, out double distance, out double u)
		{
			distance = 0.0;
			double length = this.Length;
			// u is the projection parameter: 0 at p1, 1 at p2. A zero-length line divides by zero
			// here.
			u = ((point.x - p1.x) * (p2.x - p1.x) +
					 (point.y - p1.y) * (p2.y - p1.y) +
					 (point.z - p1.z) * (p2.z - p1.z)) /
					(length * length);

			// The tolerance widens the 0..1 range, so u is compared as a parameter, not as a
			// distance.
			if (
				u < -tolerance ||
				u > 1.0 + tolerance)
				return false;

			// The intersection is written into the caller's vector, so the caller must pass a
			// vector it owns.
			intersection.x = p1.x + u * (p2.x - p1.x);
			intersection.y = p1.y + u * (p2.y - p1.y);
			intersection.z = p1.z + u * (p2.z - p1.z);

			distance = Vector3.Subtract(intersection, point).Length;

			return true;
		}

		/// <summary>
		/// Checks if two 'Line3' objects are equal within the 'Util.EpsDefault' tolerance.
		/// </summary>
		/// <param name="line">The 'Line3' object to check.</param>
		/// <returns>True if both lines are equal.</returns>
		public bool NearEqual(Line3 line)
		{
			return NearEqual(line, false);
		}


		/// <summary>
		/// Checks if two 'Line3' objects are euqal with a tolerance.
		/// </summary>
		/// <param name="line">The 'Line' object to check.</param>
		/// <param name="ignoreDirection">True, if the orientation of the lines should be ignored (p1 == p2 is equal to p1 == p2 and
		/// is equal to p2 == p1).</param>
		/// <returns>True if both lines are equal.</returns>
		public bool NearEqual(Line3 line, bool ignoreDirection)
		{
			if (ignoreDirection)
			{
				return ((p1.NearEqual(line.p1, Util.EpsDefault) &&
								 p2.NearEqual(line.p2, Util.EpsDefault)) ||
								(p1.NearEqual(line.p2, Util.EpsDefault) &&
								 p2.NearEqual(line.p1, Util.EpsDefault)));
			}
			return (p1.NearEqual(line.p1, Util.EpsDefault) &&
							 p2.NearEqual(line.p2, Util.EpsDefault));
		}

		/// <summary>
		/// Checks if two 'Line3' objects are equal within the specifed tolerance.
		/// </summary>
		/// <param name="line">The 'Line3' object to check.</param>
		/// <param name="ignoreDirection">True, if the orientation of the lines should be ignored (p1 == p2 is equal to p1 == p2 and
		/// is equal to p2 == p1).</param>
		/// <param name="tolerance">The tolerance check.</param>
		/// <returns>True if both lines are equal.</returns>
		public bool NearEqual(Line3 line, bool ignoreDirection, double tolerance)
		{
			if (ignoreDirection)
			{
				return ((p1.NearEqual(line.p1, tolerance) &&
								 p2.NearEqual(line.p2, tolerance)) ||
								(p1.NearEqual(line.p2, tolerance) &&
								 p2.NearEqual(line.p1, tolerance)));
			}
			return (p1.NearEqual(line.p1, tolerance) &&
							p2.NearEqual(line.p2, tolerance));
		}

		/// <summary>
		/// Checks if two lines are parallel.
		/// </summary>
		/// <param name="line">The line to check.</param>
		/// <returns>True if both lines are parallel. False if not.</returns>
		public bool IsParallelTo(Line3 line)
		{
			// Only x and y are compared: the 2D cross product of the directions, with a fixed
			// bound of 1e-08 that depends on line length. Lines that differ only in z are reported
			// parallel.
			if (Util.Abs((line.p2.y - line.p1.y) * (p2.x - p1.x) - (line.p2.x - line.p1.x) * (p2.y - p1.y)) < 1e-08)
				return true;
			return false;
		}

		/// <summary>
		/// Returns a string that represents this line.
		/// </summary>
		/// <returns>A string.</returns>
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder("Line3:");
			sb.Append(Environment.NewLine);
			sb.Append(p1.ToString());
			sb.Append(Environment.NewLine);
			sb.Append(p2.ToString());
			sb.Append(Environment.NewLine);
			return sb.ToString();
		}
		/// <summary>
		/// Creates a new instance of the 'Line3' class with a defined distance to this line.
		/// </summary>
		/// <param name="distance">Distance from this line.</param>
		/// <returns>The created line.</returns>
		public Line3 CreateParallel3D(double distance)
		{
			var tangent = GetDirection().Normalized();
			// The unit direction is turned a quarter turn around z, so the offset lies in the
			// xy-plane only for lines without a z slope.
			tangent.RotateZ(Util.HalfPI);

			var start = new Line3(p1, tangent, distance);
			var end = new Line3(p2, tangent, distance);
			return new Line3(start.p2, end.p2);
		}

		/// <summary>
		/// Calculates the intersection with a plane
		/// </summary>
		/// <param name="planeNormal">the normal of the plane</param>
		/// <param name="planePoint">an arbitrary point on the plane</param>
		/// <returns>the intersection point, null if there is no intersection</returns>
		public Vector3 IntersectionPlaneNew(Vector3 planeNormal, Vector3 planePoint)
		{
			Vector3 directionNormalized = GetDirection().Normalized();

			double numerator = (p1 - planePoint).DotProduct(planeNormal);
			double denominator = directionNormalized.DotProduct(planeNormal);

			var lambda = numerator / denominator;
			// A direction parallel to the plane makes the denominator 0, so lambda is infinite or
			// NaN, and null is returned.
			if (double.IsInfinity(Util.Abs(lambda)) || double.IsNaN(lambda))
				return null;

			return p1 - directionNormalized * lambda;
		}
		/// <summary>
		/// Swaps p1 and p2 depending on the direction of the line.
		/// </summary>
		/// <param name="positive">True to make the direction positive, false to make it negative.</param>
		public void SwapDirection(bool positive)
		{
			bool negative = false;

			// A line that is vertical in xy is judged by z only; otherwise Vector2.IsNegative on
			// the xy direction decides.
			if (Math.Abs(p1.x - p2.x) < Util.Abs(Util.EpsDefault) && Math.Abs(p1.y - p2.y) < Util.Abs(Util.EpsDefault))
			{
				if (this.p2.z < this.p1.z)
					negative = true;
			}
			else
			{
				var v1 = new Vector2(this.p2 - this.p1);
				negative = v1.IsNegative();
			}
			// The points are swapped when the current direction does not match the one asked for.
			if (positive && negative || !positive  && !negative)
				SwapPoints();
		}
		#endregion Misc methods
	}
}
