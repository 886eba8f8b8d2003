using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// An elliptical arc: the part of an <see cref="Ellipse2"/> (center, radii, rotation angle) from
	/// the parametric StartAngle counter-clockwise over SweepAngle, both in radians.
	/// </summary>
	public class Arc2
	{
		private readonly Ellipse2 ellipse;
		private readonly double startAngle;
		private readonly double sweepAngle;
		private readonly Vector2 startPoint;
		private readonly Vector2 endPoint;

		/// <summary>
		/// Initializes an arc of the ellipse centered at the origin.
		/// </summary>
		/// <param name="radiusX">The radius x.</param>
		/// <param name="radiusY">The radius y.</param>
		/// <param name="angle">The rotation of the ellipse.</param>
		/// <param name="startAngle">The parametric start angle.</param>
		/// <param name="sweepAngle">The parametric sweep angle, positive counter-clockwise.</param>
		public Arc2(double radiusX, double radiusY, double angle, double startAngle, double sweepAngle)
		{
			ellipse = new Ellipse2(new Vector2(0.0, 0.0), radiusX, radiusY, angle);
			this.startAngle = startAngle;
			this.sweepAngle = sweepAngle;
			startPoint = ellipse.CalculatedPoint(startAngle);
			endPoint = ellipse.CalculatedPoint(startAngle + sweepAngle);
		}

		/// <summary>
		/// Initializes an arc running counter-clockwise from startPoint to endPoint; the angles are
		/// derived from the points. Equal points give a sweep of 0.
		/// </summary>
		/// <param name="center">The center of the ellipse.</param>
		/// <param name="radiusX">The radius x.</param>
		/// <param name="radiusY">The radius y.</param>
		/// <param name="startPoint">The start point.</param>
		/// <param name="endPoint">The end point.</param>
		/// <param name="angle">The rotation of the ellipse.</param>
		public Arc2(Vector2 center, double radiusX, double radiusY, Vector2 startPoint, Vector2 endPoint, double angle)
		{
			if (center == null)
			{
				throw new BaseArgumentNullException("center");
			}
			if (startPoint == null)
			{
				throw new BaseArgumentNullException("startPoint");
			}
			if (endPoint == null)
			{
				throw new BaseArgumentNullException("endPoint");
			}
			ellipse = new Ellipse2(new Vector2(center), radiusX, radiusY, angle);
			this.startPoint = new Vector2(startPoint);
			this.endPoint = new Vector2(endPoint);
			startAngle = ParameterAngle(startPoint);
			sweepAngle = Util.NormalizeAngle(ParameterAngle(endPoint) - startAngle);
		}

		public Vector2 StartPoint
		{
			get { return startPoint; }
		}

		public Vector2 EndPoint
		{
			get { return endPoint; }
		}

		public double StartAngle
		{
			get { return startAngle; }
		}

		public double SweepAngle
		{
			get { return sweepAngle; }
		}

		/// <summary>
		/// Discretizes the arc into an open polyline.
		/// </summary>
		/// <param name="closePolygon">Whether the end point of the sweep is included (numberOfSegments + 1
		/// points); otherwise the polyline has numberOfSegments points.</param>
		/// <param name="numberOfSegments">The number of segments.</param>
		/// <param name="checkValid">Whether duplicate and collinear points are removed.</param>
		public Poly2 Discretize(bool closePolygon, int numberOfSegments, bool checkValid = true)
		{
			DiscretizationParams discretizationParams = new DiscretizationParams(numberOfSegments, startAngle, sweepAngle);
			discretizationParams.ExplicitlyClosePolygon = closePolygon;
			return ellipse.DiscretizeInternal(discretizationParams, checkValid);
		}

		/// <summary>
		/// The parametric angle of the ellipse in the direction of the given point, in [0, 2π).
		/// </summary>
		private double ParameterAngle(Vector2 point)
		{
			Vector2 local = new Vector2(point.x - ellipse.Center.x, point.y - ellipse.Center.y);
			local.Rotate(-ellipse.Angle);
			// atan2(y / ry, x / rx), scaled so that zero radii do not divide by zero.
			return Util.NormalizeAngle(Util.Atan2(local.y * ellipse.RadiusX, local.x * ellipse.RadiusY));
		}
	}
}
