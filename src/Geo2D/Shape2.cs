/*
 * Base for shapes whose outline is held in one Poly2 contour: each subclass fills or refits that
 * contour in Compute for a given box, and the transforms and GetBBox forward to the contour.
 * Copying runs through CopyValuesTo, which subclasses override to add their own fields, and
 * CopyValuesFrom calls it on the source so those overrides apply. Serialization stores the contour
 * under the key "contour".
 */
using System;

using System.Windows.Forms;
using System.Runtime.Serialization;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D {
/**
Abstract base class of a 2 dimensional shape.

A shape is a polygon defined by a contour.
*/
[Serializable]
public abstract class Shape2 : IGeo2D, ITransformable, ICloneable, ISerializable {
	protected Poly2 contour;

#region Constructors, destructor and assignment operator
	public Shape2() {
		contour = new Poly2();
	}

	public Shape2(Shape2 source) {
		if (null == source) {
			throw new BaseArgumentNullException("source");
		}
		contour = new Poly2(source.contour);
	}

	protected Shape2(SerializationInfo info, StreamingContext context) {
		contour = (Poly2)info.GetValue("contour", typeof(Poly2));
	}

	public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("contour", contour);
	}

	public abstract object Clone();
#endregion Constructors, destructor and assignment operator

	public Poly2 Contour {
		get {
			return contour;
		}
	}

	public Boolean IsEmpty {
		get {
			return (null == contour) || !contour.IsValid;
		}
	}

#region Public member functions
	public abstract void Compute(Vector2 leftBottom, Vector2 rightTop);

	public void Transform(Matrix4 matrix) {
		contour.Transform(matrix);
	}
	
	public BBox2 GetBBox() {
		return contour.GetBBox();
	}
	
	public void Translate(Double dx, Double dy) {
		contour.Translate(dx, dy);
	}
	
	public void Translate(Vector2 translation) {
		this.Translate(translation.x, translation.y);
	}
	
	public void Rotate(Double angle) {
		// Rotates about Vector2.zeroVector, not the shape's centre. Pass GetCenter() to the other
		// overload to rotate about the middle.
		this.Rotate(Vector2.zeroVector, angle);
	}

	public void Rotate(Vector2 center, Double angle) {
		contour.Rotate(center, angle);
	}

	public void Scale(Vector2 v) {
		this.Scale(v.x, v.y);
	}
	
	public void Scale(Double sx, Double sy) {
		contour.Scale(sx, sy);
	}

	/// <summary>
	/// Inflates a copy and leaves this shape's contour unchanged.
	/// </summary>
	public Poly2 CreateInflatedContour(Double xy) {
		var tmp = new Poly2(contour);
		tmp.Inflate(xy, false, true);

		return tmp;
	}

	/// <summary>
	/// The cast throws InvalidCastException when the argument is not a Shape2.
	/// </summary>
	public void CopyValuesTo(IGeo2D destination) {
		this.CopyValuesTo((Shape2)destination);
	}

	public void CopyValuesFrom(IGeo2D source) {
		this.CopyValuesFrom((Shape2)source);
	}

	public virtual void CopyValuesTo(Shape2 destination) {
		if (null == destination) {
			throw new BaseArgumentNullException("destination");
		}
		if (destination == this) {
			return;
		}
		contour.CopyValuesTo(destination.contour);
	}

	/// <summary>
	/// Delegates to source.CopyValuesTo so that a subclass override, such as the one copying arch
	/// parameters, also runs.
	/// </summary>
	public void CopyValuesFrom(Shape2 source) {
		if (null == source) {
			throw new BaseArgumentNullException("source");
		}
		if (source == this) {
			return;
		}
		source.CopyValuesTo(this);
	}

	public Vector2 GetCenter() {
		var box = this.GetBBox();

		// A box from (0,0) to (4,2) gives (2,1).
		return new Vector2(0.5 * (box.min.x + box.max.x), 0.5 * (box.min.y + box.max.y));
	}

#endregion Public member functions
} // class Shape2

} // namespace
