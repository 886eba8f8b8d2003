using System;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 9: a path of lines, arcs, circles, ellipses, polygons, rectangles, quadrangles and shapes, to a polygon, with its box and validation.
	/// </summary>
	public class Path2Tests
	{
		[Fact]
		public void LineArcLineToPolygon()
		{
			// From (0,0): a line 4 to the right ends at (4,0). The arc of radius 2 starting at
			// -90 degrees has its center 2 above that point, at (4,2); a sweep of 180 degrees in
			// two segments passes (6,2) and ends at (4,4). A line 4 to the left ends at (0,4).
			// The closed outline is a 4 x 4 square plus the triangle (4,0),(6,2),(4,4) of
			// area 4 x 2 / 2 = 4, so 20 in all; the box is (0,0)-(6,4).
			Path2 path = new Path2(new Vector2(0, 0));
			Assert.True(path.AddLine(0.0, 4.0));
			Assert.True(path.AddArc(2.0, -Math.PI / 2.0, Math.PI, 2));
			Assert.True(path.AddLine(Math.PI, 4.0));
			path.Closed = true;

			Poly2 poly = path.GetPolygon();
			Vector2[] expected =
			{
				new Vector2(0, 0), new Vector2(4, 0), new Vector2(6, 2), new Vector2(4, 4), new Vector2(0, 4)
			};
			Assert.Equal(expected.Length, poly.PointCount);
			for (int i = 0; i < expected.Length; i++)
			{
				Assert.True(poly[i].NearEqual(expected[i], 1e-9), "point " + i + " is " + poly[i].x + "," + poly[i].y);
			}
			Assert.True(poly.Closed);
			Assert.Equal(20.0, poly.Area, 9);
			Assert.True(path.GetCurrentPosition().NearEqual(new Vector2(0, 4), 1e-9));

			BBox2 box = path.GetBBox();
			Assert.True(box.min.NearEqual(new Vector2(0, 0), 1e-9));
			Assert.True(box.max.NearEqual(new Vector2(6, 4), 1e-9));
		}

		[Fact]
		public void ClosedShapeMustBeTheOnlyElement()
		{
			// A rectangle, circle, ellipse, quadrangle, shape or closed polygon closes the path, and
			// nothing may be added after it; nor can one be added after a line.
			Path2 rect = new Path2();
			Assert.True(rect.AddRect(2, 1));
			Assert.True(rect.Closed);
			Assert.True(rect.IsRectangle);
			Assert.False(rect.AddLine(0, 1));
			Assert.False(rect.AddArc(1, 0, 1));
			Assert.False(rect.AddCircle(1));

			Path2 line = new Path2();
			Assert.True(line.AddLine(0, 1));
			Assert.False(line.AddRect(2, 1));
			Assert.False(line.AddEllipse(2, 1));
			Assert.False(line.AddQuadrangle(new Quadrangle2(new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1))));
			Assert.False(line.AddShape(Poly2.CreateShapeRectangular(1, 1)));
			Assert.False(line.AddPoly(Poly2.CreateShapeRectangular(1, 1)));

			// An open polygon may follow a line; the path stays open and is no closed polygon.
			Poly2 open = new Poly2(new Vector2List { new Vector2(5, 5), new Vector2(6, 5), new Vector2(6, 7) }, false);
			Assert.True(line.AddPoly(open));
			Assert.False(line.Closed);
			Assert.False(line.IsClosedPolygon);
			// Its points are placed relative to its first vertex, which lands on the line's end (1,0).
			Assert.True(line.GetCurrentPosition().NearEqual(new Vector2(2, 2), 1e-9));
		}

		[Fact]
		public void CircleAndEllipseHaveTheStartPointAtTheBoxCorner()
		{
			// The start (1,1) is the min corner of the 2r box: radius 3 gives (1,1)-(7,7). With 32
			// segments the points at 0, 90, 180 and 270 degrees are on the outline.
			Path2 circle = new Path2(new Vector2(1, 1));
			Assert.True(circle.AddCircle(3));
			Assert.True(circle.IsCircleOrEllipse);
			BBox2 box = circle.GetBBox();
			Assert.True(box.min.NearEqual(new Vector2(1, 1), 1e-9));
			Assert.True(box.max.NearEqual(new Vector2(7, 7), 1e-9));
			// The start point is replaced by the outline, which begins at 0 degrees, (7,4), and
			// does not repeat that point at its end.
			Poly2 outline = circle.GetPolygon();
			Assert.Equal(32, outline.PointCount);
			Assert.True(outline[0].NearEqual(new Vector2(7, 4), 1e-9));
			Poly2 bound = circle.GetBoundingPolygon();
			Vector2[] corners = { new Vector2(1, 1), new Vector2(7, 1), new Vector2(7, 7), new Vector2(1, 7) };
			Assert.Equal(4, bound.PointCount);
			for (int i = 0; i < 4; i++)
			{
				Assert.True(bound[i].NearEqual(corners[i], 1e-9));
			}

			// Radii 4 and 2 from (1,1) give the box (1,1)-(9,5).
			Path2 ellipse = new Path2(new Vector2(1, 1));
			Assert.True(ellipse.AddEllipse(4, 2));
			box = ellipse.GetBBox();
			Assert.True(box.min.NearEqual(new Vector2(1, 1), 1e-9));
			Assert.True(box.max.NearEqual(new Vector2(9, 5), 1e-9));
		}

		[Fact]
		public void EllipticArcStartsAtTheLastPoint()
		{
			// Radii 2 and 1, start -90 degrees: the center lies 1 above the start (0,0), at (0,1);
			// 180 degrees in two segments pass (2,1) and end at (0,2).
			PathArc arc = new PathArc(2.0, 1.0, 0.0, -Math.PI / 2.0, Math.PI, 2);
			Vector2List points = new Vector2List { new Vector2(0, 0) };
			Assert.True(arc.AddPoints(points));
			Assert.Equal(3, points.Count);
			Assert.True(points[1].NearEqual(new Vector2(2, 1), 1e-9), "got " + points[1].x + "," + points[1].y);
			Assert.True(points[2].NearEqual(new Vector2(0, 2), 1e-9), "got " + points[2].x + "," + points[2].y);
		}

		[Fact]
		public void ScaleToAndValidate()
		{
			// A 2 x 1 rectangle fitted to 6 x 4 has the box (0,0)-(6,4).
			Path2 rect = new Path2();
			rect.AddRect(2, 1);
			rect.ScaleTo(6, 4);
			BBox2 box = rect.GetBBox();
			Assert.True(box.min.NearEqual(new Vector2(0, 0), 1e-9));
			Assert.True(box.max.NearEqual(new Vector2(6, 4), 1e-9));

			// A diagonal line from (0,0) to (1,1) fitted to 2 x 2 ends at (2,2); a level line keeps
			// its zero height.
			Path2 diagonal = new Path2(new Vector2(0, 0));
			diagonal.AddLine(Math.PI / 4.0, Math.Sqrt(2.0));
			diagonal.ScaleTo(2, 2);
			Assert.True(diagonal.GetCurrentPosition().NearEqual(new Vector2(2, 2), 1e-9));
			Path2 level = new Path2(new Vector2(0, 0));
			level.AddLine(0.0, 2.0);
			level.ScaleTo(6, 4);
			Assert.True(level.GetCurrentPosition().NearEqual(new Vector2(6, 0), 1e-9));

			// A half circle of radius 1 fitted to 2 x 2 becomes half an ellipse twice as wide.
			Path2 half = new Path2(new Vector2(0, 0));
			half.AddArc(1.0, -Math.PI / 2.0, Math.PI);
			half.ScaleTo(2, 2);
			Assert.True(half.GetBBox().max.NearEqual(new Vector2(2, 2), 1e-9));

			// Validate removes the needless middle point (1,0) of a polygon element.
			Path2 path = new Path2();
			Poly2 poly = new Poly2(new Vector2List { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(2, 1) }, false);
			path.AddPoly(poly);
			Assert.Equal(4, path.GetPolygon().PointCount);
			path.Validate();
			Poly2 cleaned = path.GetPolygon();
			Assert.Equal(3, cleaned.PointCount);
			Assert.True(cleaned[1].NearEqual(new Vector2(2, 0), 1e-9));
			Assert.True(cleaned[2].NearEqual(new Vector2(2, 1), 1e-9));
		}
	}
}
