/*
 * Carries whether an intersection test hit and the distance it found.
 */
namespace Cad.JalneRel
{
    public struct IntersectResult
    {
        public IntersectResult(bool hit, double distance)
        {
            Hit = hit;
            Distance = distance;
        }

        public bool Hit;
        public double Distance;
    }
}
