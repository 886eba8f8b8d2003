using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
    /// <summary>
    /// Represents an ellipse.
    /// </summary>
	[Serializable]
    public class Ellipse2 : IGeo2D, ITransformable, ICloneable, ISerializable
	{
        #region --- constants ---

        /// <summary>
        /// The default number of segments to use for discretization.
        /// </summary>
		public const int DefaultDiscretizationSegments = 32;

        #endregion --- constants ---

        #region --- fields ---

        /// <summary>
        /// Radii are kept non-negative by the constructors and setters; Scale can still make them
        /// negative.
        /// </summary>
        Vector2 ellipseCenter;
        double ellipseRadiusX;
        double ellipseRadiusY;
		double ellipseAngle;

		#endregion --- fields ---

		#region --- construction ---

        /// <summary>
		/// Initializes a new instance of the <see cref="Ellipse2"/> class.
		/// </summary>
		public Ellipse2()
            : base()
		{
            ellipseCenter = new Vector2(0.0, 0.0);
			ellipseRadiusX = 1.0;
			ellipseRadiusY = 1.0;
			ellipseAngle = 0.0;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse2"/> class.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="radiusX">The radius x.</param>
        /// <param name="radiusY">The radius y.</param>
        public Ellipse2(Vector2 center, double radiusX, double radiusY)
            : base()
		{
            ellipseCenter = center;
			// Negative radii are stored as their absolute values.
			ellipseRadiusX = Util.Abs(radiusX);
			ellipseRadiusY = Util.Abs(radiusY);
			ellipseAngle = 0.0;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse2"/> class.
        /// </summary>
		/// <param name="center">The center of the ellipse.</param>
        /// <param name="radiusX">The radius x.</param>
        /// <param name="radiusY">The radius y.</param>
        /// <param name="angle">The angle in degrees to rotate.</param>
        public Ellipse2(Vector2 center, double radiusX, double radiusY, double angle)
            : base()
		{
            ellipseCenter = center;
			ellipseRadiusX = Util.Abs(radiusX);
			ellipseRadiusY = Util.Abs(radiusY);
			// Unlike the Angle setter, this constructor stores the angle without normalizing it.
			ellipseAngle = angle;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse2"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public Ellipse2(Ellipse2 source)
            : base()
        {
            ellipseCenter = new Vector2(source.ellipseCenter);
            ellipseRadiusX = source.ellipseRadiusX;
            ellipseRadiusY = source.ellipseRadiusY;
            ellipseAngle = source.ellipseAngle;
        }
		#endregion --- construction ---

        #region --- serialization ---

        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse2"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected Ellipse2(SerializationInfo info, StreamingContext context)
			: base()
		{
			ellipseCenter = (Vector2)info.GetValue("Center", typeof(Vector2));
			ellipseRadiusX = (double)info.GetValue("RadiusX", typeof(double));
			ellipseRadiusY = (double)info.GetValue("RadiusY", typeof(double));
			ellipseAngle = (double)info.GetValue("Angle", typeof(double));
		}

        #endregion --- serialization ---

        #region --- IGeo2D interface ---

        #region --- ITransform interface ---

        /// <summary>
        /// Transforms the object using the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        public void Transform(Matrix4 matrix)
        {
            // Only the center is transformed; radii and angle are not changed by the matrix.
            ellipseCenter.Transform(matrix);
        }

        #endregion --- ITransform interface ---

		/// <summary>
		/// Gets the bounding box.
		/// </summary>
		public BBox2 GetBBox()
		{
			// The box starts around the origin, is rotated by the ellipse angle, then moved to the
			// center; the result depends on how BBox2.Rotate treats a rotated box.
			BBox2 bBox = new BBox2(- ellipseRadiusX, - ellipseRadiusY, ellipseRadiusX, ellipseRadiusY);
			bBox.Rotate(ellipseAngle);
            bBox.Translate(ellipseCenter);
			return bBox;
		}

        /// <summary>
        /// Translates the object by the specified vector.
        /// </summary>
        /// <param name="dx">The value to translate in x-direction.</param>
        /// <param name="dy">The value to translate in y-direction.</param>
        public void Translate(double dx, double dy)
        {
            ellipseCenter.Translate(dx, dy);
        }

        /// <summary>
        /// Translates the object by the specified vector.
        /// </summary>
        /// <param name="translation">The value to translate.</param>
        public void Translate(Vector2 translation)
        {
            Translate(translation.x, translation.y);
        }

        /// <summary>
        /// Rotates the object with the specified angle in degrees.
        /// </summary>
        /// <param name="angle">The angle in degrees to rotate.</param>
        public void Rotate(double angle)
        {
            Rotate(Vector2.zeroVector, angle);
        }

        /// <summary>
        /// Rotates the object with the specified angle in degrees using the center point of rotation.
        /// </summary>
        /// <param name="angle">The angle in degrees to rotate.</param>
        /// <param name="center">The center point of the rotation.</param>
        public void Rotate(Vector2 center, double angle)
        {
            // The center moves and the ellipse's own angle turns by the same amount.
            ellipseCenter.Rotate(center, angle);
            ellipseAngle += angle;
        }

        /// <summary>
        /// Scales the object using the specified vector.
        /// </summary>
        /// <param name="v">The vector to use for scaling</param>
        public void Scale(Vector2 v)
        {
            Scale(v.x, v.y);
        }

        /// <summary>
        /// Scales the object in x- and y-direction.
        /// </summary>
        /// <param name="sx">The amount in x-direction.</param>
        /// <param name="sy">The amount in y-direction.</param>
        public void Scale(double sx, double sy)
        {
            ellipseCenter.Scale(sx, sy);

            // A negative scale factor gives a negative radius here, because Abs is not applied as
            // it is in the setters.
            ellipseRadiusX *= sx;
            ellipseRadiusY *= sy;
        }

        /// <summary>
        /// Copies all values from this instance to the specified destination.
        /// </summary>
        /// <param name="destination">The destination where the copy is to be created.</param>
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
            Ellipse2 destEllipse = destination as Ellipse2;
            if (destEllipse == null)
            {
                // A destination of another type throws an argument null exception even though it
                // is not null.
                throw new BaseArgumentNullException("destination", "Parameter has not the type 'Ellipse2'.");
            }
            ellipseCenter.CopyValuesTo(destEllipse.ellipseCenter);
            destEllipse.ellipseRadiusX = ellipseRadiusX;
            destEllipse.ellipseRadiusY = ellipseRadiusY;
            destEllipse.ellipseAngle = ellipseAngle;
        }

        /// <summary>
        /// Copies all values from the specified source to this instance.
        /// </summary>
        /// <param name="source">The source to be copied.</param>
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

        #endregion --- IGeo2D interface ---

        #region --- ICloneable interface ---

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new Ellipse2(this);
        }

        #endregion --- ICloneable interface ---

        #region --- ISerializable interface ---

        /// <summary>
        /// Returns all necessary information from this instance.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/>.</param>
        /// <param name="context">The <see cref="StreamingContext"/>.</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Center", ellipseCenter);
			info.AddValue("RadiusX", ellipseRadiusX);
			info.AddValue("RadiusY", ellipseRadiusY);
			info.AddValue("Angle", ellipseAngle);
		}

        #endregion --- ISerializable interface ---

		#region --- properties ---

		/// <summary>
		/// Gets/sets the center of the ellipse.
		/// </summary>
		public Vector2 Center
		{
			get { return ellipseCenter; }
			set { ellipseCenter = value; }
		}

		/// <summary>
		/// Gets/sets the horizontal radius.
		/// </summary>
		public double RadiusX
		{
			get { return ellipseRadiusX; }
			set { ellipseRadiusX = Util.Abs(value); }
		}

		/// <summary>
		/// Gets/sets the vertical radius.
		/// </summary>
		public double RadiusY
		{
			get { return ellipseRadiusY; }
			set { ellipseRadiusY = Util.Abs(value); }
		}

		/// <summary>
		/// Gets or sets the angle in degrees to rotate.
		/// </summary>
        /// <value>The angle in degrees.</value>
		public double Angle
		{
			get { return ellipseAngle; }
			// Angles set through this property are normalized; the four-argument constructor and
			// deserialization skip that step.
			set { ellipseAngle = Util.NormalizeAngle(value); }
		}

		#endregion --- properties ---

		#region --- methods ---

        /// <summary>
        /// Gets the corners of the rotated rectangle enclosing the ellipse.
        /// </summary>
        /// <param name="topLeft">The top left.</param>
        /// <param name="bottomRight">The bottom right.</param>
		public void GetCorners(out Vector2 topLeft, out Vector2 bottomRight)
		{
			// The corners are taken from the unrotated box, then rotated about the origin and
			// moved, so rotation must come before translation.
			topLeft = new Vector2(- ellipseRadiusX, ellipseRadiusY);
			bottomRight = new Vector2(ellipseRadiusX, - ellipseRadiusY);

			topLeft.Rotate(ellipseAngle);
			bottomRight.Rotate(ellipseAngle);

			topLeft.Translate(ellipseCenter);
			bottomRight.Translate(ellipseCenter);
		}

		/// <summary>
		/// Calculates a point of the ellipse for the specified angle.
		/// </summary>
		/// <param name="phi">The angle in degrees.</param>
		public Vector2 CalculatedPoint(double phi)
		{
			Vector2 resultingPoint = new Vector2();
			CalculatePoint(phi, resultingPoint);
			return resultingPoint;
		}

        /// <summary>
        /// Calculates a point of the ellipse for the specified angle.
        /// </summary>
        /// <param name="phi">The angle in degrees.</param>
        /// <param name="resultingPoint">The calculated point.</param>
		public void CalculatePoint(double phi, Vector2 resultingPoint)
		{
			if (resultingPoint == null)
			{
				throw new BaseArgumentNullException("resultingPoint");
			}
			// Parametric form: phi 90 with radii 2 and 1 gives (0, 1) before rotation and
			// translation.
			resultingPoint.x = Util.Cos(phi) * ellipseRadiusX;
			resultingPoint.y = Util.Sin(phi) * ellipseRadiusY;

			// Rotate about the origin first, then move to the center; swapping the order would
			// turn the point around the wrong pivot.
			resultingPoint.Rotate(ellipseAngle);
			resultingPoint.Translate(ellipseCenter);
		}

		/// <summary>
		/// Discretizes this instance using a predefined number of segments.
		/// </summary>
		public Poly2 Discretize()
		{
			return Discretize(Ellipse2.DefaultDiscretizationSegments, true);
		}

        /// <summary>
        /// Discretizes this instance using a predefined number of segments without cleaning the result.
        /// </summary>
        public Poly2 DiscretizeOld()
        {
            return Discretize(Ellipse2.DefaultDiscretizationSegments, false);
        }

        /// <summary>
        /// Discretizes the ellipse with the specified parameters.
        /// </summary>
        /// <param name="explicitlyClosePolygon">Should the polygon be closed explicitly?</param>
        /// <param name="checkResult">
        /// give back a valid polygon by optionally cleaning resulting polygon.
        /// </param>
		public Poly2 Discretize(bool explicitlyClosePolygon, bool checkResult = true)
        {
            DiscretizationParams discretizationParams = new DiscretizationParams(explicitlyClosePolygon);
            return DiscretizeInternal(discretizationParams, checkResult);
        }

		/// <summary>
		/// Discretizes the ellipse with the specified number of segments.
		/// </summary>
        /// <param name="numberOfSegments">The number of segments.</param>
        /// <param name="checkResult">
        /// give back a valid polygon by optionally cleaning resulting polygon.
        /// </param>
		public Poly2 Discretize(int numberOfSegments, bool checkResult = true)
        {
            DiscretizationParams discretizationParams = new DiscretizationParams(numberOfSegments);
            return DiscretizeInternal(discretizationParams, checkResult);
        }

        internal Poly2 DiscretizeInternal(int n, double startAngle, double sweepAngle)
        {
            DiscretizationParams discretizationParams = new DiscretizationParams(n, startAngle, sweepAngle);
            return DiscretizeInternal(discretizationParams, true);
        }

        internal Poly2 DiscretizeInternal(DiscretizationParams discretizationParams, bool checkResult = true)
        {
            Vector2List result = new Vector2List();
            double angle = discretizationParams.StartAngle;
            // Example: a sweep of 360 over 32 segments gives steps of 11.25 degrees.
            double deltaAngle = discretizationParams.SweepAngle / discretizationParams.NumberOfSegments;

            int i = 0;
            // When the polygon is closed explicitly, one extra point is added at the end of the
            // sweep, so a full ellipse repeats its first point; otherwise there are
            // NumberOfSegments points.
            while ((discretizationParams.ExplicitlyClosePolygon) ? (i <= discretizationParams.NumberOfSegments) : (i < discretizationParams.NumberOfSegments))
            {
                result.Add(CalculatedPoint(angle));
                angle += deltaAngle;
                i++;
            }

            Poly2 poly = new Poly2(result, discretizationParams.SetPolygonClosed);
            if (checkResult)
            {
                // Cleaning removes that repeated closing point and points that lie in line, so the
                // point count can be lower than the segment count.
                poly.RemoveDuplicates();
                poly.RemoveUnnecessaryPoints();
            }

            return poly;
        }
        #endregion --- methods ---
    }
}
