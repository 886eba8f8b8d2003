using System;
using System.Runtime.Serialization;

using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using static Cad.JalneRel.Util;

using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
    /// <summary>
    /// Represents a rectangle in a 2D space which is defined by a left bottom (x and y-
    /// minimum), a left top (x-min and y-max) and a right top (x-max and y-max) point.
    /// </summary>
	/// <version>
	/// 5.0.5.1
	/// - new: Indexer, count, enumerator, and cloning capability added.
    /// 5.0.7.13
    /// - change: Winding changed to getter and object to ICloneable object
    /// 5.0.7.14
    /// - chg: Clone uses copy constructor
    /// 5.0.7.15
    /// - chg: copy constructor with additional parameter for copying vectors of Rect2
    /// 5.0.8.7
    /// - chg: All initial, internal, and copy/new allocations now use default
    ///        constructors (provided by .NET Framework).
    /// - chg: The Indexer, InsertVectorAt and RemoveVectorAt methods have been removed,
    ///        because they have no actual implementation.
    /// - chg: Method GetContainingRectangle(Rect2) has been changed to do the same as
    ///        GetContainingRectangle(Vector2, Vector2). The old method result can be
    ///        retrieved by making use of the IsEmbeddedWithin(Rect2) method.
    /// 5.0.8.8
    /// - new: Methods added: MinX, MinY, MaxX, MaxY.
    /// - chg: Methods removed: LeftBottomX, LeftBottomY, LeftTopX, LeftTopY,
    ///                         RightTopX, RightTopY, RightBottomX, RightBottomY.
    /// 5.0.8.13
    /// - chg: IsRouted property removed.
    /// 6.0.0
    /// - chg: Now publicly available, constructor call parameterized.
    /// 6.0.7
    /// - new: Constructor introduced which takes a 'Poly2' referring to a rectangular
    ///        shape.
    /// 7.0.9
    /// - new: <see cref="Rect2(Rect2)"/> Copy-Constructor.
    /// </version>
    [Serializable()]
	public class Rect2 : IGeo2D, ITransformable, ICloneable, ISerializable
	{
        //-------------------Fields-----------------------------------------------------
        //------------------------------------------------------------------------------
		/// <summary>
        /// Lower left boundary vector
		/// </summary>
        /// <remarks>
        /// To acces min/max x- or min/max y-values, see
        /// <see cref="Rect2.MinX"/>, <see cref="Rect2.MaxX"/>,
        /// <see cref="Rect2.MinY"/>, and <see cref="Rect2.MaxY"/> respectively.
        /// </remarks>
		public Vector2 leftBottom = null;

        /// <summary>
        /// Left upper boundary vector
        /// </summary>
        /// <remarks>
        /// To acces min/max x- or min/max y-values, see
        /// <see cref="Rect2.MinX"/>, <see cref="Rect2.MaxX"/>,
        /// <see cref="Rect2.MinY"/>, and <see cref="Rect2.MaxY"/> respectively.
        /// </remarks>
        public Vector2 leftTop = null;

        /// <summary>
        /// Right upper boundary vector
        /// </summary>
        /// <remarks>
        /// To acces min/max x- or min/max y-values, see
        /// <see cref="Rect2.MinX"/>, <see cref="Rect2.MaxX"/>,
        /// <see cref="Rect2.MinY"/>, and <see cref="Rect2.MaxY"/> respectively.
        /// </remarks>
        public Vector2 rightTop = null;

        //DATA MEMBER------------------------------------------------------------------------
		//Member to store an arbitrary object reference
        private object tag;
        //-------------------Constructors-----------------------------------------------
        //------------------------------------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Parameterless standard constructor.
        /// </summary>
        /// <version>
        /// 5.0.8.7
        /// - chg: The call of the default constructor in the parameterless
        ///        constructor has been eliminated.
        /// </version>
		public Rect2()
		{
            leftBottom = new Vector2();
            leftTop = new Vector2();
            rightTop = new Vector2();
		}
        //-------------------------------------------------

		//-------------------------------------------------
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="p1">The left, lower boundary point</param>
        /// <param name="p2">The left, upper boundary point</param>
        /// <param name="p3">The right, upper boundary point</param>		
        public Rect2(Vector2 p1, Vector2 p2, Vector2 p3)
            : this(p1.x, p1.y, p2.x, p2.y, p3.x, p3.y)
        { }
		//-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="x1">X-value of lower left boundary point</param>
        /// <param name="y1">Y-value of lower left boundary point</param>
        /// <param name="x2">X-value of upper left boundary point</param>
        /// <param name="y2">Y-value of upper left boundary point</param>
        /// <param name="x3">X-value of upper right boundary point</param>
        /// <param name="y3">Y-value of upper right boundary point</param>
        public Rect2(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // The corners are stored as given, without a check that they form a right angle.
            // RightBottom is derived from them.
            leftBottom = new Vector2(x1, y1);
            leftTop = new Vector2(x2, y2);
            rightTop = new Vector2(x3, y3);
        }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Constructor with the lower left point, the width and the height
        /// of the rectangle.
        /// </summary>
        /// <param name="leftBottom">The lower left point of the rectangle</param>
        /// <param name="width">The width of the rectangle</param>
        /// <param name="height">The height of the rectangle</param>
        public Rect2(Vector2 leftBottom,
            double width,
            double height) :
            this(
                leftBottom.x, 
                leftBottom.y, 
                width, 
                height)
        { }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Constructor with the lower left point, the width and the height
        /// of the rectangle.
        /// </summary>
        /// <param name="x1">
        /// X-value of lower left point (left bottom point)
        /// </param>
        /// <param name="y1">
        /// Y-value of lower left point (left bottom point)
        /// </param>
        /// <param name="width">The width of the rectangle</param>
        /// <param name="height">The height of the rectangle</param> 
        public Rect2(double x1, 
            double y1, 
            double width, 
            double height)
        {
            leftBottom = new Vector2(x1, y1);
            leftTop = new Vector2(x1, y1 + height);
            // A negative width or height flips the corners rather than being rejected. For
            // example, x1=0, y1=0, width=2, height=3 gives a top right of (2,3).
            rightTop = new Vector2(x1 + width, y1 + height);
        }
        //-------------------------------------------------

        //-------------------------------------------------
		/// <summary>
		/// Constructor with 'Vector2' directional size values
		/// </summary>
		/// <param name="size">'Vector2'-featured size values</param>
		/// <remarks>
		/// The rectangle is centered around the origin. That means
		/// leftBottom = (-size.x/2, -size.y/2) and
		/// rightTop = (size.x/2, size.y/2)
		/// </remarks>
		public Rect2(Vector2 size) :
			this(new Vector2(-size.x / 2.0, -size.y / 2.0), 
			size.x, 
			size.y)
		{ }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Initializes a new <see cref="Rect2"/>-instance from a rectangulatly aligned
        /// four-point-<see cref="Poly2"/>-instance.
        /// </summary>
        /// <remarks>
        /// The supplied polygon is considered being a rectangular shape. If this condition
        /// is not met, you can only use the result with caution. Pay special attention
        /// to winding order. No further verification is performed.
        /// </remarks>
        /// <param name="poly">The polygon the Rect2 is initialized from.</param>
        public Rect2(Poly2 poly)
        {
            if (poly == null)
            {
                throw new BaseArgumentNullException("poly");
            }

            //Analyze polygon
            if (!poly.Closed || poly.PointCount != 4)
            {
                throw new BaseInvalidOperationException(
                    "Expecting a closed four-point-polygon to initialize a quadrangle.");
            }

            // Only the bounding box of the polygon is used, so the result is always axis-aligned.
            BBox2 bbox = poly.GetBBox();
            leftBottom = new Vector2(bbox.min.x, bbox.min.y);
            leftTop = new Vector2(bbox.min.x, bbox.min.y + bbox.Height);
            rightTop = new Vector2(bbox.min.x + bbox.Width, bbox.min.y + bbox.Height);
        }
        //-------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Copy-Constructor.
        /// </summary>
        /// <param name="source">
        /// The <see cref="Rect2"/>-instance which is copied deeply.
        /// </param>
        public Rect2(Rect2 source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }

            leftBottom = new Vector2(source.leftBottom);
            leftTop = new Vector2(source.leftTop);
            rightTop = new Vector2(source.rightTop);
            // The tag is shared by reference, while the points are new copies.
            tag = source.tag;
        }
        //----------------------------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Incoming deserialization-constructor.
        /// </summary>
        /// <param name="info">
        /// A <see cref="SerializationInfo"/>-instance which contains the serialized
        /// object
        /// </param>
        /// <param name="context">
        /// <see cref="StreamingContext"/>-instance which supplies context information for
        /// a serialization operation
        /// </param>
        protected Rect2(SerializationInfo info, StreamingContext context)
        {
            // The tag is not serialized, so a deserialized instance has a null tag.
            leftBottom = (Vector2) info.GetValue("leftBottom", typeof(Vector2));
            leftTop = (Vector2) info.GetValue("leftTop", typeof(Vector2));
            rightTop = (Vector2) info.GetValue("rightTop", typeof(Vector2));
        }
        //-------------------------------------------------

        //-------------------Methods----------------------------------------------------
        //------------------------------------------------------------------------------
        //--------------------------------------------------
        public void Transform(Matrix4 matrix)
        {
            this.leftBottom.Transform(matrix);
            this.leftTop.Transform(matrix);
            this.rightTop.Transform(matrix);

            return;
        }
        //--------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Returns a 'BBox2'-object to indicate the bounding box of the contour. Boundaries
        /// of the contour are containaed in the bounding box.
        /// </summary>
        /// <version>
        /// 5.0.5.8
        /// - fix: Left top point was not extracted from the three remaining points.
        /// 6.0.7.0
        /// - fix: Method now also looks for maximum values. Before it only found the
        ///        membership of the minimum values. Replaced 'Math.Min/Max' with
        ///        wrapper methods 'Util.Min/Max'.
        /// </version>
        /// <returns>The bounding box of the contour</returns>
        public BBox2 GetBBox()
        {
            //Get right bottom point
            Vector2 rightBottom = this.RightBottom;

            //Find min/max x
            double min_x = Util.Min(rightBottom.x, Util.Min(rightTop.x, Util.Min(leftBottom.x, leftTop.x)));
            double max_x = Util.Max(rightBottom.x, Util.Max(rightTop.x, Util.Max(leftBottom.x, leftTop.x)));

            //Find min/max y
            double min_y = Util.Min(rightBottom.y, Util.Min(rightTop.y, Util.Min(leftBottom.y, leftTop.y)));
            double max_y = Util.Max(rightBottom.y, Util.Max(rightTop.y, Util.Max(leftBottom.y, leftTop.y)));

            //Construct bounding box and return bounding box
            return new BBox2(min_x, min_y, max_x, max_y);
        }
        //--------------------------------------------------
        
        //--------------------------------------------------
        public void Translate(double dx, double dy)
        {
            leftBottom.Translate(dx, dy);
            leftTop.Translate(dx, dy);
            rightTop.Translate(dx, dy);
        }
        //--------------------------------------------------

        //--------------------------------------------------
        public void Translate(Vector2 translation)
        {
            Translate(translation.x, translation.y);
        }
        //--------------------------------------------------

        //--------------------------------------------------
        public void Rotate(double angle)
        {
            Rotate(Vector2.zeroVector, angle);
        }
        //--------------------------------------------------

        //--------------------------------------------------
        public void Rotate(Vector2 center, double angle)
        {
            double sinAngle = Util.Sin(angle);
            double cosAngle = Util.Cos(angle);


            leftBottom.Rotate(center, sinAngle, cosAngle);

            leftTop.Rotate(center, sinAngle, cosAngle);

            rightTop.Rotate(center, sinAngle, cosAngle);
        }
        //--------------------------------------------------

        //--------------------------------------------------
        public void Scale(Vector2 v)
        {
            Scale(v.x, v.y);
        }
        //--------------------------------------------------

        //--------------------------------------------------
        public void Scale(double sx, double sy)
        {
            leftBottom.Scale(sx, sy);
            leftTop.Scale(sx, sy);
            rightTop.Scale(sx, sy);
        }
        //--------------------------------------------------

        //---------------------------------------------------------------------
        /// <summary>
        /// Copies the values of the current instance to a supplied destination.
        /// </summary>
        /// <param name="destination">The destination to copy values to.</param>
        public void CopyValuesTo(IGeo2D destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            else if (Object.ReferenceEquals(destination, this))
            {
                //Ignore self assignments
            }
            else
            {
                Rect2 typeCheck = destination as Rect2;
                if (typeCheck == null)
                {
                    throw new BaseArgumentNullException(
                        "destination",
                        "Parameter has not the type 'Rect2'."
                        );
                }
                else
                {
                    //Deep copy
                    this.leftBottom.CopyValuesTo(typeCheck.leftBottom);
                    this.leftTop.CopyValuesTo(typeCheck.leftTop);
                    this.rightTop.CopyValuesTo(typeCheck.rightTop);
                    typeCheck.tag = this.tag;
                }
            }
        }

        public void CopyValuesFrom(IGeo2D source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }
            else if (Object.ReferenceEquals(source, this))
            {
                //Ignore self assignments
            }
            else
            {
                source.CopyValuesTo(this);
            }
        }
        //----------------------
        // ICloneable
        //----------------------
        /// <summary>
        /// Returns an independent copy of the current instance.
        /// </summary>
        /// <remarks>
        /// The copy method uses a 'deep copy'-approach. That means all members of this
        /// class are independent from the members of the source. Changing the members
        /// of the source will not change the members of the copied instance.
        /// </remarks>
        /// <returns>An independent copy of the current instance</returns>
        public object Clone()
        {
            return new Rect2(this);
        }
        //--------------------------------------------------

        //----------------------------------------------------------------------
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("leftBottom", leftBottom);
            info.AddValue("leftTop", leftTop);
            info.AddValue("rightTop", rightTop);
        }
        //--------------------------------------------------

        //--------------------------------------------------
        //-------------------Accessors--------------------------------------------------
        //------------------------------------------------------------------------------
        /// <summary>
        /// Gets the right bottom vector
        /// </summary>
        public Vector2 RightBottom
        {
            get
            {
                // The fourth corner follows from parallelogram completion. For example, LB=(0,0),
                // LT=(0,3), RT=(2,3) gives (2,0).
                return leftBottom + (rightTop - leftTop);
            }
        }
        //--------------------------------------------------

        //--------------------------------------------------
        /// <summary>
        /// Gets the width of the poly as the distance
        /// of the vectors leftTop and rightTop
        /// </summary>
        public double Width
        {
            get
            {
                // These distances remain correct after rotation, unlike differences of x or y
                // values.
                return leftTop.GetDistanceTo(rightTop);
            }
        }
        //--------------------------------------------------

        //--------------------------------------------------
        /// <summary>
        /// Gets the height of the poly as the distance
        /// of the vectors leftBottom and leftTop
        /// </summary>
        public double Height
        {
            get
            {
                return leftBottom.GetDistanceTo(leftTop);
            }
        }
        //--------------------------------------------------

        //--------------------------------------------------
        /// <summary>
        /// Gets the area of this rectangle.
        /// </summary>
        public double Area
        {
            get
            {
                // Rotation does not change the area because width and height come from point
                // distances.
                return Width * Height;
            }
        }
        //--------------------------------------------------

        //-------------------
        // IMembers
        //-------------------
        /// <summary>
        /// Stores a certain tag for a Rect2.
        /// </summary>
        /// <remarks>
        /// This field is thought for general purposes like associating a certain
        /// objects instance with this polygon.
        /// 
        /// In case of the 'Warp & Fold'-feature, the tag is used to store the vertex-
        /// index of the source createCone or prisma cone respectively.
        /// 
        /// Once the Rect2-object is disposed, the store object is not
        /// disposed as the
        /// object is not owned by the polygon.
        /// </remarks>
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
        //--------------------------------------------------
        //-------------------Public Methods---------------------------------------------
        //------------------------------------------------------------------------------

        //--------------------------------------------------
        /// <summary>
        /// Returns the geometrical center of this <see cref="Rect2"/> instance.
        /// </summary>
        /// <version>
        /// 6.0.7
        /// - new: Method implemented.
        /// </version>
        /// <returns></returns>
        public Vector2 GetCenter()
        {
            // The center is reached by half a step along each side from leftBottom. For example,
            // LB=(0,0), LT=(0,2), RT=(4,2) gives (2,1).
            Vector2 halfX = 0.5 * (this.rightTop - this.leftTop);
            Vector2 halfY = 0.5 * (this.leftTop - this.leftBottom);

            return (leftBottom + halfX + halfY);
        }
        //--------------------------------------------------

        //--------------------------------------------------
        /// <summary>
        /// Creates a four-point-polygon with the same values, winding order, and
        /// tag as this <see cref="Rect2"/> instance.
        /// </summary>
        /// <version>
        /// 5.0.7.40
        /// - fix: Polygon initially had four points in its points list. This
        ///        initial setting has been ejected. Fixed.
        /// </version>
        /// <returns></returns>
        public Poly2 CreatePolygon()
        {
            Poly2 convert = new Poly2()
            {
                Points =
                    {
                        leftBottom.Clone() as Vector2,
                        RightBottom,
                        rightTop.Clone() as Vector2,
                        leftTop.Clone() as Vector2
                    },
                Closed = true,
                Tag = this.Tag
            };

            return convert;
        }
        //--------------------------------------------------

        //--------------------------------------------------
        /// <summary>
        /// Determines the intersection of this <see cref="Rect2"/> instance with
        /// another instance of <see cref="Rect2"/>.
        /// </summary>
        /// <param name="p">The <see cref="Rect2"/> to intersect with.</param>
        /// <version>
        /// 4.0.4.6
        /// - new: Method did not intersect properly in the case that two edges of a cell
        ///        edge were on one single edge of the main cell. Method has been written
        ///        in a straightforward approach.
        /// 4.0.7.5
        /// - new: Method did return a valid <see cref="Rect2"/>-instance in the case
        ///        that two <see cref="Rect2"/>-instances intersected at exactly one single
        ///        egde.
        /// </version>
        /// <returns>
        /// A new <see cref="Rect2"/> instance as intersection result; null if exactly two
        /// points of this rectangle are not found on the other rectangle.
        /// </returns>
        /// <remarks>
        /// The algorithm only works for <see cref="Rect2"/> instances with the same
        /// orientation. It will not work with rotated ones..
        /// </remarks>
        internal Rect2 Intersect(Rect2 p)
        {
            Poly2 thisPoly = this.CreatePolygon();
            Poly2 otherPoly = p.CreatePolygon();

            Vector2List tmp = new Vector2List(thisPoly.PointCount);
            //Get the intersecting points
            for (int i = 0; i < thisPoly.PointCount; ++i)
            {
                Vector2 compairee = thisPoly.Points[i];

                // Only corners of this rectangle that are also corners of the other one are
                // counted. Exactly two such corners, a shared edge, are required.
                if (otherPoly.IsPointOfPoly(compairee, true))
                {
                    tmp.Add(compairee);
                }
            }

            //Check for possible intersection instances
            if (tmp.Count == 2)
            {
                foreach (Vector2 vec in tmp)
                {
                    // The shared corners are removed from both rectangles by near-equality, so
                    // each outline keeps only its remaining corners.
                    thisPoly.Points.RemoveNearEqual(vec);
                    otherPoly.Points.RemoveNearEqual(vec);
                }

                Poly2 result = new Poly2(thisPoly);
                result.Points.AddRange(otherPoly.Points);

                // The Rect2(Poly2) constructor needs a closed polygon of exactly four points. Any
                // other count it receives throws there.
                return new Rect2(result);
            }

            return null;
        }
		//--------------------------------------------------
	}
}
