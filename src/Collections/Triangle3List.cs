using System;
using System.Collections.Generic;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// A list of Triangle3.
	/// </summary>
	[Serializable]
	public class Triangle3List : List<Triangle3>
	{
		public Triangle3List()
		{
		}

		public Triangle3List(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// The plain sum of the triangle areas; overlaps are not removed.
		/// </summary>
		public double Area
		{
			get
			{
				double area = 0.0;
				foreach (Triangle3 triangle in this)
				{
					area += triangle.Area;
				}
				return area;
			}
		}

		/// <summary>
		/// Returns a deep copy: every triangle is cloned, null entries stay null.
		/// </summary>
		public Triangle3List Copy()
		{
			Triangle3List copy = new Triangle3List(Count);
			foreach (Triangle3 triangle in this)
			{
				copy.Add((triangle == null) ? null : (Triangle3)triangle.Clone());
			}
			return copy;
		}
	}
}
