using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using static Cad.JalneRel.Util;

namespace Cad.JalneRel.Geo2D
{
    /// <summary>
    /// Provides methods to split concave polygons into convex parts. Additionally the
    /// class can be used to transform not completely intersected convex polygons into an
    /// entirely intersected polygons.
    /// </summary>
    /// <version>
    /// 4.0.7.6
    /// - new version marker
    /// </version>
    public sealed class Poly2Splitter
    {
        
        /// <summary>
        /// Tolerance to use; may be changed in the future
        /// </summary>
        private const double C_TOL = 0.001;
        //-------------------------
        /// <summary>
        /// Splits the polygons of a list in (less concave and) simple polygons by an axis
        /// parallel cut at the split point. The split polygons are replaced by their
        /// parts within the supplied list.
        /// </summary>
        /// <param name="contours">The polygons to split</param>
        /// <returns>True if any polygon has been split, false otherwise.</returns>
        /// <version>
        /// 4.0.4.1
        /// - fix: Method did not add the polygons with a Winding rule None.
        /// - fix: Method could result in a function which did not catch any
        ///        cut pairs due to a
        ///        premature break statement while enumerating cut pairs.
        ///        Changed the break statements in favor of a retry count.
        ///        This may still not cover the total range but it is a
        ///        very improved version of the method.
        /// 4.0.1.1
        /// - new: Method did not add the original polygon in the list if there
        ///        were no splitting points found, now it does.
        /// - chg: Local polygons are cloned now.
        /// 4.0.4.2
        /// - chg: Local polygons are cloned now.
        /// 6.0.1
        /// - fix: The method used to split in x-direction, although several times
        ///        the intended behaviour was described as to split in y-direction.
        ///        Fixed.
        /// </version>        
        public static bool Split(Poly2List contours)
        {
            //Splits only contain the polygons which have been split
            Poly2List splits = new Poly2List(contours.Count);
            
            //Contains the new polygons which arose from splitting
            Poly2List newPolys = new Poly2List();
            foreach (Poly2 tmpPoly in contours)
            {
                Poly2List tmpSplits = new Poly2List();
                // The original polygons are only collected during the loop, because the list
                // cannot be changed while it is being enumerated.
                if (SplitRecursive(tmpPoly, tmpSplits))
                {
                    splits.Add(tmpPoly);
                    newPolys.AddRange(tmpSplits);
                }
            }
            
            foreach ( Poly2 tmpSplitted in splits)
            {
                // Remove relies on Poly2 equality. If that is value-based, a polygon equal to a
                // split one may be removed instead.
                contours.Remove(tmpSplitted);
            }
            
            //Add the splitted polygons as new polygons for the user
            contours.AddRange(newPolys);
            
            //Return true or false
            if ((splits.Count > 0) || (newPolys.Count > 0))
            {
                return (true);
            }
            else
            {
                return (false);
            }

        }
        //-------------------------
        /// <summary>
        /// Splits a single contour into two parts if intersections with
        /// this polygons are found
        /// </summary>
        /// <param name="contour">The contour to split</param>
        /// <returns>
        /// Poly2List with all member polygons if splitting occured;
        /// null, otherwise.
        /// </returns>
        public static Poly2List Split(Poly2 contour)
        {
            Poly2List result = new Poly2List();
            if (SplitRecursive(contour, result))
            {
                return result;
            }
            return null;
        }
        //-------------------------
        //Recursively splits this polygon into two polygons until no intersection
        // point is detected
        private static bool SplitRecursive(Poly2 contour, Poly2List newPolys)
        {
            if (FindSplitPoint(contour))
            {
                int countBefore = newPolys.Count;
                bool hasResolvedContour = SplitAtPoint(contour, newPolys);
                // The last two entries are taken as the new pair only when SplitAtPoint added two;
                // a piece dropped as invalid or too small leaves the other one as it is.
                if (hasResolvedContour && newPolys.Count - countBefore == 2)
                {
                    //This means that two new polygons have arised
                    Poly2 first = newPolys[newPolys.Count-1];
                    Poly2 second = newPolys[newPolys.Count-2];
                    
                    // A piece that is split again gives way to its own pieces.
                    if (SplitRecursive(first, newPolys)) newPolys.Remove(first);
                    if (SplitRecursive(second, newPolys)) newPolys.Remove(second);
                }

                return hasResolvedContour;
            }
            return false;
        }
        //-------------------------
        /// <summary>
        /// Detects the first splitting point and marks it with a cut line
        /// if found. The cut line is stored in the point's tag.
        /// </summary>
        /// <param name="poly"></param>
        /// <returns>
        /// True if a split point was found, false otherwise.
        /// </returns>
        //
        // WORKFLOW
        // ---------
        // - check if edge from contour intersects any point from this contour
        //      Remember: An edges d does not intersect a point p if
        //                     d_p1 != p, d_p2 != p and isLeft(d, p) = 0.
        static private bool FindSplitPoint(Poly2 poly)
        {
            //Area might be too small
            if (poly.Area < C_TOL)
            {
                return false;
            }

            //For every edge
            foreach (Line2 tmpLine in poly.GetEdges())
            {
                //Check every point if
                foreach (Vector2 tmpIP in poly.Points)
                {
                    //Point and edges of the polgon have a left/right/collinear-
                    // relation, but not left.
                    if (tmpIP.GetLocation(tmpLine.StartPoint, tmpLine.EndPoint)
                        == VectorSide.Collinear)
                    {
                        double dt;
                        // A parameter strictly between 1e-5 and 0.99999 excludes the edge's own
                        // endpoints, so only a vertex resting on the inside of another edge
                        // counts.
                        if (tmpLine.OnLineSegment(tmpIP, 0.00001, out dt)
                         && (dt > 0.00001)
                         && (dt < 0.99999))
                        {
                            //Found "relevant" intersection.
                            Vector2 ipDirection = tmpLine.PerpendicularDirection();
                            // The cut line runs through the vertex perpendicular to the touched
                            // edge, one unit long. It is stored in the vertex tag so that
                            // SplitAtPoint can find it, which overwrites any existing tag on that
                            // vertex.
                            tmpIP.Tag = new Line2(tmpIP, (tmpIP + ipDirection));
                            return (true);
                        }
                    }
                }
            }

            return (false);
        }
        //-------------------------
        /// <summary>
        /// Splits poly at an intersection point into two polygons
        /// </summary>
        /// <param name="poly">Polygon to split</param>
        /// <param name="newPolys">The new polygons which occur from the cutting</param>
        /// <remarks>
        /// Only the first intersection point is taken into account. All other
        /// intersections points are not members of the two new polygons.
        /// </remarks>
        /// <returns>
        /// True if the structure is complete, false otherwise. If returning false,
        /// no splitting occured.
        /// </returns>
        /// <version>
        /// 4.0.4.0
        /// - fix: Problems with small triangles solved (due to near equality of points)
        /// 4.0.5.2
        /// - chg: Result polygons are appended to newPolys instead of being reset.
        /// </version>
        static private bool SplitAtPoint(Poly2 poly, Poly2List newPolys)
        {
            //Get point and clip line
            Vector2 resolvePoint = null;
            Line2 resolveLine = null;
            foreach (Vector2 tmpVec in poly.Points)
            {
                // The first point with any tag is taken as the split point. A tag that is not a
                // Line2 makes resolveLine null, and no split takes place.
                if (tmpVec.Tag != null)
                {
                    resolvePoint = tmpVec;
                    resolveLine = tmpVec.Tag as Line2;
                    break;
                }
            }

            //Check null
            if ((resolvePoint != null) && (resolveLine != null))
            {
                Poly2 newContour1 = new Poly2();
                Poly2 newContour2 = new Poly2();
                bool atLeastOnePointOnLeft = false;

                //Loop over each point, relate, and add to new contours
                foreach (Vector2 tmpVec in poly.Points)
                {
                    //Note possibility for a pointer comparison:
                    //This is guaranteed not to change the object assigned in the constructor.
                    if ((object)resolvePoint == (object)tmpVec)
                    {
                        //Add resolvePoint to both contours
                        Vector2 newVec = (Vector2)tmpVec.Clone();
                        // The clones drop the tag so that neither piece reports the old cut again.
                        newVec.Tag = null;
                        // The split point is put into both pieces. Which piece gets it first
                        // depends on the side of the previous point, so each piece closes through
                        // it.
                        if (atLeastOnePointOnLeft)
                        {
                            //Add this point two times (is bounding point), only after left found
                            newContour1.Points.Add(newVec);
                            newContour2.Points.Add((Vector2)newVec.Clone());                            
                            atLeastOnePointOnLeft = false;
                        }
                        else
                        {
                            //Add this point two times
                            newContour2.Points.Add(newVec);
                            newContour1.Points.Add((Vector2)newVec.Clone());
                            atLeastOnePointOnLeft = true;
                        }
                    }
                    else
                    {
                        //Determine if collinear, left or right
                        switch (tmpVec.GetLocation(resolveLine.StartPoint, resolveLine.EndPoint))
                        {
                            case VectorSide.Collinear:
                                //Add to both, but not twice - pay attention to first and
                                // last point! Also pay special attention to the
                                // last point with the last atLeastOnePointOnLeft value!

                                //If first, check determine if right or left by checking
                                // next point
                                if ((object)tmpVec == (object)poly.Points[0])
                                {
                                    // The first point has no predecessor, so its piece is chosen
                                    // from the side of the next point. A polygon with fewer than
                                    // two points throws here.
                                    atLeastOnePointOnLeft = resolveLine.OnLeftSide(poly.Points[1]);
                                }

                                //Add collinear point to the correct contour
                                if (atLeastOnePointOnLeft)
                                {
                                    newContour1.Points.Add((Vector2)tmpVec.Clone());
                                    atLeastOnePointOnLeft = true;
                                }
                                else
                                {
                                    newContour2.Points.Add((Vector2)tmpVec.Clone());
                                    atLeastOnePointOnLeft = false;
                                }
                                break;
                            case VectorSide.LeftSide:
                                newContour1.Points.Add((Vector2)tmpVec.Clone());
                                atLeastOnePointOnLeft = true;
                                break;
                            case VectorSide.RightSide:
                                newContour2.Points.Add((Vector2)tmpVec.Clone());
                                atLeastOnePointOnLeft = false;
                                break;
                        }
                    }
                }

                //Close polygons
                newContour1.Closed = true;
                newContour2.Closed = true;

                // Degenerate pieces with near-zero area are left out of the result, but true is
                // still returned.
                if (newContour1.IsValid && (!(Util.NearZero(newContour1.Area))))
                {
                    newPolys.Add(newContour1);
                }

                if (newContour2.IsValid && (!(Util.NearZero(newContour2.Area))))
                {
                    newPolys.Add(newContour2);
                }

                return true;
            }
            return false;
        }
    }
}
