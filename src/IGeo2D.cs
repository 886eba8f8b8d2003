using Cad.JalneRel.Geo2D;
using System;

namespace Cad.JalneRel
{
	/// <summary>
	/// Defines basic properties and methods for all 2D geometrical c objects.
	/// </summary>
	public interface IGeo2D : ITransformable, ICloneable
	{
		/// <summary>
		/// Returns a box that encloses the shape.
		/// </summary>
		BBox2			GetBBox();
		void			Translate(double dx, double dy);
		void			Translate(Vector2 translation);
		void			Rotate(double angle);
		void			Rotate(Vector2 center, double angle);
		void			Scale(Vector2 v);
		void			Scale(double sx, double sy);
		/// <summary>
		/// This copies values into an existing object, unlike Clone, which creates a new one.
		/// </summary>
		void			CopyValuesTo(IGeo2D destination);
		void			CopyValuesFrom(IGeo2D source);
	}
}
