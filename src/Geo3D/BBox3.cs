using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Cad.CyUtil;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Geo3D {
  /// <summary>
  /// A box in 3D space
  /// </summary>
  [Serializable()]
  public class BBox3 : ICloneable, ISerializable, IGeo3D, ITransformable {
    [Flags()]
    public enum UserValidationFlags {
      None = 0,
      ZeroSize = 1
    }

    /// <summary>
    /// Zero-size checking is on unless a caller passes None explicitly.
    /// </summary>
    public const UserValidationFlags defaultUserValidationFlags = UserValidationFlags.ZeroSize;
    public const UserValidationFlags allUserValidationFlags = UserValidationFlags.ZeroSize;

    /// <summary>
    /// User data carried along by the copy constructor, Clone and CopyValuesTo, but not written by
    /// GetObjectData, so it is null after deserialization.
    /// </summary>
    private object tag = null;
    #region private data
    /// <summary>
    /// minimum of all values
    /// </summary>
    public Vector3 min;

    /// <summary>
    /// maximum of all values
    /// </summary>
    public Vector3 max;
    #endregion // private data

    /// <summary>
    /// Initializes a new instance of the <see cref="BBox3"/> class.
    /// </summary>
    public BBox3()
      : base() {
      min = new Vector3();
      max = new Vector3();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BBox3"/> class.
    /// </summary>
    /// <param name="minValue">The min value to set in all (x,y,z) directions.</param>
    /// <param name="maxValue">The max value to set in all (x,y,z) directions.</param>
    public BBox3(double minValue, double maxValue)
      : base() {
      this.min = new Vector3(minValue, minValue, minValue);
      this.max = new Vector3(maxValue, maxValue, maxValue);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BBox3"/> class.
    /// </summary>
    /// <param name="p1">One corner point.</param>
    /// <param name="p2">The second, diagonal corner point.</param>
    public BBox3(Vector3 p1, Vector3 p2)
      : this(p1.x, p1.y, p1.z, p2.x, p2.y, p2.z) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BBox3"/> class.
    /// </summary>
    /// <param name="x1">The x coordinate of one corner point.</param>
    /// <param name="y1">The y coordinate of one corner point.</param>
    /// <param name="z1">The z coordinate of one corner point.</param>
    /// <param name="x2">The x coordinate of the second, diagonal corner point.</param>
    /// <param name="y2">The y coordinate of the second, diagonal corner point.</param>
    /// <param name="z2">The z coordinate of the second, diagonal corner point.</param>
    public BBox3(double x1, double y1, double z1, double x2, double y2, double z2)
      : base() {
      // Corners may be given in any order; each axis is sorted on its own, e.g. (3,1,5) and
      // (0,4,2) give min (0,1,2) and max (3,4,5).
      min = new Vector3(
        Util.Min(x1, x2),
        Util.Min(y1, y2),
        Util.Min(z1, z2)
        );
      max = new Vector3(
        Util.Max(x1, x2),
        Util.Max(y1, y2),
        Util.Max(z1, z2)
        );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BBox3"/> class.
    /// </summary>
    /// <param name="srcBox">The source object to use as template.</param>
    public BBox3(BBox3 srcBox) : base() {
      if(srcBox == null) {
        throw new BaseArgumentNullException("srcBox", "trying to initialize a 'BBox3' object");
      }
      // Corners are cloned so the new box does not share vectors with the source; the tag is
      // shared by reference.
      min = (Vector3)srcBox.min.Clone();
      max = (Vector3)srcBox.max.Clone();

      this.tag = srcBox.tag;
    }

    #region Serialization stuff

    /// <summary>
    /// Only "Min" and "Max" are read back, matching the keys written in GetObjectData; the tag
    /// stays null.
    /// </summary>
    protected BBox3(SerializationInfo info, StreamingContext context) : base() {
      min = (Vector3)info.GetValue("Min", typeof(Vector3));
      max = (Vector3)info.GetValue("Max", typeof(Vector3));
    }

    #endregion // Serialization stuff


    #region ITransformable Members

    /// <summary>
    /// Performs an in-place transformation using the given matrix.
    /// </summary>
    /// <param name="matrix">An affine transformation matrix.</param>
    public void Transform(Matrix4 matrix) {
      // Only the two stored corners are mapped; no re-sorting into min and max follows.
      min.Transform(matrix);
      max.Transform(matrix);
    }

    #endregion

    #region IGeo3D Members

    /// <summary>
    /// Return an axis-aligned bounding box for this object.
    /// </summary>
    /// <returns>A bounding box.</returns>
    public BBox3 GetBBox() {
      return new BBox3(this);
    }

    /// <summary>
    /// Translates the specified translation.
    /// </summary>
    /// <param name="translation">The translation.</param>
    public void Translate(Vector3 translation) {
      this.min.Translate(translation);
      this.max.Translate(translation);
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

      this.min.Rotate(center, axis, sin, cos);
      this.max.Rotate(center, axis, sin, cos);
    }

    /// <summary>
    /// Copy values to specified object.
    /// </summary>
    /// <param name="destination">A destination object.</param>
    public void CopyValuesTo(IGeo3D destination) {
      if(destination == null) {
        throw new BaseArgumentNullException("destination");
      }

      // Copying onto itself is a no-op, which also avoids copying the corner vectors onto
      // themselves.
      if(destination == (IGeo3D)this) {
        // same object
        return;
      }

      BBox3 d = destination as BBox3;
      if(d == null) {
        throw new BaseArgumentNullException("destination", "Parameter has not the type 'BBox3'.");
      }

      // Values are copied into the destination's existing corner vectors, so references others
      // hold to d.min and d.max see the new values.
      this.min.CopyValuesTo(d.min);
      this.max.CopyValuesTo(d.max);
      d.tag = this.tag;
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

      // The type check is done by the source's CopyValuesTo, so a source of another type fails
      // there rather than here.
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
      return new BBox3(this);
    }
    #endregion // ICloneable Members

    #region ISerializable Members
    /// <summary>
    /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
    /// </summary>
    /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue("Min", min);
      info.AddValue("Max", max);
    }
    #endregion // ISerializable Members

    #region Public Methods

    /// <summary>
    /// Gets the Width (extension in (positive) x-direction).
    /// </summary>
    /// <value>The Width.</value>
    public double Width { get { return max.x - min.x; } }

    /// <summary>
    /// Gets the Depth (extension in (positive) y-Direction).
    /// </summary>
    /// <value>The Depth.</value>
    public double Depth { get { return max.y - min.y; } }

    /// <summary>
    /// Gets the Height (extension in (positive) z-Direction).
    /// </summary>
    /// <value>The Height.</value>
    public double Height { get { return max.z - min.z; } }

    /// <summary>
    /// Gets or sets the object attached as tag to this <see cref="BBox3"/> object.
    /// </summary>
    /// <value>The user data.</value>
    public object Tag {
      get { return this.tag; }
      set { this.tag = value; }
    }


    /// <summary>
    /// Performs an user validation.
    /// </summary>
    /// <param name="flags">The validation flags.</param>
    /// <param name="showUserMessage">If difficulties arise and showUserMessage
    /// is true a message box is shown to indicate that.</param>
    /// <returns>True if the object is regarded as valid, false otherwise.</returns>
    public bool UserValidation(UserValidationFlags flags, bool showUserMessage) {
      // A box counts as zero size if both corners are near-equal or if width or height is near
      // zero; depth is not tested.
      if((flags & UserValidationFlags.ZeroSize) != 0) {
        if(this.min.NearEqual(max) ||
          Util.NearZero(this.Width) || Util.NearZero(this.Height)) {
          if(showUserMessage) {
            MessageBox.Show(null, ResourceHelper.GetString("msgBoxZeroSize"),
              ResourceHelper.GetString("strUserValidationTitle"),
              MessageBoxButtons.OK, MessageBoxIcon.Hand);
          }
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Gets the center of this <see cref="BBox3"/> instance.
    /// </summary>
    /// <returns>The center.</returns>
    public Vector3 GetCenter() {
      // Midpoint of each axis, e.g. min (0,1,2) and max (3,4,5) give (1.5,2.5,3.5).
      return new Vector3(this.min.x + 0.5 * this.Width,
        this.min.y + 0.5 * this.Depth,
        this.min.z + 0.5 * this.Height);
    }

    /// <summary>
    /// Adds the specified boundaries to this instance (allows to increment the 
    /// boundary).
    /// </summary>
    /// <param name="bounds">An bounding object.</param>
    public void AddBounds(BBox3 bounds) {
      // Grows this box to the union with bounds, per axis; bounds must not be null, and this box
      // is never shrunk.
      if(bounds.min.x < this.min.x) {
        this.min.x = bounds.min.x;
      }
      if(bounds.min.y < this.min.y) {
        this.min.y = bounds.min.y;
      }
      if(bounds.min.z < this.min.z) {
        this.min.z = bounds.min.z;
      }

      if(bounds.max.x > this.max.x) {
        this.max.x = bounds.max.x;
      }
      if(bounds.max.y > this.max.y) {
        this.max.y = bounds.max.y;
      }
      if(bounds.max.z > this.max.z) {
        this.max.z = bounds.max.z;
      }
    }

    #endregion // Public Methods
  }
}
