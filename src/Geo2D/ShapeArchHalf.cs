using System;
using System.Runtime.Serialization;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
    /// <summary>
    /// Encapsulates an arch-shape with height and (optional) distances.
    /// </summary>
    [Serializable]
    public class ShapeArchHalf : ShapeArch
    {
        #region --- fields ---

        /// <summary>
        /// 180 degrees mirroring.
        /// </summary>
        protected bool mirrored;

        #endregion --- fields ---

        #region --- constants ---

        /// <summary>
        /// A half arch always uses this fixed segment count, whatever the base class would
        /// otherwise choose.
        /// </summary>
        private const int DefaultUsedSegments = 64;

        #endregion --- constants ---

        #region --- contruction ---

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeArchHalf"/> class.
        /// </summary>
        public ShapeArchHalf()
            : base()
        {
            mirrored = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeArchHalf"/> class using a existing
        /// instance.
        /// </summary>
        /// <param name="source">The source.</param>
        public ShapeArchHalf(ShapeArchHalf source)
            : base(source)
        {
            mirrored = source.mirrored;
        }

        #endregion --- construction ---

        #region --- serialization ---

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeArchHalf"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected ShapeArchHalf(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            mirrored = info.GetBoolean("mirrored");
        }

        #endregion --- serialization ---

        #region --- ICloneable interface ---

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ShapeArchHalf shape = new ShapeArchHalf(this);
            return shape;
        }

        #endregion --- ICloneable interface ---

        #region --- IGeo2D interface ---

        /// <summary>
        /// Copies the values to the destination.
        /// </summary>
        /// <param name="destination">The destination.</param>
        public override void CopyValuesTo(Shape2 destination)
        {
            // The base copy runs first, so its own type check on the destination also applies
            // here.
            base.CopyValuesTo(destination);

            if (destination == this)
            {
                return;
            }

            // archHalf is only used after the type check below, so it is never null where it is
            // dereferenced.
            ShapeArchHalf archHalf = destination as ShapeArchHalf;

            if (!(destination is ShapeArchHalf))
            {
                throw new BaseArgumentException("Parameter has not type 'ShapeArchHalf'.", "destination");
            }

            archHalf.mirrored = mirrored;
        }

        #endregion --- IGeo2D interface ---

        #region --- ISerializable interface ---

        /// <summary>
        /// Returns all necessary information from this instance.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/>.</param>
        /// <param name="context">The <see cref="StreamingContext"/>.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("mirrored", mirrored);
        }

        #endregion --- ISerializable interface ---

        #region --- methods ---

        /// <summary>
        /// Computes the arch shape using the corners of the containing box.
        /// </summary>
        /// <param name="leftBottom">The left bottom.</param>
        /// <param name="rightTop">The right top.</param>
        public override void Compute(Vector2 leftBottom, Vector2 rightTop)
        {
            double width = rightTop.x - leftBottom.x;

            // The full width goes to one side only: mirrored puts the whole width on the left,
            // otherwise on the right. A box from x 0 to x 4 gives a distance of 4 on that side and
            // 0 on the other.
            if (mirrored)
            {
                distanceLeft = width;
                distanceRight = 0.0;
            }
            else
            {
                distanceLeft = 0.0;
                distanceRight = width;
            }

            // The distances must be set before the base computes, because the base reads them.
            base.Compute(leftBottom, rightTop);
        }

        #endregion --- methods ---

        #region --- properties ---

        /// <summary>
        /// Gets/sets if mirrored at y axis.
        /// </summary>
        public bool Mirrored
        {
            get { return mirrored; }
            set { mirrored = value; }
        }

        /// <summary>
        /// Gets the number of segments to use for the arch.
        /// </summary>
        protected override int GetNumberOfSegments()
        {
            return DefaultUsedSegments;
        }

        #endregion --- properties ---
    }
}
