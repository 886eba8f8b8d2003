using System;
using System.Text;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// A 3D polygon or polyline. 
	/// </summary>
	[Serializable()]
	public class Poly3 : IGeo3D, ITransformable, System.ICloneable, System.Runtime.Serialization.ISerializable
	{
		#region Flags
		/// <summary>
		/// Flags for <see cref="UserValidation"/>.
		/// </summary>
		[Flags()]
		public enum UserValidationFlags
		{
			/// <summary>
			/// Do nothing.
			/// </summary>
			None = 0x0,
			/// <summary>
			/// Verify that <see cref="Area"/> is greater zero.
			/// </summary>
			ZeroSize = 0x1,
			/// <summary>
			/// Verify that all points are within one plane.
			/// </summary>
			Coplanar = 0x2,
			/// <summary>
			/// Checks <see cref="IsSelfIntersecting"/>
			/// </summary>
			SelfIntersecting = 0x4,
			/// <summary>
			/// Calls <see cref="RemoveDuplicates"/>.
			/// </summary>
			RemoveDuplicates = 0x8
		}
		#endregion

		#region Constants
		/// <summary>
		/// Default user validation.
		/// </summary>
		public const UserValidationFlags defaultUserValidationFlags = UserValidationFlags.ZeroSize |
			UserValidationFlags.SelfIntersecting;
		/// <summary>
		/// All validations.
		/// </summary>
		public const UserValidationFlags allUserValidationFlags = UserValidationFlags.ZeroSize |
			UserValidationFlags.SelfIntersecting | UserValidationFlags.RemoveDuplicates;

		#endregion

		#region Fields
		private Collections.Vector3List pointList;
		private bool closed;
		private object tag;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		public Poly3()
		{
			pointList = new Cad.JalneRel.Collections.Vector3List();
			closed = false;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		/// <param name="points"></param>
		public Poly3(Collections.Vector3List points)
		{
			if (points == null)
				throw new Cad.CyUtil.BaseArgumentNullException("points");
			// The list is copied, so later changes to the caller's list do not affect this poly.
			// The Points property, however, hands out the live list.
			pointList = points.Copy();
			closed = false;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		/// <param name="points"></param>
		/// <param name="closed"></param>
		public Poly3(Collections.Vector3List points, bool closed)
		{
			if (points == null)
				throw new Cad.CyUtil.BaseArgumentNullException("points");
			pointList = points.Copy();
			this.closed = closed;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		/// <param name="pointCapacity"></param>
		/// <param name="closed"></param>
		public Poly3(int pointCapacity, bool closed)
		{
			pointList = new Collections.Vector3List(pointCapacity);
			this.closed = closed;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		/// <param name="poly"></param>
		public Poly3(Geo2D.Poly2 poly)
			: this(poly, 0)
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		/// <param name="poly"></param>
		/// <param name="defaultZ"></param>
		public Poly3(Geo2D.Poly2 poly, double defaultZ)
		{
			if (poly == null)
				throw new Cad.CyUtil.BaseArgumentNullException("poly");
			pointList = new Collections.Vector3List();
			closed = poly.Closed;
			foreach (Vector2 v in poly.Points)
			{
				Vector3 pt = new Vector3(v, defaultZ);
				this.Points.Add(pt);
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		/// <param name="poly"></param>
		/// <param name="plane"></param>
		/// <param name="defaultDelta"></param>
		public Poly3(Geo2D.Poly2 poly, Util.PlaneType plane, double defaultDelta = 0)
		{
			if (poly == null)
				throw new Cad.CyUtil.BaseArgumentNullException("poly");
			pointList = new Collections.Vector3List();
			closed = poly.Closed;
			foreach (Vector2 v in poly.Points)
			{
				Vector3 pt;
				if (plane == Util.PlaneType.PlaneXZ)
				{
					pt = new Vector3(v.x, defaultDelta, v.y);
				}
				else if (plane == Util.PlaneType.PlaneYZ)
				{
					pt = new Vector3(defaultDelta, v.x, v.y);
				}
				else
				{
					pt = new Vector3(v.x, v.y, defaultDelta);
				}
				this.Points.Add(pt);
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		/// <param name="poly"></param>
		public Poly3(Poly3 poly)
		{
			if (poly == null)
				throw new Cad.CyUtil.BaseArgumentNullException("poly");
			pointList = poly.pointList.Copy();
			closed = poly.closed;
			// The copy constructor shares the tag object, while the points are copied.
			tag = poly.tag;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Poly3"/> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected Poly3(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			// Only the points and the closed flag are stored, so a deserialised poly has a null
			// tag.
			pointList = (Cad.JalneRel.Collections.Vector3List)info.GetValue("Points",
				typeof(Cad.JalneRel.Collections.Vector3List));
			closed = (bool)info.GetValue("Closed", typeof(bool));
		}		
		#endregion

		#region Standard operations
		/// <summary>
		/// Transforms this instance by the specified matrix4.
		/// </summary>
		/// <param name="matrix">The matrix4.</param>
		public void Transform(Matrix4 matrix)
		{
			foreach (Vector3 v in pointList)
				v.Transform(matrix);
		}
		/// <summary>
		/// Calculates the bounding box.
		/// </summary>
		/// <returns></returns>
		public BBox3 GetBBox()
		{
			ValidatePolyOperation();
			return pointList.GetBBox();
		}

		#endregion

		#region Operations

		/// <summary>
		/// Translates the object to a new position.
		/// </summary>
		/// <param name="translation"></param>
		public void Translate(Vector3 translation)
		{
			foreach (Vector3 v in pointList)
				v.Translate(translation);
		}

		/// <summary>
		/// Rotates the object around an axis, using center and angle as parameters.
		/// </summary>
		/// <param name="center"></param>
		/// <param name="axis"></param>
		/// <param name="angle"></param>
		public void Rotate(Vector3 center, Vector3 axis, double angle)
		{
			// Sine and cosine are computed once and shared by all points.
			double sin = Util.Sin(angle);
			double cos = Util.Cos(angle);
			foreach (Vector3 v in pointList)
				v.Rotate(center, axis, sin, cos);
		}

		/// <summary>
		/// Scales the object.
		/// </summary>
		/// <param name="sx"></param>
		/// <param name="sy"></param>
		/// <param name="sz"></param>
		public void Scale(double sx, double sy, double sz)
		{
			// Factors that are all near 1 skip the loop, so values within tolerance of 1 leave the
			// points untouched.
			if (Util.NearEqual(sx, 1.0) && Util.NearEqual(sy, 1.0) && Util.NearEqual(sz, 1.0))
				return;
			foreach (Vector3 v in pointList)
				v.Scale(sx, sy, sz);
		}

		#endregion

		#region IGeo3D Members

		/// <summary>
		/// Copies all internal values to destination.
		/// </summary>
		/// <param name="destination">The object to which the values are copied.</param>
		/// <exception cref="ArgumentNullException">When destination is null or
		/// does not have the type 'Poly3'.</exception>
		public void CopyValuesTo(IGeo3D destination)
		{
			if (destination == null)
				throw new Cad.CyUtil.BaseArgumentNullException("destination");
			// Copying onto itself is a no-op, so that the list is not cleared while it is being
			// read.
			if ((object)destination == (object)this)
				return;
			Poly3 dest = destination as Poly3;
			if (dest == null)
				throw new Cad.CyUtil.BaseArgumentNullException("destination",
					"Parameter has not the type 'Poly3'.");
			// Only the points and the closed flag are copied. The tag of the destination is kept.
			dest.pointList.CopyValuesFrom(this.pointList);
			dest.closed = this.closed;
		}

		/// <summary>
		/// Copies all internal values from source.
		/// </summary>
		/// <param name="source">The object from which the values are copied.</param>
		/// <exception cref="ArgumentNullException">When source is null.</exception>
		public void CopyValuesFrom(IGeo3D source)
		{
			if (source == null)
				throw new Cad.CyUtil.BaseArgumentNullException("source");
			if ((object)source == (object)this)
				return;
			// The copy is handed to the source, so a source that is not a Poly3 decides for itself
			// what it accepts.
			source.CopyValuesTo(this);
		}

		/// <summary>
		/// Performs a dynamic copy of all internal data.
		/// </summary>
		/// <returns>A copy of the internal data.</returns>
		public virtual object Clone()
		{
			return new Poly3(this);
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Implements ISerializable.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			// The tag is not written out.
			info.AddValue("Points", this.pointList);
			info.AddValue("Closed", this.closed);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the points.
		/// </summary>
		public Collections.Vector3List Points { get { return pointList; } }
		/// <summary>
		/// Gets the number of points.
		/// </summary>
		public int PointCount { get { return pointList.Count; } }
		/// <summary>
		/// Gets the number of edges.
		/// </summary>
		public int EdgeCount
		{
			get
			{
				// A closed poly counts its closing edge as well, so 4 points give 4 edges when
				// closed and 3 when open. An empty open poly has 0 edges.
				if (closed)
					return pointList.Count;
				else
				{
					if (pointList.Count >= 1)
						return pointList.Count - 1;
					else
						return 0;
				}
			}
		}

		/// <summary>
		/// Determines whether this instance is closed.
		/// </summary>
		/// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
		public bool Closed { get { return closed; } set { closed = value; } }

		/// <summary>
		/// Determines whether this instance is convex.
		/// </summary>
		public bool Convex
		{
			get { return Flatten(Util.PlaneType.PlaneSelf).Convex; }
		}
		/// <summary>
		/// Calculates the area of the poly.
		/// </summary>
		public double Area { get { return Util.Abs(SignedArea); } }

		/// <summary>
		/// Calculates the signed area.
		/// </summary>
		/// <remarks>
		/// The result is always calculated for the polygon's own plane.
		/// </remarks>
		public double SignedArea
		{
			get
			{
				return Flatten(Util.PlaneType.PlaneSelf).SignedArea;
			}
		}

		/// <summary>
		/// Gets or sets the winding rule. Clockwise or counterclockwise.
		/// </summary>
		/// <value>The winding.</value>
		/// <remarks>
		/// <para>In 3D environment this counts only for the poly's own plane.</para>
		/// </remarks>
		public Util.WindingRule Winding
		{
			get
			{
				double area = SignedArea;
				if (Util.NearZero(area))
					return Util.WindingRule.None;
				if (area > 0)
					return Util.WindingRule.CounterClockwise;
				else
					return Util.WindingRule.Clockwise;
			}
			set
			{
				int count = PointCount;
				ValidatePolyOperation();
				// The getter flattens the polygon into its own plane. A zero-area polygon reports
				// None, so assigning None to it returns here. Assigning None to any other polygon
				// reverses it.
				if (Winding == value)
					return;
				// Point 0 stays where it is and the remaining points are mirrored around it, which
				// reverses the direction without changing the start point. With count 5, halfCount
				// is 3, so points 1 and 4 swap, then 2 and 3. With count 4, halfCount is 2, so
				// only points 1 and 3 swap and point 2 stays in the middle.
				int halfCount = (count % 2 != 0) ? ((count / 2) + 1) : (count / 2);
				for (int i = 1; i < halfCount; i++)
				{
					Vector3 tempPoint = pointList[i] as Vector3;
					pointList[i] = pointList[count - i] as Vector3;
					pointList[count - i] = tempPoint;
				}
			}
		}
		/// <summary>
		/// Gets the line length. The total length of all line segments.
		/// </summary>
		public double Length
		{
			get
			{
				double length = 0;
				Line3 lineTemp = new Line3();
				for (int i = 0; i < EdgeCount; i++)
				{
					GetEdge(i, lineTemp);
					length += lineTemp.Length;
				}
				return length;
			}
		}
		/// <summary>
		/// Gets the width, defined by the x and y coordinates of the vectors.
		/// </summary>
		public double FlatWidth
		{
			get
			{
				if (PointCount <= 1)
					return 0;
				BBox3 bBox = this.GetBBox();
				if (PointCount == 2)
				{
					// For a two-point line that is not level, the width is the horizontal
					// diagonal. With a bounding box 3 wide and 4 deep, the result is 5.
					if (Util.NearZero(pointList[1].z - pointList[0].z))
						return bBox.Width;
					else
						return Util.Sqrt(bBox.Width * bBox.Width + bBox.Depth * bBox.Depth);
				}
				else
				{
					Plane plane = GetPolygonPlane();
					// A horizontal polygon (normal z equal to 1) uses the bounding box directly. A
					// vertical one (normal z equal to 0) uses its horizontal extent as the width
					// and z as the height. Any other slope is measured in the polygon's own plane.
					if (Util.NearEqual(plane.Normal.z, 1.0))
						return bBox.Width;
					else if (Util.NearEqual(plane.Normal.z, 0.0))
						return Util.Sqrt(bBox.Width * bBox.Width + bBox.Depth * bBox.Depth);
					else
						return Flatten(Util.PlaneType.PlaneSelf).GetBBox().Width;
				}
			}
		}
		/// <summary>
		/// Gets the height, defined by the x and y coordinates of the vectors.
		/// </summary>
		public double FlatHeight
		{
			get
			{
				if (PointCount <= 1)
					return 0;
				BBox3 bBox = this.GetBBox();
				if (PointCount == 2)
				{
					if (Util.NearZero(pointList[1].z - pointList[0].z))
						return bBox.Depth;
					else
						return bBox.Height;
				}
				else
				{
					Plane plane = GetPolygonPlane();
					if (Util.NearEqual(plane.Normal.z, 1.0))
						return bBox.Depth;
					else if (Util.NearEqual(plane.Normal.z, 0.0))
						return bBox.Height;
					else
						return Flatten(Util.PlaneType.PlaneSelf).GetBBox().Height;
				}
			}
		}
		/// <summary>
		/// Gets the angle, defined by the x and y coordinates of the vectors.
		/// </summary>
		/// <remarks>If count of points is &gt; 2 angle of circle is returned.</remarks>
		public double FlatAngle
		{
			get
			{
				double angle = 0;
				if (PointCount > 1)
				{
					if (PointCount == 2)
					{
						Line3 tmpLine3 = new Line3(pointList[0], pointList[1]);
						angle = tmpLine3.Angle;
					}
					else
					{
						Vector3 tmpVector3 = pointList[1] - pointList[0];
						Plane plane = GetPolygonPlane();
						Util.AxisType normalAxis = plane.Normal.GetNormalAxis();
						Vector2 tmpVector2 = new Vector2(tmpVector3, normalAxis);
						// The direction of the first edge, projected onto the plane of the
						// normal's dominant axis, is turned by a quarter turn.
						angle = tmpVector2.Angle + Math.PI / 2.0;
					}
				}
				return angle;
			}
		}

		/// <summary>
		/// Determines whether this polygon/polyline is valid or not.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public bool IsValid
		{
			get
			{
				// Exceptions from the checks are logged and reported as invalid rather than passed
				// on.
				try
				{
					if (Closed)
					{
						if (PointCount < 3)
							return false;
					}
					else
					{
						if (PointCount < 2)
							return false;
					}
				}
				catch (InvalidPolygonException ex)
				{
					Cad.CyUtil.Logging.Log(this, "IsValid", ex.Message, Cad.CyUtil.LoggingType.Warning);
					return false;
				}
				catch (SystemException ex)
				{
					Cad.CyUtil.Logging.Log(this, "IsValid", ex.Message, Cad.CyUtil.LoggingType.Error);
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Determines whether this polygon is rectangular.
		/// </summary>
		public bool IsRectangle
		{
			get
			{
				if (!Closed || PointCount != 4)
					return false;
				Collections.Line3List edges = GetEdges();
				if (edges.Count != 4)
					return false;
				// This requires two pairs of parallel opposite edges plus at least one right angle
				// between neighbouring edges. A parallelogram with no right angle fails the test.
				return edges[0].IsParallelTo(edges[2]) && edges[1].IsParallelTo(edges[3])
					&& GetRightAngleEdgeInt(edges) != null;
			}
		}

		/// <summary>
		/// Determines whether this instance is self intersecting.
		/// </summary>
		/// <value><c>true</c> if this instance is self intersecting; otherwise, <c>false</c>.</value>
		public bool IsSelfIntersecting
		{
			get
			{
				bool isIntersecting = false;
				Collections.Line3List edges = GetEdges();
				foreach (Line3 a in edges)
				{
					foreach (Line3 b in edges)
					{
						// An edge is skipped only when it is the same object, never because it
						// compares equal to another edge.
						if (ReferenceEquals(a, b)) continue;
						IntersectionResult intersection = a.Intersection(b);
						// Lambda values are kept strictly inside (1e-5, 0.99999). Adjacent edges
						// that share a vertex, or edges that only touch at an end point, therefore
						// do not count as crossing. Every pair is tested in both orders.
						if (intersection.IsIntersecting && intersection.LambdaA > 0.00001 &&
							intersection.LambdaA < 0.99999 && intersection.LambdaB > 0.00001 &&
							intersection.LambdaB < 0.99999)
						{
							isIntersecting = true;
							break;
						}
					}
					if (isIntersecting)
						break;
				}
				return isIntersecting;
			}
		}
		/// <summary>
		/// Gets the first point.
		/// </summary>
		/// <value>The first point.</value>
		public Vector3 FirstPoint
		{
			get
			{
				if (pointList.Count > 0)
					return pointList[0];
				return null;
			}
		}
		/// <summary>
		/// Gets the last point.
		/// </summary>
		/// <value>The last point.</value>
		public Vector3 LastPoint
		{
			get
			{
				if (pointList.Count > 0)
					return pointList[pointList.Count - 1];
				return null;
			}
		}
		/// <summary>
		/// Gets or sets the tag.
		/// </summary>
		/// <value>The tag.</value>
		public object Tag { get { return tag; } set { tag = value; } }
		#endregion

		#region Static creators

		/// <summary>
		/// Creates a rectangular polygon.
		/// </summary>
		/// <param name="width">Total width.</param>
		/// <param name="depth">Total depth.</param>
		/// <param name="zPos"></param>
		/// <returns>A new polygon instance.</returns>
		public static Poly3 CreateShapeRectangular(double width, double depth, double zPos)
		{
			Poly3 polyResult = new Poly3();
			polyResult.Points.Add(new Vector3(-0.5 * width, -0.5 * depth, zPos));
			polyResult.Points.Add(new Vector3(0.5 * width, -0.5 * depth, zPos));
			polyResult.Points.Add(new Vector3(0.5 * width, 0.5 * depth, zPos));
			polyResult.Points.Add(new Vector3(-0.5 * width, 0.5 * depth, zPos));
			polyResult.Closed = true;
			return polyResult;
		}
		/// <summary>
		/// Creates a rectangular polygon Extents to bounding box.
		/// </summary>
		/// <param name="p1">A point.</param>
		/// <param name="p2">A point.</param>
		/// <returns>A new polygon instance.</returns>
		public static Poly3 CreateShapeRectangular(Vector3 p1, Vector3 p2)
		{
			BBox3 bBox = new BBox3(p1, p2);
			Poly3 polyResult = new Poly3();
			polyResult.Points.Add(new Vector3(bBox.min.x, bBox.min.y, bBox.min.z));
			polyResult.Points.Add(new Vector3(bBox.max.x, bBox.min.y, bBox.min.z));
			polyResult.Points.Add(new Vector3(bBox.max.x, bBox.max.y, bBox.min.z));
			polyResult.Points.Add(new Vector3(bBox.min.x, bBox.max.y, bBox.min.z));
			polyResult.Closed = true;
			// The bounding box the rectangle was made from is kept as the tag.
			polyResult.tag = bBox;
			return polyResult;
		}

		/// <summary>
		/// Creates a rectangular polygon in the plane, defined by the plane normal 
		/// and extents to bounding box.
		/// </summary>
		/// <param name="p1">A point.</param>
		/// <param name="p2">A point.</param>
		/// <param name="planeNormal">Normal of the plane.</param>
		/// <returns>A new polygon instance.</returns>
		public static Poly3 CreateShapeRectangular(Vector3 p1, Vector3 p2,
			Vector3 planeNormal)
		{
			Plane plane = new Plane(planeNormal, p1);
			Matrix4 inverseMatrix = plane.CreateInverseMatrix();
			// Transformed copies of p1 and p2 are used, so the caller's vectors keep their world
			// coordinates.
			Poly3 polyResult = CreateShapeRectangular(p1.Transformed(inverseMatrix), p2.Transformed(inverseMatrix));
			// The rectangle is built in plane space and then carried back to world space with the
			// inverse of the inverse matrix.
			polyResult.Transform(inverseMatrix.Inverse());
			return polyResult;
		}
		#endregion

		#region Poly operations

		/// <summary>
		/// Translates the polygon in direction x, y, z.
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		/// <param name="dz"></param>
		public void Translate(double dx, double dy, double dz)
		{
			foreach (Vector3 v in this.pointList)
				v.Translate(dx, dy, dz);
		}

		/// <summary>
		/// Creates a 2D polygon from a 3D instance, using only the x,y or z values.
		/// </summary>
		/// <param name="axis">The axis to ignore.</param>
		public Geo2D.Poly2 Flatten(Util.AxisType axis)
		{
			ValidatePolyOperation();
			Geo2D.Poly2 polyResult = new Cad.JalneRel.Geo2D.Poly2();
			polyResult.Closed = Closed;
			switch (axis)
			{
				case Util.AxisType.XAxis:
				// Any unknown axis is handled like XAxis, so y and z are kept.
				default:
				foreach (Vector3 v in pointList)
					polyResult.Points.Add(new Vector2(v.y, v.z));
				break;
				case Util.AxisType.YAxis:
				foreach (Vector3 v in pointList)
					polyResult.Points.Add(new Vector2(v.x, v.z));
				break;
				case Util.AxisType.ZAxis:
				foreach (Vector3 v in pointList)
					polyResult.Points.Add(new Vector2(v.x, v.y));
				break;
			}
			return polyResult;
		}

		/// <summary>
		/// Creates a 2D polygon from a 3D instance, using the given plane type.
		/// </summary>
		/// <param name="planeType">The plane to project on.</param>
		public Geo2D.Poly2 Flatten(Util.PlaneType planeType)
		{
			ValidatePolyOperation();
			Geo2D.Poly2 polyResult = null;
			// For PlaneSelf no Poly2 is created here, because Flatten2 builds and returns its own.
			if (planeType != Util.PlaneType.PlaneSelf)
			{
				polyResult = new Cad.JalneRel.Geo2D.Poly2();
				polyResult.Closed = Closed;
			}
			switch (planeType)
			{
				case Util.PlaneType.PlaneXY:
				foreach (Vector3 v in pointList)
					polyResult.Points.Add(new Vector2(v.x, v.y));
				break;
				case Util.PlaneType.PlaneXZ:
				foreach (Vector3 v in pointList)
					polyResult.Points.Add(new Vector2(v.x, v.z));
				break;
				case Util.PlaneType.PlaneYZ:
				foreach (Vector3 v in pointList)
					polyResult.Points.Add(new Vector2(v.y, v.z));
				break;
				case Util.PlaneType.PlaneSelf:
				default:
				polyResult = Flatten2(GetPolygonPlane());
				break;
			}
			return polyResult;
		}

		/// <summary>
		/// Creates a 2D polygon from a 3D instance, using the given plane.
		/// </summary>
		/// <param name="plane"></param>
		/// <returns>A new Poly2 instance.</returns>
		public Geo2D.Poly2 Flatten(Plane plane)
		{
			ValidatePolyOperation();
			return Flatten2(plane);
		}

		/// <summary>
		/// Reverts the direction of the polygon's points.
		/// </summary>
		public void Revert()
		{
			pointList.Reverse();
		}

		/// <summary>
		/// Returns a point at the given index.
		/// </summary>
		/// <param name="index"></param>
		public Vector3 GetPoint(int index)
		{
			// This returns an independent copy. The indexer returns the stored point itself.
			Vector3 pointCopy = new Vector3();
			GetPoint(index, pointCopy);
			return pointCopy;
		}

		/// <summary>
		/// Copies point data from a point at the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <exception cref="ArgumentNullException">When pointCopy is null.</exception>
		public void GetPoint(int index, Vector3 pointCopy)
		{
			if (pointCopy == null)
				throw new Cad.CyUtil.BaseArgumentNullException("pointCopy");
			ValidateIndex(index);
			pointList[index].CopyValuesTo(pointCopy);
		}

		/// <summary>
		/// Returns a line edge from a pair of vectors by the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>A line3 instance.</returns>
		public Line3 GetEdge(int index)
		{
			Line3 edgeCopy = new Line3();
			GetEdge(index, edgeCopy);
			return edgeCopy;
		}

		/// <summary>
		/// Returns a line2 edge from a pair of vectors by the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>A line2 instance.</returns>
		public Geo2D.Line2 GetEdge2(int index)
		{
			Geo2D.Line2 edgeCopy = new Cad.JalneRel.Geo2D.Line2();
			GetEdge2(index, edgeCopy);
			return edgeCopy;
		}

		/// <summary>
		/// Copies edge data from an edge by the specified index.
		/// </summary>
		/// <exception cref="ArgumentNullException">When edgeCopy is null.</exception>
		public void GetEdge(int index, Line3 edgeCopy)
		{
			if (edgeCopy == null)
				throw new Cad.CyUtil.BaseArgumentNullException("edgeCopy");
			ValidateEdgeIndex(index);
			// The modulo wraps the closing edge of a closed poly back to point 0. For an open
			// poly, ValidateEdgeIndex keeps i2 below PointCount.
			int i2 = (index + 1) % PointCount;
			pointList[index].CopyValuesTo(edgeCopy.p1);
			pointList[i2].CopyValuesTo(edgeCopy.p2);
		}

		/// <summary>
		/// Copies line2 edge data from an edge by the specified index.
		/// </summary>
		/// <exception cref="ArgumentNullException">When edgeCopy is null.</exception>
		public void GetEdge2(int index, Geo2D.Line2 edgeCopy)
		{
			if (edgeCopy == null)
				throw new Cad.CyUtil.BaseArgumentNullException("edgeCopy");
			ValidateEdgeIndex(index);
			int i2 = (index + 1) % PointCount;
			// Only x and y are copied. The z value is dropped, and the point tags are carried
			// over.
			edgeCopy.StartPoint.x = pointList[index].x;
			edgeCopy.StartPoint.y = pointList[index].y;
			edgeCopy.StartPoint.Tag = pointList[index].Tag;
			edgeCopy.EndPoint.x = pointList[i2].x;
			edgeCopy.EndPoint.y = pointList[i2].y;
			edgeCopy.EndPoint.Tag = pointList[i2].Tag;
		}

		/// <summary>
		/// Returns all edges of the poly.
		/// </summary>
		/// <returns>A list of edges.</returns>
		public Collections.Line3List GetEdges()
		{
			Collections.Line3List edges = new Cad.JalneRel.Collections.Line3List(EdgeCount);
			for (int i = 0; i < EdgeCount; i++)
				edges.Add(GetEdge(i));
			return edges;
		}
		/// <summary>
		/// Returns all edges of the poly in line2 instance.
		/// </summary>
		/// <returns>A list of edges.</returns>
		public Collections.Line2List GetEdges2()
		{
			Collections.Line2List edges = new Cad.JalneRel.Collections.Line2List(EdgeCount);
			for (int i = 0; i < EdgeCount; i++)
				edges.Add(GetEdge2(i));
			return edges;
		}

		/// <summary>
		/// Returns the center of the poly.
		/// </summary>
		/// <returns>Center of the poly.</returns>
		public Vector3 GetCenter()
		{
			BBox3 boundingBox = GetBBox();
			return new Vector3(0.5 * (boundingBox.min.x + boundingBox.max.x),
				0.5 * (boundingBox.min.y + boundingBox.max.y),
				0.5 * (boundingBox.min.z + boundingBox.max.z));
		}
		/// <summary>
		/// Determines whether the given point is contained by the collection.
		/// </summary>
		/// <param name="p2">The point to search in the collection.</param>
		/// <param name="compareNearEqual">
		/// true to use Vector3.NearEqual instead of ==.
		/// </param>
		/// <returns>true if the value parameter is found in the collection; otherwise, false.</returns>
		public bool IsPointOfPoly(Vector3 p2, bool compareNearEqual)
		{
			foreach (Vector3 v in pointList)
			{
				if (compareNearEqual)
				{
					if (!v.NearEqual(p2))
						continue;
					return true;
				}
				else if (v == p2)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Tests, if the passed point is inside the polygon.
		/// </summary>
		/// <param name="point">A test point.</param>
		/// <returns>True if it is inside, false otherwise.</returns>
		/// <remarks>The method checks, if the point is inside the given plane,
		/// so points on lines of the plane might return unexpected results.</remarks>
		public bool IsPointInside(Vector3 point)
		{
			Plane plane = GetPolygonPlane();
			Geo2D.Poly2 poly2;
			Vector2 tmpP;
			// For a vertical plane, a projection onto XY would collapse the polygon into a line,
			// so both the polygon and the point are moved into plane-local coordinates. Every
			// other plane is tested in XY, and the point's z value is ignored.
			if (Util.NearZero(plane.Normal.z))
			{
				poly2 = Flatten(plane);
				Matrix4 matrix = plane.CreateInverseMatrix();
				Vector3 tmpPoint = point.Clone() as Vector3;
				tmpPoint.Transform(matrix);
				tmpP = new Vector2(tmpPoint);
			}
			else
			{
				tmpP = new Vector2(point);
				poly2 = new Geo2D.Poly2(this, Util.AxisType.ZAxis);
			}
			return poly2.IsPointInside(tmpP);
		}

		/// <summary>
		/// Tests, if the passed point is inside the polygon.
		/// </summary>
		/// <param name="point">A test point.</param>
		/// <param name="polyPointsAreInside">true to count polygon's points as included.</param>
		/// <param name="pointsOnLineSegmentsAreInside">true to count points
		/// on polygon's line segments as included.</param>
		/// <returns>True if it is inside, false otherwise.</returns>
		/// <remarks>The method checks, if the point is inside the given plane,
		/// so points on lines of the plane might return unexpected results.</remarks>
		public bool IsPointInside(Vector3 point, bool polyPointsAreInside,
			bool pointsOnLineSegmentsAreInside)
		{
			Plane plane = GetPolygonPlane();
			Geo2D.Poly2 poly2 = null;
			Vector2 tmpP = null;
			// This uses the same projection choice as the overload above.
			if (Util.NearZero(plane.Normal.z))
			{
				poly2 = Flatten(plane);
				Matrix4 matrix = plane.CreateInverseMatrix();
				Vector3 tmpPoint = point.Clone() as Vector3;
				tmpPoint.Transform(matrix);
				tmpP = new Vector2(tmpPoint);
			}
			else
			{
				tmpP = new Vector2(point);
				poly2 = new Geo2D.Poly2(this, Util.AxisType.ZAxis);
			}
			return poly2.IsPointInside(tmpP, polyPointsAreInside, pointsOnLineSegmentsAreInside);
		}

		/// <summary>
		/// Moves the specified line of the polygon parallel to new position.
		/// </summary>
		/// <param name="index">Index of the line of the polygon.</param>
		/// <param name="xy">distance in x and y axes to move.</param>
		/// <returns>true on success, otherwise false.</returns>
		public bool MoveEdgeParallel(int index, double xy)
		{
			ValidatePolyOperation();
			return MoveEdgeParallel(index, xy, GetPolygonPlane());
		}

		/// <summary>
		/// Moves the specified line of the polygon parallel to new position.
		/// </summary>
		/// <param name="index">Index of the line of the polygon.</param>
		/// <param name="xy">distance in x and y axes to move.</param>
		/// <param name="plane">The plane of the polygon.</param>
		/// <returns>true on success, otherwise false.</returns>
		public bool MoveEdgeParallel(int index, double xy, Plane plane)
		{
			ValidateEdgeIndex(index);
			int count = PointCount;
			// Distances below 1e-5 count as no movement, and the method reports success without
			// changing anything.
			if (Util.Abs(xy) < 0.00001)
				return true;
			// In a two-point line only x and y are replaced, so the z values of both points are
			// kept.
			if (count == 2)
			{
				Line3 tmpLine = GetEdge(0).CreateParallelEx(xy, plane);
				pointList[0].x = tmpLine.p1.x;
				pointList[0].y = tmpLine.p1.y;
				pointList[1].x = tmpLine.p2.x;
				pointList[1].y = tmpLine.p2.y;
			}
			else
			{
				Line3 edgePrevious = null;
				Line3 edgeNext = null;
				// Neighbouring edges are the edges before and after the moved one, wrapping around
				// a closed polygon. At the free ends of an open polyline the offset end points are
				// used as they are, without trimming.
				if (index > 0 || closed)
					edgePrevious = GetEdge(Util.NormalizeIndex(index - 1, EdgeCount));
				Line3 edgeTemp = GetEdge(index);
				if (index < EdgeCount - 1 || closed)
					edgeNext = GetEdge(Util.NormalizeIndex(index + 1, EdgeCount));
				else
					edgeNext = null;
				Line3 line1Mod = edgeTemp.CreateParallelEx(xy, plane);
				Vector3 newP1 = line1Mod.p1.Clone() as Vector3;
				if (edgePrevious != null)
				{
					IntersectionResult intersection = edgePrevious.Intersection(line1Mod);
					if (intersection.IsIntersecting)
						newP1.CopyValuesFrom(intersection.Intersection3);
				}
				Vector3 newP2 = line1Mod.p2.Clone() as Vector3;
				if (edgeNext != null)
				{
					IntersectionResult intersection = edgeNext.Intersection(line1Mod);
					if (intersection.IsIntersecting)
						newP2.CopyValuesFrom(intersection.Intersection3);
				}
				pointList[index].CopyValuesFrom(newP1);
				// The modulo maps the closing edge of a closed polygon back to point 0.
				int i2 = (index + 1) % count;
				pointList[i2].CopyValuesFrom(newP2);
			}
			return true;
		}

		/// <summary>
		/// Moves all lines of the polygon parallel to new position.
		/// </summary>
		/// <param name="xy">distance in x and y axes to move.</param>
		/// <returns>true on success, otherwise false.</returns>
		public bool MoveEdgesParallel(double xy)
		{
			return MoveEdgesParallel(xy, GetPolygonPlane());
		}

		/// <summary>
		/// Moves all lines of the polygon parallel to new position.
		/// </summary>
		/// <param name="xy">distance in x and y axes to move.</param>
		/// <param name="plane">The plane of the polygon.</param>
		/// <returns>true on success, otherwise false.</returns>
		public bool MoveEdgesParallel(double xy, Plane plane)
		{
			if (Util.Abs(xy) < 0.00001)
				return true;
			int edgesCount = EdgeCount;
			if (edgesCount < 1)
				return false;
			double[] distances = new double[edgesCount];
			for (int i = 0; i < edgesCount; i++)
				distances[i] = xy;
			return MoveEdgesParallelEx(distances, plane);
		}

		/// <summary>
		/// Moves all lines of the polygon parallel by the given distances array to new position.
		/// </summary>
		/// <param name="distances">Array of variable distances in x and y axes to move.</param>
		/// <returns>true on success, otherwise false.</returns>
		public bool MoveEdgesParallelEx(double[] distances)
		{
			return MoveEdgesParallelEx(distances, GetPolygonPlane());
		}

		/// <summary>
		/// Moves all lines of the polygon parallel by the given distances array to new position.
		/// </summary>
		/// <param name="distances">Array of variable distances in x and y axes to move.</param>
		/// <param name="plane">The plane of the polygon.</param>
		/// <returns>true on success, otherwise false.</returns>
		public bool MoveEdgesParallelEx(double[] distances, Plane plane)
		{
			int count = PointCount;
			ValidatePolyOperation();
			// Each edge gets its own distance, including the closing edge of a closed polygon.
			if (distances.Length != EdgeCount)
				throw new Cad.CyUtil.BaseArgumentException("'distances.Length' has to be equal to 'EdgeCount'",
					"distances");
			// A single segment has no neighbours to intersect with, so it is simply replaced by
			// its parallel copy.
			if (count == 2)
			{
				Line3 tmpLine = GetEdge(0).CreateParallelEx(distances[0], plane);
				pointList[0].CopyValuesFrom(tmpLine.p1);
				pointList[1].CopyValuesFrom(tmpLine.p2);
			}
			else
			{
				Poly3 tempPoly = new Poly3(this);
				count = tempPoly.PointCount;
				Line3 tempLine = new Line3();
				Line3 tempLine1 = new Line3();
				Line3 tempLine2 = new Line3();
				Vector3 newIntersection = new Vector3();
				// The list is rebuilt from the copy held in tempPoly. If the method returns false
				// part way through, the original points are put back from that copy.
				this.pointList.Clear();
				if (tempPoly.Closed)
				{
					for (int i = 0; i < count; i++)
					{
						tempPoly.GetEdge(i, tempLine);
						tempLine.CreateParallelEx(distances[i], plane, tempLine1);
						if (i == 0)
						{
							// This placeholder becomes point 0. In the closed case it is
							// overwritten by the last intersection, once the last offset edge is
							// met with the first one.
							pointList.Add(new Vector3(tempLine1.p1));
						}
						if (i == count - 1)
						{
							// Edge 0 is read from this instance, not from tempPoly. By this step,
							// points 0 and 1 of the rebuilt list are already in place, so edge 0
							// is the offset first edge with its computed corner at point 1.
							GetEdge(0, tempLine2);
						}
						else
						{
							tempPoly.GetEdge(i + 1, tempLine);
							tempLine.CreateParallelEx(distances[i + 1], plane, tempLine2);
						}
						IntersectionResult intersection = tempLine1.Intersection(tempLine2);
						// Offset edges that do not intersect are accepted only when they already
						// meet end to start, as with collinear neighbours moved by the same
						// distance. In any other case the method gives up.
						if (!intersection.IsIntersecting)
						{
							if (!tempLine1.p2.NearEqual(tempLine2.p1))
							{
								pointList.CopyValuesFrom(tempPoly.pointList);
								return false;
							}
							else
								tempLine1.p2.CopyValuesTo(newIntersection);
						}
						else
						{
							if (intersection.Intersection3 != null)
								intersection.Intersection3.CopyValuesTo(newIntersection);
						}
						if (i == count - 1)
							newIntersection.CopyValuesTo(pointList[0]);
						else
							pointList.Add(new Vector3(newIntersection));
					}
				}
				else
				{
					// For n open points, the loop runs n-2 times. It adds the offset start point,
					// n-2 inner corners made from the intersections of neighbouring offset edges,
					// and finally the offset end point. For n = 3 that is start, one corner and
					// end.
					for (int i = 0; i < count - 2; i++)
					{
						tempPoly.GetEdge(i, tempLine);
						tempLine.CreateParallelEx(distances[i], plane, tempLine1);
						if (i == 0)
						{
							pointList.Add(new Vector3(tempLine1.p1));
						}
						tempPoly.GetEdge(i + 1, tempLine);
						tempLine.CreateParallelEx(distances[i + 1], plane, tempLine2);
						IntersectionResult intersection = tempLine1.Intersection(tempLine2);
						if (!intersection.IsIntersecting)
						{
							if (!tempLine1.p2.NearEqual(tempLine2.p1))
							{
								pointList.CopyValuesFrom(tempPoly.pointList);
								return false;
							}
							else
								tempLine1.p2.CopyValuesTo(newIntersection);
						}
						else
						{
							if (intersection.Intersection3 != null)
								intersection.Intersection3.CopyValuesTo(newIntersection);
						}
						pointList.Add(new Vector3(newIntersection));
						if (i == count - 3)
							pointList.Add(new Vector3(tempLine2.p2));
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns a plane of this polygon's points.
		/// </summary>
		/// <returns>The plane.</returns>
		/// <remarks>See Graphics Gems for more information.</remarks>
		public Plane GetPolygonPlane()
		{
			// At least three points are needed even for an open polyline, because two points do
			// not define a plane.
			if (pointList == null || pointList.Count < 3)
				throw new InvalidOperationException("Operation on a polygon with less than 3 points.");
			int n = Points.Count;
			// The normal is built from sums over every edge, including the closing edge from the
			// last point back to point 0. For the square (0,0,0),(1,0,0),(1,1,0),(0,1,0), yz and
			// zx are 0 and xy is 2, which gives the normal (0,0,1).
			double magnitude,
				yz = 0,
				zx = 0,
				xy = 0;
			for (int i = 0; i < n; i++)
			{
				int j = i + 1;
				if (j >= n)
					j = 0;
				Vector3 vectorI = Points[i];
				Vector3 vectorJ = Points[j];
				yz += (vectorI.y - vectorJ.y) * (vectorI.z + vectorJ.z);
				zx += (vectorI.z - vectorJ.z) * (vectorI.x + vectorJ.x);
				xy += (vectorI.x - vectorJ.x) * (vectorI.y + vectorJ.y);
			}
			magnitude = Util.Sqrt(yz * yz + zx * zx + xy * xy);
			// If the points are collinear or coincident, the sums cancel out, and a default Plane
			// is returned instead of dividing by nearly zero.
			if (magnitude < 0.00000001)
				return new Plane();
			Vector3 normal = new Vector3(yz / magnitude, zx / magnitude, xy / magnitude);
			// The plane offset is measured along the unit normal through point 0. For non-coplanar
			// points this is an averaged plane, and point 0 lies on it exactly.
			double distance = normal.DotProduct(Points[0]);
			return new Plane(normal, distance);
		}

		/// <summary>
		/// Removes duplicates.
		/// </summary>
		public void RemoveDuplicates()
		{
			ValidatePolyOperation();
			pointList.RemoveDuplicates();
		}

		/// <summary>
		/// Removes all points which are unnecessary.
		/// </summary>
		public void RemoveUnnecessaryPoints()
		{
			// With fewer than two points there is nothing to remove. A closed poly with fewer than
			// three points throws in RemoveDuplicates.
			if (pointList.Count < 2)
				return;
			// Duplicates are removed first, so that no zero-length edges remain for the colinear
			// test.
			RemoveDuplicates();
			pointList.RemoveColinearPoints(Closed);
		}

		/// <summary>
		/// Validates this instance with user messages. Returns false if conditions are not met.
		/// </summary>
		public bool UserValidation(UserValidationFlags flags, bool showUserMessage)
		{
			// The checks run in the order the flags are declared and stop at the first one that
			// fails. Duplicates are removed only after every requested check has passed, and only
			// then.
			if ((flags & UserValidationFlags.ZeroSize) != UserValidationFlags.None
				&& Util.NearZero(this.Area))
			{
				if (showUserMessage)
				{
					System.Windows.Forms.MessageBox.Show(null,
						ResourceHelper.GetString("msgPolyZeroSize"),
						ResourceHelper.GetString("strUserValidationTitle"),
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
				}
				return false;
			}
			// Coplanar is in neither of the predefined flag sets, so it runs only when it is asked
			// for explicitly.
			if ((flags & UserValidationFlags.Coplanar) != UserValidationFlags.None
				&& PointCount > 2)
			{
				bool isCoplanar = true;
				Plane plane = GetPolygonPlane();
				foreach (Vector3 v in pointList)
				{
					// Each point's distance from the plane is compared against the NearZero
					// tolerance of Util.
					if (!Util.NearZero(Util.Abs(plane.GetDistance(v))))
						isCoplanar = false;
				}
				if (!isCoplanar)
				{
					if (showUserMessage)
					{
						System.Windows.Forms.MessageBox.Show(null,
							ResourceHelper.GetString("msgPolyPointsNotCoplanar"),
							ResourceHelper.GetString("strUserValidationTitle"),
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
					}
					return false;
				}
			}
			if ((flags & Poly3.UserValidationFlags.SelfIntersecting) != UserValidationFlags.None
				&& this.IsSelfIntersecting)
			{
				if (showUserMessage)
				{
					System.Windows.Forms.MessageBox.Show(null,
						ResourceHelper.GetString("msgPolySelfIntersecting"),
						ResourceHelper.GetString("strUserValidationTitle"),
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
				}
				return false;
			}
			if ((flags & UserValidationFlags.RemoveDuplicates) != UserValidationFlags.None)
				this.RemoveDuplicates();
			return true;
		}

		/// <summary>
		/// Extends the start point and the end point.
		/// </summary>
		/// <param name="atStart">Distance to extend at start point.</param>
		/// <param name="atEnd">Distance to extend at end point.</param>
		public void Extend(double atStart, double atEnd)
		{
			// Closed polygons have no free ends, so they are left unchanged.
			if (closed)
				return;
			// For a single-edge polyline these are the same edge, and each end is extended
			// separately.
			Line3 lineFirst = GetEdge(0);
			Line3 lineLast = GetEdge(EdgeCount - 1);
			lineFirst.Extend(atStart, 0);
			lineLast.Extend(0, atEnd);
			pointList[0].CopyValuesFrom(lineFirst.p1);
			pointList[pointList.Count - 1].CopyValuesFrom(lineLast.p2);
		}

		/// <summary>
		/// Mirrors the poly about the given axis.
		/// </summary>
		/// <param name="axis">The axis of mirroring.</param>
		public void Mirror(Line3 axis)
		{
			foreach (Vector3 v in this.pointList)
				v.Mirror(axis, true);
		}

		/// <summary>
		/// Returns the first occurance of the minimum vector value.
		/// </summary>
		/// <param name="axis">The axis to compare.</param>
		/// <returns>Copy of the resulting vector or null.</returns>
		public Vector3 GetPointMin(Util.AxisType axis)
		{
			int index = -1;
			double fMimimum = double.MaxValue;
			for (int i = 0; i < PointCount; i++)
			{
				Vector3 vector = pointList[i];
				switch (axis)
				{
					case Util.AxisType.XAxis:
					if (vector.x < fMimimum)
					{
						fMimimum = vector.x;
						index = i;
					}
					break;
					case Util.AxisType.YAxis:
					if (vector.y < fMimimum)
					{
						fMimimum = vector.y;
						index = i;
					}
					break;
					case Util.AxisType.ZAxis:
					if (vector.z < fMimimum)
					{
						fMimimum = vector.z;
						index = i;
					}
					break;
				}
			}
			if (index >= 0)
				return GetPoint(index);
			return null;
		}

		/// <summary>
		/// Returns the first occurance of the maximum vector value.
		/// </summary>
		/// <param name="axis">The axis to compare.</param>
		/// <returns>Copy of the resulting vector or null.</returns>
		public Vector3 GetPointMax(Util.AxisType axis)
		{
			int index = -1;
			double fMaximum = double.MinValue;
			for (int i = 0; i < PointCount; i++)
			{
				Vector3 vector = pointList[i];
				switch (axis)
				{
					case Util.AxisType.XAxis:
					if (vector.x > fMaximum)
					{
						fMaximum = vector.x;
						index = i;
					}
					break;
					case Util.AxisType.YAxis:
					if (vector.y > fMaximum)
					{
						fMaximum = vector.y;
						index = i;
					}
					break;
					case Util.AxisType.ZAxis:
					if (vector.z > fMaximum)
					{
						fMaximum = vector.z;
						index = i;
					}
					break;
				}
			}
			if (index >= 0)
				return GetPoint(index);
			return null;
		}

		/// <summary>
		/// Returns the longest edge line of the polygon.
		/// </summary>
		public Line3 GetLongestEdge()
		{
			return GetEdges().GetLongestLine();
		}

		/// <summary>
		/// Returns the longest edge that forms a right angle with its successor.
		/// </summary>
		public Line3 GetRightAngleEdge()
		{
			return GetRightAngleEdgeInt(GetEdges());
		}

		/// <summary>
		/// Compares whether at least one point of this poly contained by the <paramref name="poly"/>.
		/// </summary>
		/// <param name="poly"></param>
		/// <param name="compareNearEqual"></param>
		/// <returns>True if any element of the current poly equals a point
		/// in the passed poly.</returns>
		public bool AnyPointsEqual(Poly3 poly, bool compareNearEqual)
		{
			foreach (Vector3 v in pointList)
			{
				if (poly.IsPointOfPoly(v, compareNearEqual))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Compares whether all points of this poly are contained by the <paramref name="poly"/>
		/// and vice versa.
		/// </summary>
		/// <param name="poly"></param>
		/// <param name="compareNearEqual"></param>
		/// <returns>True if every element of the current poly equals a point
		/// in the passed poly.</returns>
		public bool AllPointsEqual(Poly3 poly, bool compareNearEqual)
		{
			// The point count and the absolute area act as cheap first filters. Membership is then
			// tested one way only, so repeated points can still produce a match.
			if (this.PointCount != poly.PointCount)
				return false;
			// SignedArea flattens both polys, so each needs enough points for a plane, or this
			// throws.
			if (!Util.NearEqual(Util.Abs(this.SignedArea), Util.Abs(poly.SignedArea)))
				return false;
			foreach (Vector3 v in this.pointList)
			{
				if (!poly.IsPointOfPoly(v, compareNearEqual))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Determines whether this instance is nearly equal to the given one.
		/// </summary>
		/// <param name="poly">The poly to compare to.</param>
		/// <param name="tolerance">The tolerance value to use.</param>
		/// <returns>True if both instances are nearly equal, false otherwise.</returns>
		/// <remarks>This method compares the individual values of the instances and not
		/// the mere count of points.</remarks>
		public bool NearEqual(Poly3 poly, double tolerance)
		{
			// Open and closed polys with the same points are never treated as equal.
			if (this.closed != poly.closed)
				return false;
			return this.pointList.NearEqual(poly.pointList, tolerance);
		}
		/// <summary>
		/// Determines whether this instance is nearly equal to the given one,
		/// using a very small default tolerance value.
		/// </summary>
		/// <param name="poly">The poly to compare to.</param>
		/// <returns>True if both instances are nearly equal, false otherwise.</returns>
		/// <remarks>This method compares the individual values of the instances and not
		/// the mere count of points.</remarks>
		public bool NearEqual(Poly3 poly)
		{
			return this.NearEqual(poly, 0.00001);
		}

		/// <summary>
		/// Moves an outer point to the border line of the polygon.
		/// </summary>
		/// <param name="point">The point to move.</param>
		/// <remarks>Use this function to ensure nicely trimmed outlines, though this point may lay
		/// outside of the bounds of the outline or of the rectangle of the outline.</remarks>
		public void MoveOuterPointToBorder(Vector3 point)
		{
			Poly3 polyFlatten = new Poly3(this);
			Plane plane = this.GetPolygonPlane();
			Matrix4 inverseMatrix = plane.CreateInverseMatrix();
			polyFlatten.Transform(inverseMatrix);
			// The point passed in is changed in place. It goes to plane-local coordinates, is
			// clamped in 2D, and is then transformed back, so any local z offset is lost.
			point.Transform(inverseMatrix);
			Geo2D.Poly2 poly = new Geo2D.Poly2(polyFlatten, Util.AxisType.ZAxis);
			Vector2 p = new Vector2(point);
			poly.MoveOuterPointToBorder(p);
			point.CopyValuesFrom(new Vector3(p));
			point.Transform(inverseMatrix.Inverse());
		}
		#endregion

		#region Indexer
		/// <summary>
		/// Gets or sets the point at the given index.
		/// </summary>
		/// <param name="index">The index to the point.</param>
		/// <returns>The polygon's point.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// When index is &lt; 0 or &gt;= PointCount.
		/// </exception>
		public Vector3 this[int index]
		{
			get
			{
				ValidateIndex(index);
				return pointList[index];
			}
			set
			{
				ValidateIndex(index);
				// The given vector is stored as it is, not copied.
				pointList[index] = value;
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// A closed poly needs 3 points and an open one needs 2, otherwise InvalidPolygonException
		/// is thrown. Area, Convex, Winding, GetBBox and the Flatten methods all depend on this
		/// check.
		/// </summary>
		private void ValidatePolyOperation()
		{
			if (Closed)
			{
				if (PointCount < 3)
					throw new InvalidPolygonException(
						"Operation on a polygon with less than 3 points.");
			}
			else
			{
				if (PointCount < 2)
					throw new InvalidPolygonException(
						"Operation on a polyline with less than 2 points.");

			}
		}

		private void ValidateIndex(int index)
		{
			if (index < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException("index",
					index, "Argument must not be negative.");
			if (index >= PointCount)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException("index",
					index, "Argument must not exceed PointCount.");
		}

		private void ValidateEdgeIndex(int index)
		{
			if (index < 0)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException("index",
					index, "Argument must not be negative.");
			if (index >= EdgeCount)
				throw new Cad.CyUtil.BaseArgumentOutOfRangeException("index",
					index, "Argument must not exceed EdgeCount.");
		}

		private Geo2D.Poly2 Flatten2(Plane plane)
		{
			Geo2D.Poly2 polyResult = new Cad.JalneRel.Geo2D.Poly2();
			polyResult.Closed = Closed;
			Matrix4 mat = plane.CreateInverseMatrix();
			// The flattening is done on a clone, so this instance is not transformed. The 2D
			// result uses the plane-local x and y, and the local z is dropped.
			Poly3 polyTemp = (Poly3)this.Clone();
			polyTemp.Transform(mat);
			foreach (Vector3 v in polyTemp.pointList)
			{
				polyResult.Points.Add(new Vector2(v.x, v.y));
			}
			return polyResult;
		}

		private static Line3 GetRightAngleEdgeInt(Collections.Line3List edges)
		{
			if (edges == null || edges.Count == 0)
				return null;
			Collections.Line3List rightAnglesEdges = new Collections.Line3List(edges.Count);
			int countEdges = edges.Count;
			for (int i = 0; i < countEdges; i++)
			{
				Line3 one = edges[i];
				// The modulo pairs the last edge with the first, so the corner at point 0 is also
				// tested.
				Line3 two = edges[(i + 1) % countEdges];
				// Abs accepts a turn of either plus or minus 90 degrees. A difference of 3π/2 does
				// not match.
				if (Util.NearEqual(Util.Abs(two.Angle - one.Angle), Math.PI / 2.0))
				{
					// Both edges of a matching corner are collected, so the longest of all of them
					// is returned. An edge can appear twice when both of its corners are right
					// angles.
					rightAnglesEdges.Add(one);
					rightAnglesEdges.Add(two);
				}
			}
			if (rightAnglesEdges.Count > 1)
				return rightAnglesEdges.GetLongestLine();
			else if (rightAnglesEdges.Count == 1)
				return rightAnglesEdges[0];
			return null;
		}

		#endregion

		#region System methods
		/// <summary>
		/// Returns a human readable string describing this instance.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (closed)
				sb.Append("Closed polygon ");
			else
				sb.Append("Polygon ");
			sb.Append(String.Format("with {0} points:", PointCount));
			sb.Append(Environment.NewLine);
			foreach (Vector3 p in pointList)
			{
				sb.Append(p.ToString());
				sb.Append(Environment.NewLine);
			}
			return sb.ToString();
		}
		#endregion

	}
}
