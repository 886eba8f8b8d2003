//-------------------Namespaces-------------------------------------------------
using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using static Cad.JalneRel.Util;

using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// Represents a spline which is determined by a Poly2
	/// of control points.
	/// </summary>
	/// <version>
	/// 4.0.4.0
	/// - new version marker
    /// 5.0.7.13
    /// - chg: Winding changed to getter
    /// 5.0.7.14
    /// - chg: Clone changed, now uses copy constructor, cast is not necessary any more.
    /// 5.0.8.7
    /// - chg: All initial, internal, and copy/new allocations now use default
    ///        constructors (provided by .NET Framework.
    /// </version>
	[Serializable()]
	public class Spline2 : Poly2
	{
        //DEFAULT VALUES-------------------------------------------------------
        /// <summary>
        /// Default default segments into which this <see cref="Spline2"/>
        /// instance is dicretized.
        /// </summary>
        public const double DefaultDiscretizationSegments = 100.0;

		//-------------------Constructors-----------------------------------------------
        //------------------------------------------------------------------------------
        //----------------------
		// Construction
        //----------------------
        /// <summary>
        /// Parameterless default constructor
        /// </summary>
		public Spline2()
		{
            
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlPoints">Control points of spline as Poly2</param>
		public Spline2(Poly2 controlPoints) : base(controlPoints)
		{
		}

		//----------------------
        // Copy Construction
        //----------------------
        /// <summary>
        /// Copy constuctor
        /// </summary>
        /// <param name="source">Other Soline2 object</param>
		public Spline2(Spline2 source) : base((Poly2)source)
		{
            // The base constructor runs first, so a null source reaches base(Poly2) before this
            // check.
            if (source == null)
			{
                throw new BaseArgumentNullException("source");
			}
		}
        //----------------------

        //----------------------
        // Deserialization
        //----------------------
        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info">Serialization info object</param>
        /// <param name="context">Serialization stream</param>
		protected Spline2(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
        //----------------------

        //-------------------Methods----------------------------------------------------
        //------------------------------------------------------------------------------
        //----------------------
        // ICloneable
        //----------------------
        /// <summary>
        /// Returns an independent copy of the current instance.
        /// </summary>
        /// <remarks>
        /// The copy method uses a 'deep copy'-approach. That means all members of this
        /// class are independent from the members of the source. Changing the memebers
        /// of the source will not change the members of the copied instance.
        /// </remarks>
        /// <returns>An independent copy of the current instance</returns>
        public override object Clone()
        {
            return new Spline2(this);
        }
        //-------------------------
        //-------------------------
        /// <summary>
        /// Discretizes the current spline into a poly with 100 segments.
        /// </summary>
        /// <remarks>
        /// The method calls <see cref="Discretize(double)"/> setting its argument to
        /// <see cref="Spline2.DefaultDiscretizationSegments"/>.
        /// </remarks>
        public Poly2 Discretize()
        {
            return Discretize(DefaultDiscretizationSegments);
        }

        /// <summary>
        /// Discretizes the current spline into a poly with the number
        /// of segments set by argument.
        /// </summary>
        /// <param name="numberOfSegments">Number of segments to generate</param>
        /// <remarks>
        /// The poly has as many segments as given in the argument of the method.
        /// </remarks>
        public Poly2 Discretize(double numberOfSegments)
        {
            //Set data -----------------		
            //If final point is not identic with first point, the loop
            // is not a loop. So it is set equal manually.
            Vector2[] ctrlPoints;
            // A closed spline gets its first control point added again at the end, so
            // interpolation wraps back to the start. The stored points are not changed.
            if (Closed && !(Points[0].NearEqual(Points[Points.Count - 1])))
            {
                Vector2[] tmp = Points.ToArray();
                ctrlPoints = new Vector2[tmp.Length + 1];

                tmp.CopyTo(ctrlPoints, 0);
                ctrlPoints.SetValue(new Vector2(tmp[0]), ctrlPoints.Length - 1);
            }
            else
            {
                ctrlPoints = Points.ToArray();
            }

            // A zero or negative segment count makes the loop below either add nothing or never
            // end.
            double step = 1.0 / numberOfSegments;

			//Declaring result data -----------------
			Poly2 splinePoly = new Poly2();

            // This sets shared static interpolator state, so two threads discretizing different
            // splines can interfere.
            Util.Vector2Interpolator.LoopClosed = this.Closed;

			//Building all interpolation points-----------------
			for( double interpolationParameter = 0; interpolationParameter < (this.Closed ? 1.0 : 1.0 + step) - Util.EpsDefault; interpolationParameter += step)
			{
                Vector2 tmp = Util.Vector2Interpolator.CatmullRom(ctrlPoints, interpolationParameter, this.Closed);
                splinePoly.Points.Add(tmp);
            }

			//Close polygon
            splinePoly.Closed = this.Closed;
            
            return splinePoly;
        }
        //-------------------------
	}
}
