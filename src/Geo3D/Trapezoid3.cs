using System;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// Represents a trapezoid in 3D space given by its four corner points in ring order.
	/// </summary>
	[Serializable]
	public class Trapezoid3 : ITransformable, ICloneable
	{
		public Vector3 p1;
		public Vector3 p2;
		public Vector3 p3;
		public Vector3 p4;

		/// <summary>
		/// Initializes a new instance from a 2D trapezoid, placed in the plane z = 0.
		/// </summary>
		public Trapezoid3(Trapezoid2 trapezoid)
		{
			if (trapezoid == null)
				throw new Cad.CyUtil.BaseArgumentNullException("trapezoid");
			p1 = new Vector3(trapezoid.p1, 0.0);
			p2 = new Vector3(trapezoid.p2, 0.0);
			p3 = new Vector3(trapezoid.p3, 0.0);
			p4 = new Vector3(trapezoid.p4, 0.0);
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public Trapezoid3(Trapezoid3 trapezoid)
		{
			if (trapezoid == null)
				throw new Cad.CyUtil.BaseArgumentNullException("trapezoid");
			p1 = new Vector3(trapezoid.p1);
			p2 = new Vector3(trapezoid.p2);
			p3 = new Vector3(trapezoid.p3);
			p4 = new Vector3(trapezoid.p4);
		}

		public void Transform(Matrix4 matrix)
		{
			p1.Transform(matrix);
			p2.Transform(matrix);
			p3.Transform(matrix);
			p4.Transform(matrix);
		}

		public object Clone()
		{
			return new Trapezoid3(this);
		}

		/// <summary>
		/// Gets the area of the (planar) quadrangle, half the length of the cross product of
		/// its diagonals.
		/// </summary>
		public double Area
		{
			get { return 0.5 * (p3 - p1).CrossProduct(p4 - p2).Length; }
		}

		/// <summary>
		/// Creates a closed four-point polygon with the points p1 to p4.
		/// </summary>
		public Poly3 CreatePolygon()
		{
			Poly3 poly = new Poly3(4, true);
			poly.Points.Add(new Vector3(p1));
			poly.Points.Add(new Vector3(p2));
			poly.Points.Add(new Vector3(p3));
			poly.Points.Add(new Vector3(p4));
			return poly;
		}
	}
}
