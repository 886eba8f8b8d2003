/*
 * Path piece for a four-cornered shape held as a private clone. AddPoints replaces the single path
 * point with the four stored corners in absolute coordinates, while AddBounds measures the shape's
 * bounding box from the start point. Scale changes the stored corners in place, so it affects
 * later AddPoints output directly.
 */
using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
  [Serializable]
  public class PathQuadrangle : PathElement, ISerializable
  {
  //Variáveis
  private readonly Quadrangle2 quadrangle;
  //Construtor
  public PathQuadrangle(Quadrangle2 quadrangle)
  {
    // A clone is kept rather than the caller's instance; a null argument fails at the Clone call.
    this.quadrangle = (Quadrangle2)quadrangle.Clone();
  }
  //Construtor de Cópia
  public PathQuadrangle(PathQuadrangle source)
  {
    if (source == null)
    {
      throw new BaseArgumentNullException("source");
    }
    quadrangle = (Quadrangle2)source.quadrangle.Clone();
  }
  //Construtor de Serialização
  protected PathQuadrangle(SerializationInfo info, StreamingContext context)
  {
    //Obtem os dados do objeto serializado
    quadrangle = (Quadrangle2)(info.GetValue("Quadrangle", typeof(Quadrangle2)));
  }
  //Serialização
  public virtual void GetObjectData(
  SerializationInfo info,
  StreamingContext context)
  {
    //Guarda os dados
    info.AddValue("Quadrangle", quadrangle);
  }
  //Outros Métodos
  public override object Clone()
  {
    return new PathQuadrangle(this);
  }
  //Eventos de Percurso
  public override bool AddPoints(Vector2List points)
  {
    if (points.Count != 1)
    {
      return false;
    }
    // The start point is discarded, not used as an offset: the corners are emitted where the
    // quadrangle stores them, as new Vector2 copies.
    points.RemoveAt(0);
    points.Add(new Vector2(quadrangle.p1));
    points.Add(new Vector2(quadrangle.p2));
    points.Add(new Vector2(quadrangle.p3));
    points.Add(new Vector2(quadrangle.p4));
    return true;
  }
  public override bool AddBounds(Poly2 pathContour, Vector2List points)
  {
    if ((pathContour == null) || (points.Count != 1))
    {
      return false;
    }
    Vector2 start =
      new Vector2(points[points.Count - 1]);
    // Each appended corner is start plus the box's width, height or both, which gives a box of the
    // quadrangle's size with start as its first corner.
    BBox2 bound = quadrangle.GetBBox();
    // top-right
    points.Add(new Vector2(start.x + bound.Width, start.y));
    // bottom-right
    points.Add(new Vector2(start.x + bound.Width, start.y + bound.Height));
    // bottom-left
    points.Add(new Vector2(start.x, start.y + bound.Height));
    return true;
  }
  //Eventos de Distorção
  public override void Scale(double sx, double sy)
  {
    quadrangle.p1.Scale(sx, sy);
    quadrangle.p2.Scale(sx, sy);
    quadrangle.p3.Scale(sx, sy);
    quadrangle.p4.Scale(sx, sy);
  }
  }
}
