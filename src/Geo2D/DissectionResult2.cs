using System;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
    /// <summary>
    /// Contains a combination of basic geometric shapes.
    /// </summary>
    public class DissectionResult2 : ICloneable
    {
        #region --- fields --------------------

        /// <summary>
        /// Every list but polygons is created in each constructor, so only Polygons can be null.
        /// </summary>
        Triangle2List triangles;
        Rect2List rectangles;
        Trapezoid2List trapezoids;
        Poly2List polygons;
        object tag;

        #endregion --- fields ---

        #region --- construction ---

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="DissectionResult2"/> class.
        /// </summary>
        public DissectionResult2()
            : base()
        {
            triangles = new Triangle2List();
            rectangles = new Rect2List();
            trapezoids = new Trapezoid2List();
            // Stays null until a shape with other than three or four points turns up, so an input
            // of only triangles and quadrilaterals leaves Polygons null.
            polygons = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DissectionResult2"/> class
        /// using a list of polygons.
        /// </summary>
        /// <param name="polygonShapes"></param>
        public DissectionResult2(Poly2List polygonShapes)
            : base()
        {
            triangles = new Triangle2List();
            rectangles = new Rect2List();
            trapezoids = new Trapezoid2List();
            polygons = null;

            // Each shape is sorted by point count; a null polygonShapes throws here.
            foreach (Poly2 p in polygonShapes)
            {
                if (p.PointCount == 3)
                {
                    triangles.Add( new Triangle2(p) );
                }
                else if (p.PointCount == 4)
                {
                    // Four-point shapes are tried as rectangle, then trapezoid, and split into two
                    // triangles only when neither fits.
                    if (p.IsRectangle)
                    {
                        rectangles.Add( new Rect2(p) );
                    }
                    else
                    {
                        Trapezoid2 t = new Trapezoid2(p);
                        if (t.IsValid)
                        {
                            trapezoids.Add(t);
                        }
                        else
                        {
                            // Split along the diagonal from point 0 to point 2 (points 0,1,2 and
                            // 2,3,0) or from point 1 to point 3 (points 1,2,3 and 3,0,1). The
                            // diagonal outside a concave shape gives overlapping halves with a
                            // larger total area, so the split with the smaller area is kept.
                            Vector2[] points = p.Points;
                            Triangle2List split02 = new Triangle2List();
                            split02.Add( new Triangle2(points[0], points[1], points[2]) );
                            split02.Add( new Triangle2(points[2], points[3], points[0]) );
                            Triangle2List split13 = new Triangle2List();
                            split13.Add( new Triangle2(points[1], points[2], points[3]) );
                            split13.Add( new Triangle2(points[3], points[0], points[1]) );
                            Triangle2List split = (split13.Area < split02.Area) ? split13 : split02;
                            triangles.AddRange(split);
                        }
                    }
                }
                else
                {
                    // Created on the first shape that is not a triangle or quadrilateral, so
                    // Polygons is null when no such shape came in.
                    if (polygons == null)
                    {
                        polygons = new Poly2List();
                    }

                    polygons.Add(p);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DissectionResult2"/> class using a
        /// existing <see cref="DissectionResult2"/> instance.
        /// </summary>
        /// <param name="source">The source.</param>
        public DissectionResult2(DissectionResult2 source)
        {
            // The lists are copied rather than shared, so changing the clone's lists leaves the
            // source unchanged; the tag is shared by reference.
            triangles = source.triangles.Copy();
            rectangles = source.rectangles.Copy();
            trapezoids = source.trapezoids.Copy();
            if (source.polygons != null)
            {
                polygons = source.polygons.Copy();
            }
            else
            {
                polygons = null;
            }
            tag = source.tag;
        }

        #endregion --- construction ---

        #region --- properties ---

        /// <summary>
        /// Gets the collection of triangles.
        /// </summary>
        public Triangle2List Triangles
        {
            get { return triangles; }
        }

        /// <summary>
        /// Gets the collection of rectangles.
        /// </summary>
        public Rect2List Rectangles
        {
            get { return rectangles; }
        }

        /// <summary>
        /// Gets the collection of trapezoids.
        /// </summary>
        public Trapezoid2List Trapezoids
        {
            get { return trapezoids; }
        }

        /// <summary>
        /// Gets the shapes that not be dissected in simple shapes internal.
        /// </summary>
        public Poly2List Polygons
        {
            get { return polygons; }
        }

        /// <summary>
        /// Gets/sets an optional object to tag on this result.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        #endregion --- properties ---

        #region --- methods ---

        /// <summary>
        /// Optimize result by combining triangles to rectangles and combining of rectangles.
        /// </summary>
        public void Optimize()
        {
            // Triangles that form rectangles are moved into the rectangle list first, so the merge
            // step below can join them with the existing rectangles.
            Rect2List rl = triangles.ExtractRectangles();
            if ((rl != null) && (rl.Count > 0))
            {
                rectangles.AddRange(rl);
            }
            // Runs even when no triangles were extracted, so existing rectangles are still merged.
            rectangles.CombineRectangles();
        }

        /// <summary>
        /// Translates all elements in the list with the specified amount.
        /// </summary>
        /// <param name="translation">The amount and direction to translate.</param>
        public void Translate(Vector2 translation)
        {
            IGeo2D element;

            for (int i = 0; i < triangles.Count; i++)
            {
                element = triangles[i];
                element.Translate(translation);
            }

            for (int i = 0; i < rectangles.Count; i++)
            {
                element = rectangles[i];
                element.Translate(translation);
            }

            for (int i = 0; i < trapezoids.Count; i++)
            {
                element = trapezoids[i];
                element.Translate(translation);
            }

            // Polygons is null when every input shape was a triangle or quadrilateral.
            if (polygons != null)
            {
                for (int i = 0; i < polygons.Count; i++)
                {
                    element = polygons[i];
                    element.Translate(translation);
                }
            }
        }

        /// <summary>
        /// Rotates all elements in the list.
        /// </summary>
        /// <param name="center">The point of rotation.</param>
        /// <param name="angle">The amount of rotation in degrees.</param>
        public void Rotate(Vector2 center, double angle)
        {
            IGeo2D element;

            for (int i = 0; i < triangles.Count; i++)
            {
                element = triangles[i];
                element.Rotate(center, angle);
            }

            for (int i = 0; i < rectangles.Count; i++)
            {
                element = rectangles[i];
                element.Rotate(center, angle);
            }

            for (int i = 0; i < trapezoids.Count; i++)
            {
                element = trapezoids[i];
                element.Rotate(center, angle);
            }

            // Polygons is null when every input shape was a triangle or quadrilateral.
            if (polygons != null)
            {
                for (int i = 0; i < polygons.Count; i++)
                {
                    element = polygons[i];
                    element.Rotate(center, angle);
                }
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance;
        /// 	otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            else
            {
                DissectionResult2 dr2 = obj as DissectionResult2;
                if (dr2 != null)
                {
                    // Equality compares only count and total area per list, not positions, so two
                    // results with the same sizes in different places are equal; leftover polygons
                    // are not compared.
                    bool trianglesEqual = false;
                    if (triangles.Count == dr2.triangles.Count)
                    {
                        trianglesEqual = Util.NearEqual(triangles.Area, dr2.triangles.Area);
                    }
                    bool rectanglesEqual = false;
                    if (rectangles.Count == dr2.rectangles.Count)
                    {
                        rectanglesEqual = Util.NearEqual(rectangles.Area, dr2.rectangles.Area);
                    }
                    bool trapezoidsEqual = false;
                    if (trapezoids.Count == dr2.trapezoids.Count)
                    {
                        trapezoidsEqual = Util.NearEqual(trapezoids.Area, dr2.trapezoids.Area);
                    }
                    return (trianglesEqual && rectanglesEqual && trapezoidsEqual);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Built from the list references, while Equals compares counts and areas, so equal
            // results can give different hash codes.
            return (triangles.GetHashCode() ^ rectangles.GetHashCode() ^ trapezoids.GetHashCode());
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("Dissection: {0} triangles, {1} rectangles and {2} trapezoids.",
                triangles.Count, rectangles.Count, trapezoids.Count);
        }

        #endregion --- methods ---

        #region --- operators ---

        public static bool operator ==(DissectionResult2 left, DissectionResult2 right)
        {
            // Reference checks first so that comparing with null never calls Equals on a null left
            // operand.
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }
            else if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null))
            {
                return false;
            }
            return left.Equals(right);
        }

        public static bool operator !=(DissectionResult2 left, DissectionResult2 right)
        {
            return !(left == right);
        }

        #endregion --- operators ---

        #region --- interface ICloneable ---

        /// <summary>
        /// Creates an exact copy of this <see cref="DissectionResult2"/> object.
        /// </summary>
        /// <returns>The <see cref="DissectionResult2"/> object this method creates, cast as
        /// an object.</returns>
        public object Clone()
        {
            return new DissectionResult2(this);
        }

        #endregion --- interface ICloneable ---

    }
}
