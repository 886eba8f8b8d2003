using System;
using System.Runtime.Serialization;

using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using static Cad.JalneRel.Util;

using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
    /// <summary>
    /// Represents a a quadrangle in a 2D space.
    /// </summary>
    /// <version>
    /// 5.0.7.13
    /// - chg: Winding changed to getter and object to ICloneable object
    /// 5.0.7.14
    /// - chg: Clone uses copy constructor
    /// 5.0.8.7
    /// - chg: All initial, internal, and copy/new allocations now use default
    ///        constructors (provided by .NET Framework.
    /// </version>
    [Serializable()]
    public class Quadrangle2 : IGeo2D, ITransformable, ICloneable, ISerializable
    {
        //-------------------Fields-----------------------------------------------------
        //------------------------------------------------------------------------------
        /// <summary>
        /// First point of quadrangle
        /// </summary>
        public Vector2 p1 = null;
        
        /// <summary>
        /// Second point of quadrangle
        /// </summary>
        public Vector2 p2 = null;

        /// <summary>
        /// Third point of quadrangle
        /// </summary>
        public Vector2 p3 = null;

        /// <summary>
        /// Fourth point of quadrangle
        /// </summary>
        public Vector2 p4 = null;

        //Contains a value for the user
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
        public Quadrangle2()
        {
            p1 = new Vector2();
            p2 = new Vector2();
            p3 = new Vector2();
            p4 = new Vector2();
        }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p1">First point</param>
        /// <param name="p2">Second point</param>
        /// <param name="p3">Third point</param>
        /// <param name="p4">Fourth point</param>
        public Quadrangle2(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            if (p1 == null)
            {
                throw new BaseArgumentNullException("p1");
            }
            if (p2 == null)
            {
                throw new BaseArgumentNullException("p2");
            }
            if (p3 == null)
            {
                throw new BaseArgumentNullException("p3");
            }
            if (p4 == null)
            {
                throw new BaseArgumentNullException("p4");
            }

            this.p1 = p1.Clone() as Vector2;
            this.p2 = p2.Clone() as Vector2;
            this.p3 = p3.Clone() as Vector2;
            this.p4 = p4.Clone() as Vector2;
        }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Initializes the current instance with the values of a closed polygon.
        /// </summary>
        /// <remarks>
        /// The polygon's first four points will be interpreted as
        /// this quadrangle's points. The polygon must be closed and
        /// contain four points.
        /// </remarks>
        /// <param name="poly">
        /// Four-point closed polygon.
        /// </param>
        public Quadrangle2(Poly2 poly)
        {
            if (poly == null)
            {
                throw new BaseArgumentNullException("poly");
            }

            // The polygon must be closed and have exactly four points. The order of its points
            // becomes p1 to p4 unchanged.
            if (!poly.Closed || poly.PointCount != 4)
            {
                throw 
                    new BaseInvalidOperationException(
                    "Expecting a closed four-point-polygon to initialize a quadrangle.");
            }

            p1 = poly.Points[0].Clone() as Vector2;
            p2 = poly.Points[1].Clone() as Vector2;
            p3 = poly.Points[2].Clone() as Vector2;
            p4 = poly.Points[3].Clone() as Vector2;
        }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Copy-Constructor.
        /// </summary>
        /// <param name="quadrangle2"></param>
        public Quadrangle2(Quadrangle2 quadrangle2)
        {
            if (quadrangle2 == null)
            {
                throw new BaseArgumentNullException("quadrangle2");
            }

            p1 = (Vector2) quadrangle2.p1.Clone();
            p2 = (Vector2) quadrangle2.p2.Clone();
            p3 = (Vector2) quadrangle2.p3.Clone();
            p4 = (Vector2) quadrangle2.p4.Clone();
            // The tag is shared by reference, while the points are cloned.
            this.tag = quadrangle2.tag;
        }
        //-------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected Quadrangle2(SerializationInfo info, StreamingContext context)
        {
            // The tag is not serialized, so a deserialized instance has a null tag.
            p1 = (Vector2) info.GetValue("P1", typeof(Vector2));
            p2 = (Vector2) info.GetValue("P2", typeof(Vector2));
            p3 = (Vector2) info.GetValue("P3", typeof(Vector2));
            p4 = (Vector2) info.GetValue("P4", typeof(Vector2));
        }
        //----------------------------------------------------------------------

        //-------------------Methods----------------------------------------------------
        //------------------------------------------------------------------------------
        //-------------------------------------------------
        public void Transform(Matrix4 matrix)
        {
            this.p1.Transform(matrix);
            this.p2.Transform(matrix);
            this.p3.Transform(matrix);
            this.p4.Transform(matrix);

            return;
        }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Returns the bounding box in the geometric plane.
        /// </summary>
        /// <version>
        /// 5.0.8.2
        /// - fix: Bounding box was retrieved from this.p1 and this.p3, not taking
        ///        into account this.p2 and this.p4 which may contain the extreme
        ///        values. Fixed.
        /// </version>
        /// <returns>
        /// Bounding box in the geometrical xy-plane
        /// </returns>
        public BBox2 GetBBox()
        {
            return new BBox2(
                            Util.Min(Util.Min(Util.Min(p1.x, p2.x), p3.x), p4.x),
                            Util.Min(Util.Min(Util.Min(p1.y, p2.y), p3.y), p4.y),
                            Util.Max(Util.Max(Util.Max(p1.x, p2.x), p3.x), p4.x),
                            Util.Max(Util.Max(Util.Max(p1.y, p2.y), p3.y), p4.y));
        }
        //-------------------------------------------------

        //-------------------------------------------------
        public void Translate(double dx, double dy)
        {
            p1.Translate(dx, dy);
            p2.Translate(dx, dy);
            p3.Translate(dx, dy);
            p4.Translate(dx, dy);
        }
        //-------------------------------------------------

        //-------------------------------------------------
        public void Translate(Vector2 translation)
        {
            Translate(translation.x, translation.y);
        }
        //-------------------------------------------------

        //-------------------------------------------------
        public void Rotate(double angle)
        {
            Rotate(Vector2.zeroVector, angle);
        }
        //-------------------------------------------------

        //-------------------------------------------------
        public void Rotate(Vector2 center, double angle)
        {
            // Sine and cosine are computed once and reused for all four points.
            double sinAngle = Util.Sin(angle);
            double cosAngle = Util.Cos(angle);

            // Every point rotates about the same center, so the shape is kept.
            p1.Rotate(center, sinAngle, cosAngle);
            p2.Rotate(center, sinAngle, cosAngle);
            p3.Rotate(center, sinAngle, cosAngle);
            p4.Rotate(center, sinAngle, cosAngle);
        }
        //-------------------------------------------------

        //-------------------------------------------------
        public void Scale(Vector2 v)
        {
            Scale(v.x, v.y);
        }
        //-------------------------------------------------

        //-------------------------------------------------
        public void Scale(double sx, double sy)
        {
            p1.Scale(sx, sy);
            p2.Scale(sx, sy);
            p3.Scale(sx, sy);
            p4.Scale(sx, sy);
        }
        //-------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Copies the values of the current instance to a supplied destination.
        /// </summary>
        /// <remarks>
        /// The <see cref="Tag"/> value is copied as well.
        /// </remarks>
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
                Quadrangle2 typeCheck = destination as Quadrangle2;
                if (typeCheck == null)
                {
                    throw new BaseArgumentNullException(
                        "destination",
                        "Parameter has not the type 'Quadrangle2'."
                        );
                }
                else
                {
                    //Deep copy
                    this.p1.CopyValuesTo(typeCheck.p1);
                    this.p2.CopyValuesTo(typeCheck.p2);
                    this.p3.CopyValuesTo(typeCheck.p3);
                    this.p4.CopyValuesTo(typeCheck.p4);

                    //Copy tag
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

        /// <summary>
        /// Clones the current instance using the copy constructor.
        /// </summary>
        /// <version>
        /// 5.0.8.7
        /// - chg: Returns value directly.
        /// </version>
        /// <returns></returns>
        public virtual object Clone()
        {
            return new Quadrangle2(this);
        }
        //-------------------------------------------------

        //----------------------------------------------------------------------
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("P1", p1);
            info.AddValue("P2", p2);
            info.AddValue("P3", p3);
            info.AddValue("P4", p4);
        }
        //----------------------------------------------------------------------

        //-------------------Accessors--------------------------------------------------
        //------------------------------------------------------------------------------
        //-------------------------------------------------
        /// <summary>
        /// Gets the area of the current quadrangle. Does always return a
        /// positive value. Uses <see cref="SignedArea"/>
        /// to calculate the area.
        /// </summary>
        /// <remarks>
        /// The area calculation uses the well-known equation which works for
        /// simple polygnes:
        /// 
        ///            n
        /// A = 0.5 * ³ ( x_i+1 + x_i ) * ( y_i+1 - y_i )
        ///           i=1
        /// </remarks>
        public double Area
        {
            get
            {
                return Util.Abs(this.SignedArea);
            }
        }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Gets the signed area of the current quadrangle.
        /// </summary>
        /// <remarks>
        /// The area calculation uses the well-known equation which works for
        /// simple polygnes:
        /// 
        ///            n
        /// A = 0.5 * ³ ( x_i+1 + x_i ) * ( y_i+1 - y_i )
        ///           i=1
        /// </remarks>
        public double SignedArea
        {
            get
            {
                // Each term is (x_i - x_j)(y_i + y_j) for the edge from p_j to p_i. Summed over
                // the closed loop, this is twice the signed area, positive for a counter-clockwise
                // order. For example, (0,0),(1,0),(1,1),(0,1) gives 0.5*2 = 1.
                double val = (this.p4.x - this.p1.x) * (this.p4.y + this.p1.y);
                val += (this.p1.x - this.p2.x) * (this.p1.y + this.p2.y);
                val += (this.p2.x - this.p3.x) * (this.p2.y + this.p3.y);
                val += (this.p3.x - this.p4.x) * (this.p3.y + this.p4.y);

                return(0.5 * val);
            }
        }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Gets the current winding of the quadrangle.
        /// </summary>
        /// <version>
        /// 5.0.8.22
        /// - new: Method added.
        /// </version>
        public WindingRule Winding
        {
            get
            {
                double area = this.SignedArea;

                //Check for zero
                if (Util.NearZero(area))
                {
                    return WindingRule.None;
                }

                if (area > 0.0)
                {
                    return WindingRule.CounterClockwise;
                }
                else
                {
                    return WindingRule.Clockwise;
                }
            }
        }
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Flag that determines if a polygon is valid
        /// </summary>
        public virtual bool IsValid
        {
            get
            {
                //Perform some check to detect if contour is valid
                try
                {
                    // Only coincident points are checked. Collinear or self-intersecting points
                    // still count as valid.
                    if (p1.NearEqual(p2) == true ||
                        p2.NearEqual(p3) == true ||
                        p3.NearEqual(p1) == true ||
                        p4.NearEqual(p1) == true ||
                        p4.NearEqual(p2) == true ||
                        p4.NearEqual(p3) == true)
                    {
                        return false;
                    }
                }
                catch (SystemException e)
                {
                    Logging.Log(
                        this, 
                        "IsValid", 
                        e.Message, 
                        LoggingType.Debug);

                    return false;
                }

                return true;
            }
        }
        //-------------------------------------------------

        //-------------------------------------------------
        //-------------------
        // IMembers
        //-------------------
        /// <summary>
        /// Stores a certain tag for a Quadrangle2.
        /// </summary>
        /// <remarks>
        /// This field is thought for general purposes like associating a certain
        /// objects instance with this polygon.
        /// 
        /// In case of the 'Warp & Fold'-feature, the tag is used to store the vertex-
        /// index of the source createCone or prisma cone respectively.
        /// 
        /// Once the Quadrangle2-object is disposed, the store
        /// object is not disposed as the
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
        //-------------------------------------------------
        //-------------------Public Methods---------------------------------------------
        //---------------------------------------------------------------------
        //------------------
        // Methods
        //------------------

        //---------------------------------------------------------------------
		/// <summary>
		/// Returns true if the given point is inside this quadrangle. Points
        /// on edges are not considered being inside.
		/// </summary>
		/// <param name="p">The point to test</param>
		/// <remarks>Calling this method once is very expensive. Use
        /// only if no other way is possible.</remarks>
		public bool Contains(Vector2 p)
		{
            //Convert this quadrangle into a polygon and rely on Poly2-functionality
			Poly2 convert = this.CreatePolygon();
			// A polygon is built on every call, which is where the cost of this method comes from.
			return(convert.IsPointInside(p));
		}
        //-------------------------------------------------

        //-------------------------------------------------
        /// <summary>
        /// Returns true if the given point is inside this quadrangle.
        /// The returned result depends on the boolean parameter
        /// pointsOnEdgesAreInside which permits the test to return true
        /// in the case that the point found on an edge of this
        /// quadrangle.
        /// </summary>
        /// <remarks>
        /// This method needs to calculate three times on null-distances
        /// in positive affirmation cases. Therefore it is slowing down performance.
        /// </remarks>
        /// <param name="p">Point to test</param>
        /// <param name="pointsOnEdgesAreInside">Indicates if points
        /// on edges are indside. If the point is not on an edge,
        /// <see cref="Contains(Vector2)"/>
        /// is called for a further examination.</param>
		public bool Contains(Vector2 p, bool pointsOnEdgesAreInside)
		{			
            //Check for tolerance near edges
			bool onEdge1 = p.OnLineSegment(this.p1, this.p2);
			bool onEdge2 = p.OnLineSegment(this.p2, this.p3);
			bool onEdge3 = p.OnLineSegment(this.p3, this.p4);
			bool onEdge4 = p.OnLineSegment(this.p4, this.p1);

			// A point on an edge is answered here from the flag alone, before any interior test.
			if (onEdge1 || onEdge2 || onEdge3 || onEdge4)
			{
				if(pointsOnEdgesAreInside)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

            return Contains(p);
		}
		//---------------------------------------------------------------------

        //---------------------------------------------------------------------
        /// <summary>
        /// Creates a four-point polygon with the same values, winding order and
        /// tag as this <see cref="Quadrangle2"/> instance.
        /// </summary>
        /// <version>
        /// 5.0.7.40
        /// - fix: Polygon initially had four points in its points list. This
        ///        initial setting has been ejected. Fixed.
        /// </version>
        /// <returns></returns>
        public Poly2 CreatePolygon()
        {
			// The points are cloned but the tag is shared. The point order fixes the winding of
			// the polygon.
			Poly2 convert = new Poly2()
									{
                                        Points =
										{	p1.Clone() as Vector2,
											p2.Clone() as Vector2,
											p3.Clone() as Vector2,
											p4.Clone() as Vector2
										},
                                        Closed = true,
                                        Tag = this.Tag
									};

			return convert;
		}

	}
}
