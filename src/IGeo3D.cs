using Cad.JalneRel.Geo3D;
using System;

namespace Cad.JalneRel
{
	/// <summary>
	/// Defines basic properties and methods for all 3D geometrical c objects.
	/// </summary>
	public interface IGeo3D : ITransformable, ICloneable
	{
		/// <summary>
		/// Returns a box that encloses the shape.
		/// </summary>
		BBox3	GetBBox();
		void	Translate(Vector3 translation);
		void	Rotate(Vector3 center, Vector3 axis, double angle);
		/// <summary>
		/// This copies values into an existing object, unlike Clone, which creates a new one.
		/// </summary>
		void	CopyValuesTo(IGeo3D destination);
		void	CopyValuesFrom(IGeo3D source);
	}
}
