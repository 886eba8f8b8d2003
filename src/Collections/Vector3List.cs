using System;
using System.Collections.Generic;
using Cad.CyUtil;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// A list of Vector3 points, as used for 3D polygon outlines and normals.
	/// </summary>
	[Serializable]
	public class Vector3List : List<Vector3>
	{
		public Vector3List()
		{
		}

		public Vector3List(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// Returns a deep copy: every point is cloned, null entries stay null.
		/// </summary>
		public Vector3List Copy()
		{
			Vector3List copy = new Vector3List(Count);
			foreach (Vector3 point in this)
			{
				copy.Add((point == null) ? null : (Vector3)point.Clone());
			}
			return copy;
		}

		/// <summary>
		/// Replaces the contents of this list with clones of the source points.
		/// </summary>
		public void CopyValuesFrom(Vector3List source)
		{
			if (source == null)
			{
				throw new BaseArgumentNullException("source");
			}
			if (source == this)
			{
				return;
			}
			Clear();
			AddRange(source.Copy());
		}

		/// <summary>
		/// Returns the box enclosing all points.
		/// </summary>
		public BBox3 GetBBox()
		{
			if (Count == 0)
			{
				throw new BaseInvalidOperationException("Bounding box of an empty point list.");
			}
			Vector3 p0 = this[0];
			double minX = p0.x, minY = p0.y, minZ = p0.z, maxX = minX, maxY = minY, maxZ = minZ;
			foreach (Vector3 p in this)
			{
				minX = Math.Min(minX, p.x);
				minY = Math.Min(minY, p.y);
				minZ = Math.Min(minZ, p.z);
				maxX = Math.Max(maxX, p.x);
				maxY = Math.Max(maxY, p.y);
				maxZ = Math.Max(maxZ, p.z);
			}
			return new BBox3(minX, minY, minZ, maxX, maxY, maxZ);
		}

		/// <summary>
		/// True if both lists have the same number of points and the points at each index are
		/// near-equal.
		/// </summary>
		public bool NearEqual(Vector3List other, double tolerance)
		{
			if (other == null || other.Count != Count)
			{
				return false;
			}
			for (int i = 0; i < Count; i++)
			{
				if (!this[i].NearEqual(other[i], tolerance))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Removes every point that lies on the straight segment between its neighbours, within
		/// Util.GeoEps3D. When closed, the first and last points are tested with their neighbours
		/// across the wrap, and at least three points are kept; otherwise both end points stay.
		/// </summary>
		public void RemoveColinearPoints(bool closed)
		{
			bool removed = true;
			while (removed)
			{
				removed = false;
				int last = closed ? Count - 1 : Count - 2;
				int first = closed ? 0 : 1;
				for (int i = last; i >= first; i--)
				{
					if (closed && Count <= 3)
					{
						return;
					}
					Vector3 prev = this[(i + Count - 1) % Count];
					Vector3 next = this[(i + 1) % Count];
					if (Vector3.OnLineSegment(this[i], prev, next, Util.GeoEps3D))
					{
						RemoveAt(i);
						removed = true;
					}
				}
			}
		}

		/// <summary>
		/// Removes each point that is near-equal (Vector3.NearEqual) to the point before it.
		/// </summary>
		public void RemoveDuplicates()
		{
			for (int i = Count - 1; i > 0; i--)
			{
				if (this[i].NearEqual(this[i - 1]))
				{
					RemoveAt(i);
				}
			}
		}
	}
}
