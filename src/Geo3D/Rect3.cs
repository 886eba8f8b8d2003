using System;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// Represents a rectangle in 3D space, defined by its left bottom, left top and right top
	/// corners; the right bottom corner follows from these three.
	/// </summary>
	[Serializable]
	public class Rect3 : ITransformable, ICloneable
	{
		public Vector3 leftBottom;
		public Vector3 leftTop;
		public Vector3 rightTop;

		/// <summary>
		/// Initializes a new instance from three corners; the points are copied.
		/// </summary>
		public Rect3(Vector3 leftBottom, Vector3 leftTop, Vector3 rightTop)
		{
			if (leftBottom == null)
				throw new Cad.CyUtil.BaseArgumentNullException("leftBottom");
			if (leftTop == null)
				throw new Cad.CyUtil.BaseArgumentNullException("leftTop");
			if (rightTop == null)
				throw new Cad.CyUtil.BaseArgumentNullException("rightTop");
			this.leftBottom = new Vector3(leftBottom);
			this.leftTop = new Vector3(leftTop);
			this.rightTop = new Vector3(rightTop);
		}

		/// <summary>
		/// Initializes a new instance from a 2D rectangle, placed in the plane z = 0.
		/// </summary>
		public Rect3(Rect2 rect)
		{
			if (rect == null)
				throw new Cad.CyUtil.BaseArgumentNullException("rect");
			leftBottom = new Vector3(rect.leftBottom, 0.0);
			leftTop = new Vector3(rect.leftTop, 0.0);
			rightTop = new Vector3(rect.rightTop, 0.0);
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public Rect3(Rect3 source)
		{
			if (source == null)
				throw new Cad.CyUtil.BaseArgumentNullException("source");
			leftBottom = new Vector3(source.leftBottom);
			leftTop = new Vector3(source.leftTop);
			rightTop = new Vector3(source.rightTop);
		}

		public void Transform(Matrix4 matrix)
		{
			leftBottom.Transform(matrix);
			leftTop.Transform(matrix);
			rightTop.Transform(matrix);
		}

		public object Clone()
		{
			return new Rect3(this);
		}

		/// <summary>
		/// Gets the area as the product of the side lengths.
		/// </summary>
		public double Area
		{
			get { return (rightTop - leftTop).Length * (leftTop - leftBottom).Length; }
		}

		/// <summary>
		/// Creates a closed four-point polygon: left bottom, right bottom, right top, left top.
		/// </summary>
		public Poly3 CreatePolygon()
		{
			Poly3 poly = new Poly3(4, true);
			poly.Points.Add(new Vector3(leftBottom));
			// The right bottom corner completes the parallelogram of the other three.
			poly.Points.Add(leftBottom + (rightTop - leftTop));
			poly.Points.Add(new Vector3(rightTop));
			poly.Points.Add(new Vector3(leftTop));
			return poly;
		}
	}
}
