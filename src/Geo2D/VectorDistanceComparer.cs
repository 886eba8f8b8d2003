/*
 * Sorts points by squared distance from a reference point that is copied at construction, so later
 * changes to the caller's vector do not affect ordering.
 */
using System.Collections.Generic;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// Orders points by their distance from a reference point, nearest first.
	/// </summary>
	public class VectorDistanceComparer : IComparer<Vector2>
	{
		private readonly Vector2 reference;

		public VectorDistanceComparer(Vector2 reference)
		{
			if (reference == null)
			{
				throw new BaseArgumentNullException("reference");
			}
			this.reference = new Vector2(reference);
		}

		public int Compare(Vector2 a, Vector2 b)
		{
			// Squares keep the same order as distances without a square root: from (0,0), (3,4)
			// gives 25 and (1,1) gives 2, so (1,1) sorts first.
			return SquaredDistance(a).CompareTo(SquaredDistance(b));
		}

		private double SquaredDistance(Vector2 v)
		{
			double dx = v.x - reference.x;
			double dy = v.y - reference.y;
			return dx * dx + dy * dy;
		}
	}
}
