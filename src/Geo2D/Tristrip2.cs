using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Geo2D
{
   /// <summary>
   /// Class for 2D triangle strips.
   /// </summary>
   [Serializable()]
   public class Tristrip2 : IGeo2D, ITransformable, ICloneable, ISerializable
   {
      #region Constructors/Destructors

      /// <summary>
      /// initializes a new instance of the <see cref="Tristrip2"/> class.
      /// </summary>
      public Tristrip2()
      {
         points = new Vector2List();
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Tristrip2"/> class.
      /// </summary>
      /// <param name="points">The points.</param>
      public Tristrip2( Vector2List points)
      {
         if (points == null)
            throw new Cad.CyUtil.BaseArgumentNullException("points");

         // The list is copied so the strip does not share the caller's list object.
         this.points = points.Copy();
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Tristrip2"/> class.
      /// </summary>
      /// <param name="tristrip">The tristrip.</param>
      public Tristrip2( Tristrip2 tristrip)
      {
         if (tristrip == null)
            throw new Cad.CyUtil.BaseArgumentNullException("tristrip");

         this.points = tristrip.points.Copy();
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Tristrip2"/> class.
      /// SerializationInfo-Contructor.
      /// </summary>
      /// <param name="info">The SerializationInfo (autom).</param>
      /// <param name="context">The StreamingContext (autom).</param>
      protected Tristrip2(SerializationInfo info, StreamingContext context)
      {
         // Deserialization reads the same "Points" key that GetObjectData writes.
         this.points = (Vector2List)info.GetValue("Points", typeof(Vector2List));
      }

      #endregion Constructors/Destructors

      #region Interface ITransformable

      /// <summary>
      /// Transforms the object according to a 4x4 transformation matrix.
      /// </summary>
      /// <param name="matrix">The matrix of type 'Matrix4'.</param>
      public void Transform( Matrix4 matrix)
      {
         foreach( Vector2 vVector in this.points)
            vVector.Transform( matrix);
      }

      #endregion Interface ITransformable

      #region Interface IGeo2D

      /// <summary>
      /// Returns the bouding box of this instance.
      /// </summary>
      /// <returns>The bounding box.</returns>
      public BBox2 GetBBox()
      {
         // The bounding box needs at least three points; shorter strips throw
         // InvalidOperationException.
         CheckMinimumPointCount();
         // Starting from the extreme double values means the first point always replaces both
         // corners.
         Vector2 min = new Vector2( double.MaxValue, double.MaxValue);
         Vector2 max = new Vector2( double.MinValue, double.MinValue);

         foreach( Vector2 vVector in this.points)
         {
            min.x = System.Math.Min( min.x, vVector.x);
            min.y = System.Math.Min( min.y, vVector.y);
            max.x = System.Math.Max( max.x, vVector.x);
            max.y = System.Math.Max( max.y, vVector.y);
         }

         return new BBox2( min, max);
      }

      /// <summary>
      /// Translates the triangle strip.
      /// </summary>
      /// <param name="dx">The displacement in x.</param>
      /// <param name="dy">The displacement in y.</param>
      public void Translate(double dx, double dy)
      {
         foreach( Vector2 vVector in this.points)
            vVector.Translate(dx, dy);
      }

      /// <summary>
      /// Translates the triangle strip.
      /// </summary>
      /// <param name="translation">A translation vector.</param>
      public void Translate( Vector2 translation)
      {
         Translate( translation.x, translation.y);
      }

      /// <summary>
      /// Rotates the triangle strip around the origin.
      /// </summary>
      /// <param name="angle">The angle in RAD.</param>
      /// <remarks>The origin of the triangle strip remains untouched.</remarks>
      public void Rotate( double angle)
      {
         Rotate( Vector2.zeroVector, angle);
      }

      /// <summary>
      /// Rotates the triangle strip around the given center.
      /// </summary>
      /// <param name="center">The center.</param>
      /// <param name="angle">The angle in RAD.</param>
      public void Rotate( Vector2 center, double angle)
      {
         double sin = System.Math.Sin ( angle);
         double cos = System.Math.Cos ( angle);
         foreach( Vector2 vVector in this.points)
            vVector.Rotate( center, sin, cos);
      }

      /// <summary>
      /// Scales the object with a scaling vector.
      /// </summary>
      /// <param name="v">Scaling vector.</param>
      public void Scale( Vector2 v)
      {
         Scale(v.x, v.y);
      }

      /// <summary>
      /// Scales the triangle strip with a different factor in x and y direction.
      /// </summary>
      /// <param name="sx">Scaling in x direction.</param>
      /// <param name="sy">Scaling in y direction.</param>
      public void Scale( double sx, double sy)
      {
         foreach( Vector2 vVector in this.points)
            vVector.Scale(sx, sy);
      }

      /// <summary>
      /// Copies the vertex values from this instance to the destination object.
      /// </summary>
      /// <param name="destination">Destination object.</param>
      /// <exception cref="ArgumentNullException">If destination is null.</exception>
      public void CopyValuesTo(IGeo2D destination)
      {
         if ( destination == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "destination");

         // check if the same object
         if ( destination == (IGeo2D)this)
            return;

         Tristrip2 s = destination as Tristrip2;
         if ( s == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "destination", "Parameter has not the type 'Tristrip2'.");

         // When counts match, the destination's existing vertex objects are reused so references
         // into its list stay valid; otherwise its whole list is replaced with a copy.
         if ( s.points.Count == this.points.Count)
         {
            // size still the same then only copy vertex values
            for ( int i = 0; i < this.points.Count; i++)
               this.points[ i].CopyValuesTo( s.points[ i]);
         }
         else
         {
            // copy the complete vertex list
            s.points = this.points.Copy();
         }

         return;
      }

      /// <summary>
      /// Copies the vertex values from the source to this instance.
      /// </summary>
      /// <param name="source">Source object.</param>
      /// <exception cref="ArgumentNullException">if source is null.</exception>
      public void CopyValuesFrom(IGeo2D source)
      {
         if (source == null)
            throw new Cad.CyUtil.BaseArgumentNullException( "source");

         // check if the same object
         if ( source == (IGeo2D)this)
            return;

         (source as IGeo2D).CopyValuesTo( (IGeo2D)this);
      }

      #endregion Interface IGeo2D

      #region Interface ICloneable

      /// <summary>
      /// Copies this instance.
      /// </summary>
      /// <returns></returns>
      public object Clone()
      {
         return new Tristrip2( this);
      }

      #endregion Interface ICloneable

      #region Interface ISerializable

      /// <summary>
      /// Gets the object data.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Streaming context.</param>
      public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         info.AddValue( "Points", this.points);
      }

      #endregion Interface ISerializable

      #region Queries

      /// <summary>
      /// vertex list of the tristrip.
      /// </summary>
      /// <value>The points.</value>
      public Vector2List Points
      {
         // Returns the internal list itself, so callers can change the strip's vertices through
         // it.
         get {return this.points;}
      }

      /// <summary>
      /// Gets the number of vertices.
      /// </summary>
      /// <value>The point count.</value>
      public int PointCount
      {
         get {return this.points.Count;}
      }

      /// <summary>
      /// Converts the tristrip to GraphicsPath object.
      /// </summary>
      /// <returns></returns>
      public GraphicsPath ToGraphicsPath()
      {
         GraphicsPath path = new GraphicsPath();
         // Each consecutive triple of points forms one triangle, so n points give n-2 triangles.
         // Example: 5 points add 3 polygons; fewer than 3 give an empty path.
         for ( int i = 0; i < this.PointCount - 2; i++)
            path.AddPolygon( new PointF[] {new PointF( (float)this.Points[i].x, (float)this.Points[i].y), 
                                           new PointF( (float)this.Points[i + 1].x, (float)this.Points[i + 1].y), 
                                           new PointF( (float)this.Points[i + 2].x, (float)this.Points[i + 2].y)});

         return path;
      }
      #endregion Queries

      #region Indexing

      /// <summary>
      /// Gets or sets the vertex at the given index.
      /// </summary>
      /// <value></value>
      public Vector2 this[ int index] 
      {
         get 
         {
			 CheckIndex( index);
             return this.points[ index];
		 }
         set 
		 {
			 // The setter checks the index too, so it cannot be used to append past the end.
			 CheckIndex( index);
             this.points[ index] = value;
		 }
      }

      private void CheckMinimumPointCount()
      {
         if ( this.PointCount < 3)
            throw new System.InvalidOperationException("Operation on a tristrip with less than 3 points.");
      }

      private void CheckIndex( int index)
      {
         if ( index < 0)
            throw new Cad.CyUtil.BaseArgumentOutOfRangeException( "index", index, "Argument must not be negative.");

         // Valid indices run from 0 to PointCount - 1.
         if ( index >= this.PointCount)
            throw new Cad.CyUtil.BaseArgumentOutOfRangeException( "index", index, "Argument must not exceed PointCount.");
      }

      #endregion Indexing

      #region State

      Vector2List points;

      #endregion State
   }
}
