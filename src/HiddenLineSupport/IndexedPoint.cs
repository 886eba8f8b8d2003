using System;
using System.Collections;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.HiddenLine;
using Cad.JalneRel.HiddenLine.Tools;

namespace HiddenLineSupport
{

    #region class IndexedPoint

    /// <summary>
    /// Pairs a 2D point with the position it held before sorting. The sorts in PolyLineBuilder read
    /// Index back to build their old-to-new index maps.
    /// </summary>
    internal class IndexedPoint
    {
        public int Index;
        public Vector2 Point;

        public IndexedPoint(Vector2 p, int n)
        {
            this.Index = n;
            this.Point = new Vector2(p);
        }

        /// <summary>
        /// Overwrites both fields in place instead of swapping references. The shell sorts use this
        /// with a scratch instance to exchange two slots, so each slot keeps its own IndexedPoint
        /// object for the whole sort.
        /// </summary>
        public void CopyValuesFrom(IndexedPoint src)
        {
            this.Index = src.Index;
            this.Point.CopyValuesFrom(src.Point);
        }
    }
    #endregion

    #region class DoubleList2
    /// <summary>
    /// ArrayList with typed overloads that box each double. Because the overloads are declared in
    /// this class, C# picks them over ArrayList's object overloads whenever the argument converts
    /// to double. IndexOf, Contains and Remove compare boxed values with Equals, so a stored 1.0
    /// matches a searched 1.0.
    /// </summary>
    internal class DoubleList2 : ArrayList
    {

        public DoubleList2(int c)
            : base(c)
        {
        }

        public virtual void Insert(int i, double val)
        {
            base.Insert(i, val);
        }

        public virtual void Add(double val)
        {
            base.Add(val);
        }
        public virtual int IndexOf(double val)
        {
            return base.IndexOf(val);
        }
        public virtual bool Contains(double val)
        {
            return base.Contains(val);
        }
        public virtual void Remove(double val)
        {
            base.Remove(val);
        }

        /// <summary>
        /// Hides the object indexer. The getter unboxes, so it throws InvalidCastException if an
        /// element of another type was stored through an ArrayList-typed reference.
        /// </summary>
        public new double this[int i]
        {
            get { return (double)base[i]; }
            set { base[i] = value; }
        }
    }
    #endregion

    #region class IntegerList
    /// <summary>
    /// Same pattern for int. Unboxing in the indexer needs an exact boxed int, so a boxed long or
    /// double stored through ArrayList throws on read.
    /// </summary>
    internal class IntegerList : ArrayList
    {

        public IntegerList(int c)
            : base(c)
        {
        }

        public virtual void Insert(int i, int val)
        {
            base.Insert(i, val);
        }

        public virtual void Add(int val)
        {
            base.Add(val);
        }
        public virtual int IndexOf(int val)
        {
            return base.IndexOf(val);
        }
        public virtual bool Contains(int val)
        {
            return base.Contains(val);
        }
        public virtual void Remove(int val)
        {
            base.Remove(val);
        }

        public new int this[int i]
        {
            get { return (int)base[i]; }
            set { base[i] = value; }
        }
    }
    #endregion

    #region class FaceList
    /// <summary>
    /// Typed list of faces. Face does not override Equals, so IndexOf, Contains and Remove match by
    /// reference, not by equal contents.
    /// </summary>
    internal class FaceList : ArrayList
    {
        public FaceList(int c)
            : base(c)
        {
        }

        public virtual void Insert(int i, Face face)
        {
            base.Insert(i, face);
        }

        public virtual void Add(Face face)
        {
            base.Add(face);
        }

        public virtual int IndexOf(Face face)
        {
            return base.IndexOf(face);
        }

        public virtual bool Contains(Face face)
        {
            return base.Contains(face);
        }

        public virtual void Remove(Face face)
        {
            base.Remove(face);
        }

        public new Face this[int i]
        {
            get { return (Face)base[i]; }
            set { base[i] = value; }
        }
    }
    #endregion

    #region class Face
    /// <summary>
    /// One triangle or quadrilateral of a mesh. Its corners hold no coordinates: each CornerIndex
    /// points separately into the parent's XCoords, YCoords and ZCoords arrays, so a face only has
    /// a shape together with its parent.
    /// </summary>
    internal class Face
    {
        public object tag;
        public int flag;

        /// <summary>
        /// Plane through the face, set by createPlane. It stays null when the face is degenerate or
        /// createPlane failed.
        /// </summary>
        public hPlane plane;
        public CornerIndex[] corners;
        public HiddenLineProcessor parent;

        /// <summary>
        /// Only the array is allocated, and its entries stay null until the caller fills every
        /// corner. GetCoord throws before that, and createPlane logs the failure and leaves plane
        /// null.
        /// </summary>
        public Face(HiddenLineProcessor parent, int cntCorners)
        {
            if (cntCorners != 3 && cntCorners != 4)
            {
                throw new Exception("indvalid count of corners (only 3 or 4 are permisible)");
            }
            this.parent = parent;
            corners = new CornerIndex[cntCorners];
        }

        /// <summary>
        /// Runs CopyValues with this as the target, so the new face gets its own plane and corner
        /// objects but shares parent and tag.
        /// </summary>
        public Face(Face src)
        {
            CopyValues(this, src);
        }

        /// <summary>
        /// Copies b into a. Plane and corners are rebuilt as new objects, so later edits on either
        /// face do not reach the other; parent and tag are shared references. When b.plane is null,
        /// a.plane is left as it was rather than cleared.
        /// </summary>
        public static void CopyValues(Face a, Face b)
        {
            a.tag = b.tag;
            a.flag = b.flag;
            if (b.plane != null)
            {
                a.plane = new hPlane(b.plane);
            }
            a.corners = new CornerIndex[b.corners.Length];
            for (int i = 0; i < b.corners.Length; i++)
            {
                a.corners[i] = new CornerIndex(b.corners[i]);
            }
            a.parent = b.parent;
        }

        /// <summary>
        /// Each axis uses its own index from the corner, so X, Y and Z may come from different
        /// slots of the parent arrays.
        /// </summary>
        public Vector3 GetCoord(int index)
        {
            return new Vector3(parent.XCoords[corners[index].indexX], parent.YCoords[corners[index].indexY], parent.ZCoords[corners[index].indexZ]);
        }

        public double CoordX(int index)
        {
            return parent.XCoords[corners[index].indexX];
        }
        public double CoordY(int index)
        {
            return parent.YCoords[corners[index].indexY];
        }
        public double CoordZ(int index)
        {
            return parent.ZCoords[corners[index].indexZ];
        }

        /// <summary>
        /// calculate an unit normal, distance to origin and create an face-plane
        /// </summary>	
        public void createPlane()
        {
            try
            {
                // calculate normal 
                Vector3 va;
                Vector3 vb;

                // For a triangle, the two edge vectors run from corner 1 to corners 2 and 0. For
                // example, p0=(0,1,0), p1=(0,0,0) and p2=(1,0,0) give va=(1,0,0), vb=(0,1,0) and a
                // cross product of (0,0,1).
                if (corners.Length == 3)
                {
                    va = new Vector3(parent.XCoords[corners[2].indexX] - parent.XCoords[corners[1].indexX],
                       parent.YCoords[corners[2].indexY] - parent.YCoords[corners[1].indexY],
                       parent.ZCoords[corners[2].indexZ] - parent.ZCoords[corners[1].indexZ]);

                    vb = new Vector3(parent.XCoords[corners[0].indexX] - parent.XCoords[corners[1].indexX],
                        parent.YCoords[corners[0].indexY] - parent.YCoords[corners[1].indexY],
                        parent.ZCoords[corners[0].indexZ] - parent.ZCoords[corners[1].indexZ]);
                }
                else
                {
                    // For a quadrilateral, the two diagonals 0→2 and 1→3 are crossed, so all four
                    // corners take part in the normal rather than one corner's two edges.
                    va = new Vector3(parent.XCoords[corners[2].indexX] - parent.XCoords[corners[0].indexX],
                       parent.YCoords[corners[2].indexY] - parent.YCoords[corners[0].indexY],
                       parent.ZCoords[corners[2].indexZ] - parent.ZCoords[corners[0].indexZ]);

                    vb = new Vector3(parent.XCoords[corners[3].indexX] - parent.XCoords[corners[1].indexX],
                        parent.YCoords[corners[3].indexY] - parent.YCoords[corners[1].indexY],
                        parent.ZCoords[corners[3].indexZ] - parent.ZCoords[corners[1].indexZ]);
                }
                Vector3 vd = Vector3.CrossProduct(va, vb);

                // The cross product's length equals twice the area of the triangle, or of a planar
                // quad. This test therefore drops faces whose doubled area is below
                // DistanceTolerance, such as faces with collinear corners; in the example above n
                // is 1.
                double n = vd.Length;
                if (n < parent.DistanceTolerance)
                {
                    this.plane = null;
                    return;
                }

                Vector3 p1 = this.GetCoord(1);
                // Dividing by n gives a unit normal, and the offset is chosen so that normal·p1 +
                // distance = 0. In the example above the plane has normal (0,0,1) and distance 0.
                this.plane = new hPlane(vd / n, -Vector3.DotProduct(vd, p1) / n);
            }
            catch (Exception ex)
            {
                // Any failure, such as a corner index outside the parent arrays, is logged and
                // leaves the face without a plane instead of propagating.
                Cad.CyUtil.Logging.Log(this, ex);
                this.plane = null;
            }
        }
    }
    #endregion

    #region class FaceBounds

    /// <summary>
    /// Per-face data: an axis-aligned box around the face's corners, and in nDir the index in
    /// parent.normals of the direction entry made for each edge. Next lets instances be chained
    /// into a linked list.
    /// </summary>
    internal class FaceBounds
    {

        public HiddenLineProcessor parent;
        public int faceInd;
        public int[] nDir;
        public Vector3 boxMin = new Vector3();
        public Vector3 boxMax = new Vector3();
        public FaceBounds Next;

        /// <summary>
        /// calMinMax and calDirections both read parent.faces[faceInd], so the face must already be
        /// in that list with its corners set. A failed edge direction throws out of the
        /// constructor.
        /// </summary>
        public FaceBounds(HiddenLineProcessor parent, int faceInd)
        {
            this.parent = parent;
            this.faceInd = faceInd;

            this.calMinMax();
            this.calDirections();
        }

        /// <summary>
        /// Seeds the box with corner 0 and widens it by the other corners. For example, corners
        /// (0,2,1), (3,-1,1) and (1,1,4) give boxMin (0,-1,1) and boxMax (3,2,4).
        /// </summary>
        private void calMinMax()
        {
            Face f = parent.faces[faceInd];
            boxMin.x = boxMax.x = f.CoordX(0);
            boxMin.y = boxMax.y = f.CoordY(0);
            boxMin.z = boxMax.z = f.CoordZ(0);

            for (int i = 1; i < f.corners.Length; i++)
            {
                boxMin.x = System.Math.Min(boxMin.x, f.CoordX(i));
                boxMin.y = System.Math.Min(boxMin.y, f.CoordY(i));
                boxMin.z = System.Math.Min(boxMin.z, f.CoordZ(i));

                boxMax.x = System.Math.Max(boxMax.x, f.CoordX(i));
                boxMax.y = System.Math.Max(boxMax.y, f.CoordY(i));
                boxMax.z = System.Math.Max(boxMax.z, f.CoordZ(i));
            }
        }

        /// <summary>
        /// Edge n runs from corner n to corner n+1, and the last edge wraps to corner 0, so a quad
        /// yields edges 0→1, 1→2, 2→3 and 3→0.
        /// </summary>
        private void calDirections()
        {

            Face f = parent.faces[faceInd];
            nDir = new int[f.corners.Length];
            for (int n = 0; n < f.corners.Length; n++)
            {
                int m = n + 1;
                if (m >= f.corners.Length) m = 0;

                // The count is read before the call, so nDir[n] is the index that an entry
                // appended by AddNormalDirection takes.
                nDir[n] = parent.normals.Count;
                if (!parent.AddNormalDirection(f.GetCoord(n), f.GetCoord(m)))
                {
                    throw new Exception("cant create an edge direction");
                }
            }
        }
    }
    #endregion

    #region class CornerIndex

    /// <summary>
    /// Indices of one corner into the parent's separate X, Y and Z coordinate arrays.
    /// </summary>
    internal class CornerIndex
    {

        public int indexX;
        public int indexY;
        public int indexZ;

        /// <summary>
        /// Uses one index for all three arrays, for coordinates stored in parallel at the same
        /// position.
        /// </summary>
        public CornerIndex(int i)
        {
            indexX = indexY = indexZ = i;
        }

        public CornerIndex(int x, int y, int z)
        {
            this.indexX = x;
            this.indexY = y;
            this.indexZ = z;
        }

        public CornerIndex(CornerIndex src)
        {
            CopyValues(this, src);
        }

        public static void CopyValues(CornerIndex a, CornerIndex b)
        {
            a.indexX = b.indexX;
            a.indexY = b.indexY;
            a.indexZ = b.indexZ;
        }
    }
    #endregion
}

namespace Cad.JalneRel.HiddenLine.Tools
{

    #region class plane
    /// <summary>
    /// Plane in the form normal·p + distance = 0. ZCoordinate and RayIntersection rely on this sign
    /// convention, which is the one Face.createPlane produces.
    /// </summary>
    public class hPlane
    {
        public Vector3 normal;
        public double distance;

        /// <summary>
        /// Keeps the given normal object itself, so later changes to that vector change the plane.
        /// </summary>
        public hPlane(Vector3 normal, double distance)
        {
            this.normal = normal;
            this.distance = distance;
        }

        public hPlane(hPlane src)
        {
            this.normal = new Vector3(src.normal);
            this.distance = src.distance;
        }

        /// <summary>
        /// Solves normal.x·x + normal.y·y + normal.z·z + distance = 0 for z, ignoring v.z. For
        /// normal (0,0,1) and distance -5 the result is 5 for any x and y. A zero normal.z gives an
        /// infinite or NaN result, since double division does not throw.
        /// </summary>
        public double ZCoordinate(Vector3 v)
        {
            // now we need to find the z-coordinate of that point on the plane
            return -(normal.x * v.x + normal.y * v.y + distance) / (normal.z);
        }

        /// <summary>
        /// Points on the line are p1 + s·v, and putting that into the plane equation gives s =
        /// (normal·p1 + distance) / (−normal·v). With the plane z = 5 (normal (0,0,1), distance
        /// -5), p1 = (0,0,0) and v = (0,0,2): n1 = -5, n2 = -2 and s = 2.5, so the result is
        /// (0,0,5).
        /// </summary>
        public Vector3 RayIntersection(Vector3 p1, Vector3 v, double eps)
        {
            double n1 = Vector3.DotProduct(p1, this.normal) + this.distance;
            double n2 = -Vector3.DotProduct(v, this.normal);

            // A direction nearly parallel to the plane gives |n2| at or below eps, and the method
            // returns null. The sign of s is not checked, so points that lie along −v from p1 are
            // returned too.
            if (Math.Abs(n2) > eps)
            {
                double s = n1 / n2;

                return new Vector3(	p1.x + (s * v.x),
                                    p1.y + (s * v.y),
                                    p1.z + (s * v.z));
            }
            else{
                return null;
            }
        }

    }
    #endregion
}

namespace HiddenLineSupport
{

    #region class IndexEdge
    /// <summary>
    /// A pair of indices into a point list, as used by PolyLineBuilder. The parameterless
    /// constructor marks both ends as -1.
    /// </summary>
    internal class IndexEdge
    {
        public object tag;
        public int StartIndex;
        public int EndIndex;

        public IndexEdge()
        {
            tag = null;
            this.StartIndex = -1;
            this.EndIndex = -1;
        }

        public IndexEdge(int n1, int n2)
        {
            tag = null;
            this.StartIndex = n1;
            this.EndIndex = n2;
        }

    }
    #endregion

    #region class IndexEdgeList
    /// <summary>
    /// Typed list of edges. IndexOf, Contains and Remove match by reference.
    /// </summary>
    internal class IndexEdgeList : ArrayList
    {
        public IndexEdgeList(int c)
            : base(c)
        {
        }

        public virtual void Insert(int i, IndexEdge face)
        {
            base.Insert(i, face);
        }

        public virtual void Add(IndexEdge face)
        {
            base.Add(face);
        }

        public virtual int IndexOf(IndexEdge face)
        {
            return base.IndexOf(face);
        }

        public virtual bool Contains(IndexEdge face)
        {
            return base.Contains(face);
        }

        public virtual void Remove(IndexEdge face)
        {
            base.Remove(face);
        }

        public new IndexEdge this[int i]
        {
            get { return (IndexEdge)base[i]; }
            set { base[i] = value; }
        }
    }
    #endregion

    #region class Segment
    /// <summary>
    /// A 3D segment belonging to face faceInd and carrying a tag that PolyLineBuilderList groups
    /// by. Both constructors build new Vector3 objects from the given points.
    /// </summary>
    internal class Segment
    {
        public object tag;
        public int faceInd;

        public Vector3 StartPoint;
        public Vector3 EndPoint;

        public Segment(int faceInd, object tag, Vector3 p1, Vector3 p2)
        {
            this.tag = tag;
            this.faceInd = faceInd;
            this.StartPoint = new Vector3(p1);
            this.EndPoint = new Vector3(p2);
        }

        /// <summary>
        /// Takes its face index and end points from the HiddenSegment's faceInd, p1 and p2.
        /// </summary>
        public Segment(HiddenSegment edge, object tag)
        {
            this.tag = tag;
            this.faceInd = edge.faceInd;
            this.StartPoint = new Vector3(edge.p1);
            this.EndPoint = new Vector3(edge.p2);
        }
    }
    #endregion

    #region class SegmentList
    internal class SegmentList : ArrayList
    {
        public SegmentList(int c)
            : base(c)
        {
        }

        public virtual void Insert(int i, Segment face)
        {
            base.Insert(i, face);
        }

        public virtual void Add(Segment face)
        {
            base.Add(face);
        }

        public virtual int IndexOf(Segment face)
        {
            return base.IndexOf(face);
        }

        public virtual bool Contains(Segment face)
        {
            return base.Contains(face);
        }

        public virtual void Remove(Segment face)
        {
            base.Remove(face);
        }

        public new Segment this[int i]
        {
            get { return (Segment)base[i]; }
            set { base[i] = value; }
        }
    }
    #endregion

    #region class PolyLineBuilder
    /// <summary>
    /// Joins the segments collected in segs into 2D polylines. BuildGraph projects each segment
    /// with the parent's Offset, PrepareProjected2DSegments merges endpoints within
    /// PlaneDistanceTolerance and renumbers the edges, and FindPolyLines walks the resulting graph.
    /// points2d and primLines are rebuilt on each BuildGraph call.
    /// </summary>
    internal class PolyLineBuilder
    {
        private HiddenLineProcessor parent;
        public SegmentList segs;
        private Vector2List points2d;
        private IndexEdgeList primLines;

        public PolyLineBuilder(HiddenLineProcessor parent)
        {
            this.parent = parent;
            this.segs = new SegmentList(10);
        }

        /// <summary>
        /// Shell-sorts points2d by x and writes the sorted points back in place. arr maps each
        /// original index to its sorted index. idx lists the start of every run of points whose x
        /// lies within PlaneDistanceTolerance of the run's first point, and ends with
        /// points2d.Count. Returns false for an empty list.
        /// </summary>
        private bool bucketSortPoints2d(out int[] arr, out IntegerList idx)
        {
            arr = null;
            idx = null;
            int lenPoints2d = points2d.Count;

            if (lenPoints2d < 1)
            {
                return false;
            }

            arr = new int[lenPoints2d];
            idx = new IntegerList(10);

            int i, j;

            IndexedPoint tmpSortP = new IndexedPoint(new Vector2(), 0);

            IndexedPoint[] pntList = new IndexedPoint[lenPoints2d];

            for (i = 0; i < lenPoints2d; i++)
            {
                pntList[i] = new IndexedPoint(points2d[i], i);
            }

            // Uses the gap sequence n/2, n/4, ..., 1 and exchanges elements by value through
            // tmpSortP. Points with equal x may end up in any order.
            for (int increment = lenPoints2d / 2; increment > 0; increment /= 2)
            {
                for (i = increment; i < lenPoints2d; i++)
                {
                    for (j = i - increment; j >= 0 && pntList[j].Point.x > pntList[j + increment].Point.x; j -= increment)
                    {
                        tmpSortP.CopyValuesFrom(pntList[j]);
                        pntList[j].CopyValuesFrom(pntList[j + increment]);
                        pntList[j + increment].CopyValuesFrom(tmpSortP);

                    }
                }
            }

            // Example with tolerance 0.01 and sorted x values 0, 0.005, 0.012, 0.03. 0.012 is more
            // than 0.01 from the run start 0, so a run starts at 2, and 0.03 starts one at 3. idx
            // becomes 0, 2, 3, 4, and the stored x values become 0, 0, 0.012, 0.03.
            Vector2 tmpPnt = new Vector2(pntList[0].Point);
            j = 0;
            idx.Add(0);
            for (i = 0; i < lenPoints2d; i++)
            {
                points2d[i].CopyValuesFrom(pntList[i].Point);
                arr[pntList[i].Index] = i;

                if (System.Math.Abs(tmpPnt.x - pntList[i].Point.x) > parent.PlaneDistanceTolerance)
                {
                    tmpPnt.CopyValuesFrom(pntList[i].Point);
                    idx.Add(i);
                }

                // Snaps each x to its run's first x, so later comparisons within a run see
                // identical x values.
                points2d[i].x = tmpPnt.x;
            }
            // The final entry lets callers treat idx[j] to idx[j+1] as a half-open range for every
            // run, the last one included.
            idx.Add(lenPoints2d);

            pntList = null;
            return true;
        }

        /// <summary>
        /// Does for one x run, the range npA to npB, what bucketSortPoints2d does for the whole
        /// list, but on y. It shell-sorts, snaps each y to the first y of its group within
        /// tolerance, and records in arr the new position of the point that started at npA + k.
        /// Entries outside the range are left alone, and any exception yields false.
        /// </summary>
        private bool Check3DPoints(int npA, int npB, ref Vector2List points2d, ref int[] arr)
        {
            try
            {
                int lenP = npB - npA;
                if (lenP < 1)
                {
                    return true;
                }

                int i, j;

                IndexedPoint tmpSortP = new IndexedPoint(new Vector2(), 0);

                IndexedPoint[] pntList = new IndexedPoint[lenP];

                for (i = 0; i < lenP; i++)
                {
                    // Reads through the field, while the writes below go through the ref
                    // parameter. PrepareProjected2DSegments passes this.points2d, so both name the
                    // same list.
                    pntList[i] = new IndexedPoint(this.points2d[npA + i], i);
                }

                for (int increment = lenP / 2; increment > 0; increment /= 2)
                {
                    for (i = increment; i < lenP; i++)
                    {
                        for (j = i - increment; j >= 0 && pntList[j].Point.y > pntList[j + increment].Point.y; j -= increment)
                        {
                            tmpSortP.CopyValuesFrom(pntList[j]);
                            pntList[j].CopyValuesFrom(pntList[j + increment]);
                            pntList[j + increment].CopyValuesFrom(tmpSortP);

                        }
                    }
                }

                // Groups are measured from their first point, as in the x pass. With tolerance
                // 0.01, y values 0, 0.008 and 0.02 snap to 0, 0 and 0.02.
                Vector2 tmpPnt = new Vector2(pntList[0].Point);
                j = 0;
                for (i = 0; i < lenP; i++)
                {
                    points2d[npA + i].CopyValuesFrom(pntList[i].Point);
                    arr[npA + pntList[i].Index] = npA + i;

                    if (System.Math.Abs(tmpPnt.y - pntList[i].Point.y) > parent.PlaneDistanceTolerance)
                    {
                        tmpPnt.CopyValuesFrom(pntList[i].Point);
                    }

                    points2d[npA + i].y = tmpPnt.y;
                    arr[npA + pntList[i].Index] = npA + i;
                }

                pntList = null;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the raw projected points into a merged point set in three steps. It sorts and
        /// snaps by x, sorts and snaps by y inside each x run, then folds neighbours that match
        /// within tolerance into one point. Edges in primLines are renumbered after each step,
        /// zero-length edges are dropped, and each edge is stored with the smaller index first.
        /// </summary>
        private bool PrepareProjected2DSegments()
        {

            int[] arr = null;   // ganzes Array 0...nVertices-1 
            IntegerList idx = null; // Pointer to Vertex i , arr[i]

            // sorts in X then in Y and remove duplicates points
            if (!bucketSortPoints2d(out arr, out idx))
            {
                return false;
            }

            int i;

            // Here arr maps each original index to its x-sorted index.
            for (i = 0; i < this.primLines.Count; i++)
            {
                IndexEdge b = this.primLines[i];
                b.StartIndex = arr[b.StartIndex];
                b.EndIndex = arr[b.EndIndex];
            }

            // arr is reused for the y pass, where it maps x-sorted positions to final positions;
            // it starts as the identity.
            for (i = 0; i < arr.Length; i++)
            {
                arr[i] = i;
            }

            for (int j = 0; j < idx.Count - 1; j++)
            {
                if (!Check3DPoints(idx[j], idx[j + 1], ref this.points2d, ref arr))
                {
                    return false;
                }
            }

            // Second renumbering, from x-sorted to fully sorted positions.
            for (i = 0; i < this.primLines.Count; i++)
            {
                IndexEdge b = this.primLines[i];
                b.StartIndex = arr[b.StartIndex];
                b.EndIndex = arr[b.EndIndex];
            }

            idx = null;

            // After both passes, points with the same snapped x and y are adjacent, so one scan
            // against the last kept point folds them. arr then maps each sorted index to its index
            // in the merged list. For example, snapped points (0,0), (0,0), (0,0.02) become two
            // points, and arr becomes 0, 0, 1.
            int ip = 0;
            arr[ip] = 0;
            Vector2 tmpPnt = new Vector2(this.points2d[0]);
            Vector2List tmpPoints2d = new Vector2List();

            tmpPoints2d.Add(this.points2d[0]);


            for (i = 1; i < this.points2d.Count; i++)
            {
                if (System.Math.Abs(this.points2d[i].x - tmpPnt.x) > this.parent.PlaneDistanceTolerance
                 || System.Math.Abs(this.points2d[i].y - tmpPnt.y) > this.parent.PlaneDistanceTolerance)
                {
                    tmpPoints2d.Add(this.points2d[i]);
                    tmpPnt.CopyValuesFrom(this.points2d[i]);
                    ip++;
                }
                arr[i] = ip;
            }

            this.points2d = tmpPoints2d;

            // An edge whose two ends merged into one point is dropped. The rest are stored with
            // the smaller index first, so the same pair always looks the same. Duplicate pairs are
            // kept here and are folded when FindPolyLines fills its neighbour rows.
            IndexEdgeList tmpSegList = new IndexEdgeList(10);

            foreach (IndexEdge b in this.primLines)
            {
                int start = arr[b.StartIndex];
                int end = arr[b.EndIndex];
                if (start != end)
                {
                    if (start > end)
                    {
                        tmpSegList.Add(new IndexEdge(end, start));
                    }
                    else
                    {
                        tmpSegList.Add(new IndexEdge(start, end));
                    }
                }
            }
            this.primLines = tmpSegList;

            return true;
        }

        /// <summary>
        /// Each segment adds two new points, shifted by parent.Offset and carrying the segment's
        /// tag, plus one edge between them. Shared ends are not looked up here: two segments
        /// meeting at a point give four points, which PrepareProjected2DSegments later merges to
        /// three. Returns false when segs is empty.
        /// </summary>
        internal bool BuildGraph()
        {
            this.points2d = new Vector2List();
            this.primLines = new IndexEdgeList(10);

            foreach (Segment seg in this.segs)
            {
                this.points2d.Add(new Vector2(seg.StartPoint.x + this.parent.Offset.x,
                                              seg.StartPoint.y + this.parent.Offset.y, seg.tag));

                this.points2d.Add(new Vector2(seg.EndPoint.x + this.parent.Offset.x,
                                              seg.EndPoint.y + this.parent.Offset.y, seg.tag));

                this.primLines.Add(new IndexEdge(this.points2d.Count - 2, this.points2d.Count - 1));
            }

            return this.PrepareProjected2DSegments();
        }

        /// <summary>
        /// Extends polyList along the edge n1→n2 and removes that edge from both neighbour rows. It
        /// then continues from n2 along n2's first remaining neighbour until it reaches a point
        /// with no unused edges. The first call of a walk, with nPoly 0, stores both ends.
        /// </summary>
        private void findConnectedPoints(int n1, int n2,
                                         ref int[][] arr, ref int[] cntConns, ref int nPoly, ref int[] polyList)
        {
            int i, j, k;
            if (nPoly == 0)
            {
                polyList[nPoly++] = n1;
                polyList[nPoly++] = n2;
            }
            else
            {
                // Both directions are scaled by their |x|+|y| length. If they are parallel (cross
                // product within DistanceTolerance) and point the same way (dot product above it),
                // n2 replaces the last point instead of adding a corner. Example: for points
                // 0=(0,0), 1=(1,0) and 2=(2,0), the step 1→2 gives v0 = v1 = (1,0), so [0,1]
                // becomes [0,2].
                Vector2 v0 = this.points2d[polyList[nPoly - 1]] - this.points2d[polyList[nPoly - 2]];
                double m0 = System.Math.Abs(v0.x) + System.Math.Abs(v0.y);
                v0 /= m0;
                Vector2 v1 = this.points2d[n2] - this.points2d[polyList[nPoly - 1]];
                double m1 = System.Math.Abs(v1.x) + System.Math.Abs(v1.y);
                v1 /= m1;

                if (System.Math.Abs(v0.x * v1.y - v0.y * v1.x) <= parent.DistanceTolerance && v0.x * v1.x + v0.y * v1.y > parent.DistanceTolerance)
                {
                    polyList[nPoly - 1] = n2;
                }
                else
                {
                    polyList[nPoly++] = n2;
                }
            }

            // Removing n2 from n1's row shifts later entries left; the last slot takes a wrapped
            // value but lies outside the reduced count. The same is done for n1 in n2's row, so
            // the edge cannot be walked again from either end.
            for (i = 0; i < cntConns[n1]; i++)
            {
                if (arr[n1][i] == n2)
                {
                    for (j = i; j < cntConns[n1]; j++)
                    {
                        k = (j + 1) % cntConns[n1];
                        arr[n1][j] = arr[n1][k];
                    }
                    break;
                }
            }
            cntConns[n1]--;
            for (i = 0; i < cntConns[n2]; i++)
            {
                if (arr[n2][i] == n1)
                {
                    for (j = i; j < cntConns[n2]; j++)
                    {
                        k = (j + 1) % cntConns[n2];
                        arr[n2][j] = arr[n2][k];
                    }
                    break;
                }
            }
            cntConns[n2]--;
            if (cntConns[n2] > 0)
            {
                // Each step recurses once, so a chain of m edges nests m calls.
                findConnectedPoints(n2, arr[n2][0], ref arr, ref cntConns, ref nPoly, ref polyList);
            }
        }

        /// <summary>
        /// Builds the merged graph and fills a sorted neighbour row for each point. It then starts
        /// walks from every point in index order until all of that point's edges are used. Each
        /// walk becomes one hPolyLine tagged with its start point's tag. Returns null when there
        /// are no segments, or, after logging, when any step throws.
        /// </summary>
        public Poly2List FindPolyLines()
        {
            try
            {
                if (!this.BuildGraph())
                {
                    return null; // there are no polylines
                }

                int i, j;
                // Degrees are counted with duplicate edges included, so cm, the widest row, is
                // large enough before duplicates are folded. cm is at least 1, so every row has a
                // slot.
                int[] cntConns = new int[this.points2d.Count];

                int cm = 0;

                foreach (IndexEdge p in this.primLines)
                {
                    cntConns[p.StartIndex]++;
                    cntConns[p.EndIndex]++;
                }

                cm = 1;
                for (i = 0; i < cntConns.Length; i++)
                {
                    cm = System.Math.Max(cm, cntConns[i]);
                }

                int[][] polyList = new int[this.points2d.Count][];

                // The counts are reset because from here on they track how many neighbours each
                // row holds as it fills.
                for (i = 0; i < this.points2d.Count; i++)
                {
                    polyList[i] = new int[cm];
                    cntConns[i] = 0;
                }

                bool append;
                int k;

                // Each neighbour is inserted in ascending order and skipped if already present.
                // Example: row [3,7] receiving 5 finds 5 < 7 at slot 1, grows to three entries,
                // shifts 7 right and becomes [3,5,7].
                for (i = 0; i < this.primLines.Count; i++)
                {
                    int n1 = this.primLines[i].StartIndex;
                    int n2 = this.primLines[i].EndIndex;

                    append = true;
                    for (j = 0; j < cntConns[n1]; j++)
                    {
                        if (n2 == polyList[n1][j]) // ist schon drin
                        {
                            append = false;
                            break;
                        }
                        else if (n2 < polyList[n1][j])
                        {
                            cntConns[n1]++;
                            for (k = cntConns[n1] - 1; k > j; k--)
                            {
                                polyList[n1][k] = polyList[n1][k - 1];
                            }
                            polyList[n1][j] = n2;
                            append = false;
                            break;
                        }
                    }
                    if (append)
                    {
                        polyList[n1][cntConns[n1]++] = n2;
                    }

                    append = true;
                    for (j = 0; j < cntConns[n2]; j++)
                    {
                        if (n1 == polyList[n2][j]) // ist schon drin
                        {
                            append = false;
                            break;
                        }
                        else if (n1 < polyList[n2][j])
                        {
                            cntConns[n2]++;
                            for (k = cntConns[n2] - 1; k > j; k--)
                            {
                                polyList[n2][k] = polyList[n2][k - 1];
                            }
                            polyList[n2][j] = n1;
                            append = false;
                            break;
                        }
                    }
                    if (append)
                    {
                        polyList[n2][cntConns[n2]++] = n1;
                    }
                }

                // Scratch buffer that findConnectedPoints fills with the point indices of one
                // walk; arrC is its length.
                int[] arr = new int[this.points2d.Count * 2];
                Poly2List rs = new Poly2List();
                for (i = 0; i < this.points2d.Count; i++)
                {
                    // Each walk removes the edge in slot j = 0 and shifts the row down, so slot 0 is
                    // walked again until cntConns[i] is 0. Edges already used are not walked again.
                    for (j = 0; j < cntConns[i]; )
                    {
                        int arrC = 0;
                        this.findConnectedPoints(i, polyList[i][j], ref polyList, ref cntConns, ref arrC, ref arr);

                        if (arrC > 1)
                        {
                            // The polyline takes the tag of the point where the walk started,
                            // which BuildGraph copied from a segment.
                            hPolyLine pl = new hPolyLine(this.points2d[i].Tag);

                            for (int ic = 0; ic < arrC; ic++)
                            {
                                pl.Points.Add(new Vector2(points2d[arr[ic]]));
                            }
                            rs.Add(pl);


                        }

                    }
                }

                return rs;
            }
            catch (Exception ex)
            {
                Cad.CyUtil.Logging.Log(this, ex);
                return null;
            }
        }
    }
    #endregion

    #region class PolyLineBuilderList
    /// <summary>
    /// List of builders. findTag picks one by the tag of its first segment.
    /// </summary>
    internal class PolyLineBuilderList : ArrayList
    {
        public PolyLineBuilderList(int c)
            : base(c)
        {
        }

        /// <summary>
        /// Compares with object ==, which is reference equality, so a tag must be the same object,
        /// not an equal boxed value. Builders with no segments are skipped, and null is returned
        /// when none matches.
        /// </summary>
        public PolyLineBuilder findTag(object tag)
        {
            foreach (PolyLineBuilder o in this)
            {
                if (o.segs.Count > 0)
                {
                    if (tag == ((Segment)o.segs[0]).tag)
                    {
                        return o;
                    }
                }
            }
            return null;
        }

        public virtual void Insert(int i, PolyLineBuilder face)
        {
            base.Insert(i, face);
        }

        public virtual void Add(PolyLineBuilder face)
        {
            base.Add(face);
        }

        public virtual int IndexOf(PolyLineBuilder face)
        {
            return base.IndexOf(face);
        }

        public virtual bool Contains(PolyLineBuilder face)
        {
            return base.Contains(face);
        }

        public virtual void Remove(PolyLineBuilder face)
        {
            base.Remove(face);
        }

        public new PolyLineBuilder this[int i]
        {
            get { return (PolyLineBuilder)base[i]; }
            set { base[i] = value; }
        }
    }
    #endregion

}

namespace Cad.JalneRel.Geo3D
{
    using Cad.JalneRel.Geo2D;

    /// <summary>
    /// An elliptical arc with radii rX and rY and in-plane rotation angle, lying in the plane
    /// through center with the given normal. The start and sweep angles are cached and derived from
    /// the points; Transform and Rotate turn the rotation angle with the points, so they still hold.
    /// </summary>
    [Serializable]
    public class Arc3 : Cad.JalneRel.IGeo3D, ITransformable, System.ICloneable, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Segment count used by the Discretize overload that takes no count.
        /// </summary>
        public const int DefaultDiscretizationSegments = 32;
        /// <summary>
        /// These vectors are readonly references, but Transform, Translate, Rotate and CopyValuesTo
        /// change them in place, so anyone holding them sees the changes.
        /// </summary>
        private readonly Vector3 center;
        private double rX, rY;
        private double angle;
        private readonly Vector3 normal;
        private readonly Vector3 startPoint;
        private readonly Vector3 endPoint;
        /// <summary>
        /// Cached start and sweep angles. The constructors and CalculateAngles set them;
        /// CopyValuesTo and deserialization copy them.
        /// </summary>
        private double p_startAngle;
        private double p_sweepAngle;

        /// <summary>
        /// A unit circle in the XY plane whose start and end points coincide, giving zero sweep.
        /// </summary>
        public Arc3()
        {
            this.center = new Vector3(0.0, 0.0, 0.0);
            this.rX = 1.0;
            this.rY = 1.0;
            this.angle = 0.0;
            this.normal = new Vector3(Vector3.unitZ);
            this.startPoint = new Vector3(1.0, 0.0, 0.0);
            this.endPoint = new Vector3(1.0, 0.0, 0.0);
            this.p_startAngle = 0.0;
            this.p_sweepAngle = 0.0;
        }

        /// <summary>
        /// Constructor using the specified parameters
        /// </summary>
        /// <param name="center">the center</param>
        /// <param name="r1">X-component of the radius</param>
        /// <param name="r2">Y-component of the radius</param>
        /// <param name="p1">the start-point within the plane</param>
        /// <param name="p2">the end-point within the plane</param>
        /// <param name="normal">the normal of the plane the arc is in</param>
        public Arc3(Vector3 center, double r1, double r2, Vector3 p1, Vector3 p2, Vector3 normal)
        {
            // The vectors are stored as given, not copied, so later edits to them by the caller
            // move the arc. The angles are computed while angle is still 0.
            this.center = center;
            this.rX = Util.Abs(r1);
            this.rY = Util.Abs(r2);
            this.startPoint = p1;
            this.endPoint = p2;
            this.normal = normal;
            CalculateAngles();
        }

        /// <summary>
        /// Constructor using the specified parameters
        /// </summary>
        /// <param name="center">the center</param>
        /// <param name="r1">X-component of the radius</param>
        /// <param name="r2">Y-component of the radius</param>
        /// <param name="p1">the start-point within the plane</param>
        /// <param name="p2">the end-point within the plane</param>
        /// <param name="normal">the normal of the plane the arc is in</param>
        /// <param name="phi">Angle</param>
        public Arc3(Vector3 center, double r1, double r2, Vector3 p1, Vector3 p2, Vector3 normal, double phi)
            : this(center, r1, r2, p1, p2, normal)
        {
            // The base constructor worked out the start and sweep angles with angle still 0, so
            // they are worked out again with phi.
            this.angle = phi;
            CalculateAngles();
        }

        /// <summary>
        /// Builds the points from the angles instead. Arc2 places them in the arc's own 2D frame,
        /// and the matrix from InitNormalRotated for the Z axis and normal, followed by a
        /// translation to center, carries them into space. endAngle is turned into a sweep, so 0
        /// and π/2 give a sweep of π/2. The cached angles are the given ones, not recomputed from
        /// the points.
        /// </summary>
        public Arc3(Vector3 center, double r1, double r2, double startAngle, double endAngle, Vector3 normal, double angle)
        {
            this.center = center;
            this.rX = Util.Abs(r1);
            this.rY = Util.Abs(r2);
            this.p_startAngle = startAngle;
            this.p_sweepAngle = endAngle - startAngle;
            this.normal = normal;
            this.angle = angle;

            Arc2 arc = new Arc2(this.rX, this.rY, angle, this.p_startAngle, this.p_sweepAngle);
            this.startPoint = new Vector3(arc.StartPoint);
            this.endPoint = new Vector3(arc.EndPoint);
            Matrix4 m = new Matrix4();
            m.InitNormalRotated(Util.AxisType.ZAxis, normal);
            m.PostTranslate(center);

            this.startPoint.Transform(m);
            this.endPoint.Transform(m);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public Arc3(Arc3 source)
        {
            // Vectors are deep-copied, and the angles are recomputed from the copied points rather
            // than copied, unlike in CopyValuesTo.
            if (source == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(source));
            }
            this.center = new Vector3(source.center);
            this.rX = source.rX;
            this.rY = source.rY;
            this.angle = source.angle;
            this.normal = new Vector3(source.normal);
            this.startPoint = new Vector3(source.startPoint);
            this.endPoint = new Vector3(source.endPoint);

            CalculateAngles();
        }

        # region Serialization
        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info">Stores all the data needed to serialize or deserialize an object.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream, and provides an additional caller-defined context.</param>
        protected Arc3(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Keys must match GetObjectData. The cached angles are read back as stored, not
            // recomputed.
            this.center = (Vector3)info.GetValue("Center", typeof(Vector3));
            this.rX = (double)info.GetValue("RadiusX", typeof(double));
            this.rY = (double)info.GetValue("RadiusY", typeof(double));
            this.angle = (double)info.GetValue("Angle", typeof(double));
            this.normal = (Vector3)info.GetValue("Normal", typeof(Vector3));
            this.startPoint = (Vector3)info.GetValue("StartPoint", typeof(Vector3));
            this.endPoint = (Vector3)info.GetValue("EndPoint", typeof(Vector3));
            // private-Members
            p_startAngle = (double)info.GetValue("StartAngle", typeof(double));
            p_sweepAngle = (double)info.GetValue("SweepAngle", typeof(double));
        }
        #endregion

        public void Transform(Matrix4 matrix)
        {
            // TransformAxes is given the center before the next line transforms it, and it updates
            // rX, rY and angle through ref. The cached start and sweep angles are left as they
            // are.
            Ellipse3.TransformAxes(matrix, this.center, this.normal, ref this.rX, ref this.rY, ref this.angle);
            this.center.Transform(matrix);
            this.startPoint.Transform(matrix);
            this.endPoint.Transform(matrix);
        }

        public BBox3 GetBBox()
        {
            // The box is built from the vertices of a closed 8-segment polygon of the arc, not
            // from the curve itself.
            return this.Discretize(true, 8, true).GetBBox();
        }

        public void Translate(Vector3 translation)
        {
            this.center.Translate(translation);
            this.startPoint.Translate(translation);
            this.endPoint.Translate(translation);
        }

        /// <summary>
        /// Rotate the arc around the specified center.
        /// </summary>
        /// <param name="center">center of rotation</param>
        /// <param name="axis">axis of rotation</param>
        /// <param name="angle">angle of rotation in radian</param>
        public void Rotate(Vector3 center, Vector3 axis, double angle)
        {
            // The parameter center, not the field, is the point of rotation. Sine and cosine are
            // computed once and shared by all rotated vectors.
            double s = Util.Sin(angle);
            double c = Util.Cos(angle);
            // The direction of the x radius turns too, and the arc's angle follows it in the
            // turned plane.
            Vector3 u = new Plane(this.normal, this.center).GetDirection(this.angle);
            // u is a direction, so it is turned about the origin rather than about center.
            u.Rotate(new Vector3(0.0, 0.0, 0.0), axis, s, c);
            this.center.Rotate(center, axis, s, c);
            this.startPoint.Rotate(center, axis, s, c);
            this.endPoint.Rotate(center, axis, s, c);
            // A normal equal to the rotation axis is not changed by the rotation, so it is
            // skipped; otherwise it is renormalized after turning.
            if (!this.normal.NearEqual(axis))
            {
                this.normal.Rotate(new Vector3(0.0, 0.0, 0.0), axis, s, c);
                this.normal.Normalize();
            }
            // The rotated reference direction is measured again in the new plane, so angle keeps
            // naming the same physical direction of the x radius.
            this.angle = new Plane(this.normal, this.center).GetAngle(u);
        }

        /// <summary>
        /// Writes into b's existing vectors instead of replacing them, so references to b's center
        /// or points stay valid. Copying to itself does nothing, and a destination of another type
        /// throws.
        /// </summary>
        public void CopyValuesTo(IGeo3D destination)
        {
            if (destination == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(destination));
            }
            if (destination == this)
            {
                return;
            }
            //
            Arc3 b = destination as Arc3;
            if (b == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(destination), "Parameter has not the type 'Arc3'.");
            }
            this.center.CopyValuesTo(b.center);
            b.rX = this.rX;
            b.rY = this.rY;
            b.angle = this.angle;
            this.normal.CopyValuesTo(b.normal);
            this.startPoint.CopyValuesTo(b.startPoint);
            this.endPoint.CopyValuesTo(b.endPoint);
            // private Members
            b.p_startAngle = this.p_startAngle;
            b.p_sweepAngle = this.p_sweepAngle;
        }

        /// <summary>
        /// Hands the work to the source's CopyValuesTo, so the source's type decides what is
        /// copied.
        /// </summary>
        public void CopyValuesFrom(IGeo3D source)
        {
            if (source == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(source));
            }
            if (source == this)
            {
                return;
            }
            source.CopyValuesTo(this);
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone's angles are recomputed from its points.
        /// </summary>
        public object Clone()
        {
            return new Arc3(this);
        }

        /// <summary>
        /// Initializes a <see cref="System.Runtime.Serialization.SerializationInfo"/> object with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (<see cref="System.Runtime.Serialization.StreamingContext"/>) of the serialization.</param>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Key names must match the deserialization constructor.
            info.AddValue("Center", center);
            info.AddValue("RadiusX", rX);
            info.AddValue("RadiusY", rY);
            info.AddValue("Angle", angle);
            info.AddValue("Normal", normal);
            info.AddValue("StartPoint", startPoint);
            info.AddValue("EndPoint", endPoint);
            // private-Members
            info.AddValue("StartAngle", p_startAngle);
            info.AddValue("SweepAngle", p_sweepAngle);
        }

        /// <summary>
        /// Discretize the arc to a <see cref="Poly3"/> using <see cref="DefaultDiscretizationSegments"/> segments. 
        /// </summary>
        /// <param name="closePolygon">If true, the start- and end-point of the arte need not be identical; done by the discretizer</param>
        /// <returns>The discrete (planar) <see cref="Poly3"/> </returns>
        public Poly3 Discretize(bool closePolygon, bool checkValid = true)
        {
            return Discretize(closePolygon, DefaultDiscretizationSegments, checkValid);
        }

        /// <summary>
        /// Discretize the arc to a <see cref="Poly3"/> using <paramref name="numberOfSegments"/>. 
        /// </summary>
        /// <param name="closePolygon">If true, the start- and end-point of the arte need not be identical; done by the discretizer</param>
        /// <param name="numberOfSegments">Number of segments used for discretization.</param>
        /// <returns>The discrete (planar) <see cref="Poly3"/> </returns>
        public Poly3 Discretize(bool closePolygon, int numberOfSegments, bool checkValid = true)
        {
            // toArc2 fills this matrix, which maps the arc's points into its plane's 2D frame. The
            // 2D polygon is lifted to a Poly3 and mapped back with the matrix's inverse.
            Matrix4 toWorld = new Matrix4();
            Poly3 p = new Poly3(this.toArc2(toWorld).Discretize(closePolygon, numberOfSegments, checkValid));
            p.Transform(toWorld.Inverse());
            return p;
        }

        /// <summary>
        /// Recomputes the cache from the current points, center, normal, radii and angle. The
        /// Angle, RadiusX and RadiusY setters do not call it.
        /// </summary>
        public void CalculateAngles()
        {
            Arc2 a = toArc2();
            this.p_startAngle = a.StartAngle;
            this.p_sweepAngle = a.SweepAngle;
        }

        /// <summary>
        /// Returns the internal vector, so changing it moves the arc.
        /// </summary>
        public Vector3 Center
        {
            get { return this.center; }
        }
        public double RadiusX
        {
            get { return this.rX; }
            // A negative value is stored as its absolute value, as in the constructors.
            set { this.rX = Util.Abs(value); }
        }
        public double RadiusY
        {
            get { return this.rY; }
            set { this.rY = Util.Abs(value); }
        }
        public Vector3 StartPoint
        {
            get { return this.startPoint; }
        }
        public Vector3 EndPoint
        {
            get { return this.endPoint; }
        }
        public double StartAngle
        {
            get { return this.p_startAngle; }
        }
        public double SweepAngle
        {
            get { return this.p_sweepAngle; }
        }
        public double Angle
        {
            get { return this.angle; }
            set { this.angle = value; }
        }
        public Vector3 Normal
        {
            get { return normal; }
        }

        /// <summary>
        /// Puts the contents to an Arc2.
        /// </summary>
        private Arc2 toArc2()
        {
            // Scratch matrix, since only the returned Arc2 is used.
            Matrix4 toWorld = new Matrix4();
            return toArc2(toWorld);
        }

        /// <summary>
        /// Puts the contents to an Arc2.
        /// </summary>
        /// <param name="toWorld"> The matrix that is used to tranform the arc.</param>
        private Arc2 toArc2(Matrix4 toWorld)
        {
            // The plane's inverse matrix takes points into coordinates of the arc's plane. Center
            // and both end points are transformed by it and turned into 2D vectors, and Arc2 then
            // works out the angles using this.angle.
            Plane p = new Plane(this.normal, this.center);
            toWorld.CopyValuesFrom(p.CreateInverseMatrix());

            Vector2 c = new Vector2(this.center.Transformed(toWorld));
            Vector2 p0 = new Vector2(this.startPoint.Transformed(toWorld));
            Vector2 p1 = new Vector2(this.endPoint.Transformed(toWorld));

            return new Arc2(c, this.rX, this.rY, p0, p1, this.angle);
        }
    }
}
