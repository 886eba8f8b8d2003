using System;
using Cad.CyUtil;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Geo2D
{
    /// <summary>
    /// Provides static methods for calculating intersection of geometric objects.
    /// </summary>
    public sealed class Intersection2
    {
        #region --- constants ---

        /// <summary>
        /// Tolerance for parallel, vertical and horizontal tests in the same units as the
        /// coordinates.
        /// </summary>
        const double LineEpsilon = 0.00001;

        #endregion --- constants ---

        #region --- construction ---

        Intersection2()
        {
        }

		#endregion --- construction ---

        #region --- structs ---

        /// <summary>
        /// Specifies the line intersection type.
        /// </summary>
        public enum LineIntersectionType
        {
            /// <summary>
            /// No intersection point.
            /// </summary>
            None,

            /// <summary>
            /// Hit is outside both lines.
            /// </summary>
            Outside,

            /// <summary>
            /// Hit is inside both lines.
            /// </summary>
            InsideBoth,

            /// <summary>
            /// Hit is inside first, but outside second lines.
            /// </summary>
            InsideLine1,

            /// <summary>
            /// Hit is inside second, but outside first lines.
            /// </summary>
            InsideLine2,
        }

        /// <summary>
        /// Specifies the polygon intersection type.
        /// </summary>
        public enum PolyRelationType
        {
            /// <summary>
            /// No intersection point.
            /// </summary>
            None,
            
            /// <summary>
            /// At least one Polygon intersects with the other one.
            /// </summary>
            Intersection,
            
            /// <summary>
            /// Polygon one is inside the other on.
            /// </summary>
            P1InsideP2,

            /// <summary>
            /// Polygon two is inside the other one.
            /// </summary>
            P2InsideP1
        }

        /// <summary>
        /// Represents the result of an intersection test between two lines.
        /// </summary>
        public struct LineIntersectionResult
        {
            #region --- construction ---

            /// <summary>
            /// Initializes a new instance of the <see cref="LineIntersectionResult"/> struct.
            /// </summary>
            /// <param name="hit">if set to <c>true</c> if intersection found.</param>
            /// <param name="ip">The calculated intersection point.</param>
            /// <param name="type">The type of the calculated intersection.</param>
            public LineIntersectionResult(bool hit, Vector2 ip, LineIntersectionType type)
            {
                this.Hit = hit;
                this.IntersectionPoint = ip;
                this.Type = type;
            }

            #endregion --- construction ---

            #region --- public fields ---

            /// <summary>
            /// Indicates that a intersection point was found.
            /// If <c>false</c>, lines are parallel and <see cref="IntersectionPoint"/> and
            /// <see cref="Type"/> are not valid.
            /// </summary>
            public bool Hit;

            /// <summary>
            /// The calculated intersection point.
            /// </summary>
            public Vector2 IntersectionPoint;

            /// <summary>
            /// The type of the calculated intersection <see cref="LineIntersectionType"/>.
            /// </summary>
            public LineIntersectionType Type;

            #endregion --- public fields ---
        }

        #endregion --- structs ---

        #region --- methods ---

        /// <summary>
        /// Calculates if two lines intersect each other. The start and the endpoint of both line
        /// define the lines.
        /// </summary>
        /// <param name="p1">The start point of the first line.</param>
        /// <param name="p2">The end point of the first line.</param>
        /// <param name="p3">The start point of the second line.</param>
        /// <param name="p4">The end point of the second line.</param>
        /// <returns>Returns the intersection result object.</returns>
        public static LineIntersectionResult IntersectionTwoLines(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
		{
			Line2   line1 = new Line2(p1, p2);
			Line2	line2 = new Line2(p3, p4);
            Vector2 ip    = new Vector2(0.0, 0.0);

            // first check if the lines are parallel
            if (Util.Abs((p1.x - p2.x) * (p3.y - p4.y) - (p1.y - p2.y) * (p3.x - p4.x)) < LineEpsilon)
            {
                // line are parallel
                return new LineIntersectionResult(false, ip, LineIntersectionType.None);
            }
            // Vertical and horizontal cases are handled apart so the slope formula below never
            // divides by a near-zero x difference.
            if (Util.Abs(p1.x - p2.x) < LineEpsilon)
            {
                // first line is vertical
                ip.x = p1.x;
                if (Util.Abs(p4.y - p3.y) < LineEpsilon)
                {
                    ip.y = p3.y;
                }
                else
                {
                    ip.y = (ip.x - p3.x) * (p4.y - p3.y) / (p4.x - p3.x) + p3.y;
                }
            }
            else if (Util.Abs(p3.x - p4.x) < LineEpsilon)
            {
                // second line is vertical
                ip.x = p3.x;
                if (Util.Abs(p2.y - p1.y) < LineEpsilon)
                {
                    ip.y = p1.y;
                }
                else
                {
                    ip.y = (ip.x - p1.x) * (p2.y - p1.y) / (p2.x - p1.x) + p1.y;
                }
            }
            else if (Util.Abs(p1.y - p2.y) < LineEpsilon)
            {
                // first line is horizontal
                ip.y = p1.y;
                if (Util.Abs(p4.x - p3.x) < LineEpsilon)
                {
                    ip.x = p3.x;
                }
                else
                {
                    ip.x = (ip.y - p3.y) * (p4.x - p3.x) / (p4.y - p3.y) + p3.x;
                }
            }
            else if (Util.Abs(p3.y - p4.y) < LineEpsilon)
            {
                // second line is horizontal
                ip.y = p3.y;
                if (Util.Abs(p2.x - p1.x) < LineEpsilon)
                {
                    ip.x = p1.x;
                }
                else
                {
                    ip.x = (ip.y - p1.y) * (p2.x - p1.x) / (p2.y - p1.y) + p1.x;
                }
            }
            else
            {
                // segments not horizontal and not vertical
                double m1 = (p1.y - p2.y) / (p1.x - p2.x);
                double m2 = (p3.y - p4.y) / (p3.x - p4.x);

                // Exact comparison; the cross product test above has already rejected nearly
                // parallel lines.
                if ((m1 - m2) == 0.0)
                {
                    // slopes are equal -> lines are parallel
                    return new LineIntersectionResult(false, new Vector2(0.0, 0.0), LineIntersectionType.None);
                }

                // Solves m1(x - p1.x) + p1.y = m2(x - p3.x) + p3.y for x.
                ip.x = (m1 * p1.x - m2 * p3.x + p3.y - p1.y) / (m1 - m2);
                ip.y = m1 * (ip.x - p1.x) + p1.y;
            }

            // Hit is true from here on; Type records which segments contain the point, and Outside
            // means neither does.
            LineIntersectionResult intersectionResult = new LineIntersectionResult(true, ip, LineIntersectionType.Outside);

            if (line1.OnLineSegment(ip))
            {
                // first line segment is hit
                intersectionResult.Type = LineIntersectionType.InsideLine1;
                if (line2.OnLineSegment(ip))
                {
                    // second line segment is also hit
                    intersectionResult.Type = LineIntersectionType.InsideBoth;
                }
            }
            else if (line2.OnLineSegment(ip))
            {
                // only second line segment is hit
                intersectionResult.Type = LineIntersectionType.InsideLine2;
            }
            // else no hit

            return intersectionResult;
        }

        /// <summary>
        /// Calculates if two lines intersect each other. The start and the endpoint of both line
        /// define the lines.
        /// </summary>
        /// <param name="line1">The first line.</param>
        /// <param name="line2">The second line.</param>
        /// <returns>Returns the intersection result object.</returns>
        public static LineIntersectionResult IntersectionTwoLines(Line2 line1, Line2 line2)
        {
            return IntersectionTwoLines(line1.StartPoint, line1.EndPoint, line2.StartPoint, line2.EndPoint);
        }

        /// <summary>
        /// Checks if two polygons intersect.
        /// </summary>
        /// <param name="p1">The first polygon.</param>
        /// <param name="p2">The second polygon.</param>
        public static bool IntersectionTwoPolygons(Poly2 p1, Poly2 p2)
        {
            if ((p1 == null) || (p2 == null))
            {
                return false;
            }
            LineIntersectionResult r = new LineIntersectionResult(false, new Vector2(0.0, 0.0),
                LineIntersectionType.None);
            // Each edge runs from point i to the next point, wrapping from the last point back to
            // point 0, so the closing edge is always tested.
            for (int i = 0; i < p1.PointCount; i++)
            {
                int j = i + 1;
                if (j >= p1.PointCount)
                {
                    j = 0;
                }
                for (int k = 0; k < p2.PointCount; k++)
                {
                    int l = k + 1;
                    if (l >= p2.PointCount)
                    {
                        l = 0;
                    }

                    r = Intersection2.IntersectionTwoLines(p1.Points[i], p1.Points[j], p2.Points[k], p2.Points[l]);

                    // Only a crossing inside both segments counts; a crossing of the extended
                    // lines does not.
                    if (r.Hit && (r.Type == LineIntersectionType.InsideBoth))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the spatial relation of two polygons.
        /// </summary>
        /// <param name="p1">The first polygon.</param>
        /// <param name="p2">The second polygon.</param>
        public static PolyRelationType RelationTwoPolygons(Poly2 p1, Poly2 p2)
        {
            if ((p1 == null) || (p2 == null))
            {
                return PolyRelationType.None;
            }

            // With no crossing edges, one polygon is either inside the other or fully apart, so
            // testing a single vertex is enough.
            if (IntersectionTwoPolygons(p1, p2))
            {
                return PolyRelationType.Intersection;
            }

            // Points[0] is read without a check, so an empty polygon throws here.
            if (p2.IsPointInside(p1.Points[0]))
            {
                return PolyRelationType.P1InsideP2;
            }

            if (p1.IsPointInside(p2.Points[0]))
            {
                return PolyRelationType.P2InsideP1;
            }
            return PolyRelationType.None;            
        }

        #endregion --- methods ---
    }
}
