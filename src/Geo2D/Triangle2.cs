using System;
using System.Runtime.Serialization;
using System.Drawing.Drawing2D;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Geo2D
{
   /// <summary>
   /// Class (and algorithms) for 2D triangles.
   /// </summary>
   [Serializable()]
   public class Triangle2 : IGeo2D, ITransformable, ICloneable, ISerializable
   {
      #region Constructors/Destructors

      /// <summary>
      /// initializes a new instance of the <see cref="Triangle2"/> class.
      /// </summary>
      public Triangle2()
      {
         p1 = new Vector2();
         p2 = new Vector2();
         p3 = new Vector2();
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Triangle2"/> class.
      /// </summary>
      /// <param name="p1">Point 1.</param>
      /// <param name="p2">Point 2.</param>
      /// <param name="p3">Point 3.</param>
      /// <exception cref="System.ArgumentNullException"></exception>
      public Triangle2(Vector2 p1, Vector2 p2, Vector2 p3)
      {
         if ( p1 == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "p1", "trying to initialize a 'Triangle2' object");

         if ( p2 == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "p2", "trying to initialize a 'Triangle2' object");

         if ( p3 == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "p3", "trying to initialize a 'Triangle2' object");

         // Points are cloned, so later changes to the caller's vectors do not move this triangle.
         this.p1 = (Vector2)p1.Clone();
         this.p2 = (Vector2)p2.Clone();
         this.p3 = (Vector2)p3.Clone();
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Triangle2"/> class.
      /// </summary>
      /// <param name="poly">The poly.</param>
      /// <exception cref="Cad.CyUtil.BaseInvalidOperationException">Expecting a closed three-point-polygon to initialize a triangle.</exception>
      public Triangle2( Poly2 poly)
      {
         if (poly == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "poly");

         // Only a closed polygon with exactly three points is accepted; an open one or any other
         // count throws.
         if ( !poly.Closed || poly.PointCount != 3)
            throw new Cad.CyUtil.BaseInvalidOperationException( "Expecting a closed three-point-polygon to initialize a triangle.");

         this.p1 = poly.Points[ 0].Clone() as Vector2;
         this.p2 = poly.Points[ 1].Clone() as Vector2;
         this.p3 = poly.Points[ 2].Clone() as Vector2;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Triangle2"/> class.
      /// </summary>
      /// <param name="triangle2">The triangle2.</param>
      /// <exception cref="System.ArgumentNullException"></exception>
      public Triangle2(Triangle2 triangle2)
      {
         if ( triangle2 == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "triangle2", "trying to initialize a 'Triangle2' object");

         this.p1 = (Vector2)triangle2.p1.Clone();
         this.p2 = (Vector2)triangle2.p2.Clone();
         this.p3 = (Vector2)triangle2.p3.Clone();
         // The tag is shared by reference, not cloned.
         this.tagVariable = triangle2.tagVariable;
      }

      /// <summary>
      /// SerializationInfo-Contructor.
      /// </summary>
      /// <param name="info">The SerializationInfo (autom).</param>
      /// <param name="context">The StreamingContext (autom).</param>
      protected Triangle2(SerializationInfo info, StreamingContext context)
      {
         // Only the three points are serialized, so the tag is lost after a round trip.
         p1 = (Vector2)info.GetValue("P1", typeof(Vector2));
         p2 = (Vector2)info.GetValue("P2", typeof(Vector2));
         p3 = (Vector2)info.GetValue("P3", typeof(Vector2));
      }

      #endregion Constructors/Destructors

      #region Interface ITransformable

      /// <summary>
      /// Applies the transformation matrix to the triangle.
      /// </summary>
      /// <param name="matrix">4 x 4 transformation matrix.</param>
      public void Transform( Matrix4 matrix)
      {
         //applies to all points
         p1.Transform( matrix);
         p2.Transform( matrix);
         p3.Transform( matrix);
      }

      #endregion Interface ITransformable

      #region Interface IGeo2D

      /// <summary>
      /// Returns the bounding box of this triangle.
      /// </summary>
      /// <returns>The bounding box (BBox2)</returns>
      public BBox2 GetBBox()
      {
         // Example: points (0,0), (4,1), (2,3) give the box (0,0)-(4,3).
         return new BBox2(
            Util.Min( Util.Min( p1.x, p2.x), p3.x), //min x
            Util.Min( Util.Min( p1.y, p2.y), p3.y), //min y
            Util.Max( Util.Max( p1.x, p2.x), p3.x), //max x
            Util.Max( Util.Max( p1.y, p2.y), p3.y)	//max y
            );
      }

      /// <summary>
      /// Translates the triangle.
      /// </summary>
      /// <param name="dx">x displacement.</param>
      /// <param name="dy">y displacement.</param>
      public void Translate(double dx, double dy)
      {
         // translate the points
         p1.Translate( dx, dy);
         p2.Translate( dx, dy);
         p3.Translate( dx, dy);
      }

      /// <summary>
      /// Translates the triangle.
      /// </summary>
      /// <param name="translation">vector.</param>
      public void Translate( Vector2 translation)
      {
         // call translation function
         Translate( translation.x, translation.y);
      }

      /// <summary>
      /// Rotates the triangle around the origin.
      /// </summary>
      /// <param name="angle">angle in RAD.</param>
      public void Rotate( double angle)
      {
         // call rotation function
         Rotate( Vector2.zeroVector, angle);
      }

      /// <summary>
      /// Rotates the triangle around the given center.
      /// </summary>
      /// <param name="center">The center.</param>
      /// <param name="angle">angle in RAD.</param>
      public void Rotate( Vector2 center, double angle)
      {
         // calculate angle once
         double sin = System.Math.Sin( angle);
         // Sine and cosine are computed once and reused for all three vertices.
         double cos = System.Math.Cos( angle);

         // rotate points
         p1.Rotate( center, sin, cos);
         p2.Rotate( center, sin, cos);
         p3.Rotate( center, sin, cos);
      }

      /// <summary>
      /// Scales the triangle in x and y direction with s.
      /// </summary>
      /// <param name="v">vector.</param>
      public void Scale( Vector2 v)
      {
         // call scalation function
         Scale( v.x, v.y);
      }

      /// <summary>
      /// Scales the triangle in x and y direction.
      /// </summary>
      /// <param name="sx">Scaling factor x-direction.</param>
      /// <param name="sy">Scaling factor y-direction.</param>
      public void Scale( double sx, double sy)
      {
         // scale points
         p1.Scale( sx, sy);
         p2.Scale( sx, sy);
         p3.Scale( sx, sy);
      }
      
      /// <summary>
      /// Copies the value of one object to another.
      /// </summary>
      /// <param name="destination">Destination object which will get the values from this method.</param>
      /// <exception cref="Cad.CyUtil.BaseArgumentNullException">If the destination is null.</exception>
      public void CopyValuesTo(IGeo2D destination)
      {
         if (destination == null)
            throw new Cad.CyUtil.BaseArgumentNullException(  "destination");

         // check if the same object
         if ( destination == (IGeo2D)this)
            return;

         // The destination must be a Triangle2; any other IGeo2D is rejected with a null-argument
         // exception.
         Triangle2 s = destination as Triangle2;
         if (s == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "destination", "Parameter has not the type 'Triangle2'.");

         // copy points
         p1.CopyValuesTo( s.p1);
         p2.CopyValuesTo( s.p2);
         p3.CopyValuesTo( s.p3);
         s.tagVariable = this.tagVariable;
      }
      
      /// <summary>
      /// Copies the values from the source.
      /// </summary>
      /// <param name="source">Source object of which the values are copied from.</param>
      /// <exception cref="Cad.CyUtil.BaseArgumentNullException">If the source is null.</exception>
      public void CopyValuesFrom(IGeo2D source)
      {
         if (source == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "source");

         if (source == (IGeo2D)this)
            return;

         // Delegates to the source, so the source decides whether this type is acceptable.
         source.CopyValuesTo( this);
      }

      #endregion Interface IGeo2D

      #region Interface ICloneable

      /// <summary>
      /// Copies this instance.
      /// </summary>
      /// <returns>Exact copy of itself.</returns>
      public object Clone()
      {
         return new Triangle2( this);
      }

      #endregion Interface ICloneable

      #region Interface ISerializable

      public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         info.AddValue( "P1", p1);
         info.AddValue( "P2", p2);
         info.AddValue( "P3", p3);
      }
      #endregion Interface ISerializable

      #region Queries

      /// <summary>
      /// Calculates the Area of this instance.
      /// </summary>
      /// <value>The area.</value>
      public double Area
      {
         // Magnitude only; use SignedArea or Winding for orientation.
         get	{	return System.Math.Abs( SignedArea);	}
      }

      /// <summary>
      /// Calculates the signed area of the triangle.
      /// </summary>
      /// <value>The signed area.</value>
      public double SignedArea
      {
         get 
         {
            Vector2 a = p3 - p1;
            Vector2 b = p2 - p1;
            // The sign of the result comes from the sine of the signed angle difference. Example:
            // a = (0,2), b = (2,0) give angle pi/2 and area 0.5*2*2*1 = 2.
            double angle = a.Angle - b.Angle;
            return 0.5 * a.Length * b.Length* System.Math.Sin( angle);
         }
      }

      /// <summary>
      /// Gets the triangle winding rule.
      /// </summary>
      /// <value>Returns the actual winding rule.</value>
      public Util.WindingRule Winding
      {
         get 
         {
            double res = SignedArea;

            // A near-zero area (collinear or coincident points) reports no winding rather than a
            // direction.
            if (Util.NearZero(res))
               return Util.WindingRule.None;
            else if (res > 0)
               return Util.WindingRule.CounterClockwise;

            return Util.WindingRule.Clockwise;
         }
      }

      /// <summary>
      /// Check this instance is valid.
      /// </summary>
      /// <value>
      /// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
      /// </value>
      public bool IsValid
      {
         get
         {
            // Only coincident vertices are rejected; three distinct collinear points still count
            // as valid.
            try
            {
               // no area == no triangle
               if ( this.p1.NearEqual(this.p2) || 
                   this.p2.NearEqual( this.p3) || 
                   this.p3.NearEqual( this.p1))
                  return false;
            }
            catch(System.SystemException svException)
            {
               Cad.CyUtil.Logging.Log( this, "IsValid", svException.Message, Cad.CyUtil.LoggingType.Error);
               return false;
            }

            return true;
         }
      }

      /// <summary>
      /// Gets the tag data.
      /// </summary>
      /// <value>Any tag data can be stored here.</value>
      public object Tag
      {
         get { return tagVariable;}
         set { tagVariable = value;}
      }

      /// <summary>
      /// Check if the specified p is contained.
      /// </summary>
      /// <param name="p">The The point.</param>
      public bool Contains( Vector2 p)
      {
         // A point is inside when, for each vertex, it lies on the same side of the opposite edge
         // as that vertex.
         return Vector2.OnSameSide( p, this.p1, 
                                       this.p2, 
                                       this.p3)
             && Vector2.OnSameSide( p, this.p2, 
                                       this.p1, 
                                       this.p3)
             && Vector2.OnSameSide( p, this.p3, 
                                       this.p1, 
                                       this.p2);
      }
      
      /// <summary>
      /// Check if the specified p is contained.
      /// </summary>
      /// <param name="p">The point.</param>
      /// <param name="PointsOnEdgesAreInside">if set to <c>true</c> [points on edges are inside].</param>
      /// <returns>
      /// 	<c>true</c> if the point is contained; otherwise, <c>false</c>.
      /// </returns>
      public bool Contains( Vector2 p, bool PointsOnEdgesAreInside)
      {
         // Edge points are tested explicitly first so the caller decides how the boundary is
         // treated.
         bool side1 = p.OnLineSegment(this.p1, this.p2);
         bool side2 = p.OnLineSegment(this.p2, this.p3);
         bool side3 = p.OnLineSegment(this.p3, this.p1);

         if (side1 || side2 || side3)
         {
            //Point is on one of the edges, so check if point is inside
            if (PointsOnEdgesAreInside)
               return true;
            else
               return false;
         }
         else
         {
            return this.Contains(p);
         }
      }

      /// <summary>
      /// Creates the polygon.
      /// </summary>
      /// <returns></returns>
      public Poly2 CreatePolygon()
      {
         // The polygon gets cloned points, so editing it does not change the triangle; the tag is
         // shared.
         return new Poly2()
         {
            Points = { (Vector2)p1.Clone(),
                      (Vector2)p2.Clone(),
                      (Vector2)p3.Clone()
                     },
            Closed = true,
            Tag = this.Tag
         };
      }

      /// <summary>
      /// Counts the vertices shared with the given triangle.
      /// </summary>
      /// <param name="triangle">The triangle.</param>
      /// <returns></returns>
      internal int CountSharedVertices( Triangle2 triangle)
      {
         // Each vertex of this triangle counts at most once, so the result is in 0..3; duplicate
         // vertices in the other triangle are not double-counted.
         int number = 0;

         if ( this.p1.NearEqual(triangle.p1) || 
              this.p1.NearEqual(triangle.p2) || 
              this.p1.NearEqual(triangle.p3))
            number += 1;

         if ( this.p2.NearEqual(triangle.p1) || 
              this.p2.NearEqual(triangle.p2) || 
              this.p2.NearEqual(triangle.p3))
            number += 1;

         if ( this.p3.NearEqual(triangle.p1) || 
              this.p3.NearEqual(triangle.p2) || 
              this.p3.NearEqual(triangle.p3))
            number += 1;
         return number;
      }

      /// <summary>
      /// Builds the rectangle formed with a neighbour triangle whose unshared vertices both have right angles.
      /// </summary>
      /// <param name="t2">The t2.</param>
      /// <returns></returns>
      internal Rect2 GetSharedRightAngleRect( Triangle2 t2) 
      {
         // Zero means no vertex of this triangle was found outside the other; current and neighbor
         // are 1-based vertex numbers.
         int current = 0;
         int neighbor = 0; 

         if (!this.p1.NearEqual(t2.p1) && 
               !this.p1.NearEqual(t2.p2) && 
               !this.p1.NearEqual(t2.p3))
            current = 1;
         else if (!this.p2.NearEqual(t2.p1) && 
                    !this.p2.NearEqual(t2.p2) && 
                    !this.p2.NearEqual(t2.p3))
            current = 2;
         else if (!this.p3.NearEqual(t2.p1) && 
                    !this.p3.NearEqual(t2.p2) && 
                    !this.p3.NearEqual(t2.p3))
            current = 3;

         // The same search from the neighbour's side finds its vertex that is not shared.
         if (!t2.p1.NearEqual(this.p1) && 
               !t2.p1.NearEqual(this.p2) && 
               !t2.p1.NearEqual(this.p3))
            neighbor = 1;
         else if (!t2.p2.NearEqual(this.p1) && 
                    !t2.p2.NearEqual(this.p2) && 
                    !t2.p2.NearEqual(this.p3))
            neighbor = 2;
         else if (!t2.p3.NearEqual(this.p1) && 
                    !t2.p3.NearEqual(this.p2) && 
                    !t2.p3.NearEqual(this.p3))
            neighbor = 3;

         // Triangles sharing all three vertices, or only sharing less than a full edge in one
         // direction, yield no rectangle.
         if (current == 0 || neighbor == 0)
            return null;

         double a = System.Math.Abs(this.GetVertexAngle(current));
         double b = System.Math.Abs(t2.GetVertexAngle(neighbor));
         // Both unshared vertices must be near right angles; the absolute value makes the test
         // independent of angle sign.
         if (!Util.NearEqual( a, System.Math.PI / 2.0) ||
             !Util.NearEqual( b, System.Math.PI / 2.0) )
            return null;

         switch (current)
         {
            case 1:
               // The right-angle vertex is always passed as the middle argument, with the other
               // two vertices around it.
               return new Rect2(this.p2, this.p1, this.p3);
            case 2:
               return new Rect2(this.p1, this.p2, this.p3);
            case 3:
               return new Rect2(this.p1, this.p3, this.p2);
         }
         return null;
      }

      /// <summary>
      /// Gets the angle at the given vertex.
      /// </summary>
      /// <param name="currentPoint">The current point.</param>
      /// <returns></returns>
      internal double GetVertexAngle( int currentPoint)
      {
         // Vertex numbers are 1-based; the vertex itself is the first argument, the other two
         // follow.
         switch( currentPoint)
         {
            case 1:
               return Vector2.AngleBetweenThreePoints( p1, p2, p3);
            case 2:
               return Vector2.AngleBetweenThreePoints( p2, p1, p3);
            case 3:
               return Vector2.AngleBetweenThreePoints( p3, p1, p2);
         }
         // Any number outside 1..3 yields zero, which GetSharedRightAngleRect treats as not a
         // right angle.
         return 0.0d;
      }

      #endregion Queries

      #region State

      /// <summary>
      /// Public fields: callers may replace these vectors directly, bypassing the constructors'
      /// null checks.
      /// </summary>
      public Vector2 p1;
      public Vector2 p2;
      public Vector2 p3;
      private object tagVariable;

      #endregion State
   }
}
