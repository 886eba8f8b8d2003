using System;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Geo3D {
  /// <summary>
  /// This class contains a 3D set of geometries.
  /// </summary>
  /// <remarks>created 23.04.2007 15:34</remarks>
  public class DissectionResult3 : ICloneable {
    #region private data

    // the triangles
    private Triangle3List triangles;
    // the rectangles
    private Rect3List rectangles;
    // the trapezoids
    private Trapezoid3List trapezoids;
    // the polygons
    private Poly3List polygons;
    // free for user
    private object tag;

    #endregion // private data

    #region ctor

    /// <summary>
    /// Initializes a new instance of the 
    /// <see cref="T:Cad.JalneRel.Geo3D.DissectionResult3"/> class.
    /// </summary>
    public DissectionResult3() {
      this.triangles = new Triangle3List();
      this.rectangles = new Rect3List();
      this.trapezoids = new Trapezoid3List();
      // Polygons are null here rather than an empty list, so readers of Polygons must check for
      // null.
      this.polygons = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DissectionResult3"/> class.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="transformation">The transformation.</param>
    /// <remarks>
    /// <para>created:09.01.2007</para>
    /// </remarks>
    public DissectionResult3(DissectionResult2 result,
      Matrix4 transformation) {
      // Each 2D piece is lifted to 3D and then moved by transformation; the 2D source is not
      // changed.
      this.triangles = new Triangle3List(result.Triangles.Count);

      foreach(Triangle2 t in result.Triangles) {
        Triangle3 t3 = new Triangle3(t);
        t3.Transform(transformation);
        this.triangles.Add(t3);
      }

      this.rectangles = new Rect3List(result.Rectangles.Count);
      foreach(Rect2 r in result.Rectangles) {
        Rect3 r3 = new Rect3(r);
        r3.Transform(transformation);
        this.rectangles.Add(r3);
      }

      this.trapezoids = new Trapezoid3List(result.Trapezoids.Count);
      foreach(Trapezoid2 tr in result.Trapezoids) {
        Trapezoid3 tr3 = new Trapezoid3(tr);
        tr3.Transform(transformation);
        this.trapezoids.Add(tr3);
      }

      // A null polygon list in the source leaves polygons null here as well.
      if(result.Polygons != null) {
        this.polygons = new Poly3List(result.Polygons.Count);
        foreach(Poly2 p in result.Polygons) {
          Poly3 p3 = new Poly3(p);
          p3.Transform(transformation);
          this.polygons.Add(p3);
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DissectionResult3"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <remarks>
    /// <para>created:09.01.2007</para>
    /// </remarks>
    public DissectionResult3(DissectionResult3 source) {
      // Lists are copied so this instance does not share lists with the source; the tag is shared
      // by reference.
      this.triangles = source.triangles.Copy();
      this.rectangles = source.rectangles.Copy();
      this.trapezoids = source.trapezoids.Copy();
      // Keeps the null-versus-list distinction of the source.
      if(source.polygons != null) {
        this.polygons = source.polygons.Copy();
      } else {
        this.polygons = null;
      }
      this.tag = source.tag;
    }

    #endregion // ctor

    #region properties

    /// <summary>
    /// Gets the triangles that make up this instance.
    /// </summary>
    /// <value>The triangles.</value>
    /// <remarks>
    /// <para>created:09.01.2007</para>
    /// </remarks>
    public Triangle3List Triangles {
      get { return this.triangles; }
    }


    /// <summary>
    /// Gets the rectangles that make up this instance.
    /// </summary>
    /// <value>The rectangles.</value>
    /// <remarks>
    /// <para>created:09.01.2007</para>
    /// </remarks>
    public Rect3List Rectangles {
      get { return this.rectangles; }
    }


    /// <summary>
    /// Gets the trapezoids that make up this instance.
    /// </summary>
    /// <value>The trapezoids.</value>
    /// <remarks>
    /// <para>created:09.01.2007</para>
    /// </remarks>
    public Trapezoid3List Trapezoids {
      get { return this.trapezoids; }
    }

    /// <summary>
    /// May be null; see the constructors.
    /// </summary>
    public Poly3List Polygons {
      get { return this.polygons; }
    }

    /// <summary>
    /// Gets or sets the object attached as tag to this <see cref="DissectionResult3"/> object.
    /// </summary>
    /// <value>The user data.</value>
    public object Tag {
      get { return this.tag; }
      set { this.tag = value; }
    }

    #endregion // properties

    #region Public Methods


    /// <summary>
    /// Creates the polygons for this dissection result.
    /// </summary>
    /// <returns>A list of polygons.</returns>
    public Poly3List CreatePolygons() {
      // Only triangles, rectangles and trapezoids are converted; the Polygons list is not
      // included.
      Poly3List res = new Poly3List(this.triangles.Count +
        this.rectangles.Count + this.trapezoids.Count);

      foreach(Triangle3 t in this.triangles) {
        res.Add(t.CreatePolygon());
      }
      foreach(Rect3 r in this.rectangles) {
        res.Add(r.CreatePolygon());
      }
      foreach(Trapezoid3 t in this.trapezoids) {
        res.Add(t.CreatePolygon());
      }
      return res;
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="DissectionResult3"/>.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with the current <see cref="T:DissectionResult3"/>.</param>
    /// <returns>true if the specified <see cref="object"/> is equal to the current 
    /// <see cref="DissectionResult3"/>; otherwise, false.
    /// </returns>
    /// <remarks>Created 09.01.2007 13:51.</remarks>
    public override bool Equals(object obj) {
      if(obj == null) {
        return false;
      }
      DissectionResult3 other = obj as DissectionResult3;
      if(other != null) {
        // Each shape kind matches only if both the count and the total area are near-equal;
        // polygons and tags are not compared, so different shapes with equal counts and areas
        // compare equal.
        bool ta, ra, rt;
        ta = ra = rt = false;
        if(triangles.Count == other.triangles.Count) {
          ta = Util.NearEqual(triangles.Area, other.triangles.Area);
        }
        if(rectangles.Count == other.rectangles.Count) {
          ra = Util.NearEqual(rectangles.Area, other.rectangles.Area);
        }
        if(trapezoids.Count == other.trapezoids.Count) {
          rt = Util.NearEqual(trapezoids.Area, other.trapezoids.Area);
        }

        return ta && ra && rt;
      }
      return false;
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>A hash code for the current <see cref="DissectionResult3"/>.</returns>
    /// <remarks>Created 09.01.2007 13:51.</remarks>
    public override int GetHashCode() {
      // Built from the hash codes of the three list objects.
      return (((triangles.GetHashCode() ^ rectangles.GetHashCode() ^
        trapezoids.GetHashCode())));
    }

    ///<summary>
    ///Returns a <see cref="String"></see> that represents the current <see cref="DissectionResult3"></see>.
    ///</summary>
    ///
    ///<returns>
    ///A <see cref="String"></see> that represents the current <see cref="DissectionResult3"></see>.
    ///</returns>
    ///<remarks>Created 09.01.2007 13:51.</remarks>
    public override string ToString() {
      return string.Format("Dissection: {0} triangles, {1} rectangles and {2} trapezoids.",
        this.triangles.Count, this.rectangles.Count, this.trapezoids.Count);
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="left">The left operand.</param>
    /// <param name="right">The right operand.</param>
    /// <returns>The result of the operator.</returns>
    /// <remarks>Created 09.01.2007 13:51.</remarks>
    public static bool operator ==(DissectionResult3 left,
      DissectionResult3 right) {
      // Checks reference equality first, so two nulls are equal and a single null is unequal
      // without calling Equals.
      if(object.ReferenceEquals(left, right)) {
        // the same instance or both null
        return true;
      }
      // The casts to object avoid calling this operator again.
      if((object)left == null || (object)right == null) {
        return false;
      }
      return left.Equals(right);
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="left">The left operand.</param>
    /// <param name="right">The right operand.</param>
    /// <returns>The result of the operator.</returns>
    /// <remarks>Created 09.01.2007 13:51.</remarks>
    public static bool operator !=(DissectionResult3 left,
      DissectionResult3 right) {
      return !(left == right);
    }

    #endregion // Public Methods

    #region ICloneable Members
    /// <summary>
    /// Clones this instance. (Creates an exact deep clone of this instance.)
    /// </summary>
    /// <returns>A clone.</returns>
    /// <remarks>Created 09.01.2007 13:51.</remarks>
    public object Clone() {
      return new DissectionResult3(this);
    }
    #endregion // ICloneable Members
  }
}
