using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cad.CyUtil;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo3D;
using Cad.JalneRel.Rings;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// Summary description for a polygon in 2D.
	/// </summary>
	[Serializable]
	public class Poly2 : IGeo2D, ITransformable, ICloneable, ISerializable
	{
		/// <summary>
		/// Minimum distance between two vectors to be recognized as unequal.
		/// A polygon is shrinked by 2 times this value to fix rounding errors.
		/// </summary>
		public const double EpsilonDist	= 0.0001f;

		/// <summary>
		/// Minimum angle to be not considered 0.
		/// A polygon is shrinked by 2 times this value to fix rounding errors.
		/// </summary>
		public const double EpsilonPhi  = 0.00001;

		private readonly Vector2List points;	// Numbers of points for polygon.
		private bool       isClosed;			// The polygon is close (just like a Spline).
		private object     tag;					// Custom object lets the user save any additional informations with this polygon.

		#region Constructor/Destructor

		public Poly2()
		{
			points   = new Vector2List();
			isClosed = false;
		}

		/// <summary>
		/// Create polygon from 2D points.
		/// </summary>
		/// <param name="points">points of polygon or polyline</param>
		public Poly2(Vector2List points)
		{
			if (points == null)
			{
				throw new BaseArgumentNullException("points");
			}
			// The input list is copied, so later changes to the caller's list do not affect this
			// polygon.
			this.points = points.Copy();
			isClosed = false;
		}

		/// <summary>
		/// Create polygon from 2D points.
		/// </summary>
		/// <param name="points">points of polygon or polyline</param>
		/// <param name="closed">true for polygon; false otherwise</param>
		public Poly2(Vector2List points, bool closed)
		{
			if (points == null)
			{
				throw new BaseArgumentNullException("points");
			}
			this.points = points.Copy();
			isClosed = closed;
		}

		/// <summary>
		/// Create polygon from 3D points.
		/// </summary>
		/// <param name="points">points of polygon or polyline</param>
		/// <param name="closed">true for polygon; false otherwise</param>
		public Poly2(Vector3List points, bool closed)
		{
			if (points == null)
			{
				throw new BaseArgumentNullException("points");
			}
			this.points = new Vector2List();
			foreach (Vector3 v in points)
			{
				this.points.Add(new Vector2(v.x, v.y));
			}
			isClosed = closed;
		}

		/// <summary>
		/// Create polygon from 2D points.
		/// </summary>
		/// <param name="pointCapacity">points of polygon or polyline</param>
		/// <param name="closed">true for polygon; false otherwise</param>
		public Poly2(int pointCapacity, bool closed)
		{
			points = new Vector2List(pointCapacity);
			isClosed = closed;
		}

		/// <summary>
		/// Create polygon from 2D lines.
		/// </summary>
		/// <remarks>
		/// Only works when lines are connected
		/// </remarks>
		/// <param name="edges">edges of polygon or polyline</param>
		public Poly2(Line2List edges)
		{
			// The passed edge list is consumed: every edge that gets attached is removed from it,
			// so callers keep only the edges that could not be joined.
			if (edges == null)
			{
				throw new BaseArgumentNullException("edges");
			}
			points   = new Vector2List();
			isClosed = false;

			if (edges.Count == 0)
			{
				return; // No edges.
			}
			points.Add(edges[0].StartPoint);
			points.Add(edges[0].EndPoint);
			edges.RemoveAt(0);

			if (edges.Count == 0)
			{
				return; // Just one edge.
			}
			bool exitFor = false;
			// Each attached edge restarts the scan. An edge is appended when its start meets the
			// last point, or prepended when its end meets the first point. Edges in reversed
			// direction are never matched. The loop stops after a full pass adds nothing.
			while (exitFor == false)
			{
				exitFor = true;
				for (int i = 0; i < edges.Count; i++)
				{
					if (edges[i].StartPoint.NearEqual(points[points.Count - 1]))
					{
						points.Add( edges[i].EndPoint );
						edges.RemoveAt(i);
						exitFor = false;
						break;
					}
					if (edges[i].EndPoint.NearEqual(points[0]))
					{
						points.Insert(0, edges[i].StartPoint);
						edges.RemoveAt(i);
						exitFor = false;
						break;
					}
				}
			}
			if (edges.Count > 0)
			{
				Logging.Log(this, "Failed to connect all edges to a polygon.", LoggingType.Warning);
			}
		}

		/// <summary>
		/// Create polygon from rectangle.
		/// </summary>
		/// <param name="boundingBox">The bounding box.</param>
		public Poly2(BBox2 boundingBox)
		{
			if (boundingBox == null)
			{
				throw new BaseArgumentNullException("boundingBox");
			}
			points = new Vector2List(4);
			isClosed = true;
			// Corners in order min, (min.x, max.y), max, (max.x, min.y). This is clockwise order,
			// so the signed area is negative.
			points.Add( new Vector2( boundingBox.min ) );
			points.Add( new Vector2( boundingBox.min.x, boundingBox.max.y ) );
			points.Add( new Vector2( boundingBox.max ) );
			points.Add( new Vector2( boundingBox.max.x, boundingBox.min.y ) );
		}

		/// <summary>
		/// Copies a polygon.
		/// </summary>
		/// <param name="poly">polygon to make copy of</param>
		public Poly2(Poly2 poly)
		{
			if (poly == null)
			{
				throw new BaseArgumentNullException("poly");
			}
			// points are deeply copied.
			points    = poly.points.Copy();
			isClosed  = poly.isClosed;
			// poly.tag is not a clone-able object - just copy reference.
			tag       = poly.tag;
		}

		public Poly2(Poly3 poly, Util.AxisType ignoreAxis = Util.AxisType.ZAxis)
		{
			if (poly == null)
			{
				throw new BaseArgumentNullException("poly");
			}
			points = new Vector2List(poly.PointCount);
			for (int i = 0; i < poly.PointCount; ++i)
			{
				// With ZAxis the 3D y becomes the 2D y. With any other axis the 3D z is used
				// instead. The x coordinate is always kept.
				points.Add(new Vector2(poly.Points[i].x, ignoreAxis == Util.AxisType.ZAxis ? poly.Points[i].y : poly.Points[i].z, poly.Points[i].Tag));
			}
			isClosed = poly.Closed;
		}

		public Poly2(Triangle3 triangle)
		{
			if (triangle == null)
			{
				throw new BaseArgumentNullException("triangle");
			}
			points = new Vector2List(3);
			points.Add(new Vector2(triangle.p1.x, triangle.p1.y, triangle.p1.Tag));
			points.Add(new Vector2(triangle.p2.x, triangle.p2.y, triangle.p2.Tag));
			points.Add(new Vector2(triangle.p3.x, triangle.p3.y, triangle.p3.Tag));
			isClosed = true;
		}

		/// <summary>
		/// Restores a serialized polygon.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The streaming context.</param>
		protected Poly2(SerializationInfo info, StreamingContext context)
		{
			// Only the points and the closed flag are restored. Tag is not serialized and is null
			// after deserialization.
			this.points   = (Vector2List)info.GetValue("Points", typeof(Vector2List));
			this.isClosed = (bool)info.GetValue("Closed", typeof(bool));
		}

		/// <summary>
		/// Create polygon from rectangle.
		/// Its centered with size.
		/// <code>
		///   x---------x
		///   |         |
		///   x    o    x
		///   |         |
		///   x---------x
		/// </code>
		/// </summary>
		/// <param name="size">Width and height of square.</param>
		public Poly2(Vector2 size)
		{
			points = new Vector2List(3);
			points.Add(new Vector2(-size.x / 2.0, -size.y / 2.0));
			points.Add(new Vector2(+size.x / 2.0, -size.y / 2.0));
			points.Add(new Vector2(+size.x / 2.0, +size.y / 2.0));
			points.Add(new Vector2(-size.x / 2.0, +size.y / 2.0));
			isClosed = true;
		}

		#endregion // Constructor/Destructor

		#region IGeo2D Members

		/// <summary>
		/// Transform polygon with matrix.
		/// </summary>
		/// <param name="matrix">Transformation matrix.</param>
		public void Transform(Matrix4 matrix)
		{
			// x and y position are transformed - z position is ignored.
			foreach (Vector2 point in points)
			{
				point.Transform( matrix );
			}
		}

		/// <summary>
		/// Calculate bounding box of polygon.
		/// </summary>
		/// <returns>Bounding box of all polygon points</returns>
		/// <exception cref="InvalidPolygonException">0 or 1 point in polygon.</exception>
		public BBox2 GetBBox()
		{
			CheckValidPolygon();
			return points.GetBBox();
		}

		/// <summary>
		/// Move polygon points.
		/// </summary>
		/// <param name="dx">X movement.</param>
		/// <param name="dy">Y movement.</param>
		public void Translate(double dx, double dy)
		{
			foreach (Vector2 point in points)
			{
				point.Translate(dx, dy);
			}
		}

		/// <summary>
		/// Move polygon points.
		/// </summary>
		/// <param name="translation">X/Y movement.</param>
		public void Translate(Vector2 translation)
		{
			Translate(translation.x, translation.y);
		}

		/// <summary>
		/// Rotate polygon points.
		/// </summary>
		/// <param name="angle">Rotation angle.</param>
		public void Rotate(double angle)
		{
			Rotate(Vector2.zeroVector, angle);
		}

		/// <summary>
		/// Rotate polygon points.
		/// </summary>
		/// <param name="center">Rotation center.</param>
		/// <param name="angle">Rotation angle.</param>
		public void Rotate(Vector2 center, double angle)
		{
			// Sine and cosine are computed once and used for every point.
			double cos = Util.Cos(angle);
			double sin = Util.Sin(angle);
			foreach (Vector2 point in points)
			{
				point.Rotate(center, sin, cos);
			}
		}

		/// <summary>
		/// Scale polygon points.
		/// </summary>
		/// <param name="v">Scale factor.</param>
		public void Scale(Vector2 v)
		{
			Scale(v.x, v.y);
		}

		/// <summary>
		/// Scale polygon points.
		/// </summary>
		/// <param name="sx">Scale factor X.</param>
		/// <param name="sy">Scale factor Y.</param>
		public void Scale(double sx, double sy)
		{
			// Scaling by factors within tolerance of 1 leaves the points unchanged.
			if (Util.NearEqual(sx, 1.0) && Util.NearEqual(sy, 1.0))
			{
				return; // No scaling.
			}
			foreach (Vector2 point in points)
			{
				point.Scale(sx, sy);
			}
		}

		/// <summary>
		/// Copy all values of this object to the <paramref name="destination"/>.
		/// </summary>
		/// <param name="destination">Transation target.</param>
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
			// The destination must be a Poly2. Any other IGeo2D is rejected.
			Poly2 dest = destination as Poly2;
			if (!(destination is Poly2))
			{
				throw new BaseArgumentNullException("destination", "Parameter has not the type 'Poly2'.");
			}
			// Copies into the existing point list of the destination, which keeps its own list
			// instance.
			dest.points.CopyValuesFrom( points );
			dest.isClosed           = isClosed;
			// tag is not a clone-able object - just copy reference.
			dest.tag                = tag;
		}

		/// <summary>
		/// Copy all values from <paramref name="source"/> to this object.
		/// </summary>
		/// <param name="source">Transation source.</param>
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
			// Delegates to the source, so a source of another type decides how to copy itself or
			// throws.
			source.CopyValuesTo(this);
		}

		#endregion // IGeo2D Members

		#region ICloneable Members

		/// <summary>
		/// Create the copy of this object.
		/// </summary>
		/// <returns>Copy of this object.</returns>
		public virtual object Clone()
		{
			return new Poly2(this);
		}

		#endregion // ICloneable Members

		#region ISerializable Members

		/// <summary>
		/// Serializes the polygon.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The streaming context.</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Tag is not written, so it does not survive serialization.
			info.AddValue("Points", points);
			info.AddValue("Closed", isClosed);
		}

		#endregion // ISerializable Members

		#region Public Methods and Properties

		public Vector2List Points
		{
			// Returns the internal list. Changes made through it alter this polygon directly.
			get { return this.points;}
		}
		/// <summary>
		/// Number of points in this polygon.
		/// </summary>
		/// <remarks>
		///  One point resembles a single position (<see cref="Vector2"/>).
		/// </remarks>
		public int PointCount
		{
			get { return points.Count; }
		}

		/// <summary>
		/// Number of edges in this polygon.
		/// </summary>
		/// <remarks>
		///  One edge has two points.
		///  Therefore number of edges can be different than numbers of points depending on wether the polygon is closed or not.
		/// </remarks>
		public int EdgeCount
		{
			// Edge count: closed polygons have one edge per point, open polylines have points - 1,
			// and an empty list has 0.
			get
			{
				if (isClosed) // Closed: Last point is connected with first one.
				{
					return points.Count;
				}
				else if (points.Count >= 1) // Not closed: First point has no predeccessor.
				{
					return points.Count - 1;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// State whether the polygon is open or closed.
		/// </summary>
		/// <remarks>
		///  Closed polygons: End point is connected with start point. Is always TRUE.
		///  Open polygons: Start and end point are independend from each other.
		/// </remarks>
		/// <value>true for closed polygons; false for open ones</value>
		public bool Closed
		{
			get { return isClosed; }
			set { isClosed = value; }
		}

		/// <summary>
		/// Returns whether the polygon is Convex or not.
		/// </summary>
		/// <remarks>
		///  Polygons with less than 3 points are always Convex.
		/// </remarks>
		/// <value>true if polygon is convex; false for concave ones</value>
		public bool Convex
		{
			get
			{
				bool isPositive = false;
				bool isNegative = false;

				const int self    = 0;
				const int next    = 1;
				const int nextNext= 2;
				int numVertices = this.PointCount;
				if (numVertices < 3)
				{
					return true;
				}
				int[] j = new int[3];
				for (int i = 0; i < numVertices; i++)
				{
					j[self]    =  i;
					j[next]    = (i + 1) % numVertices;
					j[nextNext]= (i + 2) % numVertices;
					// Z component of the cross product of edge (i -> i+1) and edge (i+1 -> i+2). A
					// zero value from collinear points sets neither flag, so straight runs do not
					// make the polygon concave.
					double crossProduct = ((this[j[next]].x - this[j[self]].x) * (this[j[nextNext]].y - this[j[next]].y));
					crossProduct      -= ((this[j[next]].y - this[j[self]].y) * (this[j[nextNext]].x - this[j[next]].x));

					if (crossProduct < 0)
					{
						isNegative = true;
					}
					else if (crossProduct > 0)
					{
						isPositive = true;
					}
					// The polygon is concave as soon as turns in both directions have been seen.
					// The shape is treated as closed even when Closed is false, because the
					// indices wrap.
					if (isNegative && isPositive)
					{
						return false;
					}
				}

				// If we got this far, the polygon is convex.
				return true;
			}
		}

		/// <summary>
		/// Returns whether the polygon is valid closed or not.
		/// </summary>
		public bool IsValid
		{
			get
			{
				try
				{
					if (Closed == true && PointCount < 3)
					{
						return false;
					}
					else if (Closed == false && PointCount < 2)
					{
						return false;
					}
				}
				catch(InvalidPolygonException invalidEx)
				{
					Logging.Log(this, "IsValid", invalidEx.Message, LoggingType.Debug);
					return false;
				}
				catch(SystemException err)
				{
					Logging.Log(this, "IsValid", err.Message, LoggingType.Error);
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Returns whether the polygon is rectangular.
		/// </summary>
		/// <value>true if polygon is rectangular; false if not</value>
		public bool IsRectangle
		{
			get
			{
				// Polygon has to be closed and consist of 4 points.
				if (isClosed == false || PointCount != 4)
				{
					return false;
				}
				// Edges must have correct form.
				Line2List edges = GetEdges();
				if (edges.Count != 4)
				{
					return false;
				}
				// A rectangle has opposite edges parallel and a quarter turn between neighbouring
				// edges. Both turn directions are accepted, so clockwise and counterclockwise
				// order both qualify.
				if (edges[0].IsParallelTo(edges[2]) && edges[1].IsParallelTo(edges[3]))
				{
					if (Util.NearEqual( Util.NormalizeAngle(edges[1].Angle - edges[0].Angle), Math.PI / 2.0))
					{
						return true;
					}
					else if (Util.NearEqual( Util.NormalizeAngle(edges[0].Angle - edges[1].Angle), Math.PI / 2.0))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Returns whether the polygon is self intersecting.
		/// </summary>
		/// <value>true if polygon is self intersecting; false if not</value>
		public bool IsSelfIntersecting
		{
			get
			{
				bool foundIntersection = false;
				Line2List edges = GetEdges();
				foreach (Line2 line1 in edges)
				{
					foreach (Line2 line2 in edges)
					{
						if (!ReferenceEquals(line1, line2))
						{
							IntersectionResult intersection = line1.Intersection(line2);
							// Every pair is tested in both orders. Touches at the shared end
							// points of neighbouring edges fall outside the 1e-5..0.99999 range,
							// so they do not count.
							if (intersection.IsIntersecting && (intersection.LambdaA > EpsilonPhi) && (intersection.LambdaA < 0.99999) && (intersection.LambdaB > EpsilonPhi) && (intersection.LambdaB < 0.99999))
							{
								foundIntersection = true;
								break;
							}
						}
					}
					if (foundIntersection)
					{
						break;
					}
				}
				return foundIntersection;
			}
		}

		/// <summary>
		/// Area of the polygon.
		/// </summary>
		/// <remarks>
		///  Returns 0 for polygons with 0, 1 or 2 points.
		///  Works for both, counterclockwise and clockwise polygons.
		/// </remarks>
		/// <value>double area in U_M^2 (0 for 0, 1 or 2 points)</value>
		public double Area
		{
			get
			{
				return Util.Abs( this.SignedArea );
			}
		}

		/// <summary>
		/// Signed area of the polygon.
		/// </summary>
		/// <remarks>
		///  Returns 0 for polygons with 0, 1 or 2 points.
		///  Works for both, counterclockwise and clockwise polygons.
		/// </remarks>
		/// <value>double area in U_M^2 (0 for 0, 1 or 2 points)</value>
		public double SignedArea
		{
			get
			{
				int numVertices = this.PointCount;
				if (numVertices < 3)
				{
					return 0;
				}
				// Shoelace sum written as (x_i - x_next)(y_i + y_next), starting with the closing
				// edge from the last point back to the first. Counterclockwise order gives a
				// positive result. Example: unit square (0,0),(1,0),(1,1),(0,1): the terms are 0,
				// 0, 0 and 2, so the area is 0.5 * 2 = 1.
				double signedArea = (points[numVertices - 1].x - points[0].x) * (points[numVertices - 1].y + points[0].y);
				for (int i = 0; i < numVertices - 1; i++)
				{
					signedArea += (points[i].x - points[i + 1].x) * (points[i].y + points[i + 1].y);
				}
				return 0.5 * signedArea;
			}
		}

		/// <summary>
		/// Returns the winding of the polygon.
		/// </summary>
		public Util.WindingRule Winding
		{
			get
			{
				return GetWinding();
			}
			set
			{
				int numVertices = PointCount;
				CheckValidPolygon();
				// When the winding is already the requested one, or the area is near zero (None),
				// a value other than the current one still triggers the reversal. A near-zero
				// polygon asked for None is left alone.
				if (Winding != value)
				{
					// Reverses the order of the points while point 0 stays the start. Point i
					// swaps with point n - i. Example: n = 5 swaps 1<->4 and 2<->3. n = 4 swaps
					// only 1<->3, and point 2 stays in place.
					int vertLimit = numVertices % 2 != 0 ? (numVertices / 2) + 1 : numVertices / 2; // numVertices is odd ? (numVertices / 2) + 1 : numVertices / 2
					for (int i = 1; i < vertLimit; i++)
					{
						Vector2 tmp = this.points[i];
						this.points[i] = this.points[numVertices - i];
						this.points[numVertices - i] = tmp;
					}
				}
			}
		}

		/// <summary>
		/// Calculate length of all edges of this polygon.
		/// </summary>
		/// <returns>summed length of edges or 0 if no edge</returns>
		public double Length
		{
			get
			{
				double len = 0;
				Line2 edge = new Line2();
				for (int i = 0; i < EdgeCount; i++)
				{
					GetEdge(i, edge);
					len += edge.Length;
				}
				return len;
			}
		}

		/// <summary>
		/// Get first point of polygon or polyline or null if emty.
		/// </summary>
		/// <remarks>
		///  Returns null if no point is present.
		/// </remarks>
		/// <value>First point of this polygon.</value>
		public Vector2 FirstPoint
		{
			get
			{
				if (points.Count > 0)
				{
					return points[0];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Get last point of polygon or polyline or null if emty.
		/// </summary>
		/// <remarks>
		///  Returns null if no point is present.
		/// </remarks>
		/// <value>Last point of this polygon.</value>
		public Vector2 LastPoint
		{
			get
			{
				if (points.Count > 0)
				{
					return points[points.Count - 1];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Get/Set any tag object for this poly.
		/// </summary>
		/// <value>Any tag object user wants to save with this poly.</value>
		public object Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		/// <summary>
		/// Returns a new 2d rectangle polygon.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="depth">The height.</param>
		/// <returns>2D polygon</returns>
		public static Poly2 CreateShapeRectangular(double width, double depth)
		{
			Poly2 rectangle	= new Poly2();
			rectangle.Points.Add( new Vector2(-0.5 * width, -0.5 * depth) );
			rectangle.Points.Add( new Vector2(+0.5 * width, -0.5 * depth) );
			rectangle.Points.Add( new Vector2(+0.5 * width, +0.5 * depth) );
			rectangle.Points.Add( new Vector2(-0.5 * width, +0.5 * depth) );
			rectangle.Closed	= true;
			return rectangle;
		}

		/// <summary>
		/// Returns a new rectangle polygon.
		/// </summary>
		/// <param name="minX">The rectangle left x position.</param>
		/// <param name="minY">The rectangle bottom y position.</param>
		/// <param name="maxX">The rectangle right x position.</param>
		/// <param name="maxY">The rectangle top y position.</param>
		/// <returns>2D polygon</returns>
		public static Poly2 CreateShapeRectangular(double minX, double minY, double maxX, double maxY)
		{
			Poly2 rectangle	= new Poly2();
			rectangle.Points.Add( new Vector2(  minX, minY));
			rectangle.Points.Add( new Vector2(  maxX, minY));
			rectangle.Points.Add( new Vector2(  maxX, maxY));
			rectangle.Points.Add( new Vector2(  minX, maxY));
			rectangle.Closed	= true;
			return rectangle;
		}

		/// <summary>
		/// Calculate convex hull around given lines.
		/// </summary>
		/// <param name="lines">The lines.</param>
		/// <returns>New polygon without inner points.</returns>
		public static Poly2 ConvexHull(Line2List lines)
		{
			if (lines == null)
			{
				throw new BaseArgumentNullException("lines");
			}
			if (lines.Count < 2)
			{
				Poly2 Poly = new Poly2();
				Poly.Closed = false;
				foreach (Line2 edge in lines)
				{
					Poly.Points.Add( edge.StartPoint );
					Poly.Points.Add( edge.EndPoint );
				}
				return Poly;
			}
			Vector2List points = new Vector2List();
			foreach (Line2 edge in lines)
			{
				points.Add( edge.StartPoint );
				points.Add( edge.EndPoint );
			}
			BBox2 bbox = points.GetBBox();
			if (Util.NearZero(bbox.Width) || Util.NearZero(bbox.Height))
			{
				return new Poly2( bbox ); // Resulted polygon is a bounding box.
			}
			return ConvexHull(points);
		}

		/// <summary>
		/// Calculate convex hull around given points.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <returns>New polygon without inner points.</returns>
		public static Poly2 ConvexHull(Vector2List points)
		{
			if (points == null)
			{
				throw new BaseArgumentNullException("points");
			}
			if (points.Count < 3)
			{
				throw new InvalidPolygonException("Operation on a polygon with less than 3 points.");
			}
			int count = points.Count;
			// Sorts the caller's list in place. After sorting, index 0 and index count-1 are taken
			// as the leftmost and rightmost points.
			points.Quicksort();
			Vector2 lowerLeft	= points[0];				// polygon's most left point
			Vector2 lowerRight	= points[count - 1];		// polygon's most right point

			CircularNode<Vector2> polygonLower = new CircularNode<Vector2>( lowerLeft );
			CircularNode<Vector2> polygonUpper = new CircularNode<Vector2>( lowerLeft );
			for (int i = 0; i < count; i++)
			{
				// Side of each point relative to the line from lowerLeft to lowerRight. Points
				// exactly on that line, including both end points, are added to neither chain.
				double direction = Vector2.N1(lowerLeft, lowerRight, points[i]);
				if (direction > 0.0) // greater than 0 means count clockwise rotation
				{
					polygonUpper = polygonUpper.Append( new CircularNode<Vector2>( points[i] ));
				}
				else if (direction < 0.0)
				{
					polygonLower = polygonLower.Prepend( new CircularNode<Vector2>( points[i] ));
				}
			}

			// Connect upper and lower polygon to loop.
			polygonLower = polygonLower.Prepend( new CircularNode<Vector2>( lowerRight ));
			polygonUpper = polygonUpper.Append( new CircularNode<Vector2>( lowerRight )).Next;
			removeColinears( polygonLower );
			removeColinears( polygonUpper );
			// Removes the end point shared by both chains so it appears only once in the result.
			if (polygonLower.Prev.val.Equals( polygonUpper.val ))
			{
				polygonLower.Prev.Delete(); // if both lists end/begin with the same point
			}
			if (polygonUpper.Prev.val.Equals( polygonLower.val ))
			{
				polygonUpper.Prev.Delete(); // if both lists end/begin with the same point
			}
			// Copy linked list of vectors to an array so code of other functions can be used.
			Vector2[] pts = new Vector2[polygonLower.Size() + polygonUpper.Size()];
			polygonLower.CopyInto(pts, 0);
			polygonUpper.CopyInto(pts, polygonLower.Size());
			return new Poly2( new Vector2List(pts), true );
		}

		#endregion // Public Methods and Properties

		/// <summary>
		/// Flip polygon points on given axis.
		/// </summary>
		/// <param name="flipX">true to flip on x-axis</param>
		/// <param name="flipY">true to flip on y-axis</param>
		public void Flip(bool flipX, bool flipY)
		{
			for (int i = 0; i < PointCount; ++i)
			{
				if (flipX)
				{
					points[i].x *= -1.0;
				}
				if (flipY)
				{
					points[i].y *= -1.0;
				}
			}
		}

		/// <summary>
		/// Returns a copy of a single point within the polygon.
		/// </summary>
		/// <param name="index">Index of point.</param>
		/// <returns>Copy of point</returns>
		/// <exception cref="BaseArgumentOutOfRangeException">Invalid index.</exception>
		public Vector2 GetPoint(int index)
		{
			Vector2 pointCopy = new Vector2();
			GetPoint(index, pointCopy);
			return pointCopy;
		}

		/// <summary>
		/// Return coordinates of a single point within the polygon.
		/// </summary>
		/// <param name="index">Index of point.</param>
		/// <param name="pointCopy">Point copy.</param>
		/// <exception cref="BaseArgumentNullException">pointCopy is null.</exception>
		/// <exception cref="BaseArgumentOutOfRangeException">Invalid index.</exception>
		public void GetPoint(int index, Vector2 pointCopy)
		{
			if (pointCopy == (Vector2)null)
			{
				throw new BaseArgumentNullException("pointCopy");
			}
			CheckValidPoint(index);
			points[index].CopyValuesTo( pointCopy );
		}

		/// <summary>
		/// Create an edge based on two points of the polygon.
		/// </summary>
		/// <param name="index">Index of the start point (end point is index+1).</param>
		/// <returns>A new edge.</returns>
		/// <exception cref="BaseArgumentOutOfRangeException">Invalid index.</exception>
		public Line2 GetEdge(int index)
		{
			Line2 edgeCopy = new Line2();
			GetEdge(index, edgeCopy);
			return edgeCopy;
		}

		/// <summary>
		/// Get an edge based on two points of the polygon.
		/// </summary>
		/// <param name="index">Index of the start point (end point is index+1).</param>
		/// <param name="edgeCopy">Result coordinates of the edge.</param>
		/// <exception cref="BaseArgumentNullException">edgeCopy is null.</exception>
		/// <exception cref="BaseArgumentOutOfRangeException">Invalid index.</exception>
		public void GetEdge(int index, Line2 edgeCopy)
		{
			if (edgeCopy == (Line2)null)
			{
				throw new BaseArgumentNullException("edgeCopy");
			}
			CheckValidEdge(index);
			// The modulo connects the last point to point 0. This is reached only for closed
			// polygons, since CheckValidEdge limits open polylines to index < count-1.
			int endIndex = (index + 1) % PointCount;

			points[index].CopyValuesTo( edgeCopy.StartPoint );
			points[endIndex].CopyValuesTo( edgeCopy.EndPoint );
		}

		/// <summary>
		/// Get an edge based on two points of the polygon.
		/// </summary>
		/// <param name="pointIndex">The start or end point index.</param>
		/// <param name="beforePoint">false if pointIndex is the index of the start point; true if pointIndex is the index of the end point.</param>
		/// <returns>Requested edge.</returns>
		public Line2 GetEdge(int pointIndex, bool beforePoint)
		{
			int index = pointIndex;

			if (beforePoint == true)
			{
				if (pointIndex == 0 && isClosed == false)
				{
					return null; // Open polygon has no edge before the first point.
				}
				// For a closed polygon, the edge before point 0 is the closing edge from the last
				// point to point 0.
				index = (pointIndex == 0) ? EdgeCount - 1 : pointIndex - 1;
			}
			return GetEdge( index );
		}

		/// <summary>
		/// Get all edges of polygon.
		/// </summary>
		/// <returns>List of edges.</returns>
		public Line2List GetEdges()
		{
			Line2List edges = new Line2List();
			for (int i = 0; i < EdgeCount; ++i)
			{
				edges.Add( GetEdge(i) );
			}
			return edges;
		}

		/// <summary>
		/// Returns 2D center of polygon.
		/// </summary>
		/// <returns>The middle between min and max.</returns>
		public Vector2 GetCenter()
		{
			BBox2 box = GetBBox();
			return new Vector2( 0.5 * (box.min.x + box.max.x), 0.5 * (box.min.y + box.max.y) );
		}

		/// <summary>
		/// Returns the centroid of the polygon.
		/// </summary>
		/// <returns>2D centroid of polygon</returns>
		public Vector2 GetCentroid()
		{
			CheckValidPolygon();
			double signedArea = 0.0;
			Vector2 centroid = new Vector2();
			int count = PointCount;
			for (int i = 0; i < count; i++)
			{
				int next = (i + 1) % count;
				// Twice the signed area of the triangle (origin, i, next). The centroid sums are
				// weighted by it, so the division below uses 3 * (2 * area).
				double triangleArea = this[i].x * this[next].y - this[next].x * this[i].y;
				centroid.x += (this[i].x + this[next].x) * triangleArea;
				centroid.y += (this[i].y + this[next].y) * triangleArea;
				signedArea += triangleArea;
			}
			// A polygon with zero area divides by zero here and gives infinite or NaN coordinates,
			// not an exception.
			centroid.x /= 3.0 * signedArea;
			centroid.y /= 3.0 * signedArea;
			return centroid;
		}

		/// <summary>
		/// Return whether a certain point is a point of the polygon or not.
		/// </summary>
		/// <remarks>Comparism is done using <see cref="Vector2.NearEqual(Vector2)"/></remarks>
		/// <param name="p2">Point to search for in polygon points (x/y only).</param>
		/// <param name="compareNearEqual">Compare x and y using NearEqual()?</param>
		/// <returns><b>true</b> if point is part of the polygon; <b>false</b> if it's not</returns>
		public bool IsPointOfPoly(Vector2 p2, bool compareNearEqual)
		{
			if (compareNearEqual)
			{
				return IsPointOfPoly(p2, Poly2.EpsilonPhi);
			}
			else
			{
				return IsPointOfPoly(p2, 0);
			}
		}

		/// <summary>
		/// Return whether a certain point is a point of the polygon or not.
		/// </summary>
		/// <param name="p2">Point to search for in polygon points (x/y only).</param>
		/// <param name="nearEqualTolerance">0 for equality == (<see cref="Vector2.op_Equality(Vector2, Vector2)"/>) or epsilon for distance (<see cref="Vector2.NearEqual(Vector2, double)"/>)</param>
		/// <returns><b>true</b> if point is part of the polygon; <b>false</b> if it's not</returns>
		public bool IsPointOfPoly(Vector2 p2, double nearEqualTolerance)
		{
			foreach (Vector2 point in points)
			{
				if (nearEqualTolerance != 0)
				{
					if (Vector2.NearEqual(point, p2, nearEqualTolerance))
					{
						return true;
					}
				}
				else if (point == p2)
				{
					return true; // EXIT
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether the point lies inside the polygon.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns><c>true</c> if the point is inside; otherwise, <c>false</c>.</returns>
		public bool IsPointInside(Vector2 point)
		{
			int count = this.points.Count;
			// Even-odd ray test: the parity flips for each edge crossed by a ray running from the
			// point towards +x. The half-open y test counts a vertex shared by two edges only
			// once. It also skips horizontal edges, so the division below never sees equal y
			// values. An empty polygon never enters the loop and counts as outside.
			int isInside = 0;
			for (int i = 0, j = count - 1; i < count; j = i++)
			{
				if ((this.points[i].y <= point.y && point.y < this.points[j].y) || (this.points[j].y <= point.y && point.y < this.points[i].y))
				{
					// X of the edge at height point.y; only crossings to the right of the point
					// count. Example: edge (2,0)-(2,4) and point (1,1) give x = 2, so 1 < 2 flips
					// the parity.
					if (point.x < (this.points[j].x - this.points[i].x) * (point.y - this.points[i].y) / (this.points[j].y - this.points[i].y) + this.points[i].x)
					{
						isInside = isInside == 0 ? 1 : 0;
					}
				}
			}
			return isInside == 1;
		}

		/// <summary>
		/// Determines whether the polygon [is valid] contains the specified point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="polyPointsAreInside">if set to <c>true</c> [poly points are inside].</param>
		/// <param name="pointsOnLineSegmentsAreInside">if set to <c>true</c> [points on line segments are inside].</param>
		/// <returns>
		///   <c>true</c> if the specified point is point inside; otherwise, <c>false</c>.
		/// </returns>
		public bool IsPointInside(Vector2 point, bool polyPointsAreInside, bool pointsOnLineSegmentsAreInside)
		{
			// Vertices are settled first within EpsilonPhi, because the ray test is unreliable for
			// points exactly on the boundary.
			if (IsPointOfPoly(point, true) == true) // Point is perhaps part of the polygon
			{
				return polyPointsAreInside;
			}
			bool isInside = IsPointInside(point);
			if (pointsOnLineSegmentsAreInside && !isInside)
			{
				// The ray test gave outside. Each edge, including the closing edge from the last
				// point to point 0, is then checked for the point lying on it.
				for (int i = 0; i < points.Count; i++)
				{
					if (i == points.Count - 1)
					{
						if (point.OnLineSegment(points[i], points[0]))
						{
							return true;
						}
					}
					else if (point.OnLineSegment(points[i], points[i + 1]))
					{
						return true;
					}
				}
			}
			return isInside;
		}

		/// <summary>
		/// Determines whether the <paramref name="poly"/> is intersecting [is any poly point inside] this polygon.
		/// </summary>
		/// <param name="poly">The poly.</param>
		/// <returns>
		///   <c>true</c> if [is any poly point inside] [the specified poly]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsAnyPointInside(Poly2 poly)
		{
			if (poly == null)
			{
				return false;
			}
			foreach (Vector2 pnt in poly.points)
			{
				if (this.IsPointInside(pnt))
				{
					return true; // EXIT
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether the <paramref name="poly" /> is intersecting [is any poly point inside] this polygon.
		/// </summary>
		/// <param name="poly">The poly.</param>
		/// <param name="polyPointsAreInside">if set to <c>true</c> [poly points are inside].</param>
		/// <param name="pointsOnLineSegmentsAreInside">if set to <c>true</c> [points on line segments are inside].</param>
		/// <returns>
		///   <c>true</c> if [is any poly point inside] [the specified poly]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsAnyPointInside(Poly2 poly, bool polyPointsAreInside, bool pointsOnLineSegmentsAreInside)
		{
			if (poly == null)
			{
				return false;
			}
			foreach (Vector2 pnt in poly.points)
			{
				if (this.IsPointInside(pnt, polyPointsAreInside, pointsOnLineSegmentsAreInside))
				{
					return true; // EXIT
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether the specified poly is intersecting [do they edges have an intersection].
		/// </summary>
		/// <param name="poly">The poly.</param>
		/// <returns>
		///   <c>true</c> if the specified poly is intersecting; otherwise, <c>false</c>.
		/// </returns>
		public bool IsIntersecting(Poly2 poly)
		{
			if (poly == null)
			{
				return false;
			}
			Line2List myLines   = GetEdges();
			Line2List thatLines = poly.GetEdges();

			foreach (Line2 myLine in myLines)
			{
				foreach (Line2 thatLine in thatLines)
				{
					IntersectionResult intersection = myLine.Intersection(thatLine);
					// Crossings at or near the end points are ignored, so polygons that only touch
					// at a vertex or an end point do not count as intersecting.
					if (intersection.IsIntersecting && (intersection.LambdaA > EpsilonPhi) && (intersection.LambdaA < 0.99999) && (intersection.LambdaB > EpsilonPhi) && (intersection.LambdaB < 0.99999))
					{
						return true; // EXIT
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether this polygon is inside the specified <paramref name="poly"/> [all of our points are inside the other one].
		/// </summary>
		/// <param name="poly">The poly.</param>
		/// <returns>
		///   <c>true</c> if this instance is inside the specified poly; otherwise, <c>false</c>.
		/// </returns>
		public bool IsInside(Poly2 poly)
		{
			if (poly == null)
			{
				return false;
			}
			bool isInside = true;
			foreach (Vector2 ownPoint in points)
			{
				if (!poly.IsPointInside(ownPoint))
				{
					isInside = false;
					break; // EXIT
				}
			}
			return isInside;
		}

		/// <summary>
		/// Determines whether this polygon is inside the specified <paramref name="poly" /> [all of our points are inside the other one].
		/// </summary>
		/// <param name="poly">The poly.</param>
		/// <param name="polyPointsAreInside">if set to <c>true</c> [poly points are inside].</param>
		/// <param name="pointsOnLineSegmentsAreInside">if set to <c>true</c> [points on line segments are inside].</param>
		/// <returns>
		///   <c>true</c> if this instance is inside the specified poly; otherwise, <c>false</c>.
		/// </returns>
		public bool IsInside(Poly2 poly, bool polyPointsAreInside, bool pointsOnLineSegmentsAreInside)
		{
			if (poly == null)
			{
				return false;
			}
			bool isInside = true;
			foreach (Vector2 ownPoint in points)
			{
				if (!poly.IsPointInside(ownPoint, polyPointsAreInside, pointsOnLineSegmentsAreInside))
				{
					isInside = false;
					break; // EXIT
				}
			}
			return isInside;
		}

		/// <summary>
		/// Determines whether [all polygon points are of poly] [two polygons are the same].
		/// </summary>
		/// <param name="poly">The poly.</param>
		/// <param name="compareNearEqual">if set to <c>true</c> use [near equal] instead of [equal].</param>
		/// <returns>
		///   <c>true</c> if [all polygon points are of poly] [the specified poly]; otherwise, <c>false</c>.
		/// </returns>
		public bool AnyPointsEqual(Poly2 poly, bool compareNearEqual)
		{
			foreach (Vector2 myPoint in this.points)
			{
				if (poly.IsPointOfPoly(myPoint, compareNearEqual))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether [all polygon points are of poly] [two polygons are the same].
		/// </summary>
		/// <param name="poly">The poly.</param>
		/// <param name="compareNearEqual">if set to <c>true</c> use [near equal] instead of [equal].</param>
		/// <returns>
		///   <c>true</c> if [all polygon points are of poly] [the specified poly]; otherwise, <c>false</c>.
		/// </returns>
		public bool AllPointsEqual(Poly2 poly, bool compareNearEqual)
		{
			if (this.PointCount != poly.PointCount)
			{
				return false;
			}
			double thisSignedArea = this.SignedArea;
			double polySignedArea = poly.SignedArea;
			// Polygons with a different absolute area cannot match, which rules most pairs out
			// before any point is compared.
			if (!Util.NearEqual(Util.Abs(thisSignedArea), Util.Abs(polySignedArea)))
			{
				return false;
			}
			// If the windings differ, point order cannot be compared, so only membership of every
			// point is checked.
			if (GetWinding(thisSignedArea) != GetWinding(polySignedArea))
			{ // At least, one of the input polygons does not have ccw direction.
				foreach (Vector2 myPoint in this.points)
				{
					if (!poly.IsPointOfPoly(myPoint, compareNearEqual))
					{
						return false;
					}
				}

				return true;
			}

			// Both polygons have the same winding rule; it is possible that they have different starting edges and points.
			int thisIndex = -1;
			int polyIndex = -1;
			for (int t = 0; t < this.PointCount; t++)
			{
				for (int p = 0; p < poly.PointCount; p++)
				{
					bool areEqual;

					if (compareNearEqual)
					{
						areEqual = this.points[t].NearEqual(poly.Points[p]);
					}
					else
					{
						areEqual = this.points[t] == poly.Points[p];
					}

					if (areEqual)
					{
						thisIndex = t;
						polyIndex = p;
						break;
					}
				}

				if (thisIndex >= 0 && polyIndex >= 0)
				{
					break;
				}
			}
			if (thisIndex < 0 || polyIndex < 0)
			{
				return false;
			}
			else
			{
				for (int t = 0; t < this.PointCount; t++)
				{
					for (int p = 0; p < poly.PointCount; p++)
					{
						bool areEqual;

						if (compareNearEqual)
						{
							areEqual = this.points[thisIndex].NearEqual(poly.Points[polyIndex]);
						}
						else
						{
							areEqual = this.points[thisIndex] == poly.Points[polyIndex];
						}

						if (!areEqual)
						{
							return false;
						}
					}

					thisIndex++;
					if (thisIndex >= this.PointCount)
					{
						thisIndex = 0;
					}
					polyIndex++;
					if (polyIndex >= poly.PointCount)
					{
						polyIndex = 0;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Determines whether this polygon is inside the specified box [all of our points are inside the other one].
		/// </summary>
		/// <param name="box">The box.</param>
		/// <returns>
		///   <c>true</c> if this instance is inside the specified poly; otherwise, <c>false</c>.
		/// </returns>
		public bool IsInside(BBox2 box)
		{
			if (box == null)
			{
				return false;
			}
			bool isInside = true;
			foreach (Vector2 ownPoint in points)
			{
				if (!box.ContainsPoint(ownPoint))
				{
					isInside = false;
				}
			}
			return isInside;
		}

		/// <summary>
		/// Determines whether the specified line is [do they edges have an intersection].
		/// </summary>
		/// <param name="line">The line.</param>
		/// <returns>
		///   <c>true</c> if the specified line is intersecting; otherwise, <c>false</c>.
		/// </returns>
		public bool IsIntersecting(Line2 line)
		{
			Line2 myEdge = new Line2();
			for (int e = 0; e < EdgeCount; e++)
			{
				this.GetEdge(e, myEdge);
				IntersectionResult intersection = myEdge.Intersection(line);
				// Unlike the polygon tests, end points count here (0..1 inclusive), so a line
				// touching a vertex is intersecting.
				if (intersection.IsIntersecting && (intersection.LambdaA >= 0) && (intersection.LambdaA <= 1) && (intersection.LambdaB >= 0) && (intersection.LambdaB <= 1))
				{
					return true; // EXIT
				}
			}
			return false;
		}

		#region Manipulation

		/// <summary>
		/// Offset an edge by the given distance.
		/// </summary>
		/// <param name="index">The index of the edg to offset.</param>
		/// <param name="xy">The offset.</param>
		/// <returns>Successful manipulation.</returns>
		/// <exception cref="InvalidPolygonException">0 or 1 point in polygon.</exception>
		/// <exception cref="BaseArgumentOutOfRangeException">Invalid index.</exception>
		public bool MoveEdgeParallel(int index, double xy)
		{
			CheckValidPolygon();
			CheckValidEdge(index);
			int count = PointCount;
			// Offsets below EpsilonPhi are treated as no offset and report success.
			if (Util.Abs(xy) < EpsilonPhi)
			{
				return true;
			}
			if (count == 2) // We only have a single edge.
			{
				Line2 edge = GetEdge( 0 );
				Line2 offset = edge.CreateParallel( xy );
				points[0].x = offset.StartPoint.x;
				points[0].y = offset.StartPoint.y;
				points[1].x = offset.EndPoint.x;
				points[1].y = offset.EndPoint.y;
			}
			else
			{
				// For closed polygons the neighbouring edge indices wrap around, so the first and
				// last edges also get neighbours.
				Line2 edgeBefore = (isClosed || index > 0) ? GetEdge( Util.NormalizeIndex( index - 1, EdgeCount ) ) : null;
				Line2 edgeToMove = GetEdge( index );
				Line2 edgeBehind = (isClosed || index < EdgeCount - 1) ? GetEdge( Util.NormalizeIndex( index + 1, EdgeCount ) ) : null;
				Line2 offset     = edgeToMove.CreateParallel( xy );

				// The first endpoint is only influenced by the edge before the 'edgeToMove'.
				// The second endpoint is only influenced by the edge after the 'edgeToMove'.

				Vector2 newStart = (Vector2)offset.StartPoint.Clone();
				// The moved edge is cut where it meets the lines of its neighbours, so the
				// neighbouring edges keep their direction.
				if (edgeBefore != null)
				{
					edgeBefore.IntersectLine( offset, newStart );
				}

				Vector2 newEnd = (Vector2)offset.EndPoint.Clone();
				if (edgeBehind != null)
				{
					edgeBehind.IntersectLine( offset, newEnd );
				}
				points[index].x = newStart.x;
				points[index].y = newStart.y;
				// The end point of the moved edge is the next point, wrapping to point 0 for the
				// closing edge.
				int next = (index + 1) % count;
				points[next].x  = newEnd.x;
				points[next].y  = newEnd.y;
			}
			return true;
		}

		/// <summary>
		/// Inflate a polygon by offseting it's edges.
		/// </summary>
		/// <remarks>
		///  - This method ignores 3D part of polygon and just offset (x, y) parameters of the vertexes.
		///  - Method always inflates a polygon along the closed wise, so if some polygon has clockwise winding order, negative offset will be created.
		///  - Polygon must not have duplicate vertexes
		/// </remarks>
		/// <param name="xy">The offset.</param>
		/// <returns>Successful manipulation.</returns>
		/// <exception cref="InvalidPolygonException">Illegal operation, because polygon is not a polygon.</exception>
		public bool Inflate(double xy)
		{
			return Inflate(xy, true, true);
		}

		/// <summary>
		/// Inflate a polygon by offseting it's edges.
		/// </summary>
		/// <remarks>
		///  - This method ignores 3D part of polygon and just offset (x, y) parameters of the vertexes.
		///  - Method always inflates a polygon along the closed wise, so if some polygon has clockwise winding order, negative offset will be created.
		///  - All points with angle == 0 will be deleted.
		/// </remarks>
		/// <param name="xy">The offset.</param>
		/// <returns>Successful manipulation.</returns>
		/// <exception cref="InvalidPolygonException">Illegal operation, because polygon is not a polygon.</exception>
		public bool Inflate(double xy, bool checkInput, bool checkResult)
		{
			if (Util.Abs(xy) < EpsilonPhi)
			{
				return true;
			}
			if (checkInput)
			{
				RemoveDuplicates();
			}
			// Offsets are applied with the sign adjusted so that a positive xy grows
			// counterclockwise and clockwise polygons alike. A polygon with winding None keeps the
			// sign as given.
			if (Winding == Util.WindingRule.Clockwise)
			{
				xy *= -1;
			}
			bool isSuccessful = this.MoveEdgesParallel( xy );
			if (checkResult && isSuccessful)
			{
				int edgeCount = this.EdgeCount;
				List<PendingReplacement>             replaceList            = new List<PendingReplacement>(2);
				const int                            limitToAVoidPathologicBehaviour = 4;
				const double                         exactThreshold                  = 0.99999;
				const double                         lambdaThreshold                 = Poly2.EpsilonPhi;
				Line2List edges = this.GetEdges();

				// Check intersections between edges.
				for (int i = 0; i < edgeCount; i++)
				{
					// Each edge is tested against at most the next 4 edges. With 3 edges, only 2
					// are tested, otherwise the wrap-around would test the same pair a second
					// time.
					int limitOfLines = Util.Min( limitToAVoidPathologicBehaviour, edges.Count - 1 ); // edgeCount == 3 -> limitOfLines must be 2, otherwise edges would intersect second time
					for (int j = i + 1; j <= i + limitOfLines; j++)
					{
						// j can run past the last edge. The index then wraps to the start of the
						// list, so the edges around the closing vertex are tested as well.
						IntersectionResult ip = edges[i].Intersection( edges[j >= edges.Count ? j - edgeCount : j] );
						// Only crossings strictly inside both edges count. Shared end points at
						// lambda 0 or 1 of neighbouring edges are ignored.
						if (ip.IsIntersecting &&
							 ip.Intersection2 != null &&
							 ip.LambdaA > lambdaThreshold && ip.LambdaA < exactThreshold && ip.LambdaB > lambdaThreshold && ip.LambdaB < exactThreshold)
						{
							PendingReplacement replInfo = new PendingReplacement();
							replInfo.InsertAfter.CopyValuesFrom( edges[i].StartPoint );
							replInfo.NewPoint.CopyValuesFrom( ip.Intersection2 );
							// The edges between i and j form a loop that the offset has turned
							// inside out. Their j - i start points are replaced by the single
							// crossing point.
							replInfo.RemoveCnt = j - i;
							replaceList.Add( replInfo );
							break; // EXIT (innerFor)
						}
					}
				}

				// Apply operations.
				foreach (PendingReplacement replInfo in replaceList)
				{
					// Each replacement is located again by its coordinates. Earlier replacements
					// have shifted the indices, so indices stored while scanning would be stale.
					Vector2 insertAfter = NearestPoint( replInfo.InsertAfter );
					int index           = (insertAfter != null) ? this.points.IndexOf( insertAfter ) : -1;
					if (index >= 0)
					{
						index++;
						// The range to remove wraps past the end of the list. It is removed as a
						// tail part and a head part, and the new point becomes the new first
						// point.
						if (index + replInfo.RemoveCnt > this.points.Count) // We wanna remove points ...c 2 3 4 5 6 7... but we need to remove 6 7 too.
						{
							int l1 = this.points.Count - index;
							int l2 = replInfo.RemoveCnt - l1;
							// Later replacements whose anchor point is about to be removed are
							// redirected to this new point first. Otherwise they would no longer
							// find an anchor.
							replInfo.FixUpcomingReplacePointInfos(this, replaceList, index, l1); // 6 7
							replInfo.FixUpcomingReplacePointInfos(this, replaceList, 0, l2); // 0 1 2

							this.points.RemoveRange( index, l1 ); // 6 7
							this.points.RemoveRange( 0, l2 );     // 0 1 2
							points.Insert( 0, replInfo.NewPoint );  // Insert new point after last point -> ...7 X

						}
						else
						{
							replInfo.FixUpcomingReplacePointInfos(this, replaceList, index, replInfo.RemoveCnt);

							this.points.RemoveRange( index, replInfo.RemoveCnt );
							this.points.Insert( index, replInfo.NewPoint );
						}
					}
				}
			}
			return isSuccessful;
		}

		/// <summary>
		/// Offset all edges bye the same distance.
		/// </summary>
		/// <param name="xy">The xy.</param>
		/// <returns>
		///   <c>true</c> if the edges were moved; <c>false</c> if the polygon has no edge.
		/// </returns>
		/// <exception cref="InvalidPolygonException">0 or 1 point in polygon.</exception>
		public bool MoveEdgesParallel(double xy)
		{
			if (Util.Abs(xy) < EpsilonPhi)
			{
				return true;
			}
			int count = this.EdgeCount;
			// A polygon without edges cannot be offset and returns false.
			if (count < 1)
			{
				return false;
			}
			double[] dist = new double[count];
			for (int i = 0; i < count; i++)
			{
				dist[i] = xy;
			}

			return this.MoveEdgesParallelEx( dist );
		}

		/// <summary>
		/// Offset all edges the given distances.
		/// </summary>
		/// <param name="distances">Array of distances to modify each edge</param>
		/// <returns>
		///   <c>true</c> if [is successful] [the specified distances]; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="InvalidPolygonException">0 or 1 point in polygon.</exception>
		/// <exception cref="BaseArgumentException">
		///  Argument is invalid.
		/// </exception>
		public bool MoveEdgesParallelEx(double[] distances)
		{
			int count = PointCount;
			CheckValidPolygon();
			// Exactly one distance per edge is required.
			if (distances.Length != EdgeCount)
			{
				throw new BaseArgumentException("'distances.Length' has to be equal to 'EdgeCount'", "distances");
			}
			// Two points form a single edge with no neighbours to intersect, so it is simply
			// shifted.
			if (count == 2) // We only have a single edge.
			{
				Line2 edge = GetEdge( 0 );
				Line2 offset = edge.CreateParallel( distances[0] );
				this.points[0].x = offset.StartPoint.x;
				this.points[0].y = offset.StartPoint.y;
				this.points[1].x = offset.EndPoint.x;
				this.points[1].y = offset.EndPoint.y;
			}
			else
			{
				// Copy of the original points. The loop below clears this.points and rebuilds it,
				// while edges keep being read from the unchanged copy.
				Poly2 shallowCopy = new Poly2(this);
				count = shallowCopy.PointCount;
				Line2 edge1   = new Line2();
				Line2 oEdge1  = new Line2();
				Line2 oEdge2  = new Line2();
				Vector2 intersection = new Vector2();

				points.Clear();
				if (shallowCopy.Closed) // Works only for source closed loops.
				{
					for (int i = 0; i < count; i++)
					{
						shallowCopy.GetEdge(i, edge1);
						edge1.CreateParallel(distances[i], oEdge1);
						if (i == 0)
						{
							points.Add(new Vector2(oEdge1.StartPoint));
						}
						if (i == count-1)
						{
							// On the last edge, the closing neighbour is this.GetEdge(0) from the
							// new list. Points 0 and 1 already hold the offset of edge 0 there, so
							// this is the shifted first edge, not the original one.
							this.GetEdge(0, oEdge2);
						}
						else
						{
							shallowCopy.GetEdge(i+1, edge1);
							edge1.CreateParallel( distances[i+1], oEdge2 );
						}
						IntersectionResult res = oEdge1.Intersection(oEdge2);
						if (res.Intersection2 != null)
						{
							intersection.CopyValuesFrom(res.Intersection2);
						}
						if (!res.IsIntersecting)
						{ // No intersection, but aligned segments.
							if (Vector2.NearEqual(oEdge1.EndPoint, oEdge2.StartPoint))
							{ // aligned segments
								oEdge1.EndPoint.CopyValuesTo(intersection);
							}
							else
							{
								// Offset edges that neither intersect nor touch add no point. The
								// resulting polygon can therefore have fewer points than the
								// source.
								continue;
							}
						}

						if (i == count-1)
						{
							// The closing intersection replaces the provisional start point added
							// at i == 0, so the first and last offset edges meet properly.
							intersection.CopyValuesTo(points[0]);
						}
						else
						{
							points.Add( new Vector2(intersection) );
						}
					}
				}
				else
				{
					// An open polyline has count-1 edges. Each step joins edge i with edge i+1, so
					// the loop runs count-2 times. The end point of the last offset edge is
					// appended at i == count-3.
					for (int i = 0; i < count-2; i++)
					{
						shallowCopy.GetEdge( i, edge1 );
						edge1.CreateParallel( distances[i], oEdge1 );
						if (i == 0)
						{
							this.points.Add( new Vector2(oEdge1.StartPoint) );
						}
						shallowCopy.GetEdge( i+1, edge1 );
						// A zero-length edge has no direction to offset along. It is skipped, and
						// the joint at that point is dropped.
						if (edge1.StartPoint.NearEqual( edge1.EndPoint ) == false)
						{	// Not two vertexes in the same possition => we can normally do parallel edge
							edge1.CreateParallel( distances[i+1], oEdge2 );
							IntersectionResult res = oEdge1.Intersection( oEdge2 );
							if (res.Intersection2 != null)
							{
								intersection.CopyValuesFrom(res.Intersection2);
							}
							if (!res.IsIntersecting)
							{ // No intersection, but aligned segments.
								if (Vector2.NearEqual(oEdge1.EndPoint, oEdge2.StartPoint))
								{ // aligned segments
									oEdge1.EndPoint.CopyValuesTo(intersection);
								}
								else
								{
									continue;
								}
							}
							this.points.Add( new Vector2(intersection) );
							if (i == (count-3))
							{
								this.points.Add( new Vector2(oEdge2.EndPoint) );
							}
						}
					}
				}
			}
			return true;
		}
		#endregion Manipulation

		#region Conversion

		/// <summary>
		/// Raise polygon on give axis to get a 3D polygon.
		/// </summary>
		/// <param name="axis">The axis where we should Raise ///</param>
		/// <param name="plane">The raise plane (z = plane.CalcAt2D(polyPnt, XAxis or YAxis) or x/y = plane.CalcAt2D(polyPnt, ZAxis))</param>
		/// <returns>polygon as Vector3List, with one coordinate</returns>
		/// <example>Raised Polygon, Point count 3, containing Z Values:
		/// <code>
		/// // Raise a vertical polygon with two points to create a 3 point
		/// //3D polygon which lies on a given plane
		/// Poly2 p1         // Points (1/1)(2/1)
		/// Poly3 poly = p1.Raise(Util.AxisType.YAxis, plane);
		/// 
		/// // polygon contains points
		/// // (1/1/5.6)
		/// // (1/2/5.2)
		/// // (1/3/5.3)
		/// // Raised to the plane z=2+2y+0.1z=5
		/// </code>
		/// </example>
		public Poly3 Raise(Util.AxisType axis, Plane plane)
		{
			CheckValidPolygon();
			Poly3 poly = new Poly3();
			poly.Closed = this.isClosed;
			if (axis == Util.AxisType.XAxis)
			{
				foreach (Vector2 pnt in this.points)
				{
					// Solves Normal·p + D = 0 for the coordinate along the chosen axis. The plane
					// normal must have a nonzero component on that axis.
					double x = ((plane.Normal.y * pnt.x) + (plane.Normal.z * pnt.y) + plane.D) / -plane.Normal.x;
					// For XAxis the 2D x and y become the 3D y and z. For YAxis they become the 3D
					// x and z.
					poly.Points.Add( new Vector3(x, pnt.x, pnt.y) );
				}
			}
			else if (axis == Util.AxisType.YAxis)
			{
				foreach (Vector2 pnt in this.points)
				{
					double y = ((plane.Normal.x * pnt.x) + (plane.Normal.z * pnt.y) + plane.D) / -plane.Normal.y;
					poly.Points.Add( new Vector3(pnt.x, y, pnt.y) );
				}
			}
			else
			{
				foreach (Vector2 pnt in this.points)
				{
					double z = ((plane.Normal.x * pnt.x) + (plane.Normal.y * pnt.y) + plane.D) / -plane.Normal.z;
					poly.Points.Add( new Vector3(pnt.x, pnt.y, z) );
				}
			}
			return poly;
		}
		#endregion // Conversion

		#region Check for changing possitions

		/// <summary>
		/// Remove duplicate points next to each other.
		/// </summary>
		public void RemoveDuplicates()
		{
			points.RemoveDuplicates();
		}

		/// <summary>
		/// Remove all colinear points (angle == 0), if x or y is unnecessary.
		/// </summary>
		/// <param name="tolerance">Max distance to neighbour vectors where point will be removed.</param>
		public void RemoveUnnecessaryPoints(double tolerance)
		{
			// We do not want vector2's on a straight line - remove them.
			RemoveDuplicates();
			points.RemoveColinearPoints( isClosed, tolerance );
		}

		/// <summary>
		/// Remove all colinear points (angle == 0), if x or y is unnecessary.
		/// </summary>
		public void RemoveUnnecessaryPoints()
		{
			RemoveDuplicates();
			points.RemoveColinearPoints(isClosed);
		}

		/// <summary>
		/// Add or remove end-point for closed polygons.
		/// </summary>
		/// <param name="closedExplicitly"><b>true</b> to close poly, <b>false</b> to remove last point</param>
		/// <returns><b>true</b> if any modification has been made</returns>
		public bool CheckClosedState(bool closedExplicitly)
		{
			if (isClosed == false)
			{
				return false; // No change.
			}
			CheckValidPolygon();
			// A closed polygon can carry its first point again at the end. This adds or removes
			// that repeated point as requested. Open polylines are never changed.
			if (closedExplicitly && !Vector2.NearEqual(points[0], points[PointCount - 1]))
			{
				// Explicitly closed, but last point unequal to first point.
				// Close polygon by making them equal (add new point).
				points.Add( new Vector2(points[0]) );
			}
			if (!closedExplicitly && Vector2.NearEqual(points[0], points[PointCount - 1]))
			{
				// Not explicitly closed, but last point equal to first point.
				// Close polygon by removing last point.
				points.RemoveAt(PointCount - 1);
			}
			return true; // Change made.
		}
		#endregion // Check for changing possitions

		#region Change possitions

		/// <summary>
		/// Clips a line out of the polygon.
		/// </summary>
		/// <param name="srcLine">Line to clip.</param>
		/// <returns>Hit</returns>
		public bool ClipLine(Line2 srcLine)
		{
			Line2List clipped = CreateClippedLines(srcLine, true);
			if (clipped != null && clipped.Count == 1)
			{
				srcLine.CopyValuesFrom( clipped[0] );
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Clips a line out of the polygon.
		/// </summary>
		/// <param name="srcLine">Line to clip.</param>
		/// <param name="clipWhatsOutside">Clip what's outside (true) or what's inside (false) the polygon.</param>
		/// <returns>New Line2List</returns>
		public Line2List CreateClippedLines(Line2 srcLine, bool clipWhatsOutside)
		{
			Line2List srcLines = new Line2List(1);      // Only allocate memory for 1 element.
			srcLines.Add( srcLine );
			return CreateClippedLines(srcLines, clipWhatsOutside);
		}

		// Two lines can have two intersection points each (split).
		/// <summary>
		/// Clips the lines out of the polygon.
		/// </summary>
		/// <param name="srcLines">Lines to clip.</param>
		/// <param name="clipWhatsOutside">Clip what's outside (true) or what's inside (false) the polygon.</param>
		/// <returns>New Line2List</returns>
		public Line2List CreateClippedLines(Line2List srcLines, bool clipWhatsOutside)
		{
			Line2List dstLines = new Line2List();
			int edgeCount = this.EdgeCount;
			int count = srcLines.Count;
			Line2 edge  = new Line2();
			Line2 line  = new Line2();
			Vector2List indexList = new Vector2List();

			for (int i = 0; i < count; i++)
			{
				indexList.Clear();
				line.CopyValuesFrom( srcLines[i] );

				// Find all split locations.
				for (int e = 0; e < edgeCount; e++)
				{
					this.GetEdge( e, edge );
					IntersectionResult result = edge.Intersection( line );
					// Only crossings within both the edge and the line (lambda 0..1, end points
					// included) split the line.
					if (result.IsIntersecting && (result.LambdaA >= 0) && (result.LambdaA <= 1) && (result.LambdaB >= 0) && (result.LambdaB <= 1))
					{
						indexList.Add(result.Intersection2);
					}
				}

				// Sort split locations and remove duplicates. A vertex is hit by both of its edges,
				// and only after sorting are the two hits next to each other.
				// Split points are ordered by their distance from the line start. Consecutive
				// pairs can then be taken as alternating inside and outside pieces.
				VectorDistanceComparer sorter = new VectorDistanceComparer( line.StartPoint );
				indexList.Sort( sorter );
				indexList.RemoveDuplicates();
				int indexCount = indexList.Count;

				if (indexCount > 0)
				{
					if (clipWhatsOutside)
					{
						int index = 0;
						// The piece from the start to the first split is kept when the start lies
						// inside; boundary points count as inside here. The pairing below then
						// starts at the second split point.
						if (IsPointInside(line.StartPoint, true, true) && !line.StartPoint.NearEqual( indexList[0] ))
						{
							dstLines.Add( new Line2( line.StartPoint, indexList[0] ) );
							index = 1;
						}
						// Create lines between split locations.
						for (; index < indexCount - 1; index += 2)
						{
							dstLines.Add( new Line2( indexList[index], indexList[index + 1] ) );
						}
						if (IsPointInside(line.EndPoint, true, true) && !line.EndPoint.NearEqual( indexList[indexCount - 1] ))
						{
							dstLines.Add( new Line2( line.EndPoint, indexList[indexCount - 1] ) );
						}
					}
					else
					{
						int index = 0;
						if (!IsPointInside(line.StartPoint) && !line.StartPoint.NearEqual( indexList[0] ))
						{
							dstLines.Add( new Line2( line.StartPoint, indexList[0] ) );
							index = 1;
						}
						// Create lines between split locations.
						for (;index < indexCount - 1; index += 2)
						{
							dstLines.Add( new Line2( indexList[index], indexList[index + 1] ) );
						}
						if (!IsPointInside(line.EndPoint) && !line.EndPoint.NearEqual( indexList[indexCount - 1] ))
						{
							dstLines.Add( new Line2( line.EndPoint, indexList[indexCount - 1] ) );
						}
					}
				}
				else if (clipWhatsOutside)
				{ // Polygon doesn't intersect with given line.
					// Without any crossing, the whole line lies on one side. Testing the start
					// point decides for the whole line.
					if (IsPointInside(line.StartPoint, true, true))
					{
						dstLines.Add( new Line2(line) );
					}
				}
				else
				{
					if (!IsPointInside(line.StartPoint))
					{
						dstLines.Add( new Line2(line) );
					}
				}
			}
			return dstLines;
		}

		/// <summary>
		/// Revert polygon points order.
		/// </summary>
		public void Revert()
		{
			points.Reverse();
		}

		/// <summary>
		/// Create a bounding polygon with given distance ('distance' away from bbox).
		/// </summary>
		/// <remarks>
		/// Usually used for polylines.
		/// </remarks>
		/// <param name="distance">polygon will always have distance = this.distance from actual bounding polygon</param>
		/// <returns>New Poly2.</returns>
		public Poly2 CreateBoundingPolygon(double distance )
		{
			if (isClosed) // Already a polygon.
			{
				return new Poly2(this);
			}
			if (PointCount == 0)
			{
				CheckValidPolygon();
			}
			// A point or a zero-length polyline has no edge direction to offset. A square with
			// half-size distance around the first point is returned instead.
			if ((PointCount == 1) || ((PointCount == 2) && (Util.NearZero( this.Length ))))
			{	// Just one Point or two same Points
				Poly2 boundingPolygon2 = new Poly2();
				boundingPolygon2.points.Add( new Vector2(this.points[0].x-distance,this.points[0].y-distance) );
				boundingPolygon2.points.Add( new Vector2(this.points[0].x-distance,this.points[0].y+distance) );
				boundingPolygon2.points.Add( new Vector2(this.points[0].x+distance,this.points[0].y+distance) );
				boundingPolygon2.points.Add( new Vector2(this.points[0].x+distance,this.points[0].y-distance) );
				boundingPolygon2.isClosed = true;
				return boundingPolygon2;
			}
			Poly2 boundingPolygon = new Poly2( this );
			Poly2 tmpPoly = new Poly2( this );

			// The polyline is offset to both sides. The second side is reversed, so appending it
			// walks back along the other side and yields a closed outline.
			boundingPolygon.MoveEdgesParallel( distance );
			tmpPoly.MoveEdgesParallel( -distance );
			tmpPoly.Revert();

			// Merge two polygons - result polygon is closed.
			boundingPolygon.points.AddRange( tmpPoly.points );
			boundingPolygon.isClosed = true;

			return boundingPolygon;
		}

		/// <summary>
		/// Get all points of intersection between an line and a polygon.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="insideBoth">if set to <c>true</c> the intersection point has to be on poly and line; otherwise, <c>false</c> for point on poly.</param>
		/// <returns>
		/// List of intersection points.
		/// </returns>
				public Vector2List IntersectLine(Line2 line, bool insideBoth)
				{
					Vector2List result = new Vector2List();

					for (int i = 0; i < points.Count; i++)
					{
						int nextIndex = i + 1;
						// The closing edge from the last point to point 0 is always tested, even
						// for open polylines.
						if (nextIndex >= points.Count)
						{
							nextIndex = 0;
						}

						Line2 iLine = new Line2(points[i], points[nextIndex]);
						Intersection2.LineIntersectionResult r = Intersection2.IntersectionTwoLines(line, iLine);
						if (r.Hit)
						{
							if (r.Type == Intersection2.LineIntersectionType.InsideBoth)
							{
								result.Add(r.IntersectionPoint);
							}
							else if (!insideBoth && r.Type == Intersection2.LineIntersectionType.InsideLine2)
							{
								result.Add(r.IntersectionPoint);
							}
						}
					}
					return result;
				}


		/// <summary>
		/// Extends both of the end points in opposite directions from the first/last line.
		/// </summary>
		/// <param name="atStart">Extend at polygon start.</param>
		/// <param name="atEnd">Extend at polygon end.</param>
		public void Extend(double atStart, double atEnd)
		{
			// Only open polylines have free ends to extend. At least two points are needed.
			if (isClosed)
			{
				return;
			}
			Line2 begin = this.GetEdge(0);
			Line2 end   = this.GetEdge(this.EdgeCount - 1);
			// The first edge grows before its start point, and the last edge grows past its end
			// point.
			begin.Extend(atStart, 0);
			end.Extend(0, atEnd);
			points[0].CopyValuesFrom(begin.StartPoint);
			points[points.Count - 1].CopyValuesFrom(end.EndPoint);
		}

		/// <summary>
		/// Mirror this polygon at the given axis.
		/// </summary>
		/// <param name="axis">The axis.</param>
		public void Mirror(Line2 axis)
		{
			foreach (Vector2 point in points)
			{
				// The foot of the perpendicular from the point onto the axis. Extending
				// point->foot by its own length lands on the mirror image.
				Vector2 cross = axis.PerpendicularPoint(point);
				Line2 ext = new Line2(point, cross);
				ext.Extend(0, ext.Length);
				point.CopyValuesFrom(ext.EndPoint);
			}
		}

		/// <summary>
		/// Returns the point of the polygon with the smallest on a particular axis.
		/// </summary>
		/// <param name="axis">The axis to search on.</param>
		/// <returns>Copy of most left etc. point or null</returns>
		public Vector2 GetPointMin(Util.AxisType axis)
		{
			int bestIndex = -1;
			double min = double.MaxValue;
			for (int i = 0; i < this.PointCount; i++)
			{
				Vector2 o = points[i];
				switch (axis)
				{
					// Only XAxis and YAxis are searched. Any other axis returns null.
					case (Util.AxisType.XAxis): if (o.x < min) { min = o.x; bestIndex = i; } break;
					case (Util.AxisType.YAxis): if (o.y < min) { min = o.y; bestIndex = i; } break;
				}
			}
			if (bestIndex >= 0)
			{
				return GetPoint( bestIndex );
			}
			return null;
		}

		/// <summary>
		/// Returns the point of the polygon with the greates value on a particular axis.
		/// </summary>
		/// <param name="axis">The axis to search on.</param>
		/// <returns>Copy of most left etc. point or null</returns>
		public Vector2 GetPointMax(Util.AxisType axis)
		{
			int bestIndex = -1;
			double max = double.MinValue;
			for (int i = 0; i < this.PointCount; i++)
			{
				Vector2 o = points[i];
				switch (axis)
				{
					case (Util.AxisType.XAxis): if (o.x > max) { max = o.x; bestIndex = i; } break;
					case (Util.AxisType.YAxis): if (o.y > max) { max = o.y; bestIndex = i; } break;
				}
			}
			if (bestIndex >= 0)
			{
				return GetPoint( bestIndex );
			}
			return null;
		}

		/// <summary>
		/// Get the longest edge of the polygon.
		/// </summary>
		/// <returns>A copy or null if there no edges.</returns>
		public Line2 GetLongestEdge()
		{
			Line2List edges = GetEdges();
			Line2 best = null;
			// Zero-length edges never become the longest edge, so a polygon of only zero-length
			// edges returns null.
			double max = 0.0;
			foreach (Line2 l in edges)
			{
				double len = l.Length;
				if (len > max)
				{
					best = l;
					max = len;
				}
			}
			return best;
		}

		/// <summary>
		/// Change order of points to so that the left, most bottom point is the polygon starting point.
		/// </summary>
		/// <returns>false if there is a problem reordering.</returns>
		public bool Reorder()
		{
			BBox2 box = GetBBox();
			if (!IsPointOfPoly( box.min, true ))
			{
				return false;
			}
			// Rotates the list so that the vertex at the bounding box minimum comes first. The
			// order and winding stay the same. This only happens when such a vertex exists within
			// EpsilonPhi.
			Vector2 ll = points.GetNearestPoint( box.min );
			int position = points.IndexOf( ll );
			Vector2List back = new Vector2List(points);

			points.Clear();
			for (int i = 0; i < back.Count; i++)
			{
				// Wraps around so that the points before the new start are appended after the old
				// last point.
				if (position >= back.Count)
				{
					position = 0;
				}
				points.Add( back[position] );
				position++;
			}
			return true;
		}
		#endregion // Change possitions

		#region Add/Insert

		/// <summary>
		/// Add a point to the end of the polygon.
		/// </summary>
		/// <param name="point">Point to append to the list.</param>
		/// <returns>false if the point was not added.</returns>
		public bool AddPoint(Vector2 point)
		{
			return AddPoint( point, 0 );
		}

		/// <summary>
		/// Add a point to the end of the polygon.
		/// </summary>
		/// <param name="point">Point to append to the list.</param>
		/// <param name="checkDuplicateTolerance">Check for duplicate point and abort if found. 0 for no checking, else nearEqual comparison with given </param>
		/// <returns>false if the point was not added because checkDuplicate found a duplicate.</returns>
		public bool AddPoint(Vector2 point, double checkDuplicateTolerance)
		{
			if (point == null)
			{
				throw new BaseArgumentNullException("point");
			}

			// Zero tolerance turns the duplicate check off, so equal points can be appended.
			if (checkDuplicateTolerance != 0 && IsPointOfPoly( point, checkDuplicateTolerance ))
			{
				return false;
			}
			return this.points.Add( point ) >= 0;
		}

		/// <summary>
		/// Insert a point into polygon at position.
		/// </summary>
		/// <param name="index">Index of the nwe point.</param>
		/// <param name="point">New point.</param>
		public void InsertPoint(int index, Vector2 point)
		{
			if (point == null)
			{
				throw new BaseArgumentNullException("point");
			}
			// An index equal to Count, or an out-of-range index, appends the point instead of
			// throwing.
			if ((index < 0) || (index >= this.points.Count))
			{ // Invalid or out of range index - add the poit on the end of the polygin.
				points.Add( point );
				return;
			}
			points.Insert( index, point );
		}
		#endregion // Add/Insert

		/// <summary>
		/// Compare the current polygon identiacl to another polygon .
		/// </summary>
		/// <param name="poly">The poly to compare too.</param>
		/// <param name="tolerance">The tolerance to use when comparing points.</param>
		public bool NearEqual(Poly2 poly, double tolerance)
		{
			// Polygons with a different closed state never compare equal. Points are compared in
			// order, so the same polygon with a different start point is not equal.
			if (this.isClosed != poly.isClosed)
			{
				return false;
			}
			return this.points.NearEqual( poly.points, tolerance );
		}

		public bool NearEqual(Poly2 poly)
		{
			return this.NearEqual(poly, Poly2.EpsilonPhi);
		}

		/// <summary>
		/// Get/Set coordinates of a single point within the polygon.
		/// </summary>
		/// <param name="index">Index of point.</param>
		/// <returns>Copy of point</returns>
		/// <exception cref="BaseArgumentOutOfRangeException">Invalid index.</exception>
		public Vector2 this[int index]
		{
			get
			{
				CheckValidPoint(index);
				// The stored point itself is returned, not a copy, so changes made to it alter
				// this polygon.
				return points[index];
			}
			set
			{
				CheckValidPoint(index);
				points[index] = value;
			}
		}

		/// <summary>
		/// Checks polygon for valid point count.
		/// </summary>
		/// <exception cref="InvalidPolygonException">Invalid point count.</exception>
		private void CheckValidPolygon()
		{
			if (Closed && PointCount < 3)
			{
				throw new InvalidPolygonException("Operation on a polygon with less than 3 points.");
			}
			else if (!Closed && PointCount < 2)
			{
				throw new InvalidPolygonException("Operation on a polyline with less than 2 points.");
			}
		}

		/// <summary>
		/// Checks for valid points in the polygon.
		/// </summary>
		/// <param name="index">Point index (in [0..<see cref="PointCount"/>[.</param>
		/// <exception cref="BaseArgumentOutOfRangeException">Invalid index.</exception>
		private void CheckValidPoint(int index)
		{
			if (index < 0)
			{
				throw new BaseArgumentOutOfRangeException("index", index, "Argument must not be negative.");
			}
			else if (index >= PointCount)
			{
				throw new BaseArgumentOutOfRangeException("index", index, "Argument must not exceed PointCount.");
			}
		}

		/// <summary>
		/// Checks for valid edge index.
		/// </summary>
		/// <param name="index">Edge index (in [0..<see cref="EdgeCount"/>[</param>
		private void CheckValidEdge(int index)
		{
			if (index < 0)
			{
				throw new BaseArgumentOutOfRangeException("index", index, "Argument must not be negative.");
			}
			else if (index >= EdgeCount)
			{
				throw new BaseArgumentOutOfRangeException("index", index, "Argument must not exceed EdgeCount.");
			}
		}

		/// <summary>
		/// Returns the polygon point that is near equal to the given point.
		/// </summary>
		/// <param name="point">The point to look for.</param>
		/// <returns>
		/// The matching <see cref="Vector2" /> of the polygon or null.
		/// </returns>
		private Vector2 NearestPoint(Vector2 point)
		{
			foreach (Vector2 p in this.points)
			{
				// Returns the stored point, so IndexOf finds it by reference.
				if (Vector2.NearEqual(p, point))
				{
					return p;
				}
			}
			return null;
		}

		/// <summary>
		/// Return the winding direction of the polygon.
		/// </summary>
		/// <returns>Winding rule (CW, CCW or none).</returns>
		private Util.WindingRule GetWinding()
		{
			return GetWinding(SignedArea);
		}

		/// <summary>
		/// Removes colinear points.
		/// </summary>
		/// <param name="polyToClean">The poly to clean.</param>
		private static void removeColinears(CircularNode<Vector2> polyToClean)
		{
			CircularNode<Vector2> origin  = polyToClean;
			CircularNode<Vector2> final   = polyToClean.Prev;
			bool          flipped = false;

			// Loop until we get back to origin node, after already having been flipped
			// from end back to front - no need to check it, since its the same point.
			while (polyToClean.Next != origin || !flipped)
			{
				if (polyToClean.Next == final)
				{
					flipped = true;
				}

				// Keeps the middle point only when the three points turn strictly in the negative
				// N1 direction. Collinear points and points turning the other way are removed.
				if (Vector2.N1( polyToClean.val, polyToClean.Next.val, polyToClean.Next.Next.val ) < 0)
				{
					// Points are not co-linear
					polyToClean = polyToClean.Next;
				}
				else
				{
					// Points are colinear; skipping point in the middle.
					polyToClean.Next.Delete();
					// After a deletion the walk steps back one node, so the previous triple is
					// tested again with its new neighbour.
					polyToClean = polyToClean.Prev;
				}
			}
		}

		/// <summary>
		/// Return the winding direction of the polygon.
		/// signedArea can be positive or negative (winding order).
		/// </summary>
		/// <param name="signedArea">The signed area.</param>
		/// <returns>Winding rule (CW, CCW or none).</returns>
		private static Util.WindingRule GetWinding(double signedArea)
		{
			// Near-zero area (degenerate or collinear polygons) gives None, not a direction.
			if (Util.NearZero(signedArea))
			{
				return Util.WindingRule.None;
			}
			if (signedArea > 0.0)
			{
				return Util.WindingRule.CounterClockwise;
			}
			else
			{
				return Util.WindingRule.Clockwise;
			}
		}

		#region Data Stream Output format as a string

		/// <summary>
		/// Generate a string that represents the polygon.
		/// </summary>
		/// <returns>string representation of polygon points.</returns>
		public override string ToString()
		{
			StringBuilder ret = new StringBuilder();
			if (isClosed)
			{
				ret.Append("Closed polygon ");
			}
			else
			{
				ret.Append("Polygon ");
			}
			ret.Append(String.Format("with {0} points:", PointCount));
			ret.Append(Environment.NewLine);
			foreach (Vector2 point in points)
			{
				ret.Append(point.ToString());
				ret.Append(Environment.NewLine);
			}
			return ret.ToString();
		}
		#endregion //Data Stream Output format as a string

		/// <summary>
		/// Moves the outer point to border of the polygon.
		/// </summary>
		/// <param name="v2">The v2.</param>
		public void MoveOuterPointToBorder(Vector2 v2)
		{
			Cad.JalneRel.Geo2D.BBox2 bbox = this.GetBBox();

			if (v2.x < bbox.min.x)
			{
				v2.x = bbox.min.x;
			}
			else if (v2.x > bbox.max.x)
			{
				v2.x = bbox.max.x;
			}

			if (v2.y < bbox.min.y)
			{
				v2.y = bbox.min.y;
			}
			else if (v2.y > bbox.max.y)
			{
				v2.y = bbox.max.y;
			}

			// The point is clamped to the bounding box, but it can still lie outside a polygon
			// that is not rectangular. A coordinate clamped onto a box side is then moved to the
			// extreme vertex on that side.
			if (!this.IsPointInside(v2, true, true))
			{
				var cross_min_x = this.GetPointMin(Util.AxisType.XAxis);
				var cross_min_y = this.GetPointMin(Util.AxisType.YAxis);
				var cross_max_x = this.GetPointMax(Util.AxisType.XAxis);
				var cross_max_y = this.GetPointMax(Util.AxisType.YAxis);

				if (Math.Abs(v2.x - bbox.min.x) < Poly2.EpsilonPhi)
				{
					v2.y = cross_min_x.y;
				}
				if (Math.Abs(v2.x - bbox.max.x) < Poly2.EpsilonPhi)
				{
					v2.y = cross_max_x.y;
				}
				if (Math.Abs(v2.y - bbox.min.y) < Poly2.EpsilonPhi)
				{
					v2.x = cross_min_y.x;
				}
				if (Math.Abs(v2.y - bbox.max.y) < Poly2.EpsilonPhi)
				{
					v2.x = cross_max_y.x;
				}
			}
		}

		/// <summary>
		/// Helper class.
		/// </summary>
		private class PendingReplacement
		{
			public readonly Vector2 NewPoint      = new Vector2();
			public readonly Vector2 InsertAfter   = new Vector2();
			public int      RemoveCnt;

			/// <summary>
			/// Runs before the points are removed, while poly.points still holds them at
			/// removeIndex..removeIndex+removeCount-1. Only entries after this one in replaceList
			/// are changed.
			/// </summary>
			public void FixUpcomingReplacePointInfos(Poly2 poly, List<PendingReplacement> replaceList, int removeIndex, int removeCount)
			{
				// Upcoming insertAfter points can lie in the "removed" sector - not possible, have to be changed (converged) to new point.
				Vector2List points2Remove = new Vector2List( removeCount );
				for (int r = 0; r < removeCount; ++r)
				{
					points2Remove.Add( poly.points[removeIndex + r] );
				}

				bool thisHit = false;
				foreach (PendingReplacement replInfo in replaceList)
				{
					if (!thisHit)
					{
						if (this == replInfo)
						{
							thisHit = true;
						}
					}
					else // Start behind this replace info.
					{
						foreach (Vector2 p in points2Remove)
						{
							if (replInfo.InsertAfter.NearEqual( p ))
							{
								replInfo.InsertAfter.CopyValuesFrom( NewPoint );
							}
						}
					}
				}
			}
		}
	}
}
