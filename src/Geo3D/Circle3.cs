using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cad.CyUtil;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Geo3D {
  /// <summary>
  /// Basic circle class (in 3D).
  /// </summary>
  [System.Serializable()]
  public class Circle3 : ICloneable, ISerializable, IGeo3D, ITransformable {
    [Flags()]
    public enum UserValidationFlags {
      None = 0,
      ZeroSize = 1
    }

    /// <summary>
    /// Zero-size checking is on unless a caller passes None explicitly.
    /// </summary>
    public const UserValidationFlags defaultUserValidationFlags = UserValidationFlags.ZeroSize;

    #region private data
    private Vector3 center;
    private double radius;
    private Vector3 normal;
    #endregion // private data

    /// <summary>
    /// Default number of segments used in discretize.
    /// </summary>
    public const int DefaultDiscretizationSegments = 32;

    /// <summary>
    /// Initializes a new instance of the <see cref="Circle3"/> class.
    /// </summary>
    public Circle3()
      : base() {
      this.center = new Vector3(0.0, 0.0, 0.0);
      this.radius = 0.0;
      this.normal = new Vector3(Vector3.unitZ);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Circle3"/> class.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="radius">The radius.</param>
    /// <param name="normal">The normal.</param>
    public Circle3(Vector3 center, double radius, Vector3 normal)
      : base() {
        // Inputs are cloned so the caller's vectors are not shared; a negative radius is stored as
        // its absolute value, e.g. -2 becomes 2.
        this.center = (Vector3)center.Clone();
        this.radius = Util.Abs(radius);
        this.normal = (Vector3)normal.Clone();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Circle3"/> class.
    /// </summary>
    /// <param name="center">The center.</param>
    /// <param name="radius">The radius.</param>
    /// <param name="plane">The plane in which lies the circle.</param>
    public Circle3(Vector3 center, double radius, Plane plane) {
      this.center = (Vector3)center.Clone();
      this.radius = Util.Abs(radius);
      // Only the plane's normal is kept; its offset is not stored.
      this.normal = (Vector3)plane.Normal.Clone();
    }

    #region Serialization stuff

    protected Circle3(SerializationInfo info, StreamingContext context)
      : base() {
      this.center = (Vector3)info.GetValue("Center", typeof(Vector3));
      this.radius = (double)info.GetValue("Radius", typeof(double));
      this.normal = (Vector3)info.GetValue("Normal", typeof(Vector3));
    }

    #endregion // Serialization stuff

    #region ITransformable Members

    /// <summary>
    /// Performs an in-place transformation using the given matrix.
    /// </summary>
    /// <param name="matrix">An affine transformation matrix.</param>
    public void Transform(Matrix4 matrix) {
      // The circle's plane is mapped as an ellipse's is; the radius grows with the direction at
      // angle 0, and the second radius and the angle are not kept.
      double radiusY = this.radius;
      double angle = 0.0;
      Ellipse3.TransformAxes(matrix, this.center, this.normal, ref this.radius, ref radiusY, ref angle);
      this.center.Transform(matrix);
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

      this.center.Rotate(center, axis, sin, cos);
      // The normal is rotated only when it is not near-equal to the axis vector; otherwise it is
      // kept unchanged.
      if(!this.normal.NearEqual(axis)) {
        this.normal.Rotate(new Vector3(0.0, 0.0, 0.0), axis, sin, cos);
      }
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

      Circle3 d = destination as Circle3;
      if(d == null) {
        throw new BaseArgumentNullException("destination", "Parameter has not the type 'Circle3'.");
      }

      // Copied into the destination's existing vectors rather than replacing them.
      this.center.CopyValuesTo(d.center);
      d.radius = this.radius;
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
      return new Circle3(this.center, this.radius, this.normal);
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
      info.AddValue("Radius", radius);
      info.AddValue("Normal", normal);
    }
    #endregion // ISerializable Members

    #region Public Methods

    /// <summary>
    /// Discretizes this circle, i.e. approximates it by a polyline.
    /// The exact representation is not changed.
    /// </summary>
    /// <param name="numberOfSegments">Number of segments the new polyline
    /// should contain.</param>
    /// <param name="checkResult">iff true, one of various diagnostic methods will be used to check the correctness of the result.</param>
    /// <returns>A polyline.</returns>
    public Poly3 Discretize(int numberOfSegments, bool checkResult = true) {
      // first, create a plane coordinate system
      Plane pl = new Plane(this.normal, this.center);
      Matrix4 inverseCoordSys;
      // inverse too coordinate system from plane
      inverseCoordSys = pl.CreateInverseMatrix();

      // Center is mapped into the plane's coordinate system, the circle is discretized in 2D
      // there, and the result is mapped back with the inverse matrix.
      Circle2 c = new Circle2(new Vector2(this.center.Transformed(inverseCoordSys)), this.radius);

      Poly3 c3 = new Poly3(c.Discretize(numberOfSegments, checkResult));

      // This step must come after discretization; the matrix maps plane coordinates back to world
      // coordinates.
      c3.Transform(inverseCoordSys.Inverse());

      return c3;
    }

    /// <summary>
    /// Discretizes this circle, i.e. approximates it by a polyline.
    /// The exact representation is not changed.
    /// </summary>
    /// <returns>A polyline.</returns>
    public Poly3 Discretize() {
      // Uses the checked path, since checkResult defaults to true.
      return Discretize(Circle3.DefaultDiscretizationSegments);
    }

    /// <summary>
    /// Discretizes this circle without checking the result.
    /// </summary>
    /// <returns></returns>
    public Poly3 DiscretizeOld() {
      // Same segment count as Discretize(), but without the diagnostic check.
      return Discretize(Circle3.DefaultDiscretizationSegments, false);
    }

    /// <summary>
    /// Performs an user validation.
    /// </summary>
    /// <param name="flags">The validation flags.</param>
    /// <param name="showUserMessage">If difficulties arise and showUserMessage
    /// is true a message box is shown to indicate that.</param>
    /// <returns>True if the object is regarded as valid, false otherwise.</returns>
    public bool UserValidation(UserValidationFlags flags, bool showUserMessage) {
      if((flags & UserValidationFlags.ZeroSize) != 0) {
        // Only the radius is tested; the normal is not checked.
        if(Util.NearZero(this.radius)) {
          if(showUserMessage) {
            MessageBox.Show(null, ResourceHelper.GetString("msgCircleZeroSize"),
              ResourceHelper.GetString("strUserValidationTitle"),
              MessageBoxButtons.OK, MessageBoxIcon.Hand);
          }
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Get a bounding rectangle (must lay in xy-plane).
    /// </summary>
    /// <returns></returns>
    public Rect3 GetBoundingRect() {
      // Corners relative to the center, e.g. radius 2 gives (-2,2), (-2,-2), (2,-2), (2,2).
      Vector3 p0 = new Vector3(-this.Radius, +this.Radius, 0);
      Vector3 p1 = new Vector3(-this.Radius, -this.Radius, 0);
      Vector3 p2 = new Vector3(+this.Radius, -this.Radius, 0);
      Vector3 p3 = new Vector3(+this.Radius, +this.Radius, 0);

      // Three cases: normal along z (translate only), normal in the xy-plane (build a local
      // frame), anything else throws.
      if(!this.normal.NearEqual(Vector3.unitZ)) {
        if(Util.NearZero(this.normal.z)) {
          // only for top-view or section-view
          Matrix4 transform = new Matrix4();
          // The frame has origin at the center, x = normal cross unitZ, y = unitZ and z = normal,
          // so the rectangle stands upright in the vertical plane.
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
        // With normal along z, only a shift is needed, e.g. center (1,1,0) and radius 2 give
        // corners from (-1,-1) to (3,3).
        p0.Translate(this.center);
        p1.Translate(this.center);
        p2.Translate(this.center);
        p3.Translate(this.center);
      }

      // Passed as lower-left, upper-left, upper-right; p2 is implied by the other three.
      return new Rect3(p1, p0, p3);
    }

    #endregion // Public Methods
    #region public properties

    public Vector3 Center {
      get { return this.center; }
      // The setter stores the given vector itself, unlike the constructors, which clone.
      set { this.center = value; }
    }

    public double Radius {
      get { return this.radius; }
      // Negative input is stored as its absolute value, keeping the radius non-negative.
      set { this.radius = Util.Abs(value); }
    }

    public Vector3 Normal {
      get { return this.normal; }
      // The setter stores the given vector itself, without cloning.
      set { this.normal = value; }
    }

    #endregion // public properties
  }
}
