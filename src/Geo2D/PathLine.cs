/*
 * Appends a straight segment, given by angle and length, that starts at the path's last point, and
 * supplies one corner of the segment's axis-aligned box as its bound. Scale stretches the
 * segment's displacement on each axis and recomputes the angle and length.
 */
using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
  [Serializable]
  public class PathLine : PathElement, ISerializable
  {
  //Variáveis
  private double angle;
  private double length;
  //Construtores
  public PathLine(double angle, double length)
  {
    this.angle = angle;
    this.length = length;
  }
  //Construtor de Cópia
  public PathLine(PathLine source)
  {
    if (source == null)
    {
      throw new BaseArgumentNullException("source");
    }
    angle = source.angle;
    length = source.length;
  }
  //Construtor de Serialização
  protected PathLine(SerializationInfo info, StreamingContext context)
  {
    //Obtem os dados do objeto serializado
    angle = (double)(info.GetValue("Angle", typeof(double)));
    length = (double)(info.GetValue("Length", typeof(double)));
  }
  //Serialização
  public virtual void GetObjectData(
  SerializationInfo info,
  StreamingContext context)
  {
    //Guarda os dados
    info.AddValue("Angle", angle);
    info.AddValue("Length", length);
  }
  //Outros Métodos
  public override object Clone()
  {
    return new PathLine(this);
  }
  //Eventos de Percurso
  public override bool AddPoints(Vector2List points)
  {
    if (points.Count < 1)
    {
      return false;
    }
    Vector2 start =
      new Vector2(points[points.Count - 1]);
    // End = start + length·(cos, sin); e.g. start (1, 1), angle 0 and length 3 give (4, 1).
    points.Add(
      new Vector2(
      start.x + (Util.Cos(angle)*length),
      start.y + (Util.Sin(angle)*length)));
    return true;
  }
  public override bool AddBounds(Poly2 pathContour, Vector2List points)
  {
    if ((pathContour == null) || (points.Count < 1))
    {
      return false;
    }
    Vector2 start =
      new Vector2(points[points.Count - 1]);
    Vector2 end =
      new Vector2(
      start.x + (Util.Cos(angle)*length),
      start.y + (Util.Sin(angle)*length));
    // The box spanned by start and end has two other corners: bound1 shares start's x, and bound2
    // shares start's y.
    Vector2 bound1 = new Vector2(start.x, end.y);
    Vector2 bound2 = new Vector2(end.x, start.y);
    // Only one corner is appended: bound2 when bound1 lies inside pathContour, otherwise bound1.
    // The end point itself is not added.
    if (pathContour.IsPointInside(bound1))
    {
      points.Add(bound2);
    }
    else
    {
      points.Add(bound1);
    }
    return true;
  }
  //Eventos de Distorção
  public override void Scale(double sx, double sy)
  {
    // The segment's displacement is scaled per axis; length and angle are taken from the result.
    double dx = Util.Cos(angle)*length*sx;
    double dy = Util.Sin(angle)*length*sy;
    // E.g. angle 0, length 2, sx 3 and sy 5 give dx 6 and dy 0, so the length becomes 6 and the
    // angle stays 0.
    length = Util.Sqrt((dx*dx) + (dy*dy));
    angle = Util.Atan2(dy, dx);
  }
  }
}
