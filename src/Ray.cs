/*
 * A finite ray (origin, direction, length) with hit tests against axis-aligned boxes, planes and
 * lines, plus operators that sample a point on it or carry it through a matrix. Hit tests return
 * the distance along direction, or false with -1. That distance is in world units only for a unit
 * direction, which the Line3 constructor and the matrix operator ensure by normalizing.
 */
using System;
using Cad.CyUtil;
using CyAPI = Cad.CyUtil;
using CyGeos = Cad.JalneRel.Geo3D;

namespace Cad.JalneRel {
  //光线
  public class Ray {
    public Vector3 origin = new( 0, 0, 0 );      //开始点
    public Vector3 direction = new( 0, 0, 1 );    //单位方向向量
    /// <summary>
    /// 1e10 serves as an unbounded length; among the members here, only the copy constructor and
    /// the matrix operator change it.
    /// </summary>
    public double length = 10E+9;      //长度, 有限射线

    public Ray() {
    }

    public Ray( Ray ray ) {
      origin.CopyValuesFrom( ray.origin );
      direction.CopyValuesFrom( ray.direction );
      length = ray.length;
    }

    public Ray( Vector3 origin, Vector3 direction ) {
      this.origin.CopyValuesFrom( origin );
      this.direction.CopyValuesFrom( direction );
    }

    public Ray( double originX, double originY, double originZ,
                double directionX, double directionY, double directionZ ) {
      origin.x = originX;
      origin.y = originY;
      origin.z = originZ;
      direction.x = directionX;
      direction.y = directionY;
      direction.z = directionZ;
    }

    /// <summary>
    /// Direction becomes p2 minus p1, built by copying p2 and translating it by -p1, then
    /// normalized; the segment's own length is not stored in length.
    /// </summary>
    public Ray( CyGeos.Line3 sourceLine ) {
      origin.CopyValuesFrom( sourceLine.p1 );
      direction.CopyValuesFrom( sourceLine.p2 );
      direction.Translate( -sourceLine.p1.x, -sourceLine.p1.y, -sourceLine.p1.z );
      direction.Normalize();
    }

    //光线与AABB包围盒碰撞检测
    public IntersectResult IntersectsBoundingBox( Vector3 BoxMin, Vector3 BoxMax ) {
      // Slab method: on each axis tmin keeps the latest entry and tmax the earliest exit, and the
      // ray misses once tmin passes tmax or the overlap lies wholly behind the origin. An inverted
      // box is rejected first.
      if ( BoxMin.x > BoxMax.x || BoxMin.y > BoxMax.y || BoxMin.z > BoxMax.z ) {
        return new IntersectResult( false, -1 );
      }

      double t;
      double tmin = double.MinValue;
      double tmax = double.MaxValue;

      // A component under 1e-5 counts as parallel to the slab, so a hit needs the origin to lie
      // between its two planes.
      if ( Math.Abs( direction.x ) < 0.00001 ) {
        if ( origin.x < BoxMin.x || origin.x > BoxMax.x ) {
          return new IntersectResult( false, -1 );
        }
      }

      // Example: box x from 2 to 4, origin.x 0 and direction.x -1 give -2 and -4, swapped to -4
      // and -2; tmax below zero then rejects the box.
      t = ( BoxMin.x - origin.x ) / direction.x;
      double t1 = ( BoxMax.x - origin.x ) / direction.x;
      if ( t > t1 ) {
        double v = t;
        t = t1;
        t1 = v;
      }
      tmin = t;
      tmax = t1;

      if ( tmax < 0 ) {
        return new IntersectResult( false, -1 );
      }

      if ( Math.Abs( direction.y ) < 0.00001 ) {
        if ( origin.y < BoxMin.y || origin.y > BoxMax.y ) {
          return new IntersectResult( false, -1 );
        }
      }

      t = ( BoxMin.y - origin.y ) / direction.y;
      t1 = ( BoxMax.y - origin.y ) / direction.y;

      if ( t > t1 ) {
        double v = t;
        t = t1;
        t1 = v;
      }
      tmin = Math.Max( t, tmin );
      tmax = Math.Min( t1, tmax );

      if ( ( tmin > tmax ) || ( tmax < 0 ) ) {
        return new IntersectResult( false, -1 );
      }

      if ( Math.Abs( direction.z ) < 0.00001 ) {
        if ( origin.z < BoxMin.z || origin.z > BoxMax.z ) {
          return new IntersectResult( false, -1 );
        }
      }

      t = ( BoxMin.z - origin.z ) / direction.z;
      t1 = ( BoxMax.z - origin.z ) / direction.z;

      if ( t > t1 ) {
        double v = t;
        t = t1;
        t1 = v;
      }
      tmin = Math.Max( t, tmin );
      tmax = Math.Min( t1, tmax );

      if ( ( tmin > tmax ) || ( tmax < 0 ) ) {
        return new IntersectResult( false, -1 );
      }

      //如果来自真是光线, 需要检查交点是否在光线上, 如果是假射线为整条线, 不检查是否把结果返回
      if ( tmin > length ) {
        return new IntersectResult( false, -1 );
      }

      return new IntersectResult( true, tmin );
    }

    // 根据包围盒子计算
    public IntersectResult IntersectsBoundingBox( CyGeos.BBox3 bbox ) {
      return IntersectsBoundingBox( bbox.min, bbox.max );
    }

    //光线与平面求交
    public IntersectResult IntersectsPlane( Plane plane ) {
      double NormalDotDirection = plane.Normal.DotProduct( direction );
      //如果平面的法向向量和光线的方向为直角, 
      if ( Math.Abs( NormalDotDirection ) < double.Epsilon ) {
        return new IntersectResult( false, -1 );
      }

      //求出光线和平面的交点
      double dist = -( ( ( plane.Normal.DotProduct( origin ) ) + plane.D ) / NormalDotDirection );
      if ( dist < 0 || dist > length ) {
        return new IntersectResult( false, -1 );
      }
      return new IntersectResult( true, dist );
    }

    public IntersectionResult Intersection( Plane plane ) {
      return plane.Intersection( this );
    }


    /*  计算直线和射线交点
     *
     *  这里的线指 无穷直线
     *
     *  p1 和 p2
     *
     *  交点: pLine, pRay, 返回两交点的距离
     */
    public double IntersectsLine( Vector3 p1, Vector3 p2, bool endless,
                           Vector3 pLine, Vector3 pRay ) {

      // Finds the closest points between the ray's line and the line p1-p2, with B as direction
      // and C as p2 - p1. DENOM equals |B×C|², zero for parallel lines, which return -1 just like
      // a near-zero B or C.
      double VERY_SMALL = 0.000002;
      Vector3 rl1 = origin;
      Vector3 rl2 = origin + direction;
      Vector3 A = p1 - rl1;
      Vector3 B = rl2 - rl1;

      if ( Math.Abs( B.x ) < VERY_SMALL && Math.Abs( B.y ) < VERY_SMALL && Math.Abs( B.z ) < VERY_SMALL ) {
        return -1;
      }

      Vector3 C = p2 - p1;

      if ( Math.Abs( C.x ) < VERY_SMALL && Math.Abs( C.y ) < VERY_SMALL && Math.Abs( C.z ) < VERY_SMALL ) {
        return -1;
      }

      double ACdotAB = A.x * B.x + A.y * B.y + A.z * B.z;
      double BdotC = B.x * C.x + B.y * C.y + B.z * C.z;
      double ACdotC = A.x * C.x + A.y * C.y + A.z * C.z;
      double BdotB = B.x * B.x + B.y * B.y + B.z * B.z;
      double DENOM = ( ( C.x * C.x + C.y * C.y + C.z * C.z ) * BdotB - BdotC * BdotC );

      if ( Math.Abs( DENOM ) < VERY_SMALL ) {
        return -1;
      }

      double posC = ( ACdotAB * BdotC - ACdotC * BdotB ) / DENOM;
      // posB is not clamped, so q may lie behind the origin; only p is tested against the segment.
      double posB = ( ACdotAB + BdotC * posC ) / BdotB;

      Vector3 p = p1 + C * posC;//直线上的交点
      Vector3 q = rl1 + B * posB;//射线上的交点

      //检查p是否在p1 p2 的线段上, 只有当p1, p2是实际的点的时候才进行点是否在线段的路线上这个判断
      if ( !endless ) {
        if ( !Vector3.OnLineSegment( p, p1, p2, 0.1 ) ) {
          return -1;
        }
      }

      pLine.CopyValuesFrom( p );
      pRay.CopyValuesFrom( q );

      return p.GetDistanceTo( q );
    }

    // 求射线上距离t的点
    public static Vector3 operator *( Ray ray, double t ) {
      return ray.origin + ray.direction * t;
    }

    //与transform相乘
    public static Ray operator *( Ray ray, Matrix4 mat ) {
      // length is recomputed from the transformed far end point, so it follows scaling: a uniform
      // scale by 2 turns a length of 10 into 20.
      Ray output = new Ray( ray );
      output.origin.Transform( mat );
      output.direction.TransformDirection( mat );
      output.direction.Normalize();
      Vector3 endPoint = ray.origin + ray.direction * ray.length;
      endPoint.Transform( mat );
      output.length = output.origin.GetDistanceTo( endPoint );
      return output;
    }

  }

}
