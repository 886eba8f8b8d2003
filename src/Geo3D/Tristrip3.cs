using System;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// Represents a 3D triangle strip: each consecutive triple of points forms one triangle.
	/// </summary>
	[Serializable]
	public class Tristrip3 : ICloneable
	{
		private readonly Vector3List points;

		/// <summary>
		/// Initializes a new instance with a copy of the given points.
		/// </summary>
		public Tristrip3(Vector3List points)
		{
			if (points == null)
				throw new Cad.CyUtil.BaseArgumentNullException("points");
			this.points = points.Copy();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public Tristrip3(Tristrip3 tristrip)
		{
			if (tristrip == null)
				throw new Cad.CyUtil.BaseArgumentNullException("tristrip");
			points = tristrip.points.Copy();
		}

		/// <summary>
		/// Gets the vertex list of the strip (the internal list itself).
		/// </summary>
		public Vector3List Points
		{
			get { return points; }
		}

		public object Clone()
		{
			return new Tristrip3(this);
		}
	}
}
