using System;
using System.Runtime.Serialization;
using System.Drawing.Drawing2D;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Geo2D
{
   /// <summary>
   /// class implementing a trapezoid.
   /// </summary>
   [Serializable()]
   public class Trapezoid2 : Quadrangle2
   {
      #region Constructors/Destructors

      /// <summary>
      /// initializes a new instance of the <see cref="Trapezoid2"/> class.
      /// </summary>
      public Trapezoid2() : base()
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Trapezoid2"/> class.
      /// </summary>
      /// <param name="p1">The p1.</param>
      /// <param name="p2">The p2.</param>
      /// <param name="p3">The p3.</param>
      /// <param name="p4">The p4.</param>
      /// <exception cref="Cad.CyUtil.BaseArgumentNullException">
      /// </exception>
      public Trapezoid2( Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
         : base ( p1, p2, p3, p4)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Trapezoid2"/> class.
      /// </summary>
      /// <param name="poly">The poly.</param>
      /// <exception cref="Cad.CyUtil.BaseArgumentNullException">
      /// </exception>
      public Trapezoid2( Poly2 poly) : base(poly)
      {
      }

      /// <summary>
      /// copy constructor.
      /// </summary>
      /// <param name="t2">Input trapezoid.</param>
      /// <exception cref="Cad.CyUtil.BaseArgumentNullException">
      /// </exception>
      public Trapezoid2(Trapezoid2 t2) : base(t2)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Trapezoid2"/> class.
      /// SerializationInfo-Contructor.
      /// </summary>
      /// <param name="info">The SerializationInfo (autom).</param>
      /// <param name="context">The StreamingContext (autom).</param>
      protected  Trapezoid2(SerializationInfo info, StreamingContext context) : base (info, context)
      {
      }

      #endregion Constructors/Destructors


      #region Queries

      /// <summary>
      /// Create a copy.
      /// </summary>
      /// <returns>Exact copy of the instance.</returns>
      public override Object Clone()
      {
         return new Trapezoid2( this);
      }

      /// <summary>
      /// Check the validity.
      /// </summary>
      /// <returns>Returns true if valid, false otherwise.</returns>
      public override bool IsValid
      {
         get
         {
            // The base quadrangle checks run first, so the parallel-edge lookup below only sees a
            // quadrangle the base already accepts.
            if (! base.IsValid )
               return false;

            // A trapezoid whose first parallel edge has near-zero length collapses to a triangle
            // and is rejected; exceptions from the lookup are logged and also count as invalid.
            try
            {
               //Degenerate to a triangle
               if (Util.NearZero( this.GetParallelEdge(true).Length) )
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
      /// Gets the first fould parallel edge.
      /// </summary>
      /// <param name="firstFound">true:first found, false:second found.</param>
      /// <returns></returns>
      public Line2 GetParallelEdge( bool firstFound)
      {
         // Returns a zero-length edge when neither pair of opposite edges is parallel, so callers
         // can test Length for "not found".
         Line2 edge = new Line2();
         GetParallelEdge( firstFound, edge);
         return edge;
      }

      /// <summary>
      /// Gets the first fould parallel edge.
      /// </summary>
      /// <param name="firstFound">true: first found, false: second found.</param>
      /// <param name="edgeCopy">edge where to copy the results to.</param>
      /// <exception cref="Cad.CyUtil.BaseArgumentNullException"></exception>
      public void GetParallelEdge( bool firstFound, Line2 edgeCopy)
      {
         if ( edgeCopy == null)
            throw new Cad.CyUtil.BaseArgumentNullException("edgeCopy");

         // The destination is reset first so that a quadrangle without parallel edges leaves it at
         // zero instead of keeping stale values.
         edgeCopy.StartPoint.CopyValuesFrom( Vector2.zeroVector);
         edgeCopy.EndPoint.CopyValuesFrom( Vector2.zeroVector);

         //Edge a = (p1, p2), Edge b = (p3, p4)
         Line2 aEdge = new Line2(this.p1, this.p2);
         // Opposite edges are built with the vertex order p1-p2 and p3-p4, so the two lines run in
         // opposite directions along the ring.
         Line2 bEdge = new Line2(this.p3, this.p4);

         //compare the parallel of a-b
         if ( aEdge.IsParallelTo( bEdge))
         {
            // firstFound picks which of the two parallel edges is returned, not which pair.
            if ( firstFound)
               aEdge.CopyValuesTo(edgeCopy);
            else
               bEdge.CopyValuesTo(edgeCopy);
         }

         //check for c-d, d = (p2, p3), c = (p4, p1)
         Line2 dEdge = new Line2(this.p2, this.p3);
         Line2 cEdge = new Line2(this.p4, this.p1);

         // This pair is tested after the first one, so when both pairs are parallel (a
         // parallelogram) this result overwrites the earlier one.
         if ( dEdge.IsParallelTo(cEdge))
         {
            //found edge
            if ( firstFound)
               dEdge.CopyValuesTo(edgeCopy);
            else
               cEdge.CopyValuesTo(edgeCopy);
         }

      }

      #endregion Queries
   }
}
