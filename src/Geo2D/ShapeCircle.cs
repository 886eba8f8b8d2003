/*
 * Fills the contour with a discretised circle or ellipse inscribed in the box given to Compute,
 * after rejecting boxes thinner than 1e-5.
 */
using System;

using System.Windows.Forms;
using System.Runtime.Serialization;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D {
/**
The shape is an ellispe or a circle within the defined box.
*/
[Serializable]
public class ShapeCircle : Shape2 {
#region Constructors, destructor and assignment operator
	public ShapeCircle() :base() {
	}

	public ShapeCircle(ShapeCircle source) :base(source) {
		if (null == source) {
			throw new BaseArgumentNullException("source");
		}
	}

	protected ShapeCircle(SerializationInfo info, StreamingContext context) :
		base(info, context)
	{
	}

	public override Object Clone() {
		return new ShapeCircle(this);
	}
#endregion Constructors, destructor and assignment operator

	public override void Compute(Vector2 leftBottom, Vector2 rightTop) {
		contour.Points.Clear();
		contour.Closed = true;

		var width     = rightTop.x - leftBottom.x;
		var height    = rightTop.y - leftBottom.y;
		if ((width < 1e-5) || (height < 1e-5)) {
			throw new InvalidShapeException("The shape's extent is too small.");
		}

		var mid = new Vector2(leftBottom.x + 0.5 * width, leftBottom.y + 0.5 * height);
		var dip = new DiscretizationParams(false);
		Poly2 tmp;
		// A near-square box uses Circle2, otherwise Ellipse2: box (0,0)-(4,2) gives centre (2,1)
		// with semi-axes 2 and 1.
		if (Util.NearEqual(width, height)) {
			var circle = new Circle2(mid, 0.5 * width);
			tmp = circle.Discretize(dip,  true);
		} else {
			var ellipse = new Ellipse2(mid, 0.5 * width, 0.5 * height);
			tmp = ellipse.DiscretizeInternal(dip,  true);
		}
		// If discretisation yields nothing valid, the contour is left with no points.
		if (null != tmp && tmp.IsValid) {
			contour.Points.AddRange(tmp.Points);
		}
	}

} // class ShapeCircle
} // Cad.JalneRel.Geo2D
