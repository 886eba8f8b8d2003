using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// Settings for discretizing an ellipse, circle or arc into a polygon: the segment count, the
	/// parametric start and sweep angles in radians, and how the polygon is closed.
	/// </summary>
	public class DiscretizationParams
	{
		/// <summary>
		/// A full turn with the default segment count.
		/// </summary>
		/// <param name="explicitlyClosePolygon">Whether the first point is repeated at the end.</param>
		public DiscretizationParams(bool explicitlyClosePolygon)
			: this(Ellipse2.DefaultDiscretizationSegments)
		{
			ExplicitlyClosePolygon = explicitlyClosePolygon;
		}

		/// <summary>
		/// A full turn as a closed polygon; the first point is repeated at the end.
		/// </summary>
		/// <param name="numberOfSegments">The number of segments.</param>
		public DiscretizationParams(int numberOfSegments)
			: this(numberOfSegments, 0.0, Util.TwoPI)
		{
			SetPolygonClosed = true;
		}

		/// <summary>
		/// An open polyline along the sweep; the end point of the sweep is included.
		/// </summary>
		/// <param name="numberOfSegments">The number of segments.</param>
		/// <param name="startAngle">The start angle in radians.</param>
		/// <param name="sweepAngle">The sweep angle in radians, positive counter-clockwise.</param>
		public DiscretizationParams(int numberOfSegments, double startAngle, double sweepAngle)
		{
			if (numberOfSegments < 1)
			{
				throw new BaseArgumentOutOfRangeException("numberOfSegments", numberOfSegments, "At least one segment is needed.");
			}
			NumberOfSegments = numberOfSegments;
			StartAngle = startAngle;
			SweepAngle = sweepAngle;
			ExplicitlyClosePolygon = true;
			SetPolygonClosed = false;
		}

		/// <summary>
		/// Whether one extra point is added at the end of the sweep (NumberOfSegments + 1 points
		/// instead of NumberOfSegments).
		/// </summary>
		public bool ExplicitlyClosePolygon { get; set; }

		public int NumberOfSegments { get; }

		public double StartAngle { get; }

		public double SweepAngle { get; }

		/// <summary>
		/// Whether the resulting polygon is marked as closed.
		/// </summary>
		public bool SetPolygonClosed { get; }
	}
}
