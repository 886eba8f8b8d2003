using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo3D;
using Cad.JalneRel.Geo2D;
using static Cad.JalneRel.Util;

using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
    /// Represents a polygon that consists of one or multiple contours with up to
    /// one external contour and multiple holes.
	/// </summary>
    /// <remarks>
    /// The intention of this class is to allow a straight forward handling and management
    /// of complex 2D polygons. Every Poly2Ex is initialized with one polygon being the
    /// most external contour. Holes can be added by creating other polygons which are
    /// completely inside the area bounded by the external contour but do not intersect
    /// with other holes. The winding order of polygons is important. By definition
    /// counter-clockwise polygons are considered as external polytons and clockwise
    /// polygons as inner polygons. The Poly2Splitter-class defines functionality to
    /// split self-intersecting polygons. The Poly2Clipper-class defines 2D boolean
    /// operations.
    /// </remarks>
    /// <version>
    /// 7.0.0
    /// - new: <see cref="ToGraphicsPath"/>
    /// 6.0.5
    /// - new:     <see cref="RemoveUnnecessaryPoints"/>.
    /// - optimize: <see cref="Dissect"/> for Arc2 (-70%)
    /// 6.0.3
    /// - new:     <see cref="Dissect"/>. (The previously used
    ///            Triangle2[]-overload has been removed.)
    /// 5.0.6.32
    /// - fix:     <see cref="GetBBox"/> - Initial max value for x- and y-coordinate
    /// 5.0.6.31
    /// - new:     Method <see cref="GetBBox"/> added.
    /// </version>
	[Serializable]
	public class Poly2Ex : IGeo2D, ITransformable, ICloneable, ISerializable
	{
        //-------------------Internal members-------------------------------------------
        //------------------------------------------------------------------------------

        //------------------------------------------------------------------------------
		// Private members
        //------------------------------------------------------------------------------
        //Contains the outer and the inner contours/holes. The first element in this
        // list is the external contour. It is the only contour with a counter-clockwise
        // winding. All other contours are holes and will have a clockwise winding.
        // For more information about a correct Poly2Ex, see AddContour() and AddHole().
		private readonly Poly2List contourList;
        //Contains a value for the user
        private object tag;

        //CONSTANTS------------------------------------------------------------------------
        /// <summary>
        /// The distance in [mm] which is used to determine the sense of a points use in the
        /// context of establishing cut lines for a quadrangle dissection.
        /// </summary>
        private const double QUADRANGLE_DISSECTION_CUT_DISTANCE_MM = 0.1;
        //---------------------------------------------------------------------------------
        
        /// <summary>
        /// The capacity of the Poly2List to store contours
        /// </summary>
        private const int CONTOUR_CAPACITY = 1;

        //----------------------Constructors-----------------------------------------------
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Parameterless standard constructor.
        /// </summary>
        public Poly2Ex() : this(1)
        {
        }
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Constructor with initial contour capacity
        /// </summary>
        /// <param name="contoursCapacity"></param>
        public Poly2Ex(int contoursCapacity)
        {
            // The capacity is only an initial size for the list; the instance starts with no
            // contours, so Area returns 0.0 and AddHole throws until an external contour is added.
            contourList = new Poly2List(contoursCapacity);
        }
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Constructor with one polygon as external contour.
        /// </summary>
        /// <version>
        /// 5.0.7.45
        /// - new: Do does not call Reserve on a List any more.
        /// </version>
        /// <param name="poly">An external contour</param>
        public Poly2Ex(Poly2 poly) : this(poly, 1)
        {
        }

        /// <summary>
        /// Constructor with one polygon as external contour.
        /// </summary>
        /// <version>
        /// 5.0.7.45
        /// - new: Do does not call Reserve on a List any more.
        /// </version>
        /// <param name="poly">An external contour</param>
        /// <param name="contoursCapacity">
        /// The capacity for contours. Can be increased, if due to hole management
        /// an increase of complexity is expected.
        /// </param>
        public Poly2Ex(Poly2 poly, int contoursCapacity)
        {
            // The polygon is stored by reference, not cloned, and its winding is not checked here,
            // unlike AddContour which forces counter-clockwise winding.
            if (poly == null)
            {
                throw new BaseArgumentNullException("poly");
            }
            
            contourList = new Poly2List(contoursCapacity);
            contourList.Add(poly);            
        }
        //----------------------------------------------------------------------

        /// <version>
        /// 5.0.7.44
        /// - fix:     Caller did not get an exception thrown in the case that
        ///            the supplied parameter is not valid.
        /// </version>
        /// <param name="polys"></param>
        public Poly2Ex(Poly2List polys)
		{
            if (polys == null)
            {
                throw new BaseArgumentNullException("polys");
            }

            // The list is copied so that later changes to the caller's list do not add or remove
            // contours here. The order is taken as given, so the first polygon is treated as the
            // external contour.
            contourList = polys.Copy();
		}

        //----------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="polys">
        /// A list of polygons to be parsed
        /// </param>
        /// <param name="sortPolygons">
        /// If true, the constructs sorts the polygons so that all external
        /// polygons are listed in front of all polygons with a clockwise
        /// winding (=holes).
        /// </param>
        /// <remarks>
        /// This constructor is useful in the case that external polygons and
        /// holes are not stored in correct order, but the correct local winding
        /// is given.
        /// </remarks>
        public Poly2Ex(Poly2List polys, bool sortPolygons)
		{
            if (polys == null)
            {
                throw new BaseArgumentNullException("polys");
            }
            
            // With sorting, a polygon whose winding is neither clockwise nor counter-clockwise is
            // matched by neither loop and is dropped. Without sorting, every polygon is kept in
            // its given order.
            if (sortPolygons)
			{
                //If the list has to be sorted properly, add al polys with a
                // counter-clockwise rotation first.
				contourList = new Poly2List(polys.Count);

				foreach(Poly2 py in polys)
				{
					// The first pass puts every counter-clockwise polygon in front, so index 0 is
					// an external contour whenever one exists.
					if (py.Winding == WindingRule.CounterClockwise)
					{
						contourList.Add((Poly2)py.Clone());
					}
				}

                //Now add all polygons with a clockwise rotation.
				foreach(Poly2 py in polys)
				{
					if (py.Winding == WindingRule.Clockwise)
					{
						contourList.Add((Poly2)py.Clone());
					}
				}
			}
			else
			{
				contourList = polys.Copy();
			}
		}
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Constructor with external poly (without depth)
        /// </summary>
        /// <version>
        /// 6.0.4
        /// - new: Was not implemented before. 
        /// </version>
        /// <param name="poly">Poly3Ex-instance to initialize Poly2Ex from.</param>
        public Poly2Ex(Poly3Ex poly)
        {
            if (poly == null)
            {
                throw new BaseArgumentNullException("poly");
            }

            // Every Poly3 contour is projected along the z-axis. The order of contours and the
            // roles of hole and external contour carry over unchanged.
            contourList = new Poly2List();
            foreach (Poly3 p in poly.Contours)
            {
                //Create a Poly2 and set the z-value to 0.0.
                contourList.Add(new Poly2(p, AxisType.ZAxis));
            }
        }
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Copy-Constructor
        /// </summary>
        /// <param name="poly">The Poly2Ex-instance which should be copied.</param>
        public Poly2Ex(Poly2Ex poly)
        {
            if (poly == null)
            {
                throw new BaseArgumentNullException("poly");
            }

            contourList = poly.contourList.Copy();
            // The tag is shared by reference with the source, while the contours are copied.
            tag = poly.tag;
        }
        //----------------------------------------------------------------------
        
        /// <summary>
        /// Initializes the polyon from a <see cref="GraphicsPath"/>.
        /// </summary>
        /// <version>
        /// 4.0.4.7
        /// - fix: The constructor threw an <see cref="ArgumentOutOfRangeException"/>,
        ///        if the supplied graphics path contained more than one contour. It
        ///        extracted all but the first contour. Fixed.
        /// </version>
        /// <param name="path"></param>
        public Poly2Ex(GraphicsPath path)
		{
			// Only points whose type carries the CloseSubpath flag end a contour. Points after the
			// last closing flag are never added, and if no flag is found the result has no
			// contours.
			contourList = new Poly2List();
			Poly2 newContour = new Poly2();

			int firstContColCount = 0; //Holds the number of first, external contour

			for (int k = 0; k < path.PathPoints.Length; k++)
			{
                //Retrieve the point and round it
				Vector2 p = new Vector2(Util.Round(path.PathPoints[k].X), Util.Round(path.PathPoints[k].Y));

				//A start point begins a new figure, so points of an unclosed figure are dropped
				if ((path.PathTypes[k] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start)
				{
					newContour = new Poly2();
				}

				//Add every point first
				newContour.Points.Add(p);

				//Check if last point of contour
				if(((path.PathTypes[k] & (byte)PathPointType.CloseSubpath) != 0))
				{
					//Determine if contour is external contour or hole
					if (firstContColCount == 0)
					{
						// The first closed subpath becomes the external contour with
						// counter-clockwise winding, and every later one becomes a hole. This
						// relies only on the order in the path, not on geometry.
						AddContour(newContour);
					}
					else
					{
						AddHole(newContour);
					}

					//Maintain newContour
					if (k < path.PathPoints.Length - 1)
					{
						newContour = new Poly2();
					}

					// The counter follows the number of stored contours, so after an invalid
					// first contour is rejected the next subpath becomes the external contour.
					firstContColCount = contourList.Count;
				}
			}
		}


        //----------------------------------------------------------------------
        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected Poly2Ex(SerializationInfo info, StreamingContext context)
        {
            // The tag is not serialized, so a deserialized instance always has a null tag.
            contourList = (Poly2List)info.GetValue("Contours", typeof(Poly2List));
        }
        //----------------------------------------------------------------------
		//--------------Construcor---------------------------------
        /// <summary>
        /// Applies transformations of the given Matrix4 to the current instance
        /// </summary>
        /// <param name="matrix">Transformation matrix in homogeneous cooridates</param>
        //----------------------------
        public void Transform(Matrix4 matrix)
        {
            //Apply transformation to all points
            foreach (Poly2 p in contourList)
            {
                p.Transform(matrix);
            }

            return;
        }        //--------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Returns the bounding box in the geometric plane.
        /// </summary>
        /// <version>
        /// 7.0.3
        /// - fix: If a Poly2Ex has only one contour with values only in the
        ///        negative x/y range, than the return box was (0.0,0.0)-(0.0,0.0).
        /// </version>
        /// <remarks>
        /// This method is linear in complexity (O(n**m)).
        /// </remarks>
        /// <returns>The bounding box</returns>
        //----------------------------
        public BBox2 GetBBox()
        {
            //Retrieve the bounding boxes for all contained polygons
            Vector2 bboxMin = new Vector2(double.MaxValue, double.MaxValue);
            // The bounds start inverted, MaxValue for the minimum and MinValue for the maximum, so
            // that the first point sets both. With no points the box stays inverted. For example,
            // the points (-3,-1) and (-2,-5) give (-3,-5)-(-2,-1).
            Vector2 bboxMax = new Vector2(double.MinValue, double.MinValue);

            // This walks every point of every contour, holes included. Holes lie inside the
            // external contour, so they do not widen the box.
            foreach (Poly2 p in this.Contours)
            {
                foreach (Vector2 v in p.Points)
                {
                    bboxMin.x = Util.Min(bboxMin.x, v.x);
                    bboxMin.y = Util.Min(bboxMin.y, v.y);
                    bboxMax.x = Util.Max(bboxMax.x, v.x);
                    bboxMax.y = Util.Max(bboxMax.y, v.y);
                }
            }

            return new BBox2(bboxMin, bboxMax);
        }      //--------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Performs a translation around the given translation values
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
		//--------------------------------------------------
        public void Translate(double dx, double dy)
        {
            //Apply translation to all points
            foreach (Poly2 p in contourList)
            {
                p.Translate(dx, dy);
            }
        }      //--------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Performs a translation around the given translation vector
        /// </summary>
        /// <param name="translation">Translation vector</param>
        //--------------------------------------------------
        public void Translate(Vector2 translation)
        {
            Translate(translation.x, translation.y);
        }
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Performs a rotation around the origin (0.0, 0.0)
        /// </summary>
        /// <param name="angle">Rotation angle in [rad]</param>
        //--------------------------------------------------
        public void Rotate(double angle)
        {
            Rotate(Vector2.zeroVector, angle);
        }

        /// <summary>
        /// Performs a rotation around a given reference point
        /// </summary>
        /// <param name="center">Reference point</param>
        /// <param name="angle">Rotation angle in [rad]</param>
        //--------------------------------------------------
        public void Rotate(Vector2 center, double angle)
        {
            //Apply rotation to all points
            foreach (Poly2 p in contourList)
            {
                p.Rotate(center, angle);
            }
        }
        //--------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Performs a Vector2 featured scaling in x- and y-direction around
        /// the origin (0.0, 0.0)
        /// </summary>
        /// <param name="v">Vector2 featured scaling values in x- and y-direction</param>
        //--------------------------------------------------
        public void Scale(Vector2 v)
        {
            Scale(v.x, v.y);
        }

        /// <summary>
        /// Performs a scaling in x- and y-direction around the origin (0.0, 0.0)
        /// </summary>
        /// <param name="sx">Scaling value in x-direction</param>
        /// <param name="sy">Scaling value in y-direction</param>
        //--------------------------------------------------
        public void Scale(double sx, double sy)
        {
            //Apply scaling to all points
            foreach (Poly2 p in contourList)
            {
                p.Scale(sx, sy);
            }
        }
        //----------------------------------------------------------------------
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
                Poly2Ex typeCheck = destination as Poly2Ex;
                if (typeCheck == null)
                {
                    throw new BaseArgumentNullException(
                        "destination",
                        "Parameter has not the type 'Poly2Ex'."
                        );
                }
                else
                {
                    //Check if count of contours suffices
                    if (typeCheck.Contours.Count == this.Contours.Count)
                    {
                        //Copy values, reuse elements
                        for (int i = 0; i < this.Contours.Count; ++i)
                        {
                            // When the counts match, the destination's existing Poly2 objects are
                            // reused, so references held to them elsewhere see the new values.
                            this.Contours[i].CopyValuesTo(typeCheck.Contours[i]);
                        }
                    }
                    else
                    {
                        //Removes current elements and appends copies
                        typeCheck.Contours.Clear();
                        // When the counts differ, the destination's contours are replaced by fresh
                        // copies, and old references no longer belong to it.
                        typeCheck.Contours.AddRange(this.Contours.Copy());
                    }

                    //Copy tag
                    typeCheck.Tag = this.tag;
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
                // Copying is delegated to the source, so a source of a different type throws from
                // its own CopyValuesTo.
                source.CopyValuesTo(this);
            }
        }
        //----------------------
        // ICloneable
        //----------------------
        public object Clone()
        {
            return new Poly2Ex(this);
        }


        //----------------------------------------------------------------------
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Contours", contourList);
		}
        //----------------------------------------------------------------------

        //----------------------
        // General Gets and Sets
        //----------------------

        /// <value>The current contours</value>
        public Poly2List Contours
        {
            get
            {
                // This returns the live list. Callers can add polygons without the closing,
                // validity and winding rules applied by AddContour and AddHole.
                return contourList;
            }
        }
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// COunt of contours, external + holes.
        /// </summary>
        public int ContourCount
        {
            get { return contourList.Count; }
        }
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Retrieves the total area. All contours are taken into account.
        /// </summary>
        /// <remarks>
        /// In polygons with multiple contours the area of holes will be substracted
        /// from the first contour.
        /// </remarks>
        /// <version>
        /// 6.0.2
        /// - new: Implemented.
        /// - chg: Area of holes is substracted from the external contour.
        /// </version>
        /// <returns></returns>
        public double Area
        {
            get
            {
                if (contourList == null || contourList.Count < 1)
                {
                    return 0.0;
                }
                else
                {
                    // Contour 0 is taken as the external contour and all later ones as holes, with
                    // no winding check. For example, an outer area of 100 with holes of 10 and 5
                    // gives 85.
                    double area = contourList[0].Area;
                    for (int i = 1; i < contourList.Count; i++)
                    {
                        area -= contourList[i].Area;
                    }
                    return area;
                }
            }
        }
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        //----------------------
        // IMembers
        //----------------------

        /// <summary>
        /// Stores a certain tag for a Poly2.
        /// </summary>
        /// <remarks>
        /// This field is thought for general purposes like associating a certain
        /// objects instance with this polygon.
        /// 
        /// In case of the 'Warp & Fold'-feature, the tag is used to store the vertex-
        /// index of the source createCone or prisma cone respectively.
        /// 
        /// Once the Poly2-object is disposed, the store object is not disposed as the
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
        //----------------------------------------------------------------------
				
        //--------------Public Methods-------------------------------------------------------

        //----------------------------------------------------------------------
        //----------------------
        // Manage contours
        //----------------------

        /// <version>
        /// 4.0.3.2
        /// - Fix: The poly is now closed automatically.
        /// </version>
        /// <param name="poly"></param>
		public void AddContour(Poly2 poly)
		{
            if (poly == null)
            {
                throw new BaseArgumentNullException("poly");
            }

            //Close polygons automatically
            poly.Closed = true;

            if (!poly.IsValid)
            {
                Logging.Log(
                    this,
                    "AddContour(Poly2)",
                    "Trying to add an invalid polygon as external contour.",
                    LoggingType.Info
                    );
                return;
            }

            // The winding is forced regardless of the input, which keeps the rule that contour 0
            // winds counter-clockwise.
            poly.Winding = WindingRule.CounterClockwise;
			contourList.Add(poly);
		}

        /// <version>
        /// 4.0.3.2
        /// - Fix: The poly is now closed automatically.
        /// </version>
        /// <param name="poly"></param>
		public void AddHole(Poly2 poly)
		{
            if (poly == null)
            {
                throw new BaseArgumentNullException("poly");
            }

            //Close polygons automatically
            poly.Closed = true;

            if (!poly.IsValid)
            {
                Logging.Log(
                    this,
                    "AddHole(Poly2)",
                    "Trying to add an invalid polygon as hole.",
                    LoggingType.Info
                    );
                return;
            }
            
            // The validity check runs first, so an invalid hole is only logged and never reaches
            // this exception.
            if(contourList.Count == 0)
			{
				throw new InvalidPolygonException("Adding a hole to a 'Poly2Ex' " +
                                                  "without an external contour.");
			}

			poly.Winding = WindingRule.Clockwise;
			contourList.Add(poly);
		}

        /// <version>
        /// 4.0.3.2
        /// - Fix: The poly is now closed automatically.
        /// </version>
        /// <param name="poly">The polygon to add</param>
        public void AddPoly(Poly2 poly)
        {
            if (poly == null)
            {
                throw new BaseArgumentNullException("poly");
            }

            //Close automatically
            poly.Closed = true;

            if (!poly.IsValid)
            {
                Logging.Log(
                    this,
                    "AddPoly(Poly2)",
                    "Trying to add an invalid polygon.",
                    LoggingType.Info
                    );
                return;
            }

            // The winding is left untouched, so the polygon's own winding decides whether
            // ContourIsHole later reports it as a hole.
            contourList.Add(poly);
        }
        //-------------------------
        //-------------------------
        /// <summary>
        /// Checks if a contour is a hole.
        /// </summary>
        /// <version>
        /// 4.0.5.7
        /// - fix:     Method was private. (No error occured.)
        /// </version>
        /// <param name="index">Index of current contour</param>
        /// <returns>True if contour is hole, false otherwise</returns>
        public bool ContourIsHole(int index)
		{
			CheckCountourIndex(index);

		//-Check if clockwise winding is present (= hole found)
			if (contourList[index].Winding == WindingRule.Clockwise)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
        //-------------------------
        //-------------------------        
        /// <summary>
        /// Converts this Poly2Ex to a
        /// <see cref="System.Drawing.Drawing2D.GraphicsPath"/>-instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="System.Drawing.Drawing2D.GraphicsPath"/>-instance.
        /// </returns>
        public GraphicsPath ToGraphicsPath()
        {
            GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();

            for (int i = 0; i < this.ContourCount; ++i)
            {
                // Holes are stored clockwise, so they already run opposite to the external
                // contour in the path.
                PointF[] ps = this.Contours[i].Points.ToPointFs();

                graphicsPath.AddPolygon(ps);
            }

            return graphicsPath;
        }
        //-------------------------------------------------------------------
        //-------------------------
        //-------------------------
        /// <summary>
        /// <para>
        /// Removes unnecessary points in this Poly2Ex.
        /// </para>
        /// </summary>
        /// <version>
        /// 7.0.8
        /// - fix: If in both end points<see cref="Vector2.Tag"/> is set, the
        ///        method skulls. (Beware: Be sure not to assign any information
        ///        to a point inside this polygon; only beginning and end point
        ///        are intended for membership information and reserved by the
        ///        library implementor!)
        /// 6.0.5
        /// - new: <see cref="RemoveUnnecessaryPoints"/> added.
        /// </version>
        /// <remarks>
        /// <para>
        /// This method is a simple wrapper method for
        /// <see cref="Poly2.RemoveUnnecessaryPoints"/> which has the same purpose.
        /// See <see cref="Poly2.RemoveUnnecessaryPoints"/> for details.
        /// </para>
        /// </remarks>
        public void RemoveUnnecessaryPoints()
        {
            foreach (Poly2 p in this.Contours)
            {
                // Each contour is simplified on its own, so two contours that touch keep their
                // shared points.
                p.RemoveUnnecessaryPoints();
            }
        }        
        //-------------------------

        //----------------------------------------------------------------------
        /// <summary>
        /// Reverts the winding of all contours and holes. That means that all
        /// existing external contours and holes are swapped.
        /// </summary>
        /// <version>
        /// 4.0.0
        /// - fix: Method did not call the Revert-method on the contours, but
        ///        reverted the contours in the loop.
        /// </version>
        public void Revert()
        {
            foreach (Poly2 p in contourList)
            {
                // After this, contour 0 winds clockwise and the rest counter-clockwise, so
                // ContourIsHole reports the reverse of what Area assumes.
                p.Revert();
            }
        }
        //----------------------------------------------------------------------


        //-------------------------
        //-------------------------
        /// <summary>
        /// Dissects a <see cref="Poly2Ex"/> into triangles.
        /// </summary>
        /// <returns></returns>
        public DissectionResult2 Dissect()
        {
            //WORKFLOW
            //----------
            // 1. Translate and rotate the 'Poly2Ex' so that vector given by the
            //     longest external contours longest edge is parallel to x-axis
            // 2. Cut polygon into small slices and perform boolean operations
            //     on them
            // 3. Determine all contours/holes completely by retrieving the x-
            //     and y-koordinates of the bounding box (min.x, min.y)-(max.x, max.y)
            // 4. Determine x1, x2, ... , xn in Poly2Ex so that they cover all x-
            //     information of this polygon.
            // 5. For all xn and xn+1 do the following cutting
            //     - Construct a clip polygon of (min.x, min.y)-(xn, max.y) and
            //        perform intersection on this Poly2Ex
            //     - Construct a clip polygon of (xn+1, min.y)-(max.x, max.y) and
            //        perform intersection on this Poly2Ex
            //     - Construct a new Poly2Ex from the remaining polygon
            // 6. Query whether returned Poly2Ex is still valid and non-empty
            // 7. Split polygons with varying y-paths by intersection with xn to form new
            //     valid polygons. Poly2Splitter functionality may be helpful to determine
            //     this.

            //POLYGON IS TRANSLATED AND ROTATED
            //----------
            Line2 longestEdge = contourList[0].GetLongestEdge();
            // The working frame puts the start of the longest edge of contour 0 at the origin,
            // with that edge along the x-axis. An empty contour list throws at this point.
            Vector2 trans = new Vector2(longestEdge.StartPoint);
            double angle = longestEdge.Angle;
           

            //Transform polygon so that longest edge lies on x-axis
            Translate(-trans);
            // This changes this instance in place. It is restored only at the end of the method,
            // so an exception thrown in between leaves the polygon moved and rotated.
            Rotate(Vector2.zeroVector, -angle);

            //Create cut polygons
            //Get all x-coordinates in current polygon
            DoubleList xs = new DoubleList();
            foreach (Poly2 tmpPoly in contourList)
            {
                foreach (Vector2 p in tmpPoly.Points)
                {
                    xs.Add(p.x);
                }
            }
            // Merging x values closer than 0.001 stops near-identical vertices from producing
            // zero-width slices.
            xs.RemoveDuplicates(0.001);         //equality tolerance is 1/1000 [mm]
            xs.Sort();

            Poly2List extrLocalPolys = new Poly2List();
            
            //Iterate over all x-coordinates
            Poly2List subtrPolys = new Poly2List(2);
            BBox2 polyBBox = GetBBox();
            // Each pass keeps the strip between xs[i] and xs[i+1]. With fewer than two distinct x
            // values the loop never runs and the result is empty.
            for (int i = 0; i < xs.Count-1; ++i)
            {
                //Create rectangle to substract from this polygon
                Poly2 polyToSubtract1 = null;
                Poly2 polyToSubtract2 = null;

                //Expand to left, if not first x-value
                if (i != 0)
                {
                    // The left cutter reaches 0.1 past the bounding box on the left, top and
                    // bottom, so no sliver survives at the box edge. It is skipped for the first
                    // strip because nothing lies to its left.
                    polyToSubtract1 = Poly2.CreateShapeRectangular(
                        polyBBox.min.x - QUADRANGLE_DISSECTION_CUT_DISTANCE_MM,
                        polyBBox.min.y - QUADRANGLE_DISSECTION_CUT_DISTANCE_MM,
                        xs[i],
                        polyBBox.max.y + QUADRANGLE_DISSECTION_CUT_DISTANCE_MM);
                }

                //Add to list if valid
                if (polyToSubtract1 != null)
                {
                    subtrPolys.Add(polyToSubtract1);
                }
                
                //Expand to right, if not last x-value
                if (i < xs.Count-2)
                {
                    // The right cutter starts at xs[i+1] and is skipped for the last strip. For
                    // example, xs = {0, 5, 10} gives strips [0,5] and [5,10].
                    polyToSubtract2 = Poly2.CreateShapeRectangular(
                        xs[i+1],
                        polyBBox.min.y - QUADRANGLE_DISSECTION_CUT_DISTANCE_MM,
                        polyBBox.max.x + QUADRANGLE_DISSECTION_CUT_DISTANCE_MM,
                        polyBBox.max.y + QUADRANGLE_DISSECTION_CUT_DISTANCE_MM);
                }

                //Add to list if valid
                if (polyToSubtract2 != null)
                {
                    subtrPolys.Add(polyToSubtract2);
                }
                
                // The difference of this polygon, holes included, minus both cutters leaves only
                // the current strip.
                Poly2List localResult = Poly2Clipper.Clip(
                    Poly2Clipper.OperationType.Difference,
                    this,
                    subtrPolys);
                    
                //Fix up local result
                if (localResult != null)
                {
                    localResult.RemoveInvalidPolygons();
                    localResult.RemoveUnnecessaryPoints();
                    // The split replaces touching-point polygons inside localResult in place,
                    // before its contents are appended.
                    Poly2Splitter.Split(localResult);

                    //Add to extruded polygon list
                    extrLocalPolys.AddRange(localResult);
                }

                // The list is cleared so that the cutters of this strip are not used again for the
                // next one.
                subtrPolys.Clear();
            }

            //Construct DissectionResult2
            DissectionResult2 result = new DissectionResult2(extrLocalPolys);

            //Optimize dissection result
            result.Optimize();
            
            //Transform result to its original place
            result.Rotate(Vector2.zeroVector, angle);
            // The result is rotated before it is translated, the reverse order of the forward
            // transform, so it lands back in the original frame.
            result.Translate(trans);

            //Transform original this polygon to its original place
            this.Rotate(Vector2.zeroVector, angle);
            // This is the same inverse order applied to this instance, undoing the change made at
            // the start.
            this.Translate(trans);

            return result;
        }


        /// <summary>
        /// Determines if a <see cref="Poly2Ex"/> is nearly equal to another
        /// <see cref="Poly2Ex"/> with a small tolerance.
        /// </summary>
        /// <param name="poly"><see cref="Poly2Ex"/> to test for near-equality.</param>
        /// <param name="tolerance">
        /// The tolerance in which the two vectors are assumed to be equal.
        /// </param>
        /// <returns>
        /// True if the specified <see cref="Poly2Ex"/> is nearly equal to this
        /// instance within the given tolerance; otherwise false.
        /// </returns>
        public bool NearEqual(
            Cad.JalneRel.Geo2D.Poly2Ex poly,
            double tolerance)
        {
            int contourCount = this.ContourCount;

            //Check for equal contour count
            if (contourCount != poly.ContourCount)
            {
                return(false);
            }

            //Check every contour
            for (int i = 0; i < contourCount; ++i)
            {
                // The tolerance argument is passed on to each contour.
                if (!(this[i].NearEqual(poly[i], tolerance)))
                {
                    return (false);
                }
            }

            return (true);
        }

        /// <summary>
        /// Determines if a <see cref="Poly2Ex"/> is nearly equal to another <see cref="Poly2Ex"/>
        /// with a default tolerance.
        /// </summary>
        /// <param name="poly"><see cref="Poly2Ex"/> to test for near-equality.</param>
        /// <returns>
        /// True if the specified <see cref="Poly2Ex"/> is nearly equal to this instance
        /// within the default tolerance; otherwise false.
        /// </returns>
        public bool NearEqual(Cad.JalneRel.Geo2D.Poly2Ex poly)
        {
            return(this.NearEqual(poly, 0.00001));
        }
        //--------------Public Accessors-----------------------------------------------------
        //----------------------
        // Indexer
        //----------------------

        /// <summary>
        /// Indexer: Access the index-th Poly2-object
        /// </summary>
        public Poly2 this[int index]
        {
            get
            {
                CheckCountourIndex(index);
                return contourList[index];
            }
            set
            {
                CheckCountourIndex(index);
                // The setter stores the polygon as given, without closing, validity or winding
                // checks.
                contourList[index] = value;
            }
        }
        //----------------------------------------------------------------------
        //--------------Private Methods------------------------------------------------------
        //----------------------
        // Exception handling
        //----------------------

        /// <summary>
        /// Checks if the given index is valid
        /// </summary>
        /// <param name="index">Given index</param>
        /// <remarks>
        /// Performs a check if the given index is between [0, ContourCount-1]. If
        /// index is not in this range, an <see cref="ArgumentOutOfRangeException"/>
        /// is thrown.
        /// </remarks>
		private void CheckCountourIndex(int index)
		{
			if (index < 0)
            {
                throw new BaseArgumentOutOfRangeException(
                    "index",
                    index,
                    "Argument must not be negative."
                    );
            }
            if (index >= ContourCount)
            {
                throw new BaseArgumentOutOfRangeException(
                    "index",
                    index,
                    "Argument must not exceed ContourCount."
                    );
            }
		}
        //-------------------------
    }
}
