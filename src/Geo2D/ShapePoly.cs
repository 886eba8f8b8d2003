/*
 * Keeps a contour supplied by the caller and, in Compute, refits it to the given box by scaling
 * and moving its bounding box, without generating new points.
 */
using System;

using System.Windows.Forms;
using System.Runtime.Serialization;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D {
/**
The shape is the defining contour.
*/
[Serializable]
public class ShapePoly : Shape2 {

#region Constructors, destructor and assignment operator
	public ShapePoly() : base() {
	}

	public ShapePoly(ShapePoly source) : base(source) {
		if (null == source) {
			throw new BaseArgumentNullException("source");
		}
	}

	protected ShapePoly(SerializationInfo info, StreamingContext context) : base(info, context) {
	}

	public override Object Clone() {
		return new ShapePoly(this);
	}
#endregion Constructors, destructor and assignment operator

	public override void Compute(Vector2 leftBottom, Vector2 rightTop) {
		var extentX = rightTop.x - leftBottom.x;
		var extentY = rightTop.y - leftBottom.y;

		var extent = contour.GetBBox();
		// Example: a contour box of (1,1)-(3,2) fitted to (0,0)-(4,4) is moved by (-1,-1), scaled
		// by 2 and 4, then moved to (0,0).
		if (!Util.NearEqual(extent.Width, extentX) || !Util.NearEqual(extent.Height, extentY)) { // box needs to be adjusted...
			contour.Translate(-extent.min);
			contour.Scale(extentX / extent.Width, extentY / extent.Height);
			contour.Translate(leftBottom);
		} else if (!leftBottom.NearEqual(extent.min)) { // ...or just moved
			// The size already matches within tolerance, so the contour is only shifted.
			contour.Translate(leftBottom - extent.min);
		}
	}

} // ShapePoly : Shape2
} // Cad.JalneRel.Geo2D
