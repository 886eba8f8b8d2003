/*
 * Marks which triangle edges in a list are shared with another triangle, storing the mark as a
 * bool in the Tag of the edge's first vertex: edge 0 runs p1 to p2, edge 1 p2 to p3 and edge 2 p3
 * to p1. FindNeighbours clears every mark and then compares each pair of triangles once, and an
 * edge already marked is not matched again.
 */
using System;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.HiddenLine
{
	public sealed class TriangleNeighbours
	{
		private TriangleNeighbours() {}

		// Set edge in t1 as used (if not done yet)
		public static void TriangleSetFlag(Triangle3 t, int edge, bool flag)
		{
			if(edge == 0)
				t.p1.Tag=flag;
			if(edge == 1)
				t.p2.Tag=flag;
			if(edge == 2)
				t.p3.Tag=flag;
		}

		// check if edge is used already
		public static bool TriangleGetFlag(Triangle3 t, int edge)
		{
			// p1's tag is read for edge 0 and for any number other than 1 or 2; a tag that is not
			// a bool counts as unmarked.
			object tag = t.p1.Tag;
			if(edge == 1)
				tag = t.p2.Tag;
			if(edge == 2)
				tag = t.p3.Tag;
			return (tag is bool && (bool)tag);
		}

		public static bool LinePointsNearEqual(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, double dTol)
		{
			// The edges match in the same or the opposite direction, with each pair of ends closer
			// than dTol in 3D.
			if(p1.GetDistanceTo(p3)< dTol && p2.GetDistanceTo(p4)< dTol)
				return true;
			if(p2.GetDistanceTo(p3)< dTol && p1.GetDistanceTo(p4)< dTol)
				return true;
			return false;
		}

		public static Vector3 TriangleGetVectorRef(Triangle3 t, int index)
		{
			// Any index other than 0 or 1 returns p3.
			if(index == 0)
				return t.p1;
			if(index == 1)
				return t.p2;
			return t.p3;
		}

		/// <summary>
		/// Marks the first pair of unmarked edges, one from each triangle, whose ends match, and
		/// then stops, so one call marks at most one edge per triangle.
		/// </summary>
		public static void TriangleSetNeighbourEdges(Triangle3 T1, Triangle3 T2, double dTol)
		{
			try
			{
                for (int i = 0; i < 3; i++)
                {
                    if (!TriangleGetFlag(T1, i))
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            if (!TriangleGetFlag(T2, j))
                            {
                                int i_next;
                                int j_next;
                                if (i == 2)
                                    i_next = 0;
                                else
                                    i_next = i + 1;
                                if (j == 2)
                                    j_next = 0;
                                else
                                    j_next = j + 1;
                                if (LinePointsNearEqual(TriangleGetVectorRef(T1, i),
                                    TriangleGetVectorRef(T1, i_next),
                                    TriangleGetVectorRef(T2, j),
                                    TriangleGetVectorRef(T2, j_next), dTol))
                                {
                                    TriangleSetFlag(T1, i, true);
                                    TriangleSetFlag(T2, j, true);
                                    return;
                                }
                            }
                        }
                    }
                }
			}
			catch(Exception e)
			{
                CyUtil.Logging.Log(null, e);
			}
		}

        /// <summary>
        /// Runs one comparison for each pair i &lt; j, which is n(n - 1) / 2 calls, so 4 triangles
        /// need 6; dTol is fixed at 1.0E-5.
        /// </summary>
        public static void FindNeighbours(Triangle3List tList)
        {

            double dTol = 1.0E-5;
            int num = tList.Count;
            bool flag = false;
            foreach (Triangle3 item in tList)
            {
                item.p1.Tag = flag;
                item.p2.Tag = flag;
                item.p3.Tag = flag;
            }
            for (int i = 0; i < num; i++)
            {
                for (int j = i + 1; j < num; j++)
                {
                    TriangleSetNeighbourEdges(tList[i], tList[j], dTol);
                }
            }
        }
	}// TriangleNeighbours
}// Cad.JalneRel.HiddenLine
