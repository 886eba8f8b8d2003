/*
 * Sets the contour to the four corners of the box passed to Compute, starting at leftBottom and
 * going right, up, then left. The corners are used as given.
 */
using System;

using System.Windows.Forms;
using System.Runtime.Serialization;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D {
/**
The shape is a rectangle within the defined surrounding box.
*/
[Serializable]
public class ShapeRect : Shape2 {

#region Constructors, destructor and assignment operator
	public ShapeRect() : base() {
	}

	public ShapeRect(ShapeRect source) : base(source) {
		if (null == source) {
			throw new BaseArgumentNullException("source");
		}
	}

	protected ShapeRect(SerializationInfo info, StreamingContext context) : base(info, context) {
	}

	public override Object Clone() {
		return new ShapeRect(this);
	}
#endregion Constructors, destructor and assignment operator

	public override void Compute(Vector2 leftBottom, Vector2 rightTop) {
		// Clearing first makes repeated Compute calls replace the points instead of appending
		// them.
		contour.Points.Clear();
		contour.Closed = true;

		contour.Points.Add(new Vector2(leftBottom));
		contour.Points.Add(new Vector2(rightTop.x, leftBottom.y));
		contour.Points.Add(new Vector2(rightTop));
		contour.Points.Add(new Vector2(leftBottom.x, rightTop.y));
	}
} // class ShapeRect
} // Cad.JalneRel.Geo2D
