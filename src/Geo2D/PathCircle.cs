/*
 * Appends a full circle whose bounding square has the path's single point as its minimum corner,
 * replacing that point with the circle's discretized vertices. AddBounds appends the square's
 * other three corners instead of the curve.
 */
using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
  [Serializable]
  public class PathCircle : PathElement, ISerializable
  { 
  //Constantes
  public const int defaultSegmentCount = 32;
  //Variávei
  private double radius;
  private int numberOfSegments;
  //Construtores
  public PathCircle(double radius)
  { 
    this.radius = radius;
    numberOfSegments = defaultSegmentCount;
  }
  public PathCircle(double radius, int numberOfSegments)
  { 
    this.radius = radius;
    this.numberOfSegments = numberOfSegments;
  }
  //Construtor de Cópia
  public PathCircle(PathCircle source)
  {
    if (source == null)
    {
      throw new BaseArgumentNullException("source");
    }
    radius = source.radius;
    numberOfSegments = source.numberOfSegments;
  }
  //Construtor de Serialização
  protected PathCircle(SerializationInfo info, StreamingContext context)
  { 
    //Obtem os dados do objeto serializado
    radius = (double)(info.GetValue("Radius", typeof(double)));
    numberOfSegments =  (int)(info.GetValue("SegmentCount", typeof(int)));
  }
  //Serialização
  public virtual void GetObjectData(
  SerializationInfo info,
  StreamingContext context)
  {
    //Guarda os dados
    info.AddValue("Radius", radius);
    info.AddValue("SegmentCount", numberOfSegments);
  }
  //Outros Métodos
  public override object Clone()
  {
    return new PathCircle(this);
  }
  //Eventos de Percurso
  public override bool AddPoints(Vector2List points)
  {
    // Exactly one point is required because the list's contents are replaced, not extended.
    if (points.Count != 1)
    {
      return false;
    }
    Vector2 startPoint = new Vector2(points[0]);
    points.RemoveAt(0);
    // Center = start + (radius, radius); e.g. start (0, 0) and radius 5 give center (5, 5) and a
    // square from (0, 0) to (10, 10).
    Circle2 circle =
      new Circle2(
        new Vector2(startPoint.x + radius,
        startPoint.y + radius),
        radius);
    Poly2 discretized = circle.Discretize(numberOfSegments, true);
    // If the discretized polygon repeats its first point at the end, that copy is removed so each
    // vertex appears once.
    if(discretized.Points[0].NearEqual(
      discretized.Points[discretized.Points.Count - 1]))
    {
      discretized.Points.RemoveAt(discretized.Points.Count - 1);
    }
    points.AddRange(discretized.Points);
    return true;
  }
  public override bool AddBounds(
    Poly2 pathContour,
    Vector2List points)
  {
    if ((pathContour == null) || (points.Count != 1))
    {
      return false;
    }
    Vector2 start =
      new Vector2(points[points.Count - 1]);
    // Appended corners are (x+2r, y), (x+2r, y+2r) and (x, y+2r); pathContour is only checked for
    // null.
    points.Add(new Vector2(start.x + (2.0 * radius), start.y));
    points.Add(
      new Vector2(
      start.x + (2.0 * radius),
      start.y + (2.0 * radius)));
    points.Add(new Vector2(start.x, start.y + (2.0 * radius)));
    return true;
  }
  //Eventos de Distorção
  public override void Scale(double sx, double sy)
  {
    // Only sx is applied; sy has no effect on the radius.
    radius *= sx;
  }
}
}
