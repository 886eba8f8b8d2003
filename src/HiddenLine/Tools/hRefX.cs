/*
 * Pairs an original coordinate index with its value so sorting keeps both.
 */
namespace Cad.JalneRel.HiddenLine.Tools
{
    internal struct hRefX
    {
        public int Index;
        public double Value;

        public hRefX(int index, double value)
        {
            this.Index = index;
            this.Value = value;
        }
    }// hRefX
}
