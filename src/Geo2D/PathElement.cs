/*
 * Abstract base of the path pieces: each one appends its points or bound corners to a shared list,
 * starting from that list's last point, and can be cloned and scaled.
 */
using System;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel.Geo2D
{
  [Serializable]
  public abstract class PathElement : ICloneable
  {
    public PathElement() {}
    public PathElement(PathElement source) {}
    //Outros Métodos
    public abstract object Clone();
    //Eventos de Percurso
    public abstract bool AddPoints(Vector2List points);
    public abstract bool AddBounds(Poly2 pathContour, Vector2List points);
    //Eventos de Distorção
    public abstract void Scale(double sx, double sy);
  }
}
