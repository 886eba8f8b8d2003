/*
 * Keeps a closed copy of a polygon, shifted so its bounding box starts at the origin, and writes
 * it into a point list relative to a start point. AddPoints replaces a single start point with the
 * polygon's vertices offset by that point. AddBounds appends the other three bounding-box corners
 * after the list's last point, and Scale resizes the stored vertices about the origin.
 */
using System;

using System.Runtime.Serialization;
using Cad.CyUtil;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Geo2D {
/*
* PathShape.cs file begin
*/
	
/**
Path element is a polygon.
*/
[Serializable]
public class PathShape : PathElement, ISerializable {
	private readonly Poly2 shapePolygon;

#region Constructors, destructor and assignment operator
	/// <summary>
	/// Clones the input so the caller's polygon is left unchanged, then shifts the copy: a bounding
	/// box of (5,3)-(8,7) becomes (0,0)-(3,4).
	/// </summary>
	public PathShape(Poly2 polygon) {
		shapePolygon = (Poly2)polygon.Clone();
		shapePolygon.Closed = true;

		var extent = shapePolygon.GetBBox();
		shapePolygon.Translate(-extent.min.x, -extent.min.y);
	}

	public PathShape(PathShape source) : base() {
		if (null == source) {
			throw new BaseArgumentNullException("source");
		}

		shapePolygon = (Poly2)source.shapePolygon.Clone();
	}

	protected PathShape(SerializationInfo info, StreamingContext context) : base() {
		shapePolygon = (Poly2)info.GetValue("Polygon", typeof(Poly2));
	}

	public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("Polygon", shapePolygon);
	}

	public override Object Clone() {
		return new PathShape(this);
	}
#endregion Constructors, destructor and assignment operator

#region Public member functions
	/// <summary>
	/// Returns false unless the list holds exactly the start point. For example, start (10,20) and
	/// vertex (3,0) yield (13,20).
	/// </summary>
	public override Boolean AddPoints(Vector2List points) {
		/* points[0] is the start point of this shape. So we can forget it and use
			the first polygon vertex instead. */
		if (points.Count != 1) {
			return false;
		}

		var begin = new Vector2(points[0]);
		points.RemoveAt(0);

		// generate the polygon's remaining segments...
		for (var ai = 0; ai < shapePolygon.PointCount; ++ai) {
			points.Add(new Vector2(begin.x + shapePolygon[ai].x, begin.y + shapePolygon[ai].y));
		}

		return true;
	}
	
	/// <summary>
	/// With last point (10,20) and a 3 by 4 box, this appends (13,20), (13,24) and (10,24).
	/// </summary>
	public override Boolean AddBounds(Poly2 pathContour, Vector2List points) {
		if (null == pathContour || points.Count < 1) {
			return false;
		}

		var begin = new Vector2(points[points.Count - 1]);
		var box   = shapePolygon.GetBBox();
		points.Add(new Vector2(begin.x + box.Width, begin.y));
		points.Add(new Vector2(begin.x + box.Width, begin.y + box.Height));
		points.Add(new Vector2(begin.x, begin.y + box.Height));

		return true;
	}

	public override void Scale(Double sx, Double sy) {
		foreach (var ai in shapePolygon.Points) {
			ai.x = ai.x * sx;
			ai.y = ai.y * sy;
		}
	}
#endregion Public member functions
} // class PathShape

/*
* PathShape.cs file end
*/
} // namespace
