using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cad.CyUtil;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Geo3D {
  /// <summary>
  /// A 3D ellipse
  /// </summary>
  [Serializable()]
  public class Ellipse3 : ICloneable, ISerializable, IGeo3D, ITransformable {
    #region private data
    /// <summary>
    /// Fields are center, r1 and r2 (kept non-negative by the constructors and setters), rotation
    /// phi and the plane normal.
    /// </summary>
    private Vector3 center;
    private double r1;
    private double r2;
    private double phi;
    private Vector3 normal;
    #endregion // private data

    /// <summary>
    /// Default number of segments used in discretize.
    /// </summary>
    public const int DefaultDiscretizationSegments = 32;

    /// <summary>
    /// Initializes a new instance of the <see cref="Ellipse3"/> class.
    /// </summary>
    public Ellipse3()
      : base() {
      this.center = new Vector3(0.0, 0.0, 0.0);
      this.r1 = 0.0;
      this.r2 = 0.0;
      this.phi = 0.0;
      // unitZ is a new vector on each access, so unlike Circle3 it is stored without a copy.
      this.normal = Vector3.unitZ;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Ellipse3"/> class.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="r1">The r1 (aka RadiusX).</param>
    /// <param name="r2">The r2 (aka RadiusY).</param>
    /// <param name="normal">The normal.</param>
    public Ellipse3(Vector3 center, double r1, double r2, Vector3 normal)
      : base() {
      this.center = (Vector3)center.Clone();
      this.r1 = Util.Abs(r1);
      this.r2 = Util.Abs(r2);
      this.phi = 0.0;
      this.normal = (Vector3)normal.Clone();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Ellipse3"/> class.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="r1">The r1 (aka RadiusX).</param>
    /// <param name="r2">The r2 (aka RadiusY).</param>
    /// <param name="normal">The normal.</param>
    /// <param name="phi">The rotation angle.</param>
    public Ellipse3(Vector3 center, double r1, double r2, Vector3 normal,
      double phi) {
      // Inputs are cloned; radii are stored as absolute values, while phi is kept as given.
      this.center = (Vector3)center.Clone();
      this.r1 = Util.Abs(r1);
      this.r2 = Util.Abs(r2);
      this.phi = phi;
      this.normal = (Vector3)normal.Clone();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Ellipse3"/> class.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="r1">The r1 (aka RadiusX).</param>
    /// <param name="r2">The r2 (aka RadiusY).</param>
    /// <param name="plane">The plane in which the ellipse lies.</param>
    public Ellipse3(Vector3 center, double r1, double r2, Plane plane) {
      this.center = (Vector3)center.Clone();
      this.r1 = Util.Abs(r1);
      this.r2 = Util.Abs(r2);
      this.phi = 0.0;
      this.normal = (Vector3)plane.Normal.Clone();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Ellipse3"/> class.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="v1">The v1.</param>
    /// <param name="v2">The v2.</param>
    public Ellipse3(Vector3 center, Vector3 v1, Vector3 v2) {
      this.center = (Vector3)center.Clone();
      // Radii are the distances from center to v1 and v2, e.g. center at the origin, v1 (3,0,0)
      // and v2 (0,2,0) give r1 3 and r2 2; phi is zero.
      this.r1 = center.GetDistanceTo(v1);
      this.r2 = center.GetDistanceTo(v2);
      this.phi = 0;
      // The normal comes from the plane through center, v1 and v2.
      Plane p = new Plane(center, v1, v2);
      this.normal = (Vector3)p.Normal.Clone();
    }

    #region Serialization stuff

    /// <summary>
    /// Keys "RadiusX", "RadiusY" and "Angle" must match those written in GetObjectData.
    /// </summary>
    protected Ellipse3(SerializationInfo info, StreamingContext context)
      : base() {
      this.center = (Vector3)info.GetValue("Center", typeof(Vector3));
      this.r1 = (double)info.GetValue("RadiusX", typeof(double));
      this.r2 = (double)info.GetValue("RadiusY", typeof(double));
      this.phi = (double)info.GetValue("Angle", typeof(double));
      this.normal = (Vector3)info.GetValue("Normal", typeof(Vector3));
    }

    #endregion // Serialization stuff

    #region ITransformable Members

    /// <summary>
    /// Performs an in-place transformation using the given matrix.
    /// </summary>
    /// <param name="mat">An affine transformation matrix.</param>
    public void Transform(Matrix4 mat) {
      TransformAxes(mat, this.center, this.normal, ref this.r1, ref this.r2, ref this.phi);
      this.center.Transform(mat);
    }

    /// <summary>
    /// Maps the directions of both radii of an ellipse in the plane through center; they give the
    /// new normal (changed in place), radii and rotation angle. Arc3 and Circle3 map theirs the same way.
    /// </summary>
    internal static void TransformAxes(Matrix4 mat, Vector3 center, Vector3 normal,
      ref double radiusX, ref double radiusY, ref double angle) {
      Plane plane = new Plane(normal, center);
      Vector3 u = plane.GetDirection(angle);
      Vector3 v = plane.GetDirection(angle + Util.HalfPI);
      u.TransformDirection(mat);
      v.TransformDirection(mat);
      normal.CopyValuesFrom(u.CrossProduct(v).Normalized());
      radiusX *= u.Length;
      radiusY *= v.Length;
      angle = new Plane(normal, center).GetAngle(u);
    }

    #endregion

    #region IGeo3D Members

    /// <summary>
    /// Return an axis-aligned bounding box for this object.
    /// </summary>
    /// <returns>A bounding box.</returns>
    public BBox3 GetBBox() {
      // The box comes from the 32-segment polyline, so it bounds the polygon rather than the exact
      // curve.
      return this.Discretize().GetBBox();
    }

    /// <summary>
    /// Translates the specified translation.
    /// </summary>
    /// <param name="translation">The translation.</param>
    public void Translate(Vector3 translation) {
      this.center.Translate(translation);
    }

    /// <summary>
    /// Rotates this instance around the given axis by the given angle.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="axis">The axis (passes through the 'center' and the 'center+axis' points).</param>
    /// <param name="angle">The angle.</param>
    public void Rotate(Vector3 center, Vector3 axis, double angle) {
      double sin = Util.Sin(angle);
      double cos = Util.Cos(angle);

      // The direction of the x radius turns too, and phi follows it in the turned plane.
      Vector3 u = new Plane(this.normal, this.center).GetDirection(this.phi);
      u.Rotate(new Vector3(0.0, 0.0, 0.0), axis, sin, cos);
      this.center.Rotate(center, axis, sin, cos);
      // The normal is rotated only when it is not near-equal to the axis.
      if(!this.normal.NearEqual(axis)) {
        this.normal.Rotate(new Vector3(0.0, 0.0, 0.0), axis, sin, cos);
      }
      this.phi = new Plane(this.normal, this.center).GetAngle(u);
    }

    /// <summary>
    /// Copy values to specified object.
    /// </summary>
    /// <param name="destination">A destination object.</param>
    public void CopyValuesTo(IGeo3D destination) {
      if(destination == null) {
        throw new BaseArgumentNullException("destination");
      }

      if(destination == (IGeo3D)this) {
        // same object
        return;
      }

      Ellipse3 d = destination as Ellipse3;
      if(d == null) {
        throw new BaseArgumentNullException("destination", "Parameter has not the type 'Ellipse3'.");
      }

      // Copied into the destination's existing vectors rather than replacing them.
      this.center.CopyValuesTo(d.center);
      d.r1 = this.r1;
      d.r2 = this.r2;
      d.phi = this.phi;
      this.normal.CopyValuesTo(d.normal);
    }

    /// <summary>
    /// Copy values from specified object.
    /// </summary>
    /// <param name="source">The source object.</param>
    public void CopyValuesFrom(IGeo3D source) {
      if(source == null) {
        throw new BaseArgumentNullException("source");
      }

      if(source == (IGeo3D)this) {
        // same object
        return;
      }

      // The type check is done by the source's CopyValuesTo.
      source.CopyValuesTo(this);
    }

    #endregion // IGeo3D Members

    #region ICloneable Members
    /// <summary>
    /// Clones this instance. (Creates an exact deep clone of this instance.)
    /// </summary>
    /// <returns>A clone.</returns>
    /// <remarks>Created 09.04.2007 13:51.</remarks>
    public object Clone() {
      return new Ellipse3(this.center, this.r1, this.r2, this.normal, this.phi);
    }
    #endregion // ICloneable Members

    #region ISerializable Members
    /// <summary>
    /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
    /// </summary>
    /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue("Center", center);
      info.AddValue("RadiusX", r1);
      info.AddValue("RadiusY", r2);
      info.AddValue("Angle", phi);
      info.AddValue("Normal", normal);
    }
    #endregion // ISerializable Members

    #region Public Methods

    /// <summary>
    /// Discretizes this ellipse, i.e. approximates it by a polyline using
    /// exactly <paramref name="numberOfSegments"/> segments.
    /// </summary>
    /// <param name="numberOfSegments">Number of segments the new polyline
    /// should contain.</param>
    /// <param name="checkResult">iff true, one of various diagnostic methods will be used to check the correctness of the result.</param>
    /// <returns></returns>
    public Poly3 Discretize(int numberOfSegments, bool checkResult = true) {
      // first, create a plane coordinate system
      Matrix4 coordSys = new Matrix4();

      // inverse too coordinate system from plane
      Poly2 polyline2 = ToPlanar(coordSys).Discretize(numberOfSegments, checkResult);
      // ToPlanar fills coordSys in place with the world-to-plane matrix, so coordSys must be
      // created before the call and used after it.
      Poly3 poly3 = new Poly3(polyline2);
      // back transform
      poly3.Transform(coordSys.Inverse());
      return poly3;
    }

    /// <summary>
    /// Discretizes this ellipse, i.e. approximates it by a polyline.
    /// </summary>
    /// <returns></returns>
    public Poly3 Discretize() {
      // Uses the checked path.
      return Discretize(Ellipse3.DefaultDiscretizationSegments, true);
    }

    /// <summary>
    /// Discretizes this ellipse without checking the result.
    /// </summary>
    /// <returns></returns>
    public Poly3 DiscretizeOld() {
      // Same segment count, but without the diagnostic check.
      return Discretize(Ellipse3.DefaultDiscretizationSegments, false);
    }

    /// <summary>
    /// Get a bounding rectangle (must lay in xy-plane).
    /// </summary>
    /// <returns></returns>
    public Rect3 GetBoundingRect() {
      // Corners of the unrotated ellipse relative to its center, e.g. r1 3 and r2 2 give (-3,2),
      // (-3,-2), (3,-2), (3,2).
      Vector3 p0 = new Vector3(-this.r1, +this.r2, 0);
      Vector3 p1 = new Vector3(-this.r1, -this.r2, 0);
      Vector3 p2 = new Vector3(+this.r1, -this.r2, 0);
      Vector3 p3 = new Vector3(+this.r1, +this.r2, 0);

      // rotating first
      if(!Util.NearZero(this.phi)) {
        // phi is the rotation within the ellipse's own plane, so it is applied about z before the
        // corners are placed into the plane; swapping these steps would rotate about the wrong
        // axis.
        p0.RotateZ(this.phi);
        p1.RotateZ(this.phi);
        p2.RotateZ(this.phi);
        p3.RotateZ(this.phi);
      }

      // second, rotate into place
      if(!this.normal.NearEqual(Vector3.unitZ)) {
        // Only normals along z or in the xy-plane are handled; any other normal throws.
        if(Util.NearZero(this.normal.z)) {
          // only for top-view or section-view
          Matrix4 transform = new Matrix4();
          // The frame has origin at the center, x = normal cross unitZ, y = unitZ and z = normal.
          transform.SetCoordinateSystem(this.center,
            this.normal.CrossProduct(Vector3.unitZ),
            Vector3.unitZ, this.normal);

          p0.Transform(transform);
          p1.Transform(transform);
          p2.Transform(transform);
          p3.Transform(transform);
        } else {
          throw new BaseNotImplementedException("Only top-views and section-views implemented so far.");
        }
      } else {
        p0.Translate(this.center);
        p1.Translate(this.center);
        p2.Translate(this.center);
        p3.Translate(this.center);
      }

      // Passed as lower-left, upper-left, upper-right of the rotated rectangle, which after a
      // nonzero phi is not axis-aligned.
      return new Rect3(p1, p0, p3);
    }

    #endregion // Public Methods

    #region public properties

    public Vector3 Center {
      get { return this.center; }
      // The setter stores the given vector itself, without cloning.
      set { this.center = value; }
    }

    public double RadiusX {
      get { return this.r1; }
      // Negative input is stored as its absolute value.
      set { this.r1 = Util.Abs(value); }
    }

    public double RadiusY {
      get { return this.r2; }
      set { this.r2 = Util.Abs(value); }
    }

    public double Angle {
      get { return this.phi; }
      // Stored as given, with no normalization of the angle.
      set { this.phi = value; }
    }

    public Vector3 Normal {
      get { return this.normal; }
      set { this.normal = value; }
    }

    #endregion // public properties

    #region private methods

    /// <summary>
    /// Overwrites coordSys with the inverse plane matrix and returns the ellipse in plane
    /// coordinates; the caller uses coordSys afterwards for the transform back.
    /// </summary>
    private Cad.JalneRel.Geo2D.Ellipse2 ToPlanar(Matrix4 coordSys) {
      // first, create a plane coordinate system
      Plane pl = new Plane(this.normal, this.center);
      // inverse too coordinate system from plane
      coordSys.CopyValuesFrom(pl.CreateInverseMatrix());

      Cad.JalneRel.Geo2D.Ellipse2 ellipse = new Geo2D.Ellipse2(
        new Vector2(this.center.Transformed(coordSys)), this.r1, this.r2,
        this.phi);

      return ellipse;
    }

    #endregion // private methods
  }
}
