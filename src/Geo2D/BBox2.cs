using System;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// An axis-aligned box in 2D space. A box whose min lies above its max on either axis is empty;
	/// the default box is empty.
	/// </summary>
	[Serializable]
	public class BBox2 : ICloneable
	{
		/// <summary>
		/// minimum of all values
		/// </summary>
		public Vector2 min;

		/// <summary>
		/// maximum of all values
		/// </summary>
		public Vector2 max;

		/// <summary>
		/// Initializes an empty box.
		/// </summary>
		public BBox2()
		{
			min = new Vector2(double.MaxValue, double.MaxValue);
			max = new Vector2(double.MinValue, double.MinValue);
		}

		/// <summary>
		/// Initializes a box with copies of the given corners, taken as they are (not sorted).
		/// </summary>
		/// <param name="min">The minimum corner.</param>
		/// <param name="max">The maximum corner.</param>
		public BBox2(Vector2 min, Vector2 max)
		{
			if (min == null)
			{
				throw new BaseArgumentNullException("min");
			}
			if (max == null)
			{
				throw new BaseArgumentNullException("max");
			}
			this.min = new Vector2(min);
			this.max = new Vector2(max);
		}

		/// <summary>
		/// Initializes a box from its minimum and maximum coordinates, taken as they are (not sorted).
		/// </summary>
		public BBox2(double minX, double minY, double maxX, double maxY)
		{
			min = new Vector2(minX, minY);
			max = new Vector2(maxX, maxY);
		}

		/// <summary>
		/// Gets the extension in x-direction.
		/// </summary>
		public double Width
		{
			get { return max.x - min.x; }
		}

		/// <summary>
		/// Gets the extension in y-direction.
		/// </summary>
		public double Height
		{
			get { return max.y - min.y; }
		}

		/// <summary>
		/// Gets whether the box is empty (inverted on an axis). A box of zero size is not empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return (min.x > max.x) || (min.y > max.y); }
		}

		/// <summary>
		/// Determines whether the point lies inside the box or on its border.
		/// </summary>
		public bool ContainsPoint(Vector2 point)
		{
			if (point == null)
			{
				throw new BaseArgumentNullException("point");
			}
			return (point.x >= min.x) && (point.x <= max.x) && (point.y >= min.y) && (point.y <= max.y);
		}

		/// <summary>
		/// Rotates the box about the origin; the box becomes the axis-aligned box enclosing the
		/// rotated corners. An empty box stays empty.
		/// </summary>
		/// <param name="angle">The angle to rotate.</param>
		public void Rotate(double angle)
		{
			if (IsEmpty)
			{
				return;
			}
			Vector2[] corners =
			{
				new Vector2(min.x, min.y),
				new Vector2(min.x, max.y),
				new Vector2(max.x, max.y),
				new Vector2(max.x, min.y)
			};
			min = new Vector2(double.MaxValue, double.MaxValue);
			max = new Vector2(double.MinValue, double.MinValue);
			foreach (Vector2 corner in corners)
			{
				corner.Rotate(angle);
				min.x = Util.Min(min.x, corner.x);
				min.y = Util.Min(min.y, corner.y);
				max.x = Util.Max(max.x, corner.x);
				max.y = Util.Max(max.y, corner.y);
			}
		}

		/// <summary>
		/// Moves the box by the given vector.
		/// </summary>
		public void Translate(Vector2 translation)
		{
			min.Translate(translation);
			max.Translate(translation);
		}

		/// <summary>
		/// Creates a deep copy of this box.
		/// </summary>
		public object Clone()
		{
			return new BBox2(min, max);
		}
	}
}
