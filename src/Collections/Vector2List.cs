using System;
using System.Collections.Generic;
using System.Drawing;
using Cad.CyUtil;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// A list of Vector2 points, as used for polygon and path outlines.
	/// </summary>
	[Serializable]
	public class Vector2List : List<Vector2>
	{
		public Vector2List()
		{
		}

		public Vector2List(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// The new list holds the same point instances as the source (no point is copied).
		/// </summary>
		public Vector2List(IEnumerable<Vector2> points) : base(points)
		{
		}

		public static implicit operator Vector2[](Vector2List list)
		{
			return (list == null) ? null : list.ToArray();
		}

		/// <summary>
		/// Appends the point and returns its index.
		/// </summary>
		public new int Add(Vector2 point)
		{
			base.Add(point);
			return Count - 1;
		}

		/// <summary>
		/// Appends all points of a closed outline, beginning at startIndex and wrapping round to
		/// the points before it. For example, source a,b,c,d with startIndex 2 adds c,d,a,b.
		/// </summary>
		public void AddRange(Vector2List source, int startIndex)
		{
			if (source == null)
			{
				throw new BaseArgumentNullException("source");
			}
			int count = source.Count;
			if (count == 0)
			{
				return;
			}
			if (startIndex < 0 || startIndex >= count)
			{
				throw new BaseArgumentOutOfRangeException("startIndex", startIndex, "Index must be within the source list.");
			}
			for (int i = 0; i < count; i++)
			{
				base.Add(source[(startIndex + i) % count]);
			}
		}

		/// <summary>
		/// Returns a deep copy: every point is cloned, null entries stay null.
		/// </summary>
		public Vector2List Copy()
		{
			Vector2List copy = new Vector2List(Count);
			foreach (Vector2 point in this)
			{
				copy.Add((point == null) ? null : (Vector2)point.Clone());
			}
			return copy;
		}

		/// <summary>
		/// Replaces the contents of this list with clones of the source points.
		/// </summary>
		public void CopyValuesFrom(Vector2List source)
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
		/// Returns the box enclosing all points; an empty list gives an empty box.
		/// </summary>
		public BBox2 GetBBox()
		{
			if (Count == 0)
			{
				return new BBox2();
			}
			double minX = this[0].x, minY = this[0].y, maxX = minX, maxY = minY;
			foreach (Vector2 p in this)
			{
				minX = Math.Min(minX, p.x);
				minY = Math.Min(minY, p.y);
				maxX = Math.Max(maxX, p.x);
				maxY = Math.Max(maxY, p.y);
			}
			return new BBox2(minX, minY, maxX, maxY);
		}

		/// <summary>
		/// Returns the list point closest to the given point (the first one on ties), or null for
		/// an empty list.
		/// </summary>
		public Vector2 GetNearestPoint(Vector2 point)
		{
			if (point == null)
			{
				throw new BaseArgumentNullException("point");
			}
			Vector2 nearest = null;
			double best = double.MaxValue;
			foreach (Vector2 p in this)
			{
				double dx = p.x - point.x;
				double dy = p.y - point.y;
				double d = dx * dx + dy * dy;
				if (d < best)
				{
					best = d;
					nearest = p;
				}
			}
			return nearest;
		}

		/// <summary>
		/// Returns the index of the first point near-equal to the given point (nearEqual true), or
		/// of the point itself (nearEqual false); -1 if there is none.
		/// </summary>
		public int IndexOf(Vector2 point, bool nearEqual)
		{
			if (!nearEqual)
			{
				return IndexOf(point);
			}
			if (point == null)
			{
				throw new BaseArgumentNullException("point");
			}
			for (int i = 0; i < Count; i++)
			{
				if (this[i].NearEqual(point))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// True if both lists have the same number of points and the points at each index are
		/// near-equal.
		/// </summary>
		public bool NearEqual(Vector2List other, double tolerance)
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
		/// Sorts the points in place by x, then by y.
		/// </summary>
		public void Quicksort()
		{
			Sort(delegate(Vector2 a, Vector2 b)
			{
				int c = a.x.CompareTo(b.x);
				return (c != 0) ? c : a.y.CompareTo(b.y);
			});
		}

		/// <summary>
		/// Removes every point that lies on the straight segment between its neighbours, within
		/// tolerance. When closed, the first and last points are tested with their neighbours
		/// across the wrap, and at least three points are kept; otherwise both end points stay.
		/// A closing point equal to the first point counts as lying on the segment and is removed.
		/// </summary>
		public void RemoveColinearPoints(bool closed, double tolerance)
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
					Vector2 prev = this[(i + Count - 1) % Count];
					Vector2 next = this[(i + 1) % Count];
					if (Vector2.DistanceToSegment(this[i], prev, next) <= tolerance)
					{
						RemoveAt(i);
						removed = true;
					}
				}
			}
		}

		public void RemoveColinearPoints(bool closed)
		{
			RemoveColinearPoints(closed, Util.GeoEps2D);
		}

		/// <summary>
		/// Removes each point that is near-equal to the point before it.
		/// </summary>
		public void RemoveDuplicates(double tolerance)
		{
			for (int i = Count - 1; i > 0; i--)
			{
				if (this[i].NearEqual(this[i - 1], tolerance))
				{
					RemoveAt(i);
				}
			}
		}

		public void RemoveDuplicates()
		{
			RemoveDuplicates(Util.GeoEps2D);
		}

		/// <summary>
		/// Removes all points near-equal to the given point.
		/// </summary>
		public void RemoveNearEqual(Vector2 point)
		{
			if (point == null)
			{
				throw new BaseArgumentNullException("point");
			}
			RemoveAll(p => p.NearEqual(point));
		}

		public PointF[] ToPointFs()
		{
			PointF[] result = new PointF[Count];
			for (int i = 0; i < Count; i++)
			{
				result[i] = new PointF((float)this[i].x, (float)this[i].y);
			}
			return result;
		}
	}
}
