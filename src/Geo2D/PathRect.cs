/*
 * Appends an axis-aligned rectangle of the given width and height, taking the path's last point as
 * its first corner and adding the other three. AddBounds appends the same three corners, and Scale
 * multiplies each side by the factor for its axis.
 */
using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
  [Serializable]
  public class PathRect : PathElement, ISerializable
  { 
  //Variáveis
  protected double width;
  protected double height;
  //Construtores
  public PathRect(double width, double height)
  { 
    this.width = width;
    this.height = height;
  }
  //Construtor de Cópia
  public PathRect(PathRect source)
  {
    if (source == null)
    {
      throw new BaseArgumentNullException("source");
    }
    width = source.width;
    height = source.height;
  }
  //Construtor de Serialização
  protected PathRect(SerializationInfo info, StreamingContext context)
  { 
    //Obtem os dados do objeto serializado
    width = (double)(info.GetValue("Width", typeof(double)));
    height = (double)(info.GetValue("Height", typeof(double)));
  }
  //Serialização
  public virtual void GetObjectData(
  SerializationInfo info,
  StreamingContext context)
  {
    //Guarda os dados
    info.AddValue("Width", width);
    info.AddValue("Height", height);
  }
  //Outros Métodos
  public override object Clone()
  {
    return new PathRect(this);
  }
  //Eventos de Percurso
  public override bool AddPoints(Vector2List points)
  {
    // Any nonempty list is accepted; earlier points stay, and the rectangle continues from the
    // last one.
    if (points.Count < 1)
    {
      return false;
    }
    Vector2 start = new Vector2(points[points.Count - 1]);
    // Corners in order: (x+w, y), (x+w, y+h), (x, y+h); e.g. start (0, 0), width 4 and height 2
    // give (4, 0), (4, 2), (0, 2), and start remains as the fourth corner.
    points.Add(new Vector2(start.x + width, start.y));
    points.Add(new Vector2(start.x + width, start.y + height));
    points.Add(new Vector2(start.x, start.y + height));
    return true;
  }
  public override bool AddBounds(Poly2 pathContour, Vector2List points)
  {
    if ((pathContour == null) || (points.Count < 1))
    {
      return false;
    }
    Vector2 bound =
      new Vector2(points[points.Count - 1]);
    // pathContour is only checked for null; the appended corners match what AddPoints gives for
    // the same last point.
    points.Add(new Vector2(bound.x + width, bound.y));
    points.Add(new Vector2(bound.x + width, bound.y + height));
    points.Add(new Vector2(bound.x, bound.y + height));
    return true;
  }
  //Eventos de Distorção
  public override void Scale(double sx, double sy)
  {
    width *= sx;
    height *= sy;
  }
  }
}
