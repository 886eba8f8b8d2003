using System;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// Represents a triangle in 3D space given by its three corner points.
	/// </summary>
	[Serializable]
	public class Triangle3 : ITransformable, ICloneable
	{
		public Vector3 p1;
		public Vector3 p2;
		public Vector3 p3;

		/// <summary>
		/// Initializes a new instance from a 2D triangle, placed in the plane z = 0.
		/// </summary>
		public Triangle3(Triangle2 triangle)
		{
			if (triangle == null)
				throw new Cad.CyUtil.BaseArgumentNullException("triangle");
			p1 = new Vector3(triangle.p1, 0.0);
			p2 = new Vector3(triangle.p2, 0.0);
			p3 = new Vector3(triangle.p3, 0.0);
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public Triangle3(Triangle3 triangle)
		{
			if (triangle == null)
				throw new Cad.CyUtil.BaseArgumentNullException("triangle");
			p1 = new Vector3(triangle.p1);
			p2 = new Vector3(triangle.p2);
			p3 = new Vector3(triangle.p3);
		}

		public void Transform(Matrix4 matrix)
		{
			p1.Transform(matrix);
			p2.Transform(matrix);
			p3.Transform(matrix);
		}

		public object Clone()
		{
			return new Triangle3(this);
		}

		/// <summary>
		/// Gets the area, half the length of the cross product of two edges.
		/// </summary>
		public double Area
		{
			get { return 0.5 * (p2 - p1).CrossProduct(p3 - p1).Length; }
		}

		/// <summary>
		/// Creates a closed three-point polygon with the points p1, p2, p3.
		/// </summary>
		public Poly3 CreatePolygon()
		{
			Poly3 poly = new Poly3(3, true);
			poly.Points.Add(new Vector3(p1));
			poly.Points.Add(new Vector3(p2));
			poly.Points.Add(new Vector3(p3));
			return poly;
		}
	}
}
