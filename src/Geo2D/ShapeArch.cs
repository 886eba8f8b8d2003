/*
 * Builds an arch outline inside a box: Compute joins a bottom edge and a top edge into one closed
 * polygon and stores it in the inherited contour. Each edge is either straight or an arc of the
 * chosen ArchType. Both arcs span the box width widened by distanceLeft and distanceRight; when
 * either widening is set, the parts beyond the box sides are clipped off again. The rises and
 * distances are plain fields, copied by the copy constructor, CopyValuesTo and serialization, and
 * must be set before Compute.
 */
using System;

using System.Windows.Forms;
using System.Runtime.Serialization;
using Cad.CyUtil;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Geo2D {
/*
* ShapeArch.cs file begin
*/
	
/**
The shape is an arch (tombstone shaped).
*/
[Serializable]
public class ShapeArch : Shape2 {
	/// <summary>
	/// Chooses the arc construction Compute uses for both edges. Any other value falls to the
	/// default case and leaves a curved edge without points.
	/// </summary>
	protected ArchType archType;
	/// <summary>
	/// Heights of the top and bottom arcs, measured inward from the box edge. Zero gives a straight
	/// edge, and when both are zero Compute stores a default top rise.
	/// </summary>
	protected Double   archRiseTop;
	protected Double   archRiseBottom;
	/// <summary>
	/// How far each arc's span reaches beyond the box side. It must not be negative, and any
	/// nonzero value adds segments and triggers clipping.
	/// </summary>
	protected Double   distanceLeft;
	protected Double   distanceRight;

	private const Int32  DefaultNumberOfSegments    = 32;
	private const Int32  AdditionalNumberOfSegments = 16;
	/// <summary>
	/// Tolerance handed to AddPoint at joins between outline pieces, and to RemoveDuplicates after
	/// clipping.
	/// </summary>
	private const Double PointTolerance             = 0.001;

#region Constructors, destructor and assignment operator
	public ShapeArch() {
		archType        = ArchType.Segmental;
		archRiseTop     = 0.0;
		archRiseBottom  = 0.0;
		distanceLeft    = 0.0;
		distanceRight   = 0.0;
	}

	public ShapeArch(ShapeArch source) :
		base(source)
	{
		if (null == source) {
			throw new BaseArgumentNullException("source");
		}
		archType	    = source.archType;
		archRiseTop	    = source.archRiseTop;
		archRiseBottom	= source.archRiseBottom;
		distanceLeft	= source.distanceLeft;
		distanceRight	= source.distanceRight;
	}

	protected ShapeArch(SerializationInfo info, StreamingContext context) :
		base(info, context)
	{
		archType       = (ArchType)info.GetValue("archType", typeof(ArchType));
		archRiseTop    = info.GetDouble("archRiseTop");
		archRiseBottom = info.GetDouble("archRiseBottom");
		distanceLeft   = info.GetDouble("distanceLeft");
		distanceRight  = info.GetDouble("distanceRight");
	}

	public override Object Clone() {
		return new ShapeArch(this);
	}
#endregion Constructors, destructor and assignment operator

	public override void CopyValuesTo(Shape2 destination) {
		base.CopyValuesTo(destination);

		if (destination == this) {
			return;
		}

		var dest = destination as ShapeArch;
		if (!(destination is ShapeArch)) {
			throw new BaseArgumentException("Parameter has not type 'ShapeArch'.", "destination");
		}

		dest.archType		= archType;
		dest.archRiseTop	= archRiseTop;
		dest.archRiseBottom	= archRiseBottom;
		dest.distanceLeft	= distanceLeft;
		dest.distanceRight	= distanceRight;
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		base.GetObjectData(info, context);
		info.AddValue("archType", archType);
		info.AddValue("archRiseTop", archRiseTop);
		info.AddValue("archRiseBottom", archRiseBottom);
		info.AddValue("distanceLeft", distanceLeft);
		info.AddValue("distanceRight", distanceRight);
	}

	public ArchType Type {
		get {
			return archType;
		}
		set {
			archType = value;
		}
	}

	public Double ArchRiseTop {
		get {
			return archRiseTop;
		}
		set {
			archRiseTop = value;
		}
	}

	public Double ArchRiseBottom {
		get {
			return archRiseBottom;
		}
		set {
			archRiseBottom = value;
		}
	}

	public Double DistanceLeft {
		get {
			return distanceLeft;
		}
		set {
			distanceLeft = value;
		}
	}

	public Double DistanceRight {
		get {
			return distanceRight;
		}
		set {
			distanceRight = value;
		}
	}

#region Public member functions
	/// <summary>
	/// Rebuilds the contour from scratch. Throws InvalidShapeException for a box thinner than 1e-5
	/// in either direction, or for a side distance below -1e-5.
	/// </summary>
	public override void Compute(Vector2 leftBottom, Vector2 rightTop) {
		contour.Points.Clear();
		contour.Closed = true;

		var extentX = rightTop.x - leftBottom.x;
		var extentY = rightTop.y - leftBottom.y;
		if ((extentX < 1e-5) || (extentY < 1e-5)) {
			throw new InvalidShapeException("The shape's extent is too small.");
		}
		if ((distanceLeft < -1e-5) || (distanceRight < -1e-5)) {
			throw new InvalidShapeException("The outer points have to be outside the shape.");
		}

		// Example: box (0,0)-(10,6) with distanceLeft 2 gives width 12 and, via
		// GetNumberOfSegments, 48 segments.
		var width       = extentX + distanceLeft + distanceRight;
		var nrOfSegment = GetNumberOfSegments();

		// This writes the field, so the default rise of Util.Tan(π/3) times half the width stays
		// set for later calls; for width 2 it is about 1.732.
		if ((archRiseTop == 0.0) && (archRiseBottom == 0.0)) { // calculate default arch rise
			archRiseTop = Util.Tan(Math.PI / 3.0) * (0.5 * width);
		}

		// limit arch rises to the maximum
		var riseTop    = archRiseTop;
		var riseBottom = archRiseBottom;
		// Limits act on local copies, so the stored rises keep their values. If both rises are set
		// and together exceed the height, each becomes half of it: height 10 with rises 8 and 4
		// gives 5 and 5.
		if (!Util.NearZero(riseTop) && !Util.NearZero(riseBottom) && ((riseTop + riseBottom) > extentY - 1e-5)) { // if totals ain't fit
			riseTop    = 0.5 * extentY;
			riseBottom = 0.5 * extentY;
		}
		// Each rise is then capped at the height and, except for pointed arches, at half the
		// width, which is the rise of a semicircle. For example, width 6 turns a segmental rise of
		// 5 into 3.
		if (!Util.NearZero(riseBottom)) { // limit bottom part of arch
			if (riseBottom > extentY) {
				riseBottom = extentY;
			}
			if ((archType != ArchType.Pointed) && (riseBottom > 0.5 * width)) {
				riseBottom = 0.5 * width;
			}
		}
		if (!Util.NearZero(riseTop)) { // limit top part of arch
			if (riseTop > extentY) {
				riseTop = extentY;
			}
			if ((archType != ArchType.Pointed) && (riseTop > 0.5 * width)) {
				riseTop = 0.5 * width;
			}
		}
		
		var tmp = new Poly2();
		tmp.Closed = true;

		// build bottom part of shape (counterclockwise)
		if (Util.NearZero(riseBottom)) { // just use a line leftBottom - distanceLeft - rightTop + distanceRight
			tmp.AddPoint(new Vector2(leftBottom.x - distanceLeft, leftBottom.y));
			tmp.AddPoint(new Vector2(rightTop.x + distanceRight, leftBottom.y));
		} else { // use some Arch
			switch (archType) {
			case ArchType.Segmental: { // just a circle
				// Radius of the circle through both span ends with the given rise: width 4 and
				// rise 2 give r = 1 + 16/16 = 2 and phi = π, a half circle. The centre sits r
				// above the bottom edge, so the arc's lowest point touches it while its ends sit
				// riseBottom higher.
				var r        = 0.5 * riseBottom + width * width / (8.0 * riseBottom);
				var phi      = 2.0 * Util.ASin(0.5 * width / r);
				var mid      = new Vector2(leftBottom.x - distanceLeft + 0.5 * width, leftBottom.y + r);

				tmp.AddPoint(new Vector2(leftBottom.x - distanceLeft, leftBottom.y + riseBottom));

				// The two ends are added explicitly, so the loop supplies only the nrOfSegment - 1
				// inner points, starting one step past the left end.
				var phiAdd   = phi / nrOfSegment;
				var phiBegin = 1.5 * Math.PI - 0.5 * phi + phiAdd;
				for (var ai = 1; ai < nrOfSegment; ++ai) {
					tmp.AddPoint(new Vector2(mid.x + r * Util.Cos(phiBegin), mid.y + r * Util.Sin(phiBegin)));
					phiBegin += phiAdd;
				}

				tmp.AddPoint(new Vector2(rightTop.x + distanceRight, leftBottom.y + riseBottom));

				break;
			} case ArchType.ThreeCentered: { // use 3 circles
				// Each of the three arcs gets a quarter of the segments (8 of 32). part stays a
				// double, so the loops run while ai is below it.
				var part = 0.25 * nrOfSegment;

				// Worked example with width 4 and rise 1: alpha ≈ 0.464, distance sPoint–mid ≈
				// 2.236, r ≈ 3.618, width1 ≈ 1.309, r1 ≈ 0.691. The small circle centred at ml
				// then starts exactly at the left span end, and the big circle centred at mid1
				// touches the bottom edge at the middle.
				var depth    = 0.5 * width - riseBottom;
				var mid      = new Vector2(leftBottom.x - distanceLeft + 0.5 * width, leftBottom.y);
				var sPoint   = new Vector2(leftBottom.x - distanceLeft, leftBottom.y + riseBottom);
				var alpha    = Util.Atan(riseBottom / (0.5 * width));
				var r        = (depth + 0.5 * (sPoint.GetDistanceTo(mid) - depth)) / Util.Sin(alpha);
				var mid1     = new Vector2(mid.x, mid.y + r);
				var width1   = (r - riseBottom) * Util.Tan(alpha);
				var ml       = new Vector2(mid.x - width1, sPoint.y);
				var mr       = new Vector2(mid.x + width1, sPoint.y);
				var r1       = 0.5 * width - width1;

				// draw bottom left circle
				var phi      = Math.PI;
				// The side arcs each sweep π/2 - alpha and the middle arc sweeps 2·alpha, so
				// together they cover a half turn from the left end to the right end.
				var deltaPhi = (0.5 * Math.PI - alpha) / part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(ml.x + Util.Cos(phi) * r1, ml.y + Util.Sin(phi) * r1));
					phi += deltaPhi;
				}

				// draw middle circle
				phi      = 1.5 * Math.PI - alpha;
				deltaPhi = 2.0 * alpha;
				deltaPhi = deltaPhi/part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(mid1.x + Util.Cos(phi) * r, mid1.y + Util.Sin(phi) * r));
					phi += deltaPhi;
				}

				// draw bottom right circle
				deltaPhi = 0.5 * Math.PI - alpha;
				phi      = 2.0 * Math.PI - deltaPhi;
				deltaPhi = deltaPhi / part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(mr.x + Util.Cos(phi) * r1, mr.y + Util.Sin(phi) * r1));
					phi += deltaPhi;
				} 

				tmp.AddPoint(new Vector2(rightTop.x + distanceRight, leftBottom.y + riseBottom));

				break;
			} case ArchType.Pointed: { // 2 arcs
				var part  = 0.5 * nrOfSegment;

				var mid   = new Vector2(leftBottom.x - distanceLeft + 0.5 * width, leftBottom.y);
				var sPoint= new Vector2(leftBottom.x - distanceLeft, leftBottom.y + riseBottom);
				var alpha = Util.Atan(riseBottom / (0.5 * width));
				// r works out to (halfwidth² + rise²) / width: width 4 and rise 4 give r = 5, so
				// the first centre lies 1 beyond the right span end and the second lies 1 beyond
				// the left. part2 is then atan2(4, 3) ≈ 0.927, the sweep from a span end to the
				// apex below the middle.
				var r     = 0.5 * sPoint.GetDistanceTo(mid) / Util.Cos(alpha);
				var circle= new Vector2(sPoint.x + r, sPoint.y);
				var phi   = Math.PI;
				var part2 = Math.Atan2(riseBottom, 0.5 * width - (width - r));
				var beta  = part2 / part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(circle.x + Util.Cos(phi) * r, circle.y + Util.Sin(phi) * r));
					phi += beta;
				}

				// The second arc starts at the apex. The first loop stopped one step short of it,
				// so the apex is added only here.
				circle = new Vector2(sPoint.x + width - r, sPoint.y);
				phi    = 2.0 * Math.PI - part2;
				beta   = part2 / part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(circle.x + Util.Cos(phi) * r, circle.y + Util.Sin(phi) * r), (ai == 0 ? PointTolerance : 0.0));
					phi += beta;
				}

				tmp.AddPoint(new Vector2(rightTop.x + distanceRight, leftBottom.y + riseBottom), PointTolerance);

				break;
			} default: break;
			} // switch
		} // if

		// build top part of the shape (clockwise)
		if (Util.NearZero(riseTop)) { // just use a line rightTop + distance - leftBottom - distance
			// The top edge runs right to left, so the outline continues as one loop from where the
			// bottom edge ended.
			tmp.AddPoint(new Vector2(rightTop.x + distanceRight, rightTop.y), PointTolerance);
			tmp.AddPoint(new Vector2(leftBottom.x - distanceLeft, rightTop.y), PointTolerance);
		} else { // use some arch
			switch (archType) {
			case ArchType.Segmental: {  // just use a circle protruding from the lower middle of the shape
				// Mirror of the bottom segmental arc: the centre lies r below the top edge, so the
				// arc peaks at rightTop.y and its ends sit riseTop lower.
				var r        = 0.5 * riseTop + width * width / (8.0 * riseTop);
				var phi      = 2.0 * Util.ASin(0.5 * width / r);
				var mid      = new Vector2(leftBottom.x -  distanceLeft + 0.5 * width, rightTop.y - r);

				tmp.AddPoint(new Vector2(rightTop.x + distanceRight, rightTop.y - riseTop), PointTolerance);

				var phiAdd   = phi / nrOfSegment;
				var phiHalf  = 0.5 * Math.PI - 0.5 * phi + phiAdd;
				for (var ai = 1; ai < nrOfSegment; ++ai) {
					tmp.AddPoint(new Vector2(mid.x + r * Util.Cos(phiHalf), mid.y + r * Util.Sin(phiHalf)));
					phiHalf += phiAdd;
				}

				tmp.AddPoint(new Vector2(leftBottom.x - distanceLeft, rightTop.y - riseTop), PointTolerance);

				break;
			} case ArchType.ThreeCentered: {  // use 3 circles
				// Same construction as the bottom three-centred arc, mirrored top to bottom. The
				// right arc starts at angle 0, which is the right span end.
				var part      = 0.25 * nrOfSegment;

				var depth     = 0.5 * width - riseTop;
				var mid       = new Vector2(leftBottom.x - distanceLeft + 0.5 * width, rightTop.y);
				var sPoint    = new Vector2(leftBottom.x - distanceLeft, rightTop.y - riseTop);
				var alpha     = Util.Atan(riseTop / (0.5 * width));
				var r         = (depth + 0.5 * (sPoint.GetDistanceTo(mid) - depth)) / Util.Sin(alpha);
				var mid1      = new Vector2(mid.x, mid.y - r);
				var width1    = (r - riseTop) * Util.Tan(alpha);
				var ml        = new Vector2(mid.x - width1, sPoint.y);
				var mr        = new Vector2(mid.x + width1, sPoint.y);
				var r1        = 0.5 * width - width1;

				// draw top right circle
				var phi       = 0.0;
				var delta_phi = (0.5 * Math.PI - alpha) / part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(mr.x + Util.Cos(phi) * r1,  mr.y + Util.Sin(phi) * r1), (ai == 0 ? PointTolerance : 0.0));
					phi += delta_phi;
				}

				// draw middle top circle
				phi       = 0.5 * Math.PI - alpha;
				delta_phi = 2.0 * alpha;
				delta_phi = delta_phi/part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(mid1.x + Util.Cos(phi) * r, mid1.y + Util.Sin(phi) * r));
					phi += delta_phi;
				}

				// draw top left circle
				delta_phi = 0.5 * Math.PI - alpha;
				phi       = Math.PI - delta_phi;
				delta_phi = delta_phi / part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(ml.x + Util.Cos(phi) * r1,  ml.y + Util.Sin(phi) * r1));
					phi += delta_phi;
				} 

				tmp.AddPoint(new Vector2(leftBottom.x - distanceLeft, rightTop.y - riseTop), PointTolerance);

				break;
			} case ArchType.Pointed: { // pointed arch with circle spandrel
				// Mirror of the bottom pointed arc: it starts at the right span end and meets the
				// second arc at the apex on the top edge.
				var part  = 0.5 * nrOfSegment;
				var mid   = new Vector2(leftBottom.x - distanceLeft + 0.5 * width, rightTop.y);
				var sPoint= new Vector2(leftBottom.x - distanceLeft, rightTop.y - riseTop);
				var alpha = Util.Atan(riseTop / (0.5 * width));
				var r     = 0.5 * sPoint.GetDistanceTo(mid) / Util.Cos(alpha);
				var mr    = new Vector2(sPoint.x + width - r, sPoint.y);
				var phi   = 0.0;
				var offset   = 0.5 * width - (width - r);
				var arcAngle = Math.Atan2(riseTop, offset);
				var beta  = arcAngle / part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(mr.x + Util.Cos(phi) * r, mr.y + Util.Sin(phi) * r), (ai == 0 ? PointTolerance : 0.0));
					phi += beta;
				}

				var ml = new Vector2(sPoint.x + r, sPoint.y);
				phi    = Math.PI - arcAngle;
				beta   = arcAngle / part;
				for (var ai = 0; ai < part; ++ai) {
					tmp.AddPoint(new Vector2(ml.x + Util.Cos(phi) * r, ml.y + Util.Sin(phi) * r), ((ai == 0) || (ai == part -1.0)) ? PointTolerance : 0.0);
					phi += beta;
				}

				tmp.AddPoint(new Vector2(leftBottom.x - distanceLeft, rightTop.y - riseTop), PointTolerance);

				break;
			} default: break;
			} // switch
		} // if

		// Clipping happens only when the span was widened. Each rectangle covers one overhang and
		// reaches 1.0 past it outward, above and below. For box (0,0)-(10,6) with distanceLeft 2,
		// the left rectangle spans x -3..0 and y -1..7.
		if(!Util.NearZero(distanceLeft) || !Util.NearZero(distanceRight)) {
			// build a clipping polygon out of one or two rectangles...
			var clip = new Poly2List(2);
			if (!Util.NearZero(distanceLeft)) {
				var tmpClip = new Poly2();
				tmpClip.Closed = true;
				tmpClip.Points.Add(new Vector2(leftBottom.x - distanceLeft - 1.0, leftBottom.y - 1.0));
				tmpClip.Points.Add(new Vector2(leftBottom.x, leftBottom.y - 1.0));
				tmpClip.Points.Add(new Vector2(leftBottom.x, rightTop.y + 1.0));
				tmpClip.Points.Add(new Vector2(leftBottom.x - distanceLeft - 1.0, rightTop.y + 1.0));
				clip.Add(tmpClip);
			}
			if (!Util.NearZero(distanceRight)) {
				var tmpClip = new Poly2();
				tmpClip.Closed = true;
				tmpClip.Points.Add(new Vector2(rightTop.x, leftBottom.y - 1.0));
				tmpClip.Points.Add(new Vector2(rightTop.x + distanceRight + 1.0, leftBottom.y - 1.0));
				tmpClip.Points.Add(new Vector2(rightTop.x + distanceRight + 1.0, rightTop.y + 1.0));
				tmpClip.Points.Add(new Vector2(rightTop.x, rightTop.y + 1.0));
				clip.Add(tmpClip);
			}

			// ...subtract it from the hull polygon and use result as the shape contour
			var result = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, new Poly2Ex(tmp), clip);
			// The clipped outline is used only when the difference is exactly one valid polygon.
			// Otherwise the unclipped hull, overhangs included, becomes the contour.
			if (null != result && 1 == result.Count && result[0].IsValid) {
				result[0].Points.RemoveDuplicates(PointTolerance);
				contour.Points.AddRange(result[0].Points);
			}
			else {
				contour.Points.AddRange(tmp.Points);
			}
		} else {
			contour.Points.AddRange(tmp.Points);
		}
	}
	
#endregion Public member functions

#region Protected member functions
	/// <summary>
	/// Virtual so subclasses can choose a different subdivision. Here the count is 32, 48 or 64.
	/// </summary>
	protected virtual Int32 GetNumberOfSegments() {
		var nrOfSegments = DefaultNumberOfSegments; // default
		if (!Util.NearZero(distanceLeft)) {
			nrOfSegments += AdditionalNumberOfSegments;
		}
		if (!Util.NearZero(distanceRight)) {
			nrOfSegments += AdditionalNumberOfSegments;
		}

		return nrOfSegments;
	}
#endregion Protected member functions
} // class

/*
* ShapeArch.cs file end
*/
} // Cad.JalneRel.Geo2D
