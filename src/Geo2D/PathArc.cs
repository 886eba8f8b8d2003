/*
 * Appends a circular or elliptical arc to a point path. The list's last point becomes the arc's
 * start, the shape's center is moved so that its point at the start angle lands there, and the
 * discretized arc points follow. Each constructor sets exactly one of circle and ellipse, and
 * AddPoints tests circle first. AddPoints rewrites the stored center on every call, so the shape's
 * position is state that each call overwrites. AddBounds runs AddPoints on a scratch list to find
 * the arc's box corners, and Scale may replace a circle with an ellipse.
 */
using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
  [Serializable]
  public class PathArc : PathElement, ISerializable
  { 
  //Constantes
  public const int defaultSegmentCount = 32;
  //Variables
  private Circle2 circle;
  private Ellipse2 ellipse;
  private double angleStart;
  private double angleSweep;
  /// <summary>
  /// Segment count passed to the discretizer; the constructors without this argument use
  /// defaultSegmentCount.
  /// </summary>
  private int numberOfSegments;
  //Construtores
  public PathArc(
  double radius,
  double startAngle,
  double sweepAngle)
  { 
    circle = new Circle2(new Vector2(), radius);
    ellipse = null;
    angleStart = startAngle;
    angleSweep = sweepAngle;
    numberOfSegments = defaultSegmentCount;
  }
  public PathArc(
  double radius,
  double startAngle,
  double sweepAngle,
  int numberOfSegments)
  { 
    circle = new Circle2(new Vector2(), radius);
    ellipse = null;
    angleStart = startAngle;
    angleSweep = sweepAngle;
    this.numberOfSegments = numberOfSegments;
  }
  public PathArc(
  double radiusX,
  double radiusY,
  double angle,
  double startAngle,
  double sweepAngle)
  { 
    circle = null;
    ellipse = new Ellipse2(new Vector2(), radiusX, radiusY, angle);
    angleStart = startAngle;
    angleSweep = sweepAngle;
    numberOfSegments = defaultSegmentCount;
  }
  public PathArc(
  double radiusX,
  double radiusY,
  double angle,
  double startAngle,
  double sweepAngle,
  int numberOfSegments)
  { 
    circle = null;
    ellipse = new Ellipse2(new Vector2(), radiusX, radiusY, angle);
    angleStart = startAngle;
    angleSweep = sweepAngle;
    this.numberOfSegments = numberOfSegments;
  }
  //Contrutor de Cópia
  public PathArc(PathArc source)
  {
    if (source == null)
    {
      throw new BaseArgumentNullException("source");
    }
    // The copy gets its own Circle2 or Ellipse2 instance built from the source's, and keeps the
    // other field null as the source does.
    circle =
      (source.circle != null) ? new Circle2(source.circle): null;
    ellipse =
      (source.ellipse != null) ? new Ellipse2(source.ellipse): null;
    angleStart = source.angleStart;
    angleSweep = source.angleSweep;
    numberOfSegments = source.numberOfSegments;
  }
  //Construtor de Serialização
  protected PathArc(SerializationInfo info, StreamingContext context)
  {
    //Obtem os dados do objeto serializado
    circle = (Circle2)(info.GetValue("Circle", typeof(Circle2)));
    ellipse = (Ellipse2)(info.GetValue("Ellipse", typeof(Ellipse2)));
    angleStart = (double)(info.GetValue("StartAngle", typeof(double)));
    angleSweep = (double)(info.GetValue("SweepAngle", typeof(double)));
    numberOfSegments = (int)(info.GetValue("SegmentCount", typeof(int)));
  }
  //Serialização
  public virtual void GetObjectData(
  SerializationInfo info,
  StreamingContext context)
  {
    //Guarda os dados
    info.AddValue("Circle", circle);
    // Both shapes are written, one of them null; these keys must match the ones read by the
    // serialization constructor.
    info.AddValue("Ellipse", ellipse);
    info.AddValue("StartAngle", angleStart);
    info.AddValue("SweepAngle", angleSweep);
    info.AddValue("SegmentCount", numberOfSegments);
  }
  //Outros Métodos
  public override object Clone()
  {
    return new PathArc(this);
  }
  //Eventos de Percurso
  public override bool AddPoints(Vector2List points)
  {
    if (points.Count < 1)
    {
      return false;
    }
    Vector2 startpoint = new Vector2(points[points.Count - 1]);
    if (circle != null)
    {
      //Faz translação
      circle.Center.x = startpoint.x - (Util.Cos(angleStart) * circle.Radius);
      circle.Center.y = startpoint.y - (Util.Sin(angleStart) * circle.Radius);
      Poly2 discretized =
        circle.DiscretizeSegments(
        numberOfSegments,
        angleStart,
        angleSweep);
      // The loop begins at index 1, so the first discretized point is not appended and the
      // existing last point stands for the arc's start.
      for (int i = 1; i < discretized.Points.Count; i++)
      {
        points.Add(discretized.Points[i]);
      }
    }
    else if (ellipse != null)
    {
      //Faz translação
      ellipse.Center.x = -Util.Cos(angleStart) * ellipse.RadiusX;
      ellipse.Center.y = -Util.Sin(angleStart) * ellipse.RadiusY;
      ellipse.Center.Rotate(ellipse.Angle);
      ellipse.Center.Translate(startpoint);
      Poly2 discretized =
        ellipse.DiscretizeInternal(
        numberOfSegments,
        angleStart,
        angleSweep);
      for (int i = 1; i < discretized.Points.Count; i++)
      {
        points.Add(discretized.Points[i]);
      }
    }
    // True whenever the list had a point, even if neither shape is set and nothing was appended.
    return true;
  }
  public override bool AddBounds(
  Poly2 pathContour,
  Vector2List points)
  {
    if ((pathContour == null) || (points.Count < 1))
    {
      return false;
    }
    Vector2 start = new Vector2(points[points.Count - 1]);
    Vector2List candidates = new Vector2List();
    // The scratch list starts with a copy of the start point so AddPoints has a point to build
    // from; the call also moves the stored center, as it would on points.
    candidates.Add(new Vector2(start));
    AddPoints(candidates);
    //1. calcula os limites da poli-linhas
    BBox2 bbox = candidates.GetBBox();
    //2. calcula os candidatos (todos os pontos possiveis)
    Vector2List bounds = new Vector2List();
    // top-left
    bounds.Add(bbox.min);
    // bottom-left
    bounds.Add(new Vector2(bbox.min.x, bbox.max.y));
    // bottom-right
    bounds.Add(bbox.max);
    // top-right
    bounds.Add(new Vector2(bbox.max.x, bbox.min.y));
    //4. filtra os candidatos que estão dentro do contorno
    Vector2List selected = new Vector2List();
    // Box corners inside pathContour are dropped; only the corners outside it are appended,
    // ordered by VectorDistanceComparer relative to start.
    foreach (Vector2 bound in bounds)
    {
      if (pathContour.IsPointInside(bound, true, true))
      {
        selected.Add(bound);
      }
    }
    //5. remove os selecionados dos candidados
    foreach (Vector2 select in selected)
    {
      bounds.Remove(select);
    }
    //5. ordena os candidados restantes "por distancia inversa"
    bounds.Sort(new VectorDistanceComparer(start));
    //6. adiciona os candidados ordenados
    foreach (Vector2 bound in bounds)
    {
      // Only these corners and the arc's end point reach points; the arc's inner points do not.
      points.Add(bound);
    }
    //7. adiciona o ultimo ponto
    points.Add(new Vector2(candidates[candidates.Count - 1]));
    return true;
  }
  //Eventos de Distorção
  public override void Scale(double sx, double sy)
  {
    // Only RadiusX and RadiusY are multiplied; the ellipse's rotation angle is kept as is.
    if (ellipse != null)
    {
      ellipse.RadiusX *= sx;
      ellipse.RadiusY *= sy;
    }
    else if (circle != null)
    {
      // Unequal factors cannot keep a circle round, so it is turned into an axis-aligned ellipse
      // with the scaled radii.
      if (Util.NearEqual(sx, sy))
      {
        circle.Radius *= sx;
      }
      else
      {
        // E.g. radius 2 with sx 3 and sy 1 gives radii 6 and 2; from then on AddPoints takes the
        // ellipse branch.
        ellipse =
          new Ellipse2(
          circle.Center,
          circle.Radius * sx,
          circle.Radius * sy,
          0.0);
        circle = null;
      }
    }
  }
  }
}
