using System;
using Cad.JalneRel.Collections;
using Cad.CyUtil;
using Clipper2Lib;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// 2D boolean operations on polygons, based on the Clipper2 library.
	/// </summary>
	public static class Poly2Clipper
	{
		/// <summary>
		/// The boolean operations supported by <see cref="Clip"/>.
		/// </summary>
		public enum OperationType
		{
			/// <summary>Subject minus clip.</summary>
			Difference
		}

		// Decimal places kept by Clipper2, taken from the 2D geometry tolerance (1e-5 gives 5).
		private static readonly int Precision = (int)Math.Round(-Math.Log10(Util.GeoEps2D));

		/// <summary>
		/// Applies a boolean operation to the contours of <paramref name="subject"/> (external
		/// contours and holes) and the polygons of <paramref name="clip"/>.
		/// </summary>
		/// <returns>
		/// One closed polygon per resulting contour: external contours wind counter-clockwise,
		/// holes clockwise, as in <see cref="Poly2Ex"/>. The points are new and carry no tag.
		/// </returns>
		public static Poly2List Clip(OperationType operation, Poly2Ex subject, Poly2List clip)
		{
			if (subject == null)
			{
				throw new BaseArgumentNullException("subject");
			}
			if (clip == null)
			{
				throw new BaseArgumentNullException("clip");
			}
			if (operation != OperationType.Difference)
			{
				throw new BaseArgumentOutOfRangeException("operation", operation, "Unknown operation.");
			}

			// Subject contours keep their own winding, which tells external contours from holes.
			// Under the positive fill rule only area wound more often counter-clockwise than
			// clockwise is kept, so a hole never adds area, not even one outside the contour.
			PathsD subjectPaths = new PathsD(subject.ContourCount);
			foreach (Poly2 poly in subject.Contours)
			{
				subjectPaths.Add(ToPath(poly));
			}

			// Clip polygons are all made counter-clockwise, so overlapping ones add up instead of
			// cancelling each other, and a clockwise one still cuts.
			PathsD clipPaths = new PathsD(clip.Count);
			foreach (Poly2 poly in clip)
			{
				PathD path = ToPath(poly);
				clipPaths.Add(Clipper.IsPositive(path) ? path : Clipper.ReversePath(path));
			}

			PathsD resultPaths = Clipper.BooleanOp(ClipType.Difference, subjectPaths, clipPaths, FillRule.Positive, Precision);

			// Clipper2 returns external contours with positive area (counter-clockwise) and holes
			// with negative area (clockwise), matching the winding rule of Poly2Ex.
			Poly2List result = new Poly2List(resultPaths.Count);
			foreach (PathD path in resultPaths)
			{
				Poly2 poly = new Poly2(path.Count, true);
				foreach (PointD p in path)
				{
					poly.Points.Add(new Vector2(p.x, p.y));
				}
				result.Add(poly);
			}
			return result;
		}

		private static PathD ToPath(Poly2 poly)
		{
			PathD path = new PathD(poly.PointCount);
			foreach (Vector2 v in poly.Points)
			{
				path.Add(new PointD(v.x, v.y));
			}
			return path;
		}
	}
}
