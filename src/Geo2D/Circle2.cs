using System;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// A circle given by its center and radius; it is discretized as an <see cref="Ellipse2"/> with
	/// equal radii.
	/// </summary>
	[Serializable]
	public class Circle2
	{
		private readonly Vector2 center;
		private double radius;

		/// <summary>
		/// Initializes a new instance of the <see cref="Circle2"/> class.
		/// </summary>
		/// <param name="center">The center (kept by reference).</param>
		/// <param name="radius">The radius; a negative value is stored as its absolute value.</param>
		public Circle2(Vector2 center, double radius)
		{
			if (center == null)
			{
				throw new BaseArgumentNullException("center");
			}
			this.center = center;
			this.radius = Util.Abs(radius);
		}

		/// <summary>
		/// Initializes a deep copy of the given circle.
		/// </summary>
		public Circle2(Circle2 source)
		{
			if (source == null)
			{
				throw new BaseArgumentNullException("source");
			}
			center = new Vector2(source.center);
			radius = source.radius;
		}

		/// <summary>
		/// Gets the center of the circle.
		/// </summary>
		public Vector2 Center
		{
			get { return center; }
		}

		/// <summary>
		/// Gets/sets the radius.
		/// </summary>
		public double Radius
		{
			get { return radius; }
			set { radius = Util.Abs(value); }
		}

		/// <summary>
		/// Discretizes the full circle into a closed polygon with the given number of segments.
		/// </summary>
		public Poly2 Discretize(int numberOfSegments, bool checkResult = true)
		{
			return Discretize(new DiscretizationParams(numberOfSegments), checkResult);
		}

		/// <summary>
		/// Discretizes the circle with the given parameters.
		/// </summary>
		public Poly2 Discretize(DiscretizationParams discretizationParams, bool checkResult = true)
		{
			if (discretizationParams == null)
			{
				throw new BaseArgumentNullException("discretizationParams");
			}
			return ToEllipse().DiscretizeInternal(discretizationParams, checkResult);
		}

		/// <summary>
		/// Discretizes the part of the circle from startAngle over sweepAngle (radians) into an open
		/// polyline that includes both end points.
		/// </summary>
		public Poly2 DiscretizeSegments(int numberOfSegments, double startAngle, double sweepAngle)
		{
			return ToEllipse().DiscretizeInternal(numberOfSegments, startAngle, sweepAngle);
		}

		private Ellipse2 ToEllipse()
		{
			return new Ellipse2(center, radius, radius);
		}
	}
}
