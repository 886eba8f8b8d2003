/*
 * Holds one 4x4 transform matrix and a lazily computed inverse. Most editing methods build a small
 * matrix and post-concatenate it, except PreScale, which multiplies in front. They then set Dirty,
 * which marks the inverse stale and raises Changed, and InverseMatrix recomputes on its next read.
 * Translation sits in row 3, entries [3,0] to [3,2]. Serialization stores only the matrix, and the
 * deserializing constructor rebuilds the inverse.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using CyAPI = Cad.CyUtil;

namespace Cad.JalneRel {
  // 三维变换
  [Serializable]
  public class Transform3D : ISerializable, ICloneable, CyAPI.ICopyable<Transform3D> {
    public event EventHandler Changed;

    //Matrix
    private readonly Matrix4 _matrix = new Matrix4();

    // 矩阵逆, 非串行化
    private Matrix4 _inverseMatrix = new Matrix4();
    private bool _mDirty;
    //是否inverse发生变化, 是否需要重新计算, true表明数据经过改变
    private bool _mInverseDirty;

    /// <summary>
    /// Setting true marks the inverse stale and raises Changed each time, even when already dirty;
    /// setting false only clears this flag.
    /// </summary>
    public bool Dirty {
      get => _mDirty;
      set {
        _mDirty = value;
        if ( value ) {
          _mInverseDirty = true;
          Changed?.Invoke( this, new EventArgs() );
        }
      }
    }
    /// <summary>
    /// The getter returns the internal instance, and edits made through it bypass the flags, so the
    /// inverse only refreshes once Dirty is set to true. The setter copies into that same instance,
    /// so references handed out earlier stay current.
    /// </summary>
    public Matrix4 Matrix {
      get => _matrix;
      set {
        if ( value == null ) {
          throw new CyAPI.BaseArgumentNullException( "value" );
        }
        _matrix.CopyValuesFrom( value );
        Dirty = true;
      }
    }
    public Matrix4 InverseMatrix {
      get {
        if ( _mInverseDirty ) {
          _inverseMatrix = _matrix.Inverse();//矩阵的求逆
          _mInverseDirty = false;
        }
        return _inverseMatrix;
      }
    }

    public Transform3D() {
      _matrix.InitIdentity();
      _inverseMatrix.InitIdentity();
      _mDirty = false;
      _mInverseDirty = false;
    }

    /// <summary>
    /// _matrix already exists from its field initializer, so the copy fills it in place together
    /// with the source's cached inverse and flags.
    /// </summary>
    public Transform3D( Transform3D source ) {
      if ( source == null ) {
        throw new CyAPI.BaseArgumentNullException( "source" );
      }
      CopyValuesFrom( source );
    }

    // Serialization constructor
    protected Transform3D( SerializationInfo info, StreamingContext context ) {
      _matrix = (Matrix4)info.GetValue( "Matrix", typeof( Matrix4 ) );
      _inverseMatrix = _matrix.Inverse();
      _mDirty = false;
      _mInverseDirty = false;
    }

    public virtual object Clone() {
      return new Transform3D( this );
    }


    /// <summary>
    /// Copies the inverse and flags as they are and raises no Changed event.
    /// </summary>
    public void CopyValuesFrom( Transform3D source ) {
      if ( source == null ) {
        throw new CyAPI.BaseArgumentNullException( "source" );
      }

      if ( source == this ) {
        return;
      }

      _matrix.CopyValuesFrom( source._matrix );
      _inverseMatrix.CopyValuesFrom( source._inverseMatrix );
      _mDirty = source._mDirty;
      _mInverseDirty = source._mInverseDirty;
    }

    public void CopyValuesTo( Transform3D target ) {
      if ( target == null ) {
        throw new CyAPI.BaseArgumentNullException( "target" );
      }

      if ( target == this ) {
        return;
      }

      target.CopyValuesFrom( this );
    }



    //  x, y
    public void Move( double dx, double dy ) {
      Move( dx, dy, 0 );
    }

    public void Move( Vector2 delta ) {
      if ( delta == null ) {
        throw new CyAPI.BaseArgumentNullException( "delta" );
      }

      Move( delta.x, delta.y, 0 );
    }

    public void Move( double dx, double dy, double dz ) {
      Matrix4 tmp = new Matrix4();
      tmp.InitTranslated( dx, dy, dz );
      _matrix.PostConcat( tmp );
      Dirty = true;
    }

    public void Move( Vector3 delta ) {
      if ( delta == null ) {
        throw new CyAPI.BaseArgumentNullException( "delta" );
      }

      Move( delta.x, delta.y, delta.z );
    }

    //  x, y
    public void MoveTo( double x, double y ) {
      // The two-value overloads keep the current z offset.
      Vector3 trans = ExtractTranslate();
      MoveTo( x, y, trans.z );
    }

    public void MoveTo( Vector2 pos ) {
      if ( pos == null ) {
        throw new CyAPI.BaseArgumentNullException( "pos" );
      }

      Vector3 trans = ExtractTranslate();
      MoveTo( pos.x, pos.y, trans.z );
    }

    /// <summary>
    /// Cancels the offset read from row 3, then applies the target. Example: offset (5,0,0) and
    /// target (2,3,4) move by (-5,0,0) and then by (2,3,4).
    /// </summary>
    public void MoveTo( double x, double y, double z ) {
      Vector3 trans = ExtractTranslate();
      Move( -trans.x, -trans.y, -trans.z );
      Move( x, y, z );
      Dirty = true;
    }

    public void MoveTo( Vector3 pos ) {
      if ( pos == null ) {
        throw new CyAPI.BaseArgumentNullException( "pos" );
      }

      MoveTo( pos.x, pos.y, pos.z );
    }

    public void ResetTranslate() {
      _matrix[3, 0] = 0;
      _matrix[3, 1] = 0;
      _matrix[3, 2] = 0;
      Dirty = true;
    }

    public Vector3 ExtractTranslate() {
      return new Vector3( _matrix[3, 0], _matrix[3, 1], _matrix[3, 2] );
    }


    public void Scale( double sx, double sy ) {
      Scale( sx, sy, 1 );
    }

    public void Scale( Vector2 sv ) {
      if ( sv == null ) {
        throw new CyAPI.BaseArgumentNullException( "sv" );
      }
      Scale( sv.x, sv.y, 1 );
    }

    public void Scale( double sx, double sy, double sz ) {
      Matrix4 tmp = new Matrix4();
      tmp.InitScaled( sx, sy, sz );
      _matrix.PostConcat( tmp );
      Dirty = true;
    }

    public void Scale( Vector3 sv ) {
      if ( sv == null ) {
        throw new CyAPI.BaseArgumentNullException( "sv" );
      }
      Scale( sv.x, sv.y, sv.z );
    }

    public void PreScale( double sx, double sy ) {
      PreScale( sx, sy, 1 );
    }

    public void PreScale( Vector2 sv ) {
      if ( sv == null ) {
        throw new CyAPI.BaseArgumentNullException( "sv" );
      }
      PreScale( sv.x, sv.y, 1 );
    }

    /// <summary>
    /// The scale is multiplied in front of the current matrix (scale, then matrix), the opposite
    /// order to Scale. The product is copied back into the readonly _matrix.
    /// </summary>
    public void PreScale( double sx, double sy, double sz ) {
      Matrix4 tmp = new Matrix4();
      tmp.InitScaled( sx, sy, sz );
      tmp.PostConcat( _matrix );
      _matrix.CopyValuesFrom( tmp );
      Dirty = true;
    }

    public void PreScale( Vector3 sv ) {
      if ( sv == null ) {
        throw new CyAPI.BaseArgumentNullException( "sv" );
      }
      PreScale( sv.x, sv.y, sv.z );
    }

    /// <summary>
    /// If Decompose fails, nothing changes. Otherwise pre-scaling by the reciprocals cancels the
    /// extracted scale; for example, an x scale of 2 is multiplied by 0.5.
    /// </summary>
    public void ResetScale() {
      Vector3 scale = new Vector3();
      Vector3 trans = new Vector3();
      Vector3 rot = new Vector3();
      Vector3 scaleOri = new Vector3();
      if ( !Matrix4.Decompose( _matrix, scale, trans, rot, scaleOri ) ) {
        return;
      }
      PreScale( 1 / scale.x, 1 / scale.y, 1 / scale.z );
    }


    public void RotateX( double angle ) {
      Matrix4 tmp = new Matrix4();
      tmp.InitXRotated( angle );
      _matrix.PostConcat( tmp );
      Dirty = true;
    }

    public void RotateY( double angle ) {
      Matrix4 tmp = new Matrix4();
      tmp.InitYRotated( angle );
      _matrix.PostConcat( tmp );
      Dirty = true;
    }

    public void RotateZ( double angle ) {
      Matrix4 tmp = new Matrix4();
      tmp.InitZRotated( angle );
      _matrix.PostConcat( tmp );
      Dirty = true;
    }

    public void Rotate( double angle ) {
      RotateZ( angle );
    }

    /// <summary>
    /// Rotations are applied X, then Y, then Z, each post-concatenated, so a different call order
    /// gives a different matrix.
    /// </summary>
    public void Rotate( double rx, double ry, double rz ) {
      RotateX( rx );
      RotateY( ry );
      RotateZ( rz );
    }

    public void Rotate( Vector3 rot ) {
      if ( rot == null ) {
        throw new CyAPI.BaseArgumentNullException( "rot" );
      }

      RotateX( rot.x );
      RotateY( rot.y );
      RotateZ( rot.z );
    }

    public void Rotate( Vector3 center, Vector3 axis, double angle ) {
      if ( center == null ) {
        throw new CyAPI.BaseArgumentNullException( "center" );
      }

      if ( axis == null ) {
        throw new CyAPI.BaseArgumentNullException( "axis" );
      }
      Matrix4 tmp = new Matrix4();
      tmp.InitAxisRotated( axis, angle );//对象平移到原点, 因为数学矩阵的旋转是以原点为基础来进行的
      _matrix.PostTranslate( center.Inverted() );//逆向平移
      _matrix.PostConcat( tmp );
      _matrix.PostTranslate( center );
      Dirty = true;
    }


    /// <summary>
    /// Rebuilds from identity with only the decomposed scale and translation, dropping rotation; a
    /// failed Decompose leaves the matrix untouched.
    /// </summary>
    public void ResetRotation() {
      Vector3 scale = new Vector3();
      Vector3 trans = new Vector3();
      Vector3 rot = new Vector3();
      Vector3 scaleOri = new Vector3();
      if ( !Matrix4.Decompose( _matrix, scale, trans, rot, scaleOri ) ) {
        return;
      }
      _matrix.InitIdentity();
      Scale( scale );
      Move( trans );
      Dirty = true;
    }


    public void Mirror( Vector3 center, Vector3 axis ) {
      if ( center == null ) {
        throw new CyAPI.BaseArgumentNullException( "center" );
      }

      if ( axis == null ) {
        throw new CyAPI.BaseArgumentNullException( "axis" );
      }
      Matrix4 tmp = new Matrix4();
      tmp.InitMirrored( center, axis );
      _matrix.PostConcat( tmp );
      Dirty = true;
    }

    public void Mirror( Plane plane ) {
      if ( plane == null ) {
        throw new CyAPI.BaseArgumentNullException( "plane" );
      }
      Matrix4 tmp = new Matrix4();
      tmp.InitMirrored( plane );
      _matrix.PostConcat( tmp );
      Dirty = true;
    }

    public void Transform( Matrix4 mat ) {
      if ( mat == null ) {
        throw new CyAPI.BaseArgumentNullException( "mat" );
      }
      _matrix.PostConcat( mat );
      Dirty = true;
    }

    public void Transform( Transform3D trans ) {
      if ( trans == null ) {
        throw new CyAPI.BaseArgumentNullException( "trans" );
      }
      Transform( trans._matrix );
    }

    /// <summary>
    /// Writes the flag field directly, so Changed is not raised. The inverse is reset to identity
    /// at the same time and needs no recomputation.
    /// </summary>
    public void Reset() {
      _matrix.InitIdentity();
      _inverseMatrix.InitIdentity();
      _mDirty = true;
      _mInverseDirty = false;
    }

    //数据串行化
    public virtual void GetObjectData( SerializationInfo info, StreamingContext context ) {
      // Only the matrix is written, under the key that the serialization constructor reads back.
      info.AddValue( "Matrix", _matrix );
    }

    public bool NearEqual( Transform3D trans ) {
      return NearEqual( trans, 0.00001 );
    }

    /// <summary>
    /// The one-argument overload uses a tolerance of 0.00001.
    /// </summary>
    public bool NearEqual( Transform3D trans, double tolerance ) {
      return _matrix.NearEqual( trans._matrix, tolerance );
    }

    /// <summary>
    /// One shared identity instance; since the class is mutable, any change to it is seen by every
    /// user of Default.
    /// </summary>
    public static readonly Transform3D Default = new Transform3D();
  }
}
