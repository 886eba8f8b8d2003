using System;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// Represents a 3D polygon whose vertices each carry a normal vector.
	/// </summary>
	[Serializable]
	public class VertexPoly3 : ICloneable
	{
		private readonly Vector3List points;
		private readonly Vector3List normals;

		/// <summary>
		/// Initializes a new instance with copies of the vertex positions and their normals;
		/// both lists must have the same count.
		/// </summary>
		public VertexPoly3(Vector3List points, Vector3List normals)
		{
			if (points == null)
				throw new Cad.CyUtil.BaseArgumentNullException("points");
			if (normals == null)
				throw new Cad.CyUtil.BaseArgumentNullException("normals");
			if (normals.Count != points.Count)
				throw new Cad.CyUtil.BaseArgumentException("Expecting one normal per point.", "normals");
			this.points = points.Copy();
			this.normals = normals.Copy();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public VertexPoly3(VertexPoly3 poly)
		{
			if (poly == null)
				throw new Cad.CyUtil.BaseArgumentNullException("poly");
			points = poly.points.Copy();
			normals = poly.normals.Copy();
		}

		/// <summary>
		/// Gets the vertex positions (the internal list itself).
		/// </summary>
		public Vector3List Points
		{
			get { return points; }
		}

		/// <summary>
		/// Gets the vertex normals, index-aligned with <see cref="Points"/> (the internal list itself).
		/// </summary>
		public Vector3List Normals
		{
			get { return normals; }
		}

		public object Clone()
		{
			return new VertexPoly3(this);
		}
	}
}
