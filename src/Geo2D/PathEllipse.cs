/*
 * Appends an axis-aligned ellipse whose bounding box has the path's single point as its minimum
 * corner, replacing that point with the discretized outline. AddBounds gives the box's other three
 * corners, and Scale stretches each radius by its own factor.
 */
using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
  [Serializable]
  public class PathEllipse : PathElement, ISerializable
  { 
  //Constantes
  public const int defaultSegmentCount = 32;
  //Variáveis
  private double radiusX;
  private double radiusY;
  private int numberOfSegments;
  //Construtores
  public PathEllipse(double radiusX, double radiusY)
  { 
    this.radiusX = radiusX;
    this.radiusY = radiusY;
    numberOfSegments = defaultSegmentCount;
  }
  public PathEllipse(double radiusX, double radiusY, int numberOfSegments)
  { 
    this.radiusX = radiusX;
    this.radiusY = radiusY;
    this.numberOfSegments = numberOfSegments;
  }
  //Construtor de Cópia
  public PathEllipse(PathEllipse source)
  {
    if (source == null)
    {
      throw new BaseArgumentNullException("source");
    }
    radiusX = source.radiusX;
    radiusY = source.radiusY;
    numberOfSegments = source.numberOfSegments;
  }
  //Construtor de Serialização
  protected PathEllipse(SerializationInfo info, StreamingContext context)
  {
    //Obtem os dados do objeto serializado
    radiusX = (double)(info.GetValue("RadiusX", typeof(double)));
    radiusY = (double)(info.GetValue("RadiusY", typeof(double)));
    numberOfSegments = (int)(info.GetValue("SegmentCount", typeof(int)));
  }
  //Serialização
  public virtual void GetObjectData(
  SerializationInfo info,
  StreamingContext context)
  {
    //Guarda os dados
    info.AddValue("RadiusX", radiusX);
    info.AddValue("RadiusY", radiusY);
    info.AddValue("SegmentCount", numberOfSegments);
  }
  //Outros Métodos
  public override object Clone()
  {
    return new PathEllipse(this);
  }
  //Eventos de Percurso
  public override bool AddPoints(Vector2List points)
  {
    // Exactly one point is needed because it is removed and the outline takes its place.
    if (points.Count != 1)
    {
      return false;
    }
    Vector2 startPoint = new Vector2(points[0]);
    points.RemoveAt(0);
    // Center = start + (radiusX, radiusY); e.g. start (1, 2) with radii 3 and 1 gives center (4,
    // 3) and a box from (1, 2) to (7, 4).
    Ellipse2 ellipse =
      new Ellipse2(new Vector2(startPoint.x + radiusX,
        startPoint.y + radiusY),
        radiusX,
        radiusY);
    Poly2 discretized = ellipse.Discretize(numberOfSegments, true);
    // A closing point equal to the first is dropped so the outline does not list the same vertex
    // twice.
    if(discretized.Points[0].NearEqual(
      discretized.Points[discretized.Points.Count - 1]))
    {
      discretized.Points.RemoveAt(discretized.Points.Count - 1);
    }
    points.AddRange(discretized.Points);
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
    // Corners after the start are (x+2rx, y), (x+2rx, y+2ry) and (x, y+2ry); with the example
    // above these are (7, 2), (7, 4) and (1, 4).
    points.Add(new Vector2(start.x + (2.0 * radiusX), start.y));
    points.Add(
      new Vector2(
      start.x + (2.0 * radiusX),
      start.y + (2.0 * radiusY)));
    points.Add(new Vector2(start.x, start.y + (2.0 * radiusY)));
    return true;
  }
  //Eventos de Distorção
  public override void Scale(double sx, double sy)
  {
    // The axes scale independently, so unequal factors change the ratio between the two radii.
    radiusX *= sx;
    radiusY *= sy;
  }
  }
}
