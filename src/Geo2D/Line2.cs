using System;
using System.Runtime.Serialization;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D {

/// <summary>
/// Represents a line between two points in 2D space.
/// </summary>
[Serializable]
public class Line2 : IGeo2D, ITransformable, ICloneable, ISerializable
{
	/// <summary>
	/// Represents a result of the <see cref="Line2.IntersectLine(Line2, Vector2)"/> method.
	/// </summary>
	public enum IntersectLineResult
	{
		/// <summary>
		/// The two lines do not intersect.
		/// </summary>
		None = 0,
		/// <summary>
		/// The two lines intersect outside of their line segments (infinite lines intersect).
		/// </summary>
		Outside = 1,
		/// <summary>
		/// The two lines intersect each other at both line segments.
		/// </summary>
		InsideBoth = 2,
		/// <summary>
		/// The two lines intersect each other at first line segment.
		/// </summary>
		InsideObject = 3,
		/// <summary>
		/// The two lines intersect each other at second line segment.
		/// </summary>
		InsideSubject = 4
	}
	
	/// <summary>
	/// The first point of the line.
	/// </summary>
	public Vector2 StartPoint;
	/// <summary>
	/// The second point of the line.
	/// </summary>
	public Vector2 EndPoint;

	/// <summary>
	/// Opaque user data. It is copied by the copy constructor and by CopyValuesTo, but it is not
	/// serialized, so a deserialized line has a null tag.
	/// </summary>
	private Object tag;

	/// <summary>
	/// Default constructor. Initializes a new 'Line2' object with the
	/// coordinates of all points at the value '0'.
	/// </summary>
	public Line2()
	{
		this.StartPoint = new Vector2();
		this.EndPoint = new Vector2();
		
		this.tag = null;
	}

	/// <summary>
	/// Constructor. Initializes a new 'Line2' object with the specified values.
	/// </summary>
	/// <param name="x1">The x-coordinate of the first point of the line.</param>
	/// <param name="y1">The y-coordinate of the first point of the line.</param>
	/// <param name="x2">The x-coordinate of the second point of the line.</param>
	/// <param name="y2">The y-coordinate of the second point of the line.</param>
	public Line2(double x1, double y1, double x2, double y2)
	{
		this.StartPoint = new Vector2(x1,y1);
		this.EndPoint = new Vector2(x2,y2);
		
		this.tag = null;
	}

	/// <summary>
	/// Constructor. Initializes a new 'Line2' object with the specified values.
	/// </summary>
	/// <param name="p1">The first point of the line.</param>
	/// <param name="p2">The second point of the line.</param>
	/// <exception cref="BaseArgumentNullException">
	/// Parameter <paramref name="p1"/> or <paramref name="p2"/> is a null reference.
	/// </exception>
	public Line2(Vector2 p1, Vector2 p2)
	{
		if (p1 == null)
		{
			throw new BaseArgumentNullException(
				"p1",
				"Trying to initialize a 'Line2' object using a null reference.");
		}
		if (p2 == null)
		{
			throw new BaseArgumentNullException(
				"p2",
				"Trying to initialize a 'Line2' object using a null reference.");
		}

		// Both points are cloned so that this line never shares a point object with the caller.
		// Later in-place edits such as Translate or SwapPoints then cannot move the caller's
		// vectors.
		this.StartPoint = (Vector2)p1.Clone();
		this.EndPoint = (Vector2)p2.Clone();
		
		this.tag = null;
	}

	/// <summary>
	/// Constructor. Initializes a new 'Line2' object with the specified values.
	/// </summary>
	/// <param name="p1">The first point of the line.</param>
	/// <param name="p2">The second point of the line.</param>
	/// <exception cref="BaseArgumentNullException">
	/// Parameter <paramref name="p1"/> or <paramref name="p2"/> is a null reference.
	/// </exception>
	public Line2(Vector3 p1, Vector3 p2)
	{
		if (p1 == null)
		{
			throw new BaseArgumentNullException(
				"p1",
				"Trying to initialize a 'Line2' object using a null reference.");
		}
		if (p2 == null)
		{
			throw new BaseArgumentNullException(
				"p2",
				"Trying to initialize a 'Line2' object using a null reference.");
		}

		// Only x and y are taken from the 3D points, so z is dropped.
		this.StartPoint = new Vector2(p1.x,p1.y);
		this.EndPoint = new Vector2(p2.x,p2.y);
		
		this.tag = null;
	}

	/// <summary>
	/// Constructor. Initializes a new 'Line2' object with the specified values.
	/// </summary>
	/// <param name="srcLine">The source line.</param>
	/// <exception cref="BaseArgumentNullException">
	/// Parameter <paramref name="srcLine"/> is a null reference.
	/// </exception>
	public Line2(Line2 srcLine)
	{
		if (srcLine == null)
		{
			throw new BaseArgumentNullException(
				"srcLine",
				"Trying to initialize a 'Line2' object using a null reference.");
		}

		// The points are deep-copied, but the tag is copied by reference, so the new line shares
		// the same tag object.
		this.StartPoint = (Vector2)srcLine.StartPoint.Clone();
		this.EndPoint = (Vector2)srcLine.EndPoint.Clone();
		
		this.tag = srcLine.tag;
	}

	/// <summary>
	/// Constructor. Initializes a new 'Line2' object with the specified values.
	/// </summary>
	/// <param name="srcLine">The source 3D line.</param>
	/// <exception cref="BaseArgumentNullException">
	/// Parameter <paramref name="srcLine"/> is a null reference.
	/// </exception>
	public Line2(Geo3D.Line3 srcLine)
	{
		if (srcLine == null)
		{
			throw new BaseArgumentNullException(
				"srcLine",
				"Trying to initialize a 'Line2' object using a null reference.");
		}

		this.StartPoint = new Vector2(srcLine.p1);
		this.EndPoint = new Vector2(srcLine.p2);
		
		this.tag = srcLine.Tag;
	}

	#region ISerializable Members

	/// <summary>
	/// Constructor. Initializes a new 'Line2' object with the serialized data.
	/// </summary>
	protected Line2(SerializationInfo a, StreamingContext b)
	{
		// The keys "P1" and "P2" must match GetObjectData. The tag is not restored here.
		StartPoint = (Vector2)a.GetValue("P1", typeof(Vector2));
		EndPoint = (Vector2)a.GetValue("P2", typeof(Vector2));
	}
	#endregion

	#region ITransformable Members

	/// <summary>
	/// Transforms the coordinates of the line by the specified <see cref="Matrix4"/> object.
	/// </summary>
	/// <param name="matrix">The 'Matrix4' object used to transform the coordinates of the line.</param>
	public void Transform(Matrix4 matrix)
	{
		this.StartPoint.Transform(matrix);
		this.EndPoint.Transform(matrix);
	}
	#endregion

	/// <summary>
	/// Gets information about the 2D bounding-box of the line (the 2D bounding-box of entire space occupied by the line).
	/// </summary>
	/// <returns>Returns a new <see cref="BBox2"/> object initialized with the 2D bounding-box of the line.</returns>
	public BBox2 GetBBox()
	{
		return new BBox2(
			Util.Min(this.StartPoint.x,this.EndPoint.x),
			Util.Min(this.StartPoint.y,this.EndPoint.y),
			Util.Max(this.StartPoint.x,this.EndPoint.x),
			Util.Max(this.StartPoint.y,this.EndPoint.y));
	}

	/// <summary>
	/// Translates the coordinates of the line object by the specified amount.
	/// </summary>
	/// <param name="dx">The amount to translate the entity in the x-direction.</param>
	/// <param name="dy">The amount to translate the entity in the y-direction.</param>
	public void Translate(double dx, double dy)
	{
		this.StartPoint.Translate(dx,dy);
		this.EndPoint.Translate(dx,dy);
	}

	/// <summary>
	/// Translates the coordinates of the line object by the specified amount.
	/// </summary>
	/// <param name="translation">Translation amounts in x and y directions.</param>
	public void Translate(Vector2 translation)
	{
		this.Translate(translation.x,translation.y);
	}

	/// <summary>
	/// Rotates the line about its origin, that is at the coordinate (0,0).
	/// </summary>
	/// <param name="angle">The rotation angle in radians.</param>
	public void Rotate(double angle)
	{
		this.Rotate(Vector2.zeroVector,angle);
	}

	/// <summary>
	/// Rotates the line about a user-specified point.
	/// </summary>
	/// <param name="center">The rotation point by which to rotate the line.</param>
	/// <param name="angle">The rotation angle in radians.</param>
	public void Rotate(Vector2 center, double angle)
	{
		this.StartPoint.Rotate(center,angle);
		this.EndPoint.Rotate(center,angle);
	}

	/// <summary>
	/// Scales the coordinates of the line object by specified scale factors.
	/// </summary>
	/// <param name="v">The scale factors for x- and y-direction.</param>
	public void Scale(Vector2 v)
	{
		this.Scale(v.x,v.y);
	}

	/// <summary>
	/// Scales the coordinates of the line object by specified scale factors.
	/// </summary>
	/// <param name="sx">The scale factor for x-direction.</param>
	/// <param name="sy">The scale factor for y-direction.</param>
	public void Scale(double sx, double sy)
	{
		this.StartPoint.Scale(sx,sy);
		this.EndPoint.Scale(sx,sy);
	}

	/// <summary>
	/// Copies the values (coordinates) from this <see cref="Line2"/> object to the target <see cref="Line2"/> object.
	/// </summary>
	/// <param name="destination">The target <see cref="IGeo2D"/> object to which to copy the values.</param>
	/// <exception cref="BaseArgumentNullException">
	/// A null reference is being passed as <paramref name="destination"/> parameter.
	/// </exception>
	public void CopyValuesTo(IGeo2D destination)
	{
		if (destination == null)
		{
			throw new BaseArgumentNullException("destination");
		}
		if (destination == this)
		{
			return;
		}

		Line2 ld = destination as Line2;
		if (ld == null)
		{
			throw new BaseArgumentNullException("destination","Parameter has not the type 'Line2'.");
		}

		this.StartPoint.CopyValuesTo(ld.StartPoint);
		this.EndPoint.CopyValuesTo(ld.EndPoint);
		
		ld.tag = this.tag;
	}
	
	/// <summary>
	/// Copies the values (coordinates) from the source <see cref="Line2"/> object to this <see cref="Line2"/> object.
	/// </summary>
	/// <param name="source">The source <see cref="IGeo2D"/> object from which to copy the values.</param>
	/// <exception cref="BaseArgumentNullException">
	/// A null reference is being passed as <paramref name="source"/> parameter.
	/// </exception>
	public void CopyValuesFrom(IGeo2D source)
	{
		if (source == null)
		{
			throw new BaseArgumentNullException("source");
		}
		if (source == this)
		{
			return;
		}
		source.CopyValuesTo(this);
	}

	#region ICloneable Members

	/// <summary>
	/// Makes an exact copy of 'Line2' object.
	/// </summary>
	/// <returns>A new 'Line2' object that is the exact copy of this derived object.</returns>
	public virtual object Clone()
	{
		return new Line2(this);
	}
	#endregion

	#region ISerializable Members

	/// <summary>
	/// Called to populate a <see cref="SerializationInfo"/> object with the data from this object.
	/// </summary>
	/// <param name="info">The serialization information object to populate with data.</param>
	/// <param name="context">The destination (see <see cref="StreamingContext"/>) for this serialization.</param>
	public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("P1", this.StartPoint);
		info.AddValue("P2", this.EndPoint);
	}
	#endregion

	#region Public properties

	/// <summary>
	/// Gets or sets tag object, really any object.
	/// </summary>
	public Object Tag
	{
		get { return this.tag; }
		set { this.tag = value; }
	}

	/// <summary>
	/// Gets the angle of the line.
	/// </summary>
	public double Angle
	{
		get
		{
			double dx = EndPoint.x - StartPoint.x;
			double dy = EndPoint.y - StartPoint.y;

			// A degenerate line, shorter than GeoEps2D on both axes, reports angle 0 rather than
			// the Atan2 of noise.
			if ((Util.Abs(dx) < Util.GeoEps2D) && (Util.Abs(dy) < Util.GeoEps2D))
			{
				return 0.0;
			}

			return Math.Atan2(dy,dx);
		}
	}

	/// <summary>
	/// Gets the inclination of the line.
	/// Returned value is in range from 0 to 2 * PI.
	/// </summary>
	public double Inclination
	{
		get
		{
			double dx = EndPoint.x - StartPoint.x;
			double dy = EndPoint.y - StartPoint.y;

			double angle = 0.0;

			// The checks use signed dx <= GeoEps2D, so a strongly negative dx also sets ±PI/2
			// here. The Atan2 branch below overrides that whenever |dx| exceeds GeoEps2D.
			if ((dx <= Util.GeoEps2D) && (dy > 0.0))
			{
				angle = Math.PI / 2.0;
			}
			if ((dx <= Util.GeoEps2D) && (dy < 0.0))
			{
				angle = - Math.PI / 2.0;
			}

			if (Util.Abs(dx) > Util.GeoEps2D)
			{
				angle = Math.Atan2(dy,dx);
			}

			// Atan2 returns a value in (-PI, PI]. Adding 2*PI for negative dy folds it into [0,
			// 2*PI). For example, dx=1, dy=-1 gives -PI/4, which becomes 7*PI/4.
			if (dy < 0.0)
			{
				angle = 2 * Math.PI + angle;
			}
			
			return angle;
		}
	}

	/// <summary>
	/// Gets the lenght of the line.
	/// </summary>
	public double Length
	{
		get { return StartPoint.GetDistanceTo(EndPoint); }
	}

	/// <summary>
	/// Gets the slope of the line.
	/// The slope is computed by dividing the difference between the Y-coordinates of the end points y2 - y1 by the difference between the X-coordinates at the endpoints x2 - x1.
	/// </summary>
	public double Slope
	{
		get
		{
			// if the line is near zero
			if (this.Length < Util.GeoEps2D)
			{
				return 0.0;
			}

			// if x1 == x2
			if (Util.Abs(EndPoint.x - StartPoint.x) < Util.GeoEps2D)
			{
				// (maximum is not a correct solution)
				return double.MaxValue;
			}

			// return appropriate value
			return (EndPoint.y - StartPoint.y)/(EndPoint.x - StartPoint.x);
		}
	}
	#endregion

	#region ZOO

	/// <summary>
	/// Indicates if the specified point lies on the line.
	/// </summary>
	/// <param name="p">A 2D point to determine if lies on the line.</param>
	/// <returns> True if the point lies on the line.</returns>
	public bool Contains(Vector2 p)
	{
		return (p.OnLineSegment(this.StartPoint,this.EndPoint));
	}

	/// <summary>
	/// Util.GeoEps2D is passed as the epsSquared argument of the three-argument overload, so it serves
	/// both as the squared-length threshold and as the parameter tolerance.
	/// </summary>
	public IntersectLineResult IntersectLine(Line2 e2, Vector2 result)
	{
		return IntersectLine(e2,Util.GeoEps2D,result);
	}

	/// <summary>
	/// This is the same call as IntersectLine. It does not itself restrict the result to both
	/// segments, so callers must still check for InsideBoth.
	/// </summary>
	public IntersectLineResult IntersectLineOnBothSegments(Line2 e2, Vector2 result)
	{
		return IntersectLine(e2,Util.GeoEps2D,result);
	}

	/// <summary>
	/// d1 points from End to Start on this line, while d2 points from Start to End on e2. The signs
	/// in s and t depend on these opposite directions. s weights StartPoint, so s=1 is StartPoint
	/// and s=0 is EndPoint. Both segment parameter ranges are widened by epsSquared.
	/// </summary>
	public IntersectLineResult IntersectLine(Line2 e2, double epsSquared, Vector2 result)
	{
		Vector2 d1 = new Vector2(StartPoint.x - EndPoint.x, StartPoint.y - EndPoint.y);
		Vector2 d2 = new Vector2(e2.EndPoint.x - e2.StartPoint.x, e2.EndPoint.y - e2.StartPoint.y);

		double L1 = d1.LengthSquared;
		double L2 = d2.LengthSquared;
		
		// A segment with squared length below epsSquared has no usable direction, so None is
		// returned.
		if (L1 < epsSquared || L2 < epsSquared)
		{
			return IntersectLineResult.None;
		}

		double kross = d1.CrossProduct(d2);
		
		// This compares sin² of the angle between the lines against epsSquared. Nearly parallel
		// lines fall through to None, which also keeps the divisions by kross away from zero.
		if (kross*kross > epsSquared*L1*L2)
		{
			double s = (d2.y * (e2.EndPoint.x - EndPoint.x) - d2.x * (e2.EndPoint.y - EndPoint.y)) / kross;
			double t = (d1.y * (EndPoint.x - e2.EndPoint.x) - d1.x * (EndPoint.y - e2.EndPoint.y)) / kross;

			// When |s|+|t| is huge the intersection lies far away because the lines are almost
			// parallel. Those cases are reported as None rather than as a point at an extreme
			// coordinate.
			if (Util.Abs(s) + Util.Abs(t) < 2e+10)
			{
				// result is written even for Outside. For None it is left untouched.
				result.x = StartPoint.x * s + EndPoint.x * (1.0 - s);
				result.y = StartPoint.y * s + EndPoint.y * (1.0 - s);
			}
			else
			{
				return IntersectLineResult.None;
			}
			
			if (s > -epsSquared && s < 1.0 + epsSquared)
			{
				if (t > -epsSquared && t < 1.0 + epsSquared)
				{
					return IntersectLineResult.InsideBoth;
				}
				else
				{
					return IntersectLineResult.InsideObject;
				}
			}
			else
			{
				if (t > -epsSquared && t < 1.0 + epsSquared)
				{
					return IntersectLineResult.InsideSubject;
				}
				else
				{
					return IntersectLineResult.Outside;
				}
			}
		}
		
		return IntersectLineResult.None;
	}

	/// <summary>
	/// Swaps the start point and the end point.
	/// </summary>
	public void SwapPoints()
	{
		// A copy is required because StartPoint is overwritten before EndPoint reads the old
		// value. Only the values are swapped; the point objects keep their identity.
		Vector2 tmp = new Vector2(this.StartPoint);
		this.StartPoint.CopyValuesFrom(this.EndPoint);
		this.EndPoint.CopyValuesFrom(tmp);
	}

	/// <summary>
	/// Computes the distance of the point p.
	/// </summary>
	/// <param name="p">The point to find the distance from.</param>
	/// <returns>The distance of point from the line.</returns>
	public double GetDistanceToNew(Vector2 p)
	{
		Line2 line = new Line2(this);
		// After rotating by -Angle about StartPoint, the line lies horizontal. The projection test
		// then reduces to comparing x values.
		line.Rotate(StartPoint, -Angle);
		
		p = new Vector2(p);
		p.Rotate(StartPoint, -Angle);

		if (line.StartPoint.x > line.EndPoint.x)
		{
			line.SwapPoints();
		}

		// When the projection falls beyond either end, the distance is measured to the nearer
		// endpoint.
		if (p.x < line.StartPoint.x || p.x > line.EndPoint.x)			//the point is out from line
		{
			double a = p.GetDistanceTo(line.StartPoint);
			double b = p.GetDistanceTo(line.EndPoint);

			return ( a > b ? b : a );
		}

		return line.PerpendicularPoint(p).GetDistanceTo(p);
	}

	/// <summary>
	/// Computes the distance of the point p.
	/// </summary>
	/// <param name="p">The point to find the distance from.</param>
	/// <returns>The distance of point from the line.</returns>
	public double GetDistanceTo(Vector2 p)
	{
		double vx = EndPoint.x - StartPoint.x;
		double vy = EndPoint.y - StartPoint.y;

		double wx = p.x - StartPoint.x;
		double wy = p.y - StartPoint.y;

		// A zero-length line is treated as a point, so the distance is the Euclidean distance to
		// StartPoint.
		if (Util.Abs(vx) < Util.GeoEps2D && Util.Abs(vy) < Util.GeoEps2D)	//if the line is a point
		{
			return Util.Sqrt(wx*wx + wy*wy);
		}

		// The result is signed, unlike the point case above: it is positive for points to the left
		// of Start→End. For example, the line (0,0)-(1,0) and p=(0,2) give 2, while p=(0,-2) gives
		// -2.
		return (vx*wy - vy*wx)/Util.Sqrt(vx*vx + vy*vy);
	}

	/// <summary>
	/// Gets a direction vector of the line.
	/// </summary>
	/// <returns>A new <see cref="Vector2"/> object initialized with the coordinates of the direction vector of the line.</returns>
	public Vector2 GetDirection()
	{
		return this.GetDirection(false);
	}

	/// <summary>
	/// Gets a direction vector of the line.
	/// </summary>
	/// <param name="normalized">If true the vector is normalized.</param>
	/// <returns>A new <see cref="Vector2"/> object initialized with the coordinates of the direction vector of the line.</returns>
	public Vector2 GetDirection(bool normalized)
	{
		Vector2 direction = EndPoint - StartPoint;
		if (normalized)
		{
			direction.Normalize();
		}
		
		return direction;
	}

	/// <summary>
	/// Creates a new <see cref="Line2"/> object with a new parallel line.
	/// </summary>
	/// <param name="distance">The distance between this line and a new parallel line.</param>
	/// <returns>A new <see cref="Line2"/> object initialized with the coordinates of the new parallel line.</returns>
	public Line2 CreateParallel(double distance)
	{
		Line2 result = new Line2();

		this.CreateParallel(distance,result);

		return result;
	}

	/// <summary>
	/// Computes a new parallel line.
	/// </summary>
	/// <param name="distance">The distance between this line and a new parallel line.</param>
	/// <param name="result">The <see cref="Line2"/> object that receives the coordinates of the new parallel line.</param>
	public void CreateParallel(double distance, Line2 result)
	{
		if (result == null)
		{
			throw new BaseArgumentNullException("result");
		}

		double dx = EndPoint.x - StartPoint.x;
		double dy = EndPoint.y - StartPoint.y;
		double length = Math.Sqrt(dx*dx + dy*dy);

		// A zero-length line has no normal, so result becomes a copy of this line, including its
		// tag.
		if (length < Util.GeoEps2D)
		{
			result.CopyValuesFrom(this);
			return;
		}

		// The offset is (dy, -dx)/length, which points to the right of Start→End for a positive
		// distance. For example, the line (0,0)-(1,0) with distance 2 yields y=-2.
		double normalizedX = dy / length;
		double normalizedY = dx / length;

		double offX = distance * normalizedX;
		double offY = distance * -normalizedY;

		result.StartPoint.x = StartPoint.x + offX;
		result.StartPoint.y = StartPoint.y + offY;
		result.EndPoint.x = EndPoint.x + offX;
		result.EndPoint.y = EndPoint.y + offY;
	}

	/// <summary>
	/// Creates a new point collinear with the 'Line2' object.
	/// </summary>
	/// <param name="distFromP1">The distance of new collinear point from the point <see cref="StartPoint"/> of the 'Line2' object.</param>
	/// <returns>The coordinates of the new point collinear with the 'Line2' object.</returns>
	/// <exception cref="InvalidOperationException">The length of the line is zero.</exception>
	public Vector2 CreateCollinearPoint(double distFromP1)
	{
		double length = this.Length;
		if (length < Util.GeoEps2D)
		{
			throw new InvalidOperationException("'Line2' object has zero length.");
		}

		// A near-zero distance returns a copy of StartPoint, skipping the arithmetic.
		if (Util.Abs(distFromP1) > Util.GeoEps2D)
		{
			double dx = distFromP1*(EndPoint.x - StartPoint.x)/length;
			double dy = distFromP1*(EndPoint.y - StartPoint.y)/length;
			return new Vector2(StartPoint.x + dx, StartPoint.y + dy);
		}

		return new Vector2(StartPoint);
	}

	/// <summary>
	/// Creates a new point perpendicular with the 'Line2' object.
	/// </summary>
	/// <param name="distanceP1">The distance of new perpendicular point from the point <see cref="StartPoint"/> of the line.</param>
	/// <param name="length">The length of the perpendicular.</param>
	/// <returns>The coordinates of the new point perpendicular with the 'Line2' object.</returns>
	public Vector2 CreatePerpendicularPointInDistance(double distanceP1, double length)
	{
		double x = this.EndPoint.x - this.StartPoint.x;
		double y = this.EndPoint.y - this.StartPoint.y;
		// There is no zero-length guard here. With z=0 the divisions yield NaN or infinity.
		double z = Math.Sqrt(x*x + y*y);

		x /= z;
		y /= z;
		
		// (-y, x) is the left-hand normal, the opposite side from CreateParallel for positive
		// values.
		double perpendicularX1 = -y;
		double perpendicularY1 = x;

		double pointX = this.StartPoint.x + (x * distanceP1);
		double pointY = this.StartPoint.y + (y * distanceP1);

		double X = pointX + (perpendicularX1 * length);
		double Y = pointY + (perpendicularY1 * length);

		return new Vector2(X,Y);
	}
	
	/// <summary>
	/// Creates a new point collinear with the 'Line2' object.
	/// </summary>
	/// <param name="u">The normalized distance of new collinear point from the point <see cref="StartPoint"/> of the 'Line2' object.</param>
	/// <returns>The coordinates of the new point collinear with the 'Line2' object.</returns>
	/// <exception cref="InvalidOperationException">The length of the line is zero.</exception>
	public Vector2 CreateCollinearPointEx(double u)
	{
		double length = this.Length;
		if (length < Util.GeoEps2D)
		{
			throw new InvalidOperationException("'Line2' object has zero length.");
		}

		// u is a fraction of the length: 0 gives StartPoint and 1 gives EndPoint.
		double dist = u*length;

		return CreateCollinearPoint(dist);
	}

	/// <summary>
	/// Extends the line by adding a new line segment to the line.
	/// </summary>
	/// <param name="atStart">Length to insert at line start.</param>
	/// <param name="atEnd">Length to append at line end.</param>
	public void Extend(double atStart, double atEnd)
	{
		if (!Util.NearZero(atStart))
		{
			// A negative distance from StartPoint steps backwards, so a positive atStart lengthens
			// the line at its start.
			Vector2 p = CreateCollinearPoint(-atStart);
			this.StartPoint.CopyValuesFrom(p);
		}
		if (!Util.NearZero(atEnd))
		{
			// Swapping temporarily makes EndPoint the reference point so that the same backward
			// step extends the far end. The second swap restores the original direction. Both
			// CreateCollinearPoint calls throw on a zero-length line.
			this.SwapPoints();
			Vector2 p = CreateCollinearPoint(-atEnd);
			this.StartPoint.CopyValuesFrom(p);
			this.SwapPoints();
		}
	}

	/// <summary>
	/// Computes the point of the perpendicular from the specified point.
	/// </summary>
	/// <param name="point">The specified 2D poiont.</param>
	/// <returns>The perpendicular from the specified point.</returns>
	public Vector2 PerpendicularPoint(Vector2 point)
	{
		double dx = EndPoint.x - StartPoint.x;
		double dy = EndPoint.y - StartPoint.y;

		double k = dx*dx + dy*dy;

		// The squared length is compared with the squared epsilon, so the check matches a length
		// below Util.GeoEps2D.
		if (k < Util.GeoEps2D*Util.GeoEps2D)
		{
			throw new InvalidOperationException("'Line2' object has zero length.");
		}

		// k is the projection parameter along Start→End. It is not clamped, so the foot may lie
		// outside the segment.
		k = ((point.x-StartPoint.x)*dx + (point.y-StartPoint.y)*dy) / k;

		return new Vector2(StartPoint.x + k*dx, StartPoint.y + k*dy);
	}

	/// <summary>
	/// Computes the normalized direction perpendicular to the line.
	/// </summary>
	/// <returns>The normalized perpendicular direction.</returns>
	public Vector2 PerpendicularDirection()
	{
		// This is the right-hand normal, (dy, -dx), the same side CreateParallel uses for a
		// positive distance.
		Vector2 v = new Vector2(EndPoint.y - StartPoint.y, -(EndPoint.x - StartPoint.x));
		v.Normalize();

		return v;
	}

	/// <summary>
	/// Merges the 'Line2' object with the collection of 'Line2' objects.
	/// </summary>
	/// <param name="lines">A collection of 'Line2' objects to merge with.</param>
	/// <param name="ignoreInterruptions">If true, then interruptions will be ignored.</param>
	/// <returns>False if the 'Line2' object was not merged with the collection of lines; otherwise true.</returns>
	public bool Merge(Collections.Line2List lines, bool ignoreInterruptions)
	{
		if (lines == null || lines.Count == 0)
		{
			return false;
		}

		// The result is true only if every other line merged. Lines that merge still extend this
		// one even when some fail, and a later line sees the already-extended segment.
		bool result = true;

		foreach (Line2 line in lines)
		{
			// The line itself is skipped so that it is not merged with itself.
			if (line == this)
			{
				continue;
			}
			if (!this.Merge(line,ignoreInterruptions))
			{
				result = false;
			}
		}

		return result;
	}

	/// <summary>
	/// Merges the 'Line2' object with the other 'Line2' object.
	/// </summary>
	/// <param name="otherLine">The other 'Line2' object.</param>
	/// <param name="ignoreInterruptions">If true, then interruptions will be ignored.</param>
	/// <returns>False if the 'Line2' objects were not merged; otherwise true.</returns>
	public bool Merge(Line2 otherLine, bool ignoreInterruptions)
	{
		Line2 tempLine = new Line2(this);
		// The extension by 1e+5 at each end approximates the infinite line, so the first check is
		// collinearity. A zero-length line is not extended.
		if (tempLine.Length > Util.GeoEps2D)
		{
			tempLine.Extend(1e+5,1e+5);
		}

		if (!tempLine.OnLineSegmentEx(otherLine.StartPoint) || !tempLine.OnLineSegmentEx(otherLine.EndPoint))
		{
			return false;
		}
		// Unless interruptions are ignored, at least one endpoint of otherLine must touch or
		// overlap this segment within 1e-3. Without that, disjoint collinear pieces would be
		// bridged.
		if (!ignoreInterruptions && !OnLineSegmentEx(otherLine.StartPoint,true,1e-3) && !OnLineSegmentEx(otherLine.EndPoint,true,1e-3))
		{
			return false;
		}

		// Each endpoint of otherLine lying outside this segment replaces whichever of this line's
		// endpoints is nearer. The two checks run in sequence, so the second one sees any change
		// made by the first.
		if (!OnLineSegmentEx(otherLine.StartPoint))
		{
			if (Util.Abs(otherLine.StartPoint.GetDistanceTo(StartPoint)) < Util.Abs(otherLine.StartPoint.GetDistanceTo(EndPoint)))
			{
				StartPoint.CopyValuesFrom(otherLine.StartPoint);
			}
			else
			{
				EndPoint.CopyValuesFrom(otherLine.StartPoint);
			}
		}
		if (!OnLineSegmentEx(otherLine.EndPoint))
		{
			if (Util.Abs(otherLine.EndPoint.GetDistanceTo(StartPoint)) < Util.Abs(otherLine.EndPoint.GetDistanceTo(EndPoint)))
			{
				StartPoint.CopyValuesFrom(otherLine.EndPoint);
			}
			else
			{
				EndPoint.CopyValuesFrom(otherLine.EndPoint);
			}
		}

		return true;
	}

	/// <summary>
	/// Indicates if the specified point is located on the line segment.
	/// </summary>
	/// <param name="point">A 2D point.</param>
	/// <returns>True if the point lies on the line segment; otherwise false.</returns>
	public bool OnLineSegment(Vector2 point)
	{
		return OnLineSegment(point, Util.GeoEps2D);
	}

	/// <summary>
	/// Indicates if the specified point is located on the line segment.
	/// </summary>
	/// <param name="point">A 2D point.</param>
	/// <param name="tolerance">The tolerance used to determine the distance between two points should be considered equal.</param>
	/// <returns>True if the point lies on the line segment; otherwise false.</returns>
	public bool OnLineSegment(Vector2 point, double tolerance)
	{
		double u;
		return this.OnLineSegment(point, tolerance, out u);
	}

	/// <summary>
	/// Determines if a given point <paramref name="point"/> is located on the line segment between this 'Line2' object's two endpoints.
	/// </summary>
	/// <remarks>
	/// The method is based on the formula of the shortest distance between a point and a line.
	/// <see href="http://mathworld.wolfram.com/Point-LineDistance2-Dimensional.html"/>
	/// </remarks>
	/// <param name="point">The coordinate of the point to check.</param>
	/// <param name="tolerance">The tolerance used to determine the distance between two points should be considered equal.</param>
	/// <param name="u">The resulting <paramref name="u"/> value.</param>
	/// <returns>Returns true if the point <paramref name="point"/> is located on the line segment; otherwise false.</returns>
	public bool OnLineSegment(Vector2 point, double tolerance, out double u)
	{
		double distance;
		Vector2 intersection = new Vector2();
		return this.OnLineSegment(point, intersection, tolerance, out distance, out u);
	}
	
	/// <summary>
	/// Determines if a given point <paramref name="point"/> is located on the line segment between this 'Line2' object's two endpoints.
	/// </summary>
	/// <remarks>
	/// The method is based on the formula of the shortest distance between a point and a line.
	/// <see href="http://mathworld.wolfram.com/Point-LineDistance2-Dimensional.html"/>
	/// </remarks>
	/// <param name="point">The coordinate of the point to check.</param>
	/// <param name="intersection">The resulting intersection between the line and given point <paramref name="point"/>.</param>
	/// <param name="tolerance">The tolerance used to determine the distance between two points should be considered equal.</param>
	/// <param name="distance">The resulting distance between the given point <paramref name="point"/> and the <paramref name="intersection"/> point.</param>
	/// <param name="u">The resulting <paramref name="u"/> value.</param>
	/// <returns>Returns true if the point <paramref name="point"/> is located on the line segment; otherwise false.</returns>
	public bool OnLineSegment(Vector2 point, Vector2 intersection, double tolerance, out double distance, out double u)
	{
		distance = 0.0;
		// There is no zero-length guard, so a degenerate line divides by zero and u becomes NaN or
		// infinity.
		double lengthSquared = this.Length * this.Length;
		u = (((point.x - StartPoint.x) * (EndPoint.x - StartPoint.x)) + ((point.y - StartPoint.y) * (EndPoint.y - StartPoint.y))) / lengthSquared;
		// tolerance is applied to u, a fraction of the length, and to the perpendicular distance.
		if (u < (-tolerance) || u > 1.0 + tolerance)
		{
			return false;
		}
		intersection.x = StartPoint.x + u * (EndPoint.x - StartPoint.x);
		intersection.y = StartPoint.y + u * (EndPoint.y - StartPoint.y);

		distance = intersection.Subtracted(point).Length;
		return distance <= tolerance;
	}

	/// <summary>
	/// Determines if a given point <paramref name="point"/> is located on the line segment (including end points) 
	/// between this 'Line2' object's two endpoins.
	/// </summary>
	/// <param name="point">The coordinate of the point to check.</param>
	/// <returns>Returns true if the point <paramref name="point"/> is located on the line segment; otherwise false.</returns>
	public bool OnLineSegmentEx(Vector2 point)
	{
		return OnLineSegmentEx(point,true,1e-5);
	}

	/// <summary>
	/// Determines if a given point <paramref name="point"/> is located on the line segment between this 'Line2' object's two endpoins.
	/// </summary>
	/// <param name="point">The coordinate of the point to check.</param>
	/// <param name="withEndPoints">If true, end points of the line segment are included; otherwise not.</param>
	/// <param name="tolerance">The tolerance used to determine the distance between two points should be considered equal.</param>
	/// <returns>Returns true if the point <paramref name="point"/> is located on the line segment; otherwise false.</returns>
	public bool OnLineSegmentEx(Vector2 point, bool withEndPoints, double tolerance)
	{
		if (!withEndPoints)
		{
			// With end points excluded, a point within tolerance of either end is rejected before
			// the collinearity test.
			if (point.NearEqual(StartPoint,tolerance) || point.NearEqual(EndPoint,tolerance))
			{
				return false;
			}
		}

		if (point.GetLocation(StartPoint,EndPoint,tolerance) == Util.VectorSide.Collinear)
		{
			// The collinear test alone accepts the whole infinite line. These bounding-box checks,
			// widened by tolerance, restrict the result to the segment.
			if (point.x < Util.Min(StartPoint.x-tolerance, EndPoint.x-tolerance))
			{
				return false;
			}
			if (point.x > Util.Max(StartPoint.x+tolerance, EndPoint.x+tolerance))
			{
				return false;
			}
			if (point.y < Util.Min(StartPoint.y-tolerance, EndPoint.y-tolerance))
			{
				return false;
			}
			if (point.y > Util.Max(StartPoint.y+tolerance, EndPoint.y+tolerance))
			{
				return false;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Gets the location of the point relative to the 'Line2' object.
	/// </summary>
	/// <param name="point">The coordinate of the point to check.</param>
	/// <param name="tolerance">The tolerance used to determine the distance between two points should be considered equal.</param>
	/// <returns>The location of the point relative to the 'Line2' object.</returns>
	public Util.VectorSide GetLocation(Vector2 point, double tolerance)
	{
		// The cross product is positive when point is left of Start→End. The collinearity
		// tolerance is applied to this area-like value, which grows with the line length, rather
		// than to a distance.
		double f = (EndPoint - StartPoint).CrossProduct(point - StartPoint);
		if (Util.NearZero(f, tolerance))
		{
			return Util.VectorSide.Collinear;
		}
		return (f > 0.0) ? Util.VectorSide.LeftSide : Util.VectorSide.RightSide;
	}

	/// <summary>
	/// Gets the location of the point relative to the 'Line2' object.
	/// </summary>
	/// <param name="point">The coordinate of the point to check.</param>
	/// <returns>The location of the point relative to the 'Line2' object.</returns>
	public Util.VectorSide GetLocation(Vector2 point)
	{
		return GetLocation(point,Util.GeoEps2D);
	}

	/// <summary>
	/// Gets the intersection (if exists) of this 'Line2' object with another line (also 'Line2' object) <paramref name="line"/>.
	/// </summary>
	/// <param name="line">Another 'Line2' object.</param>
	/// <returns>A new <see cref="IntersectionResult"/> object initialized with coordinates of intersection point.</returns>
	public IntersectionResult Intersection(Line2 line)
	{
		double s1 = ((line.EndPoint.y - line.StartPoint.y) * (EndPoint.x - StartPoint.x)) - ((line.EndPoint.x - line.StartPoint.x) * (EndPoint.y - StartPoint.y));
		// Parallel or degenerate lines yield a default IntersectionResult.
		if (Util.Abs(s1) < 1e-8)
		{
			return new IntersectionResult();
		}

		double s2 = ((line.EndPoint.x - line.StartPoint.x) * (StartPoint.y - line.StartPoint.y)) - ((line.EndPoint.y - line.StartPoint.y) * (StartPoint.x - line.StartPoint.x));
		double s3 = ((EndPoint.x - StartPoint.x) * (StartPoint.y - line.StartPoint.y)) - ((EndPoint.y - StartPoint.y) * (StartPoint.x - line.StartPoint.x));

		// ua is the parameter along this line and ub the parameter along line. Both are unbounded,
		// so callers check 0..1 for segment hits. The point is built from ua on this line.
		double ua = s2 / s1;
		double ub = s3 / s1;
		return new IntersectionResult(true, ua, ub, new Vector2(StartPoint.x + (ua * (EndPoint.x - StartPoint.x)), StartPoint.y + (ua * (EndPoint.y - StartPoint.y))));
	}

	/// <summary>
	/// Determines if specified 2D point lies to the left of the 'Line2' object.
	/// </summary>
	/// <param name="point">Specified 2D point.</param>
	/// <returns>True if the specified 2D point lies to the left of the 'Line2' object.</returns>
	public bool OnLeftSide(Vector2 point)
	{
		return point.OnLeftSide(this.StartPoint,this.EndPoint);
	}

	/// <summary>
	/// Determines if the 'Line2' is equal to another 'Line2' object, i.e. lies on the same 2D position.
	/// </summary>
	/// <param name="line">Another 'Line2' object.</param>
	/// <returns>True if the two 'Line2' objects are equal.</returns>
	public bool NearEqual(Line2 line)
	{
		return this.NearEqual(line,false);
	}

	/// <summary>
	/// Determines if the 'Line2' is equal to another 'Line2' object, i.e. lies on the same 2D position.
	/// </summary>
	/// <param name="line">Another 'Line2' object.</param>
	/// <param name="ignoreDirection">Specifies if the direction, e.g. exchange of start and end point, should be ignored.</param>
	/// <returns>True if the two 'Line2' objects are equal.</returns>
	public bool NearEqual(Line2 line, bool ignoreDirection)
	{
		if (ignoreDirection)
		{
			return (( this.StartPoint.NearEqual(line.StartPoint,Util.GeoEps2D) && this.EndPoint.NearEqual(line.EndPoint,Util.GeoEps2D) ) ||
				    ( this.StartPoint.NearEqual(line.EndPoint,Util.GeoEps2D) && this.EndPoint.NearEqual(line.StartPoint,Util.GeoEps2D) ));
		}
		else
		{
			return (this.StartPoint.NearEqual(line.StartPoint,Util.GeoEps2D) && this.EndPoint.NearEqual(line.EndPoint,Util.GeoEps2D));
		}
	}

	/// <summary>
	/// Determines if the 'Line2' object is parallel to another 'Line2' object.
	/// </summary>
	/// <param name="line">Another 'Line2' object.</param>
	/// <returns>True if the two 'Line2' objects are parallel.</returns>
	public bool IsParallelTo(Line2 line)
	{
		// The same 1e-8 cross-product threshold as in Intersection is used. It is not
		// length-normalized, so very short lines always count as parallel.
		if (Util.Abs((line.EndPoint.y - line.StartPoint.y) * (this.EndPoint.x - this.StartPoint.x) - (line.EndPoint.x - line.StartPoint.x) * (this.EndPoint.y - this.StartPoint.y)) < 1e-8)
		{
			return true;
		}

		return false;
	}
	#endregion

	#region Overrides

	/// <summary>
	/// Determines if obj is a 'Line2' object and whether the 'Line2' is equal to another 'Line2' object.
	/// </summary>
	/// <param name="obj">An object to determine if is 'Line2' object equals to.</param>
	/// <returns>True if the 'Line2' object equals to another 'Line2' object; otherwise false.</returns>
	public override bool Equals(Object obj)
	{
		if (obj is Line2)
		{
			Line2 line = (Line2)obj;
			// This compares points with the Vector2 == operator, and the direction matters, unlike
			// NearEqual(line, true).
			return (this.StartPoint == line.StartPoint && this.EndPoint == line.EndPoint);
		}
		return false;
	}

	/// <summary>
	/// Gets the object hash code.
	/// </summary>
	/// <returns>The object hash code.</returns>
	public override int GetHashCode()
	{
		// XOR makes the hash independent of point order, which stays consistent with Equals even
		// though Equals is direction-sensitive.
		return StartPoint.GetHashCode() ^ EndPoint.GetHashCode();
	}

	/// <summary>
	/// Gets the string representation of this 'Line2' object.
	/// </summary>
	/// <returns>The string representation of this 'Line2' object.</returns>
	public override string ToString()
	{
		return string.Format("Line2: p1({0}, {1}), p2({2}, {3})",StartPoint.x, StartPoint.y, EndPoint.x, EndPoint.y);
	}
	#endregion

	#region Operators

	/// <summary>
	/// Operator ==. Determines if two 'Line2' objects are equal.
	/// </summary>
	/// <param name="line1">The left 'Line2' object.</param>
	/// <param name="line2">The right 'Line2' object.</param>
	/// <returns>True if the two 'Line2' objects are equal; otherwise false.</returns>
	public static bool operator==(Line2 line1, Line2 line2)
	{
		// The reference casts avoid recursing into this operator. Two nulls are equal, and one
		// null is unequal.
		if ((object)line1 == (object)line2)
		{
			return true;
		}

		if ((object)line1 == null || (object)line2 == null)
		{
			return false;
		}

		return line1.Equals(line2);
	}

	/// <summary>
	/// Operator !=. Determines if two 'Line2' objects are not equal.
	/// </summary>
	/// <param name="line1">The left 'Line2' object.</param>
	/// <param name="line2">The right 'Line2' object.</param>
	/// <returns>True if the two 'Line2' objects are not equal; otherwise false.</returns>
	public static bool operator!=(Line2 line1, Line2 line2)
	{
		return !(line1 == line2);
	}
	#endregion

	#region Tools

	public Poly2 PolyFromLine(double height)
	{
		// The two parallels sit half the height to each side. The points go out along lp1 and back
		// along lp2, so the quadrilateral does not self-intersect.
		Line2 lp1 = this.CreateParallel(height / 2.0);
		Line2 lp2 = this.CreateParallel(-height / 2.0);

		Poly2 poly = new Poly2();
		poly.Points.AddRange(
			new Collections.Vector2List() { lp1.StartPoint, lp1.EndPoint, lp2.EndPoint, lp2.StartPoint });
		poly.Closed = true;
		return poly;
	}
	#endregion
}
}
