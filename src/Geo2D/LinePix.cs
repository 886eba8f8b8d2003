using System;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D {

/// <summary>
/// Represents a bresenham line between two points in 2D space.
/// </summary>
public class LinePix
{
	/// <summary>
	/// The first point of the line.
	/// </summary>
	public System.Drawing.Point StartPoint;
	/// <summary>
	/// The second point of the line.
	/// </summary>
	public System.Drawing.Point EndPoint;

	/// <summary>
	/// Constructor.
	/// </summary>
	public LinePix()
	{
		this.StartPoint = new System.Drawing.Point();
		this.EndPoint = new System.Drawing.Point();
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	public LinePix(int x1, int y1, int x2, int y2)
	{
		this.StartPoint = new System.Drawing.Point(x1, y1);
		this.EndPoint = new System.Drawing.Point(x2, y2);
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	public LinePix(System.Drawing.Point p1, System.Drawing.Point p2)
	{
		this.StartPoint = new System.Drawing.Point(p1.X, p1.Y);
		this.EndPoint = new System.Drawing.Point(p2.X, p2.Y);
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	public LinePix(LinePix l2)
	{
		if (l2 == null)
		{
			throw new BaseArgumentNullException("l2", "trying to initialize a 'Line2' object");
		}

		this.StartPoint = new System.Drawing.Point(l2.StartPoint.X, l2.StartPoint.Y);
		this.EndPoint = new System.Drawing.Point(l2.EndPoint.X, l2.EndPoint.Y);
	}

	/// <summary>
	/// Makes an exact copy of the 'LinePix' object.
	/// </summary>
	/// <returns>A new 'LinePix' object that is the exact copy of this derived object.</returns>
	public object Clone()
	{
		return new LinePix(this);
	}

	/// <summary>
	/// Indicates if the specified point lies on the line.
	/// </summary>
	public bool Contains(System.Drawing.Point point)
	{
		System.Drawing.Point v = new System.Drawing.Point();
		v.X = EndPoint.X - StartPoint.X;
		v.Y = EndPoint.Y - StartPoint.Y;

		double y = v.Y;
		double x = -v.X;

		// An axis-aligned line requires an exact match on the fixed coordinate.
		if (v.X == 0 && point.X != StartPoint.X)
		{
			return false;
		}

		if (v.Y == 0 && point.Y != StartPoint.Y)
		{
			return false;
		}

		double d = (y*y + x*x);
		// This is the perpendicular pixel distance to the infinite line, with a tolerance of 1.05
		// px to allow for rasterization. Points beyond the endpoints are not rejected here. A
		// zero-length line never contains any point.
		return ( d > 1e-6 && Util.Abs(y * (point.X - StartPoint.X) + x * (point.Y - StartPoint.Y)) / Util.Sqrt(d) < 1.05 );
	}


	/// <summary>
	/// This returns 0 at EndPoint and 1 at StartPoint, measured along x unless the line is
	/// vertical, in which case y is used. Values outside 0..1 lie beyond the segment. A
	/// single-point line returns 0.
	/// </summary>
	public double SectionIndicator(System.Drawing.Point point)
	{
		double abs = StartPoint.X - EndPoint.X;

		if (Util.Abs(abs) > Util.GeoEps2D)
		{
			return ( (double)(point.X - EndPoint.X) / abs );
		}

		abs = StartPoint.Y - EndPoint.Y;
		if (Util.Abs(abs) > Util.GeoEps2D)
		{
			return ( (double)(point.Y - EndPoint.Y) / abs );
		}

		return 0.0;
	}

	/// <summary>
	/// Gets the line lenght in [pix].
	/// </summary>
	public int Length
	{
		get
		{
			double x = Util.Round(EndPoint.X-StartPoint.X);
			double y = Util.Round(EndPoint.Y-StartPoint.Y);

			return ( Util.RoundToInt(Util.Sqrt(x*x + y*y)) );
		}
	}

	/// <summary>
	/// Overrides 'Equals'.
	/// </summary>
	public override bool Equals(Object obj)
	{
		LinePix l = obj as LinePix;
		if (l != null)
		{
			// Equality ignores direction, which matches the order-independent XOR hash.
			if ((l.StartPoint == StartPoint && l.EndPoint == EndPoint) ||
				(l.EndPoint == StartPoint && l.StartPoint == EndPoint))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Overrides 'GetHashCode'.
	/// </summary>
	public override int GetHashCode()
	{
		return StartPoint.GetHashCode() ^ EndPoint.GetHashCode();
	}
}
}
