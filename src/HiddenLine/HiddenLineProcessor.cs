/*
 * Takes triangles with per-edge visibility bits and a tag, and works in the xy projection. It cuts
 * away the parts of each flagged edge that lie over another face and at or above that face's
 * plane, and returns what remains as 2D polylines grouped by tag. AddTriangle fills the shared
 * coordinate, face and flag data, and Compute runs the rest in a fixed order. PrepareCoordinates
 * sorts, snaps and renumbers each axis and then builds face planes. ComputeTheHiddenLines sweeps
 * groups of faces in increasing minimum x, clipping new segments by new and active faces and
 * active segments by new faces. Segments the sweep has passed are stored in hiddenSegments, which
 * BuildPolyLines groups by tag and hands to PolyLineBuilder instances.
 */
using System;
using System.Collections.Generic;

using Cad.CyUtil;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.Geo3D;
using Cad.JalneRel.Collections;

using Cad.JalneRel.HiddenLine.Tools;
using HiddenLineSupport;

namespace Cad.JalneRel.HiddenLine
{
    /// <summary>
    /// Obtains a group of poly2 that represents the hidden lines of a 
    /// mesh viewed together with the its backgrounds.
    /// </summary>
    
    public class HiddenLineProcessor
    {

#region ENUMS

        /// <summary>
        /// Result of IntersectEdge: whether the segment's line meets a face edge at the edge's
        /// start, at its end, or between them, so that ClipSegmentByFace can avoid counting a
        /// shared corner twice.
        /// </summary>
        internal enum eIntersectionTyp
        {
            nothing,
            onStartPoint,
            onEndPoint,
            onEdge
        }

        // compute hidden edges flags
        internal const int Edge1Flag = 0x01;
        internal const int Edge2Flag = 0x02;
        internal const int Edge3Flag = 0x04;

        // used to compute visibility
        internal const int Edge3FlagCopy = 0x04;
        internal const int Edge4Flag = 0x08;
        /// <summary>
        /// Set by AddTriangle when its transparent argument is false; CreateNewSegments keeps only
        /// faces with this bit as occluders, and both corner rotations carry it over while
        /// rebuilding the edge bits.
        /// </summary>
        internal const int TransparentFaceFlag = 0x0010;

        internal const int EdgeMask2And4 = 10;

        /// <summary>
        /// Base tolerances, multiplied by the unit factor in the constructor to give the instance
        /// fields below.
        /// </summary>
        private const double BaseDistanceTolerance = 1.0E-4;
        private const double BaseUpperRatio = 1.0 - BaseDistanceTolerance;
        private const double BaseIntersectionTolerance = 1.0E-8;
        private const double BasePlaneDistanceTolerance = 1.0E-2;
        /// <summary>
        /// Number of coordinates appended by AddTriangle; SortAxis takes it as the length of each
        /// axis list before that axis is compacted.
        /// </summary>
        private int coordCount;

        /// <summary>
        /// Singly linked FaceBounds lists: activeFaces holds occluders from earlier sweep groups
        /// that still reach past the sweep, and newFaces holds the current group's occluders.
        /// </summary>
        private HiddenLineSupport.FaceBounds activeFaces;
        private HiddenLineSupport.FaceBounds newFaces;
        /// <summary>
        /// Set per group to the group's face count; ComputeTheHiddenLines sorts by z only when it
        /// exceeds 1, and CreateNewSegments lowers it for each face dropped as an occluder.
        /// </summary>
        private int newFaceCount;
        private int activeFaceCount;
        /// <summary>
        /// Segments from earlier groups that are still open to clipping, and the current group's
        /// segments; both are linked through next, and AddSegment builds newSegments head-first.
        /// </summary>
        private HiddenLineSupport.HiddenSegment activeSegments;
        private HiddenLineSupport.HiddenSegment newSegments;
        private int newSegmentCount;
        private int activeSegmentCount;

        /// <summary>
        /// DistanceTolerance snaps coordinates and compares points in xy; IntersectionTolerance
        /// rejects near-parallel lines and snaps line parameters to 0 or 1; PlaneDistanceTolerance
        /// decides whether a point counts as above or below a face plane.
        /// </summary>
        internal double DistanceTolerance;
        internal double UpperRatio;
        internal double IntersectionTolerance;
        internal double PlaneDistanceTolerance;

        /// <summary>
        /// Maps corner k to the flag bit of the edge that starts at corner k, so edgeFlags[k] &amp;
        /// face.flag tests edge k.
        /// </summary>
        private int[] edgeFlags = new int[4];

        /// <summary>
        /// Per-axis coordinate values, with each corner holding one index into each list. After
        /// PrepareCoordinates each list is ascending, merged within DistanceTolerance and shifted
        /// to start at 0, so comparing indices orders the coordinates.
        /// </summary>
        internal DoubleList XCoords = new DoubleList(EdgeMask2And4);
        internal DoubleList YCoords = new DoubleList(EdgeMask2And4);
        internal DoubleList ZCoords = new DoubleList(EdgeMask2And4);

        internal HiddenLineSupport.FaceList faces = new HiddenLineSupport.FaceList(EdgeMask2And4);

        /// <summary>
        /// Direction vectors that segments and FaceBounds refer to by index (nDir);
        /// AddNormalDirection appends to it.
        /// </summary>
        internal Vector3List normals = new Vector3List(EdgeMask2And4);

        /// <summary>
        /// Finished segments paired with their face tags; StoreHiddenSegment fills it and
        /// BuildPolyLines consumes it.
        /// </summary>
        internal HiddenLineSupport.SegmentList hiddenSegments = new HiddenLineSupport.SegmentList(EdgeMask2And4);

        /// <summary>
        /// Receives each axis minimum from SortDoubleList, which is the amount subtracted from that
        /// axis.
        /// </summary>
        internal Vector3 Offset = new Vector3();

#endregion ENUMS

#region CONSTRUCTOR

        // CONSTRUCTORS
        public HiddenLineProcessor(eUnitOfMeasurement unit)
        {
            // edgeFlags[k] is the bit for the edge from corner k to corner k + 1, wrapping to
            // corner 0.
            edgeFlags[0] = Edge1Flag;
            edgeFlags[1] = Edge2Flag;
            edgeFlags[2] = Edge3Flag;
            edgeFlags[3] = Edge4Flag;
            // The factor multiplies every base tolerance: 0.001 for mm, 0.01 for m, and 1.0 for cm
            // or any other unit. For mm, DistanceTolerance becomes 1.0E-4 * 0.001 = 1.0E-7.
            double factor;
            switch (unit)
            {
                case eUnitOfMeasurement.mm:
                    factor = 0.001;
                    break;
                case eUnitOfMeasurement.cm:
                    factor = 1.0;
                    break;
                case eUnitOfMeasurement.m:
                    factor = 0.01;
                    break;
                default:
                    factor = 1.0;
                    break;
            }
            DistanceTolerance = BaseDistanceTolerance * factor;
            UpperRatio = BaseUpperRatio * factor;
            IntersectionTolerance = BaseIntersectionTolerance * factor;
            PlaneDistanceTolerance = BasePlaneDistanceTolerance * factor;
        }
#endregion CONSTRUCTOR

#region Methods

        /// <summary>
        /// Sorts the first count values, snaps near-equal ones, shifts them to start at 0 and fills
        /// indexMap with each original position's new slot. A Shell sort orders (index, value)
        /// pairs. Each run of values within DistanceTolerance of the run's first value then takes
        /// that first value, and each member's indexMap entry points to the run's first sorted
        /// slot. With tolerance 1.0E-4, values [5.0, 2.0, 2.00005] sort to 2.0, 2.00005, 5.0, which
        /// gives values [2, 2, 5], indexMap [2, 0, 0], minValue 2 and final values [0, 0, 3].
        /// </summary>
        private bool SortDoubleList(int count, DoubleList values, int[] indexMap, ref double minValue) {
            try
            {
				int gap = 0;
				int pos = 0;
				int i = 0;
				hRefX swap = new hRefX(0,0);
                // The pairs keep the original index, so indexMap can still be filled after values
                // are rewritten in sorted order.
                hRefX[] refs = new hRefX[count];

                for (i = 0; i < count; i++)
                {
                    refs[i] = new hRefX(i, (double)values[i]);
                }
                // Shell sort with gaps count/2, count/4 and so on down to 1; the inner loop moves
                // a pair back by gap while the earlier value is larger.
                for (gap = count / 2; gap > 0; gap /= 2)
                {
					for (i = gap; i < count; i++)
                    {
                        for (pos = i - gap; pos >= 0 && refs[pos].Value > refs[pos + gap].Value; pos -= gap)
                        {
                            swap = refs[pos];
                            refs[pos] = refs[pos + gap];
                            refs[pos + gap] = swap;
                        }
                    }
                }
				// With count 0 this array read throws, and the method logs and returns false.
				double current = refs[0].Value;
                pos = 0;
                for (i = 0; i < count; i++)
                {
                    // Each value is compared with the run's first value, not the previous one, so
                    // a run spans at most DistanceTolerance from its start.
                    if (System.Math.Abs(current - refs[i].Value) > DistanceTolerance)
                    {
                        current = refs[i].Value;
                        pos = i;
                    }
                    // values is overwritten in sorted order, so from here values[i] belongs to
                    // sorted slot i, not to original index i.
                    values[i] = current;
                    indexMap[refs[i].Index] = pos;
                }
                // The smallest value goes out through minValue and is subtracted from every entry,
                // which makes values[0] zero.
                current = minValue = (double) values[0];
                for (i = 0; i < count; i++)
                {
                    values[i] = (double)values[i] - current;
                }
                return true;
            }
            catch (Exception exception)
            {
                Logging.Log(this, "SortDoubleList", exception.Message, LoggingType.Error);
                return false;
            }
        }

		/// <summary>
		/// Rewrites one axis index in every face corner so it points into a compacted list that
		/// keeps only referenced slots. The first pass maps each corner through indexMap and marks
		/// the target slot; indexMap points only to run starts, so snapped duplicates are never
		/// marked. used then holds each kept slot's new position, and the second pass applies it.
		/// Continuing the SortDoubleList example, indexMap [2, 0, 0] marks slots 0 and 2, values
		/// [0, 0, 3] compact to [0, 3], and corners that held 0, 1, 2 end up holding 1, 0, 0.
		/// </summary>
		private bool RenumberFaceEdges(eAxis axis, int[] indexMap, ref DoubleList values) {
			try
            {
                int faceIndex = 0;
                int cornerIndex = 0;
				int faceCount = faces.Count;
				int count = coordCount;
                // Sized by coordCount, which still equals the length of values because each axis
                // is compacted only once.
                int[] used = new int[count];
                for (faceIndex = 0; faceIndex < count; faceIndex++)
                {
                    used[faceIndex] = 0;
                }
                switch (axis)
                {
                    case eAxis.X:
                        for (faceIndex = 0; faceIndex < faceCount; faceIndex++)
                        {
                            HiddenLineSupport.Face face = faces[faceIndex];
                            for (cornerIndex = 0; cornerIndex < face.corners.Length; cornerIndex++)
                            {
                                face.corners[cornerIndex].indexX = indexMap[face.corners[cornerIndex].indexX];
                                used[face.corners[cornerIndex].indexX] = 1;
                            }
                        }
                        break;
                    case eAxis.Y:
                        for (faceIndex = 0; faceIndex < faceCount; faceIndex++)
                        {
                            HiddenLineSupport.Face face = faces[faceIndex];
                            for (cornerIndex = 0; cornerIndex < face.corners.Length; cornerIndex++)
                            {
                                face.corners[cornerIndex].indexY = indexMap[face.corners[cornerIndex].indexY];
                                used[face.corners[cornerIndex].indexY] = 1;
                            }
                        }
                        break;
                    case eAxis.Z:
                        for (faceIndex = 0; faceIndex < faceCount; faceIndex++)
                        {
                            HiddenLineSupport.Face face = faces[faceIndex];
                            for (cornerIndex = 0; cornerIndex < face.corners.Length; cornerIndex++)
                            {
                                face.corners[cornerIndex].indexZ = indexMap[face.corners[cornerIndex].indexZ];
                                used[face.corners[cornerIndex].indexZ] = 1;
                            }
                        }
                        break;
                    default:
                        break;
                }
				// From here used[k] is no longer a 0/1 mark but the new position of slot k;
				// unmarked slots keep 0 and are never looked up, since no corner refers to them.
				DoubleList compacted = new DoubleList(EdgeMask2And4);
                for (faceIndex = 0; faceIndex < count; faceIndex++)
                {
                    if(used[faceIndex] == 1)
                    {
                       used[faceIndex] = compacted.Count; 
                       compacted.Add((double) values[faceIndex]);
                    }
                }
                switch (axis)
                {
                    case eAxis.X:
                        for (faceIndex = 0; faceIndex < faceCount; faceIndex++)
                        {
                            HiddenLineSupport.Face face = faces[faceIndex];
                            for (cornerIndex = 0; cornerIndex < face.corners.Length; cornerIndex++)
                            {
                                face.corners[cornerIndex].indexX = used[face.corners[cornerIndex].indexX];
                            }
                        }
                        break;
                    case eAxis.Y:
                        for (faceIndex = 0; faceIndex < faceCount; faceIndex++)
                        {
                            HiddenLineSupport.Face face = faces[faceIndex];
                            for (cornerIndex = 0; cornerIndex < face.corners.Length; cornerIndex++)
                            {
                                face.corners[cornerIndex].indexY = used[face.corners[cornerIndex].indexY];
                            }
                        }
                        break;
                    case eAxis.Z:
                        for (faceIndex = 0; faceIndex < faceCount; faceIndex++)
                        {
                            HiddenLineSupport.Face face = faces[faceIndex];
                            for (cornerIndex = 0; cornerIndex < face.corners.Length; cornerIndex++)
                            {
                                face.corners[cornerIndex].indexZ = used[face.corners[cornerIndex].indexZ];
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Returned through ref; SortAxis installs this list in place of the old one.
                values = compacted;
                return true;
            }
            catch (Exception exception)
            {
                Logging.Log(this, "RenumberFaceEdges", exception.Message, LoggingType.Error);
                return false;
            }
        }

         /// <summary>
         /// Builds a corner's point from the three axis lists; after PrepareCoordinates the point
         /// is in shifted coordinates, that is, less Offset on each axis.
         /// </summary>
         internal Vector3 CoordToPoint(HiddenLineSupport.CornerIndex corner) {
            return new Vector3(
               this.XCoords[corner.indexX],
               this.YCoords[corner.indexY],
               this.ZCoords[corner.indexZ]);
         }

        /// <summary>
        /// Rotates each face's corners so that corner 0 has the smallest x index, with ties going
        /// to the smaller y index; the cyclic order, and so the winding, is kept. New corner k
        /// comes from old corner (k + startCorner) mod n, so the bit of old edge source moves to
        /// bit k, and TransparentFaceFlag is kept. For a triangle with startCorner 2 and only
        /// Edge1Flag set (old edge 0 to 1), new corner 1 is old corner 0, so the bit becomes
        /// Edge2Flag.
        /// </summary>
        private void RenumberTheFacesInX()
        {
            try {
				int cornerIdx, startCorner, newFlag, faceIndex, source;
				// Scratch copies of the corners, sized for faces of up to four corners, so the
				// face's own corners can be overwritten while rotating.
				HiddenLineSupport.CornerIndex[] corners = new HiddenLineSupport.CornerIndex[4];
				HiddenLineSupport.CornerIndex minCorner = new HiddenLineSupport.CornerIndex(0);
                for (faceIndex = 0; faceIndex < this.faces.Count; faceIndex++)
                {
					HiddenLineSupport.Face face = this.faces[faceIndex];
                    for (cornerIdx = 0; cornerIdx < face.corners.Length; cornerIdx++)
					{
						corners[cornerIdx] = new HiddenLineSupport.CornerIndex(face.corners[cornerIdx]);
                    }
                    // A later corner replaces the minimum only when it is strictly smaller, so
                    // among equal corners the first one wins.
                    startCorner = 0; HiddenLineSupport.CornerIndex.CopyValues(minCorner, corners[0]);
                    for (cornerIdx = 1; cornerIdx < face.corners.Length; cornerIdx ++)
					{
                        if(corners[cornerIdx].indexX < minCorner.indexX)
                        {
							HiddenLineSupport.CornerIndex.CopyValues(minCorner, corners[cornerIdx]);
                            startCorner = cornerIdx;
                            continue;
                        }
                        else if(corners[cornerIdx].indexX != minCorner.indexX)
                        {
                            continue;
                        }
                        else if(corners[cornerIdx].indexY < minCorner.indexY)
                        {
							HiddenLineSupport.CornerIndex.CopyValues(minCorner, corners[cornerIdx]);
                            startCorner = cornerIdx;
                            continue;
                        }
                    }
                    // With startCorner 0 the face is left as it is, flags included.
                    if (startCorner > 0)
                    {
                        // When rotating, only TransparentFaceFlag and the moved edge bits survive
                        // in the new flag.
                        newFlag = face.flag & TransparentFaceFlag;
                        for (cornerIdx = 0; cornerIdx < face.corners.Length; cornerIdx++)
                        {
                            source = (cornerIdx + startCorner) % face.corners.Length;
                            HiddenLineSupport.CornerIndex.CopyValues(face.corners[cornerIdx], corners[source]);
                            if ((this.edgeFlags[source] & face.flag) != 0)
                            {
                                newFlag += 1 << cornerIdx;
                            }
                        }
                        face.flag = newFlag;
                    }
                }

            }
            catch (Exception exception)
            {
               Logging.Log(this, "RenumberTheFacesInX", exception.Message, LoggingType.Error);
            }
        }

        /// <summary>
        /// Applies the same rotation as RenumberTheFacesInX to faces first to last - 1 only, keyed
        /// on the smallest z index alone; among equal z indices the earliest corner stays first.
        /// ComputeTheHiddenLines reads each group's x limit from corner 0 before calling this,
        /// because afterwards corner 0 may not be the minimum-x corner.
        /// </summary>
        private void RenumberTheFacesInZ(int first, int last)
        {
            try {
				int cornerIdx, startCorner, newFlag, faceIndex, source;
				HiddenLineSupport.CornerIndex[] corners = new HiddenLineSupport.CornerIndex[4];
				HiddenLineSupport.CornerIndex minCorner = new HiddenLineSupport.CornerIndex(0);
                for (faceIndex = first; faceIndex < last; faceIndex++)
                {
					HiddenLineSupport.Face face = this.faces[faceIndex];
					for (cornerIdx = 0; cornerIdx < face.corners.Length; cornerIdx++)
					{
						corners[cornerIdx] = new HiddenLineSupport.CornerIndex(face.corners[cornerIdx]);
					}
					startCorner = 0; HiddenLineSupport.CornerIndex.CopyValues(minCorner, corners[0]);
					for(cornerIdx = 1; cornerIdx < face.corners.Length; cornerIdx ++)
					{
						if(corners[cornerIdx].indexZ < minCorner.indexZ)
						{
							HiddenLineSupport.CornerIndex.CopyValues(minCorner, corners[cornerIdx]);
							startCorner = cornerIdx;
						}
					}
					if(startCorner > 0)
					{
						newFlag = face.flag & TransparentFaceFlag;
						for(cornerIdx = 0; cornerIdx < face.corners.Length; cornerIdx++)
						{
							source = (cornerIdx + startCorner) % face.corners.Length;
							HiddenLineSupport.CornerIndex.CopyValues(face.corners[cornerIdx], corners[source]);
							if((this.edgeFlags[source] & face.flag) != 0)
							{
								newFlag += 1 << cornerIdx;
							}
						}
						face.flag = newFlag;
					}
                }
            }
            catch (Exception exception)
            {
                Logging.Log(this, "RenumberTheFacesInZ", exception.Message, LoggingType.Error);
            }
        }

        /// <summary>
        /// Shell-sorts all faces by the x index of corner 0 through Face.CopyValues on the list
        /// slots. It returns the start of each run of equal x index, followed by faces.Count as an
        /// end marker, so group g spans groupStarts[g] to groupStarts[g + 1] - 1. First-corner x
        /// indices [0, 0, 1, 3, 3] give [0, 2, 3, 5].
        /// </summary>
        private IntegerList SortElementsInX()
        {
            try {
				int gap, pos, index, currentX;
				HiddenLineSupport.Face swap;
				IntegerList groupStarts = new IntegerList(EdgeMask2And4);
                for (gap = this.faces.Count / 2; gap > 0; gap /= 2)
                {
                    for (index = gap; index < this.faces.Count; ++index)
                    {
                        for (pos = index - gap;
                            pos >= 0 && this.faces[pos].corners[0].indexX > this.faces[pos + gap].corners[0].indexX;
                            pos -= gap)
                        {
                            swap = new HiddenLineSupport.Face(this.faces[pos]);
                            HiddenLineSupport.Face.CopyValues(this.faces[pos], this.faces[pos + gap]);
                            HiddenLineSupport.Face.CopyValues(this.faces[pos + gap], swap);
                        }
                    }
                }
                pos = 0;
                groupStarts.Add(0);
                currentX = this.faces[0].corners[0].indexX;
                for (index = 0; index < this.faces.Count; index++)
                {
                    HiddenLineSupport.Face face = this.faces[index];
                    // The indices are ascending, so only a strictly greater index opens a new
                    // group, and every group therefore holds at least one face.
                    if(face.corners[0].indexX > currentX)
                    {
                        currentX = face.corners[0].indexX;
                        groupStarts.Add(index);
                    }
                }
				groupStarts.Add(this.faces.Count);
                return groupStarts;
            }
            catch (Exception exception)
            {
                Logging.Log(this, "SortElementsInX", exception.Message, LoggingType.Error);
                return null;
            }
        }

        /// <summary>
        /// Shell-sorts slots first to last - 1 by the z index of corner 0. index counts offsets
        /// within the range while pos is an absolute slot, so first is added to pos and also serves
        /// as its lower bound.
        /// </summary>
        private void SortElementsInZ(int first, int last)
        {
            try {
				int gap, pos, index;
				HiddenLineSupport.Face swap;
				int count = last - first;
				for(gap = count / 2; gap > 0; gap /= 2)
				{
					for (index = gap; index < count; index++)
                    {
                        for (pos = index - gap + first;
                            pos >= first && faces[pos].corners[0].indexZ > faces[pos + gap].corners[0].indexZ;
                            pos -= gap)
                        {
                            swap = new HiddenLineSupport.Face(faces[pos]);
							HiddenLineSupport.Face.CopyValues(faces[pos], faces[pos + gap]);
							HiddenLineSupport.Face.CopyValues(faces[pos + gap], swap);
                        }
                    }
				}
            }
            catch (Exception exception)
            {
                Logging.Log(this, "SortElementsInZ", exception.Message, LoggingType.Error);
            }
        }

         
       /// <summary>
       /// Appends the direction from start to end, scaled so that |x| + |y| = 1, with z scaled by
       /// the same sum; when both xy components are within DistanceTolerance it appends a zero
       /// vector instead. For start (0, 0, 0) and end (3, -1, 2) the sum is 4 and the stored vector
       /// is (0.75, -0.25, 0.5). It always returns true, and callers refer to the entry by its
       /// position in normals.
       /// </summary>
       internal bool AddNormalDirection(Vector3 start, Vector3 end) {
            Vector3 vector = end - start;
            double absX = Math.Abs(vector.x);
            double absY = Math.Abs(vector.y);
            double sum = absX + absY;
            if (absX <= this.DistanceTolerance && absY <= this.DistanceTolerance)
            {
                this.normals.Add(new Vector3());
            }
            else
            {
                this.normals.Add(new Vector3(vector.x / sum, vector.y / sum, vector.z / sum));
            }
            return true;
        }

#endregion Methods

#region PUBLIC METHODS

        /// <summary>
        /// Appends a three-corner face with three fresh coordinate entries, so triangles share no
        /// coordinates until PrepareCoordinates snaps equal values together. visible12, visible23
        /// and visible31 set the bits for the edges starting at corners 0, 1 and 2. transparent
        /// false sets TransparentFaceFlag, which makes the face an occluder. tag goes with every
        /// segment of this face and decides which polylines it joins. Any exception yields false.
        /// </summary>
        public bool AddTriangle(Vector3 p1, Vector3 p2, Vector3 p3, bool visible12, bool visible23, bool visible31, bool transparent, object tag)
        {
            try
            {
                double dFactor= 1;
                HiddenLineSupport.Face face = new HiddenLineSupport.Face(this, 3);
                if (!transparent)
                {
                    face.flag |= TransparentFaceFlag;
                }
                if (visible12)
                {
                    face.flag |= Edge1Flag;
                }
                if (visible23)
                {
                    face.flag |= Edge2Flag;
                }
                if (visible31)
                {
                    face.flag |= Edge3Flag;
                }
                face.tag = tag;
                // firstIndex is p1's position in each of the three lists, which grow in step.
                int firstIndex = this.XCoords.Count;
                this.XCoords.Add(p1.x * dFactor);
                this.YCoords.Add(p1.y * dFactor);
                this.ZCoords.Add(p1.z * dFactor);
                this.XCoords.Add(p2.x * dFactor);
                this.YCoords.Add(p2.y * dFactor);
                this.ZCoords.Add(p2.z * dFactor);
                this.XCoords.Add(p3.x * dFactor);
                this.YCoords.Add(p3.y * dFactor);
                this.ZCoords.Add(p3.z * dFactor);
                // SortAxis later takes coordCount as the length of every axis list.
                this.coordCount = this.XCoords.Count;
                face.corners[0] = new HiddenLineSupport.CornerIndex(firstIndex);
                face.corners[1] = new HiddenLineSupport.CornerIndex(firstIndex + 1);
                face.corners[2] = new HiddenLineSupport.CornerIndex(firstIndex + 2);
                this.faces.Add(face);
                return true;
            }
            catch
            {
                return false;
            }
        }

     /// <summary>
     /// Computes the hidden lines.
     /// </summary>
     public Poly2List Compute() {
         try {
              // With fewer than three coordinates, meaning no triangle was added, the result is an
              // empty list; a failed step returns null instead.
              if (this.XCoords.Count < 3) return new Poly2List();
              if (!this.PrepareCoordinates()) return null;
              if (!this.ComputeTheHiddenLines()) return null;
              // A sweep that leaves no segments returns null rather than an empty list, and skips
              // Cleanup.
              if (this.hiddenSegments.Count < 1) return null;
              Poly2List poly2List = this.BuildPolyLines();
              // Cleanup drops the coordinate, face and segment lists, so after a successful
              // Compute this instance takes no more input: AddTriangle then returns false and
              // Compute returns null.
              this.Cleanup();
              return poly2List;
         }
         catch {
              return null;
         }
     }
#endregion PUBLIC METHODS

#region PRIVATE METHODS

		/// <summary>
		/// Builds the newFaces chain with one FaceBounds per face in slots first to last - 1, in
		/// slot order. The previous newFaces chain has by then been linked into activeFaces by
		/// MergeActiveLists, and ComputeTheHiddenLines passes only non-empty ranges, so a head node
		/// always exists.
		/// </summary>
		private bool CreateDynamicFace(int first, int last) {
			try
            {
                HiddenLineSupport.FaceBounds face = new HiddenLineSupport.FaceBounds(this, first);
                this.newFaces = face;
				HiddenLineSupport.FaceBounds previous = face;
                for (int index = first + 1; index < last; index++)
				{
					face = new HiddenLineSupport.FaceBounds(this, index);
					previous.Next = face;
					previous = face;
				}
                return true;
            }
            catch (Exception exception)
            {
                Logging.Log(this, "CreateDynamicFace", exception.Message, LoggingType.Error);
                return false;
            }
        }

		/// <summary>
		/// Unlinks current from the list that starts at head and moves current to the following
		/// node while leaving previous unchanged, so the caller's loop continues without advancing
		/// previous. When current is the head, head moves on instead and previous is not used.
		/// </summary>
		private void RemoveFace(ref HiddenLineSupport.FaceBounds head, ref HiddenLineSupport.FaceBounds current, ref HiddenLineSupport.FaceBounds previous) {
			if(current.Equals(head))
			{
				head = current.Next;
				current = null; 
				current = head;
			}
			else
			{
				previous.Next = current.Next;
				current = null;
				current = previous.Next; 
			}
        }

		/// <summary>
		/// Intersects two lines in the xy plane: the line through origin along direction and the
		/// line through lineStart along lineDirection. The point is returned on the first line,
		/// with its z taken from that line as well. The denominator is the 2D cross product of the
		/// directions; within IntersectionTolerance the lines count as parallel and null is
		/// returned. Origin (0, 0), direction (1, 0), lineStart (2, -1) and lineDirection (0, 1)
		/// give denominator -1, numerator -2, t = 2 and the point (2, 0).
		/// </summary>
		private Vector3 LineIntersection(Vector3 origin, Vector3 direction, Vector3 lineStart, Vector3 lineDirection) {
			double denominator = direction.y * lineDirection.x - direction.x * lineDirection.y;
			if(Math.Abs(denominator) > IntersectionTolerance)
			{
				double t = ((lineStart.y - origin.y) * lineDirection.x - (lineStart.x - origin.x) * lineDirection.y) / denominator;
				return new Vector3(origin.x + t * direction.x, origin.y + t * direction.y, origin.z + t * direction.z);
			}
			return null;
        }

		/// <summary>
		/// Returns where point lies along start to end in xy, 0 at start and 1 at end, measured on
		/// the axis with the larger extent (x when the extents are equal). Values within
		/// IntersectionTolerance of 0 or 1 snap to exactly 0 or 1, and a zero-length line gives 0.
		/// Start (0, 0), end (2, 8) and point (1, 4) use y and give 4 / 8 = 0.5.
		/// </summary>
		private double ParameterOnLine(Vector3 start, Vector3 end, Vector3 point) {
			double parameter = 0d;
			Vector2 delta = new Vector2(end.x - start.x, end.y - start.y);
			if(Math.Abs(delta.x) > 1.0E-99)
			{
				parameter = (point.x - start.x) / delta.x;
			}
			if(Math.Abs(delta.x) < Math.Abs(delta.y))
			{
				parameter = (point.y - start.y) / delta.y;
			}
			if(Math.Abs(parameter) < IntersectionTolerance)
			{
				return 0.0;
			}
			if(Math.Abs(parameter - 1.0) < IntersectionTolerance)
			{
				return 1.0;
			}
			return parameter;
        }

		/// <summary>
		/// Meets the line through origin along direction with the edge's line and reports whether
		/// the crossing lies on the edge from edgeStart to edgeEnd, and if so whether at its start,
		/// at its end or between. intersection is set in every case and is null for parallel lines.
		/// ParameterOnLine has already snapped near-end crossings to exactly 0 or 1 before these
		/// checks.
		/// </summary>
		private eIntersectionTyp IntersectEdge(Vector3 origin, Vector3 direction, Vector3 edgeStart, Vector3 edgeDirection, Vector3 edgeEnd, out Vector3 intersection)
        {
            intersection = LineIntersection(origin, direction, edgeStart, edgeDirection);
            if (intersection != null)
            {
                double parameter = ParameterOnLine(edgeStart, edgeEnd, intersection);
                if (parameter >= 0d && parameter <= 1d)
                {
                    if (Math.Abs(parameter) < 1.0E-10)
                    {
                        return eIntersectionTyp.onStartPoint;
                    }
                    if (Math.Abs(parameter - 1d) < 1.0E-10)
                    {
                        return eIntersectionTyp.onEndPoint;
                    }
                    return eIntersectionTyp.onEdge;
                }
            }
            return eIntersectionTyp.nothing;
        }

		/// <summary>
		/// Compares only x and y, each within DistanceTolerance, so the match region is a square
		/// and z plays no part.
		/// </summary>
		private bool SamePoint2D(Vector3 first, Vector3 second) {
			return Math.Abs(first.x - second.x) < DistanceTolerance && Math.Abs(first.y - second.y) < DistanceTolerance;
        }

		/// <summary>
		/// Pushes a segment for the edge from start to end onto the front of newSegments, so the
		/// list ends up in reverse creation order. direction is the index of the edge's direction
		/// in normals, and the box is set at once because the clipping tests read it.
		/// </summary>
		private bool AddSegment(HiddenLineSupport.CornerIndex start, HiddenLineSupport.CornerIndex end, int faceIndex, int direction) {
			HiddenLineSupport.HiddenSegment segment = new HiddenLineSupport.HiddenSegment();
			segment.next = null;
			if(newSegments != null)
			{
				segment.next = newSegments;
			}
			newSegments = segment;
			newSegments.faceInd = faceIndex;
			newSegments.nDir = direction;
			newSegments.p1 = CoordToPoint(start);
			newSegments.p2 = CoordToPoint(end);
			newSegments.SetBox();
			return true;
        }

		/// <summary>
		/// Makes an unlinked segment from start to end with new Vector3 endpoints, taking source's
		/// face and direction index; the caller splices it into the list.
		/// </summary>
		private HiddenLineSupport.HiddenSegment CreateSegment(Vector3 start, Vector3 end, HiddenLineSupport.HiddenSegment source) {
			HiddenLineSupport.HiddenSegment segment = new HiddenLineSupport.HiddenSegment
            {
                next = null,
                faceInd = source.faceInd,
                nDir = source.nDir,
                p1 = new Vector3(start),
                p2 = new Vector3(end)
            };
            segment.SetBox();
			return segment;
        }

		/// <summary>
		/// Cuts from segment the part that lies over the face between the chord points edgeStart
		/// and edgeEnd, where ClipSegmentByFace found the segment's line crossing the face outline,
		/// and at or above the face plane. Chord parameter 0 is edgeStart and 1 is edgeEnd. A
		/// segment inside the chord is dropped by setting faceInd to -1, and one overlapping a
		/// chord end is shortened. One spanning the whole chord keeps the part before it, and the
		/// part after it is inserted right behind it and reported through added. A segment whose
		/// start is above the plane and end below is first split where it meets the plane.
		/// </summary>
		private bool ClipSegment(bool startBelow, bool endBelow, Vector3 edgeStart, Vector3 edgeEnd, HiddenLineSupport.Face face, ref HiddenLineSupport.HiddenSegment segment, out int added) {
			added = 0;
			double lowLimit = 0d;
			double highLimit = 1.0;
			// The chord points carry the segment line's z, so these are the segment's heights over
			// the plane at the chord ends; when both are below by more than PlaneDistanceTolerance
			// nothing is cut.
			double startDistance = edgeStart.z - face.plane.ZCoordinate(edgeStart);
			double endDistance = edgeEnd.z - face.plane.ZCoordinate(edgeEnd);
			bool startAbove = startDistance > -PlaneDistanceTolerance;
			bool endAbove = endDistance > -PlaneDistanceTolerance;
			if(!startAbove && !endAbove)
			{
				return true;
			}
			Vector3 segStart = new Vector3(segment.p1);
			Vector3 segEnd = new Vector3(segment.p2);
			double startParam = ParameterOnLine(edgeStart, edgeEnd, segStart);
			double endParam = ParameterOnLine(edgeStart, edgeEnd, segEnd);
			// Both ends on the same side, outside the chord, means no overlap in projection:
			// parameters 1.2 and 1.7 lie past the chord end, so nothing changes.
			if(startParam <= lowLimit && endParam <= lowLimit || startParam >= highLimit && endParam >= highLimit)
			{
				return true;
			}
			// Plane-crossing case: rayPoint is where the segment line meets the plane. Its chord
			// parameter replaces endParam and is clamped to the chord, so from here endParam lies
			// in [0, 1], the spanning branch below is not reached, and added stays at most 1.
			if(!startBelow & endBelow)
			{
				Vector3 rayPoint = face.plane.RayIntersection(segStart, this.normals[segment.nDir], this.IntersectionTolerance);
				if(rayPoint != null)
				{
					endParam = ParameterOnLine(edgeStart, edgeEnd, rayPoint);
					// A crossing before the chord start: if the start is before it too, nothing
					// overlaps; otherwise the crossing is pulled to the chord start. The branch
					// after it does the same at the chord end.
					if(endParam <= lowLimit)
					{
						if(startParam <= lowLimit)
						{
							return true;
						}
						rayPoint = new Vector3(edgeStart);
						endParam = 0.0;
					}
					else if(endParam >= highLimit)
					{
						if(startParam >= highLimit)
						{
							return true;
						}
						rayPoint = new Vector3(edgeEnd);
						endParam = 1.0;
					}
					// If the crossing coincides with the start in xy, no above-plane length
					// remains: the start moves onto the crossing, and the segment is dropped when
					// the end coincides as well.
					if(this.SamePoint2D(segStart, rayPoint))
					{
						segment.p1 = rayPoint;
						if(this.SamePoint2D(segEnd, rayPoint))
						{
							segment.faceInd = -1;
						}
						else
						{
							segment.SetBox();
						}
						return true;
					}
					// Otherwise the segment is cut at the crossing and keeps the above-plane part
					// from its start to the crossing. The below-plane rest, from the crossing to
					// the end, is inserted after it and is not cut by this face.
					segment.p2.CopyValuesFrom(rayPoint);
					if(!this.SamePoint2D(segEnd, rayPoint))
					{
						added = 1;
						HiddenLineSupport.HiddenSegment inserted = this.CreateSegment(rayPoint, segEnd, segment);
						if(inserted == null)
						{
							return false;
						}
						HiddenLineSupport.HiddenSegment following = segment.next;
						segment.next = inserted;
						inserted.next = following;
						segment.SetBox();
					}
					// segEnd now stands for the shortened end, so the checks below work on the
					// start-to-crossing part.
					segEnd.CopyValuesFrom(rayPoint);
				}
				else
				{
					return true;
				}
			}
			// limit defaults to the chord end (parameter 1) and switches to the chord start when
			// the outside endpoint lies before the chord.
			Vector3 limit = new Vector3(edgeEnd);
			// Start inside the chord: drop the segment if the end is inside too; otherwise keep
			// only the stretch from the chord boundary to the end. Start 0.3 and end 1.5 move p1
			// to the chord end, which keeps the stretch from 1 to 1.5.
			if(startParam >= lowLimit && startParam <= highLimit)
			{
				if(endParam >= lowLimit && endParam <= highLimit)
				{
					segment.faceInd = -1;
					return true;
				}
				if(endParam <= lowLimit)
				{
					limit = new Vector3(edgeStart);
				}
				if(this.SamePoint2D(segEnd, limit))
				{
					segment.faceInd = -1;
					return true;
				}
				segment.p1 = limit;
				segment.SetBox();
				return true;
			}
			// End inside, start outside: keep the stretch from the start to the chord boundary on
			// the start's side.
			if(endParam >= lowLimit && endParam <= highLimit)
			{
				if(startParam <= lowLimit)
				{
					limit = new Vector3(edgeStart);
				}
				if(this.SamePoint2D(segStart, limit))
				{
					segment.faceInd = -1;
					return true;
				}
				segment.p2 = limit;
				segment.SetBox();
				return true;
			}
			// Remaining case: start and end lie on opposite sides of the chord. nearPoint is the
			// chord end on the start's side, so for start -0.5 and end 1.5 the segment becomes
			// start to edgeStart, and a new segment from edgeEnd to the end is inserted after it.
			Vector3 nearPoint = new Vector3(edgeStart);
			Vector3 farPoint = new Vector3(edgeEnd);
			if(startParam >= highLimit)
			{
				nearPoint = new Vector3(edgeEnd);
				farPoint = new Vector3(edgeStart);
			}
			// If the start already coincides with nearPoint, only the far part is kept, in place
			// and with no insertion.
			if(!this.SamePoint2D(segStart, nearPoint))
			{
				segment.p2 = nearPoint;
				segment.SetBox();
			}
			else
			{
				if(this.SamePoint2D(segEnd, farPoint))
				{
					segment.faceInd = -1;
				}
				else
				{
					segment.p1 = farPoint;
					segment.SetBox();
				}
				return true;
			}
			if(!this.SamePoint2D(segEnd, farPoint))
			{
				added = 1;
				HiddenLineSupport.HiddenSegment rest = this.CreateSegment(farPoint, segEnd, segment);
				if(rest == null)
				{
					return false;
				}
				HiddenLineSupport.HiddenSegment restNext = segment.next;
				segment.next = rest;
				rest.next = restNext;
			}
			return true;
        }

        /// <summary>
        /// Finds where the segment's xy line crosses the outline of the face behind faceBounds and
        /// passes two crossings to ClipSegment as the chord. An xy box test widened by
        /// DistanceTolerance first rejects segments that cannot overlap the face. Edges are walked
        /// in corner order until two crossings are found, and with fewer than two the segment is
        /// unchanged. If the start is below the plane, the ends are swapped first, so ClipSegment
        /// sees the above-plane end as its start.
        /// </summary>
        private bool ClipSegmentByFace(bool startBelow, bool endBelow, HiddenLineSupport.FaceBounds faceBounds, ref HiddenLineSupport.HiddenSegment segmentRef, ref int added)
        {
            HiddenLineSupport.HiddenSegment segment = segmentRef;
			if(segment.boxMax.x < faceBounds.boxMin.x - DistanceTolerance || segment.boxMin.x > faceBounds.boxMax.x + DistanceTolerance || segment.boxMax.y < faceBounds.boxMin.y - DistanceTolerance || segment.boxMin.y > faceBounds.boxMax.y + DistanceTolerance)
			{
				return true;
			}
			Vector3 start = new Vector3(segment.p1);
			HiddenLineSupport.Face face = this.faces[faceBounds.faceInd];
			int edgeCount = face.corners.Length;
			int hits = 0;
			Vector3 hitPoint = null;
			Vector3 firstHit = new Vector3();
			Vector3 secondHit = new Vector3();
			for(int edge = 0; edge < edgeCount; edge++)
			{
				// On the last edge with no crossing so far, one more crossing could not make two,
				// so the walk stops.
				if(edge == edgeCount - 1 && hits == 0)
				{
					break;
				}
				int nextEdge = edge + 1;
				if(nextEdge >= face.corners.Length)
				{
					nextEdge = 0;
				}
				Vector3 edgeStart = face.GetCoord(edge);
				Vector3 edgeEnd = face.GetCoord(nextEdge);
				// The segment's line runs from its p1 along its direction vector, and each edge
				// uses the direction stored for it in faceBounds.nDir.
				eIntersectionTyp hitType = this.IntersectEdge(start, this.normals[segment.nDir], edgeStart, this.normals[faceBounds.nDir[edge]], edgeEnd, out hitPoint);
				if(hitType != eIntersectionTyp.nothing)
				{
					hits++;
					// A crossing at an edge's end point is also the next edge's start point, so
					// that edge is skipped to keep the shared corner from counting twice. A
					// crossing at an edge's start point shrinks edgeCount, which leaves out the
					// last edge, the one ending at corner 0.
					if(hitType == eIntersectionTyp.onEndPoint)
					{
						edge++;
					}
					else if(hitType == eIntersectionTyp.onStartPoint)
					{
						edgeCount--;
					}
					if(hits == 1)
					{
						firstHit = new Vector3(hitPoint);
					}
					else
					{
						secondHit = new Vector3(hitPoint);
						break;
					}
				}
			}
			if(hits == 2)
			{
				// start holds the old p1, which becomes p2; the crossings lie on the same line
				// whichever end comes first.
				if(startBelow)
				{
					segment.p1 = new Vector3(segment.p2);
					segment.p2 = start;
					startBelow = false;
					endBelow = true;
				}
				return this.ClipSegment(startBelow, endBelow, firstHit, secondHit, face, ref segmentRef, out added);
			}
			return true;
        }

		/// <summary>
		/// Unlinks a segment the same way RemoveFace unlinks a face.
		/// </summary>
		private void RemoveSegment(ref HiddenLineSupport.HiddenSegment head, ref HiddenLineSupport.HiddenSegment current, ref HiddenLineSupport.HiddenSegment previous) {
			if(current.Equals(head))
			{
				head = current.next;
				current = head;
			}
			else
			{
				previous.next = current.next;
				current = previous.next;
			}
        }

		/// <summary>
		/// Clips every segment in the list against each face of the face list in turn and unlinks
		/// segments that are cut away entirely. A segment is skipped for a face when it belongs to
		/// that face, when its highest z is at or below the face's lowest z, or when both ends are
		/// below the plane within PlaneDistanceTolerance. Each loop stops after 100000 steps. The
		/// count from the last face pass goes to newSegmentCount or activeSegmentCount, depending
		/// on whether the list passed in is newSegments.
		/// </summary>
		private bool ClipSegmentsByFaces(HiddenLineSupport.FaceBounds firstFace, ref HiddenLineSupport.HiddenSegment segments) {
			if(firstFace == null || segments == null)
			{
				return true;
			}
			int added = 0;
			int segmentCount = 0;
			HiddenLineSupport.FaceBounds faceBounds = firstFace;
			HiddenLineSupport.HiddenSegment previous = null;
			HiddenLineSupport.HiddenSegment current = null;
			int faceLoops = 0;
			for(; faceBounds != null; faceBounds = faceBounds.Next)
			{
				int faceIndex = faceBounds.faceInd;
				faceLoops++;
				if(faceLoops > 100000)
				{
					break;
				}
				segmentCount = 0;
				current = segments;
				int segmentLoops = 0;
				while(current != null)
				{
					segmentCount++;
				  segmentLoops++;
				  if(segmentLoops > 100000) break;
					if(current.faceInd == faceIndex || current.boxMax.z <= faceBounds.boxMin.z)
					{
						previous = current; current = previous.next;
					}
					else
					{
						added = 0;
						HiddenLineSupport.Face face = this.faces[faceIndex];
						double startDistance = current.p1.z - face.plane.ZCoordinate(current.p1);
						double endDistance = current.p2.z - face.plane.ZCoordinate(current.p2);
						bool startBelow = startDistance < PlaneDistanceTolerance;
						bool endBelow = endDistance < PlaneDistanceTolerance;
						if (!startBelow || !endBelow)
						{
							if (!ClipSegmentByFace(startBelow, endBelow, faceBounds, ref current, ref added))
							{
								return false;
							}
							// faceInd -1 is ClipSegment's mark for a fully cut segment;
							// RemoveSegment advances current, so the loop continues without moving
							// previous.
							if(current.faceInd == -1)
							{
								this.RemoveSegment(ref segments, ref current, ref previous);
								segmentCount--;
								continue;
							}
						}
						previous = current;
						// A piece inserted just after current is stepped over, so this face does
						// not clip it again; the following faces still reach it.
						if(added != 0)
						{
							previous = current.next;
						}
						current = previous.next;
					}
				}
                // Once every segment has been removed, the remaining faces have nothing to clip.
                if (segments == null)
                {
                    break;
                    
                }
			}
			if(segments == this.newSegments)
			{
				this.newSegmentCount = segmentCount;
			}
			else
			{
				this.activeSegmentCount = segmentCount;
			}
			return true;
		}

        /// <summary>
        /// Turns the current group's faces into segments and occluders, then clips the new segments
        /// against the new faces. Each edge whose bit is set in the face flag becomes a segment,
        /// unless both ends share their x and y indices and so project to one point. A face stays
        /// in newFaces only if it has a plane, carries TransparentFaceFlag and has a plane normal
        /// whose z part exceeds DistanceTolerance, so faces seen edge-on in xy do not occlude. Its
        /// segments are kept in either case.
        /// </summary>
        private bool CreateNewSegments()
        {
            int corner, nextCorner;
            HiddenLineSupport.CornerIndex start, end;
            HiddenLineSupport.FaceBounds current = this.newFaces;
            HiddenLineSupport.FaceBounds previous = null; this.newSegments = null; this.newSegmentCount = 0;
            while (current != null)
            {
                HiddenLineSupport.Face face = this.faces[current.faceInd];
                for (corner = 0; corner < face.corners.Length; corner++)
                {
                    if ((this.edgeFlags[corner] & face.flag) != 0)
                    {
                        nextCorner = (corner + 1) % face.corners.Length;
                        start = face.corners[corner];
                        end = face.corners[nextCorner];
                        if (start.indexX != end.indexX || start.indexY != end.indexY)
                        {
                            if (!this.AddSegment(start, end, current.faceInd, current.nDir[corner]))
                            {
                                return false;
                            }
                            this.newSegmentCount++;
                        }
                    }
                }
                if (face.plane == null || (face.flag & TransparentFaceFlag) == 0
                    || Math.Abs(face.plane.normal.z) <= this.DistanceTolerance)
                {
                    this.RemoveFace(ref this.newFaces, ref current, ref previous);
                    this.newFaceCount--;
                }
                else
                {
                    previous = current; current = previous.Next;
                }
            }
            // Returns true when there is nothing to clip; otherwise the new segments are clipped
            // by the remaining new faces.
            return this.newSegments == null || this.newFaces == null || this.ClipSegmentsByFaces(this.newFaces, ref this.newSegments);
        }

		/// <summary>
		/// Records a finished segment with its face's tag; faceInd is a real face index here,
		/// because segments marked -1 are unlinked as soon as they are marked.
		/// </summary>
		private bool StoreHiddenSegment(HiddenLineSupport.HiddenSegment segment) {
			HiddenLineSupport.Face face = this.faces[segment.faceInd];
			this.hiddenSegments.Add(new HiddenLineSupport.Segment(segment, face.tag));
			return true;
		}

        /// <summary>
        /// Finishes one sweep group in a fixed order: new faces clip the older active segments, the
        /// active faces clip the new segments, and only then are the lists merged. Together with
        /// CreateNewSegments, this clips each new segment by every new and still-active face, and
        /// each older segment by every new face.
        /// </summary>
        private bool UpdateActiveLists(double limitX)
        {
            if (!ClipSegmentsByFaces(this.newFaces, ref  this.activeSegments))
            {
                return false;
            }
            if (!ClipSegmentsByFaces(this.activeFaces, ref  this.newSegments))
            {
                return false;
            }
            if (!this.MergeActiveLists(limitX))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Retires what the sweep has passed and appends the current group. Groups arrive in
        /// increasing minimum x, so a face or segment whose box ends at or before limitX cannot
        /// overlap any later face in x. Such faces are dropped and such segments are stored as
        /// finished. newFaces and newSegments are then linked after the last kept node, which
        /// previousFace and previousSegment hold when their loops end, or become the heads when
        /// nothing was kept.
        /// </summary>
        private bool MergeActiveLists(double limitX)
        {
            try
            {
                HiddenLineSupport.FaceBounds faceBounds = this.activeFaces; HiddenLineSupport.FaceBounds previousFace = null; HiddenLineSupport.HiddenSegment segment = this.activeSegments; HiddenLineSupport.HiddenSegment previousSegment = null;
                while (faceBounds != null)
                {
                    if (faceBounds.boxMax.x <= limitX)
                    {
                        RemoveFace(ref this.activeFaces, ref faceBounds, ref previousFace);
                        this.activeFaceCount--;
                    }
                    else
                    {
                        previousFace = faceBounds;
                        faceBounds = previousFace.Next;
                    }
                }
                if (previousFace == null)
                {
                    this.activeFaces = this.newFaces;
                }
                else
                {
                    previousFace.Next = this.newFaces;
                }
                while (segment != null)
                {
                    if (segment.boxMax.x <= limitX)
                    {
                        if (!this.StoreHiddenSegment(segment))
                        {
                            return false;
                        }
                        RemoveSegment(ref this.activeSegments, ref segment, ref previousSegment);
                        this.activeSegmentCount--;
                    }
                    else
                    {
                        previousSegment = segment;
                        segment = previousSegment.next;
                    }
                }
                if (previousSegment != null)
                {
                    previousSegment.next = this.newSegments;
                }
                else
                {
                    this.activeSegments = this.newSegments;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Runs the x sweep. Faces are rotated so corner 0 is their minimum-x corner, sorted by
		/// that index and split into groups of equal minimum x. For each group in order it reads
		/// limitX, rotates and sorts the group by minimum z, builds the group's FaceBounds and
		/// segments, and clips and merges them into the active lists. Segments still active after
		/// the last group are stored as finished, and the counters are reset.
		/// </summary>
		private bool ComputeTheHiddenLines() {
            
            try {
              this.RenumberTheFacesInX();
              IntegerList groupStarts = this.SortElementsInX(); if (groupStarts == null) return false;

              for (int group = 0; group < groupStarts.Count - 1; group++) {
                // limitX is this group's smallest x, taken from corner 0, less
                // PlaneDistanceTolerance; it must be read before RenumberTheFacesInZ reorders the
                // corners.
                double limitX = this.faces[groupStarts[group]].CoordX(0) - PlaneDistanceTolerance;
                this.RenumberTheFacesInZ(groupStarts[group], groupStarts[group + 1]);
                this.newFaceCount = groupStarts[group + 1] - groupStarts[group];
                // Sorting by z changes nothing in a group of one face.
                if (this.newFaceCount > 1) {
                  this.SortElementsInZ(groupStarts[group], groupStarts[group + 1]);
                }
                if (!this.CreateDynamicFace(groupStarts[group], groupStarts[group + 1])) {
                  return false;
                }
                if (!this.CreateNewSegments()) {
                  return false;
                }
                if (!this.UpdateActiveLists(limitX)) {
                  return false;
                }
                this.activeSegmentCount += this.newSegmentCount;
                this.activeFaceCount += this.newFaceCount;
              }
              HiddenLineSupport.HiddenSegment segment;
              for (segment = this.activeSegments; segment != null; segment = segment.next) {
                if (!this.StoreHiddenSegment(segment)) {
                  return false;
                }
              }
              this.newSegmentCount = 0;
              this.newFaceCount = 0;
              this.activeSegmentCount = 0;
              this.activeFaceCount = 0;
              return true;

            }
            catch(Exception exception) {
                Logging.Log(this,"ComputeTheHiddenLines", exception.Message, LoggingType.Error);
                return false;
            }
		}

        /// <summary>
        /// Sorts, snaps and compacts one axis. SortDoubleList orders the list in place and records
        /// the axis minimum in Offset, RenumberFaceEdges remaps the corner indices and returns a
        /// compacted list, and that list replaces the axis field. The old list is cleared only
        /// after RenumberFaceEdges has used it; values already refers to the new list, so clearing
        /// leaves it intact.
        /// </summary>
        private bool SortAxis(eAxis axis) {
            int count = this.coordCount;
            int[] indexMap = new int[count];
            bool sorted = false;
            DoubleList values = null;
            switch (axis)
            {
                case eAxis.X:
                    sorted = this.SortDoubleList(count, this.XCoords, indexMap, ref this.Offset.x);
                    values = this.XCoords;
                    break;
                case eAxis.Y:
                    sorted = this.SortDoubleList(count, this.YCoords, indexMap, ref this.Offset.y);
                    values = this.YCoords;
                    break;
                case eAxis.Z:
                    sorted = this.SortDoubleList(count, this.ZCoords, indexMap, ref this.Offset.z);
                    values = this.ZCoords;
                    break;
                default:
                    break;
            }
            if (!sorted)
            {
                return false;
            }
            if (!this.RenumberFaceEdges(axis, indexMap, ref values))
            {
                return false;
            }
            switch (axis)
            {
                case eAxis.X:
                    this.XCoords.Clear();
                    this.XCoords = values;
                    break;
                case eAxis.Y:
                    this.YCoords.Clear();
                    this.YCoords = values;
                    break;
                case eAxis.Z:
                    this.ZCoords.Clear();
                    this.ZCoords = values;
                    break;
                default:
                    break;
            }
            return true;
        }

		/// <summary>
		/// Processes x, y and z in turn and creates the face planes only once all three axes have
		/// their final lists and corner indices.
		/// </summary>
		private bool PrepareCoordinates() {
            if (!this.SortAxis(eAxis.X)) { return false; }
            if (!this.SortAxis(eAxis.Y)) { return false; }
            if (!this.SortAxis(eAxis.Z)) { return false; }
            foreach (HiddenLineSupport.Face face in this.faces) { face.createPlane(); }
            return true;
        }

        /// <summary>
        /// Buckets the finished segments by face tag and creates a new builder whenever findTag
        /// returns none, so each tag's segments are chained separately.
        /// </summary>
        private HiddenLineSupport.PolyLineBuilderList GroupSegmentsByTag()
        {
            HiddenLineSupport.PolyLineBuilderList builders = new HiddenLineSupport.PolyLineBuilderList(HiddenLineProcessor.EdgeMask2And4);
            foreach (HiddenLineSupport.Segment segment in this.hiddenSegments)
            {
                HiddenLineSupport.PolyLineBuilder builder = builders.findTag(segment.tag);
                if (builder != null)
                {
                    builder.segs.Add(segment);
                }
                else
                {
                    builder = new HiddenLineSupport.PolyLineBuilder(this); builder.segs.Add(segment); builders.Add(builder);
                }
            }
            return builders;
        }

		/// <summary>
		/// Concatenates each builder's polylines in builder order; a builder that returns null
		/// contributes nothing.
		/// </summary>
		private Poly2List BuildPolyLines() {
			Poly2List result = new Poly2List();
			foreach(object item in this.GroupSegmentsByTag()) {
				Poly2List lines = ((HiddenLineSupport.PolyLineBuilder)item).FindPolyLines();
				if(lines != null)
				{
					result.AddRange(lines);
				}
			}
			return result;
		}

		/// <summary>
		/// Releases the coordinate, normal, face and segment lists; the instance holds no geometry
		/// afterwards.
		/// </summary>
		private void Cleanup() {
            this.activeSegmentCount = this.activeFaceCount = 0;

            this.newSegmentCount = this.newSegmentCount = 0;

            this.ZCoords = null;
            
            this.XCoords = this.YCoords = null; this.normals = null; this.faces = null; this.hiddenSegments = null;
        }
#endregion PRIVATE METHODS

     
	}// HiddenLineProcessor
}// Cad.JalneRel.HiddenLine
