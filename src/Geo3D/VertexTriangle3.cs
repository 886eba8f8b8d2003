using System;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// Represents a 3D triangle whose three vertices each carry a normal vector.
	/// </summary>
	[Serializable]
	public class VertexTriangle3 : ICloneable
	{
		public Vector3 p1;
		public Vector3 p2;
		public Vector3 p3;
		public Vector3 n1;
		public Vector3 n2;
		public Vector3 n3;

		/// <summary>
		/// Initializes a new instance from copies of the vertex positions p1..p3 and their
		/// normals n1..n3.
		/// </summary>
		public VertexTriangle3(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 n1, Vector3 n2, Vector3 n3)
		{
			if (p1 == null)
				throw new Cad.CyUtil.BaseArgumentNullException("p1");
			if (p2 == null)
				throw new Cad.CyUtil.BaseArgumentNullException("p2");
			if (p3 == null)
				throw new Cad.CyUtil.BaseArgumentNullException("p3");
			if (n1 == null)
				throw new Cad.CyUtil.BaseArgumentNullException("n1");
			if (n2 == null)
				throw new Cad.CyUtil.BaseArgumentNullException("n2");
			if (n3 == null)
				throw new Cad.CyUtil.BaseArgumentNullException("n3");
			this.p1 = new Vector3(p1);
			this.p2 = new Vector3(p2);
			this.p3 = new Vector3(p3);
			this.n1 = new Vector3(n1);
			this.n2 = new Vector3(n2);
			this.n3 = new Vector3(n3);
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public VertexTriangle3(VertexTriangle3 triangle)
		{
			if (triangle == null)
				throw new Cad.CyUtil.BaseArgumentNullException("triangle");
			p1 = new Vector3(triangle.p1);
			p2 = new Vector3(triangle.p2);
			p3 = new Vector3(triangle.p3);
			n1 = new Vector3(triangle.n1);
			n2 = new Vector3(triangle.n2);
			n3 = new Vector3(triangle.n3);
		}

		public object Clone()
		{
			return new VertexTriangle3(this);
		}
	}
}
