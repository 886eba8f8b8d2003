using System;
using System.Runtime.Serialization;
using Cad.JalneRel.Collections;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D
{
  /// <summary>
  /// Polygon copied on construction so later changes to the caller's polygon do not affect the
  /// path.
  /// </summary>
  [Serializable]
  public class PathPoly : PathElement, ISerializable
  {
  //Variáveis
  private readonly Poly2 polygon;
  //Construtores
  public PathPoly(Poly2 polygon)
  {
    this.polygon = (Poly2)polygon.Clone();
  }
  //Construtor de Cópia
  public PathPoly(PathPoly source)
  {
    if (source == null)
    {
      throw new BaseArgumentNullException("source");
    }
    polygon = (Poly2)source.polygon.Clone();
  }
  //Construtor de Serialização
  protected PathPoly(SerializationInfo info, StreamingContext context)
  {
    //Obtem os dados do objeto serializado
    polygon = (Poly2)(info.GetValue("Polygon", typeof(Poly2)));
  }
  //Serialização
  public virtual void GetObjectData(
  SerializationInfo info,
  StreamingContext context)
  {
    //Guarda os dados
    info.AddValue("Polygon", polygon);
  }
  //Outros Métodos
  public override object Clone()
  {
    return new PathPoly(this);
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
    // Vertices are placed relative to vertex 0, which lands on the path's last point and is
    // therefore skipped.
    for (int i = 1; i < polygon.PointCount; i++)
    {
      points.Add(
        new Vector2(
          start.x + (polygon[i].x - polygon[0].x),
          start.y + (polygon[i].y - polygon[0].y)));
          }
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
    BBox2 bound = polygon.GetBBox();
    // A closed polygon returns to its start, so only the three remaining box corners relative to
    // the start are added.
    if (polygon.Closed)
    {
      // top-right
      points.Add(new Vector2(start.x + bound.Width, start.y));
      // bottom-right
      points.Add(
        new Vector2(
          start.x + bound.Width,
          start.y + bound.Height));
         // bottom-left
      points.Add(new Vector2(start.x, start.y + bound.Height));
    }
    else
    {
      // These corners are shifted from the polygon's own coordinates so that vertex 0 lands on
      // the start point.
      double dx = start.x - polygon[0].x;
      double dy = start.y - polygon[0].y;
      Vector2List candidates = new Vector2List();
      //2. calcula os candidatos (todos os pontos possiveis)
      // top-left
      candidates.Add(new Vector2(bound.min.x + dx, bound.min.y + dy));
      // bottom-left
      candidates.Add(new Vector2(bound.min.x + dx, bound.max.y + dy));
      // bottom-right
      candidates.Add(new Vector2(bound.max.x + dx, bound.max.y + dy));
      // top-right
      candidates.Add(new Vector2(bound.max.x + dx, bound.min.y + dy));
      //4. filtra os candidatos que estão dentro do contorno
      Vector2List selected = new Vector2List();
      foreach (Vector2 candidate in candidates)
      {
        if (pathContour.IsPointInside(candidate, true, true))
        {
          selected.Add(candidate);
        }
      }
      //5. remove os selecionados dos candidados
      foreach (Vector2 select in selected)
      {
        candidates.Remove(select);
      }
      //5. ordena os candidados restantes "por distancia inversa"
      candidates.Sort(new VectorDistanceComparer(start));
      //6. adiciona os candidados ordenados
      foreach (Vector2 candidate in candidates)
      {
        points.Add(candidate);
      }
      //7. adiciona o ultimo ponto
      points.Add(
        new Vector2(
          start.x + (polygon[polygon.PointCount - 1].x - polygon[0].x),
          start.y + (polygon[polygon.PointCount - 1].y - polygon[0].y)));
          }
    return true;
  }
  //Eventos de Distorção
  public override void Scale(double sx, double sy)
  {
    // Scales vertices about the origin of the polygon's coordinates; offsets from vertex 0 scale
    // with them.
    foreach (Vector2 point in polygon.Points)
    {
      point.x *= sx;
      point.y *= sy;
    }
  }
  //Mantenção
  public void Validate()
  {
    polygon.RemoveUnnecessaryPoints();
  }
  }
}
