/*
 * A Poly2 that carries an extra object, fixed at construction and read through HiddenTag.
 */
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.HiddenLine
{
    public class hPolyLine : Poly2
    {
        private object hidden_tag;

        public hPolyLine(object tag)
        {
            hidden_tag = tag;
        }

        public object HiddenTag
        {
            get
            {
                return hidden_tag;
            }
        }

    }

}
