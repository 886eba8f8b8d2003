using System;
using System.Collections;
using Cad.CyUtil;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.Geo3D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 16: typed lists of every element type and each list's own operations.
	/// </summary>
	public class CollectionsTests
	{
		private sealed class ByArea : IComparer
		{
			public int Compare(object a, object b)
			{
				return ((Rect2)a).Area.CompareTo(((Rect2)b).Area);
			}
		}

		private static Poly2 Square(double x, double y, double size)
		{
			Vector2List points = new Vector2List { new Vector2(x, y), new Vector2(x + size, y), new Vector2(x + size, y + size), new Vector2(x, y + size) };
			return new Poly2(points, true);
		}

		// A closed square with corner (x0, y0) and side size in the plane z = z0, counter-clockwise
		// seen from +Z, so its plane normal is (0,0,1).
		private static Poly3 Square3(double x0, double y0, double z0, double size)
		{
			Vector3List points = new Vector3List { new Vector3(x0, y0, z0), new Vector3(x0 + size, y0, z0), new Vector3(x0 + size, y0 + size, z0), new Vector3(x0, y0 + size, z0) };
			return new Poly3(points, true);
		}

		[Fact]
		public void TypedListAddsInsertsSortsAndWrapsReadOnly()
		{
			Rect2List list = new Rect2List();
			Rect2 big = new Rect2(0, 0, 3, 2);
			Rect2 small = new Rect2(0, 0, 1, 1);
			Rect2 middle = new Rect2(5, 5, 2, 2);
			Assert.Equal(0, list.Add(big));
			Assert.Equal(1, list.Add(small));
			list.Insert(1, middle);
			Assert.Same(middle, list[1]);
			Assert.Same(small, list[2]);

			// Areas 6, 4 and 1 sort to small, middle, big.
			list.Sort(new ByArea());
			Assert.Same(small, list[0]);
			Assert.Same(middle, list[1]);
			Assert.Same(big, list[2]);

			Rect2List readOnly = Rect2List.ReadOnly(list);
			Assert.True(readOnly.IsReadOnly);
			Assert.Throws<BaseNotSupportedException>(() => readOnly.Add(new Rect2(0, 0, 1, 1)));
			Assert.Throws<BaseNotSupportedException>(() => readOnly.Sort(new ByArea()));
			// The wrapper reads the list's own storage, so a later removal shows through it.
			list.Remove(middle);
			Assert.Equal(2, readOnly.Count);
			Assert.Same(big, readOnly[1]);
		}

		[Fact]
		public void CloneSharesItemsCopyClonesThemAndWrapperSharesSyncRoot()
		{
			Poly2List list = new Poly2List();
			list.Add(Square(0, 0, 1));
			list.Add(Square(2, 0, 1));
			list.IsUnique = true;

			// Clone is shallow and keeps IsUnique; Copy clones every polygon and allows duplicates.
			Poly2List clone = (Poly2List)list.Clone();
			Assert.Same(list[1], clone[1]);
			Assert.True(clone.IsUnique);
			Poly2List copy = list.Copy();
			Assert.NotSame(list[1], copy[1]);
			Assert.Equal(2.0, copy[1].Points[0].x);
			Assert.False(copy.IsUnique);

			// No synchronized wrapper exists: the list is not synchronized and its read-only
			// wrapper locks on the same SyncRoot. A clone of the wrapper is read-only and no longer
			// follows the list.
			Poly2List readOnly = Poly2List.ReadOnly(list);
			Assert.False(list.IsSynchronized);
			Assert.Same(list.SyncRoot, readOnly.SyncRoot);
			Poly2List frozen = (Poly2List)readOnly.Clone();
			Assert.True(frozen.IsReadOnly);
			list.Add(Square(4, 0, 1));
			Assert.Equal(3, readOnly.Count);
			Assert.Equal(2, frozen.Count);
		}

		[Fact]
		public void EnumeratorFailsAfterACountChangeOnly()
		{
			Trapezoid2List list = new Trapezoid2List();
			list.Add(new Trapezoid2(new Vector2(0, 0), new Vector2(4, 0), new Vector2(3, 2), new Vector2(1, 2)));
			list.Add(new Trapezoid2(new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(0, 1)));

			// Replacing an item keeps Count, so the enumeration goes on.
			IEnumerator replaced = ((IEnumerable)list).GetEnumerator();
			Assert.True(replaced.MoveNext());
			list[1] = new Trapezoid2(list[1]);
			Assert.True(replaced.MoveNext());

			IEnumerator added = ((IEnumerable)list).GetEnumerator();
			Assert.True(added.MoveNext());
			list.Add(new Trapezoid2(list[0]));
			Assert.Throws<InvalidOperationException>(() => added.MoveNext());
		}

		[Fact]
		public void IndexAndRangeOutsideTheListThrow()
		{
			VertexTriangle3List list = new VertexTriangle3List();
			list.Add(null);
			list.Add(null);
			Assert.Throws<BaseArgumentOutOfRangeException>(() => list[2]);
			Assert.Throws<BaseArgumentOutOfRangeException>(() => list[-1]);
			Assert.Throws<BaseArgumentOutOfRangeException>(() => list.Insert(3, null));
			Assert.Throws<BaseArgumentOutOfRangeException>(() => list.RemoveAt(2));
			Assert.Throws<BaseArgumentException>(() => list.RemoveRange(1, 2));
			// Inserting at Count appends.
			list.Insert(2, null);
			Assert.Equal(3, list.Count);
		}

		[Fact]
		public void UniqueLineListRejectsAnEqualLine()
		{
			// Line2List finds items with the Line2 == operator, which compares the end points'
			// values, so a separate line with the same ends is a duplicate.
			Line2List lines = new Line2List();
			lines.Add(new Line2(0, 0, 1, 0));
			lines.Add(new Line2(0, 0, 0, 1));
			lines.IsUnique = true;
			Assert.Throws<BaseNotSupportedException>(() => lines.Add(new Line2(0, 0, 1, 0)));
			lines.Add(new Line2(1, 0, 0, 0));
			// A range is checked against the list and within itself, and is added whole or not.
			Line2List twice = new Line2List();
			twice.Add(new Line2(5, 5, 6, 6));
			twice.Add(new Line2(5, 5, 6, 6));
			Assert.Throws<BaseNotSupportedException>(() => lines.AddRange(twice));
			Assert.Equal(3, lines.Count);
			Poly2List polys = new Poly2List();
			Poly2 square = Poly2.CreateShapeRectangular(0, 0, 1, 1);
			polys.Add(square);
			polys.IsUnique = true;
			Poly2List again = new Poly2List();
			again.Add(square);
			Assert.Throws<BaseNotSupportedException>(() => polys.AddRange(again));

			lines.IsUnique = false;
			lines.Add(new Line2(0, 0, 0, 1));
			// Switching on with a duplicate present throws and leaves the flag off.
			Assert.Throws<InvalidOperationException>(() => lines.IsUnique = true);
			Assert.False(lines.IsUnique);
		}

		[Fact]
		public void AreasAddUpTheElements()
		{
			Rect2List rects = new Rect2List();
			rects.Add(new Rect2(0, 0, 3, 2));
			rects.Add(new Rect2(1, 1, 1, 1));
			Assert.Equal(7.0, rects.Area, 10);

			Triangle2List triangles = new Triangle2List();
			triangles.Add(new Triangle2(new Vector2(0, 0), new Vector2(4, 0), new Vector2(0, 3)));
			triangles.Add(new Triangle2(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1)));
			Assert.Equal(6.5, triangles.Area, 10);

			// Parallel sides 4 and 2, height 2: (4 + 2) / 2 * 2 = 6.
			Trapezoid2List trapezoids = new Trapezoid2List();
			trapezoids.Add(new Trapezoid2(new Vector2(0, 0), new Vector2(4, 0), new Vector2(3, 2), new Vector2(1, 2)));
			Assert.Equal(6.0, trapezoids.Area, 10);

			// Outer contours only: 3x3 square with a 1x1 hole counts 9, then the 2x2 square 4;
			// the square standing in the XZ plane has another normal and is left out.
			Poly3Ex holed = new Poly3Ex(Square3(0, 0, 0, 3));
			holed.AddHole(Square3(1, 1, 0, 1));
			Poly3ExList faces = new Poly3ExList();
			faces.Add(holed);
			faces.Add(new Poly3Ex(Square3(5, 0, 0, 2)));
			Vector3List standing = new Vector3List { new Vector3(0, 0, 0), new Vector3(0, 0, 5), new Vector3(5, 0, 5), new Vector3(5, 0, 0) };
			faces.Add(new Poly3Ex(new Poly3(standing, true)));
			Vector3 up = new Vector3(0, 0, 1);
			Assert.Equal(13.0, faces.GetArea(up, true), 10);
			Assert.Equal(9.0, faces.GetArea(up, false), 10);
			// The largest polygon is judged by its area less holes: 25 for the standing square.
			Assert.Same(faces[2], faces.GetLargestPoly());
		}

		[Fact]
		public void BoxesEncloseEveryPoint()
		{
			Poly2List polygons = new Poly2List();
			Assert.Equal(double.MaxValue, polygons.GetBBox().min.x);
			polygons.Add(Square(-1, 2, 1));
			polygons.Add(Square(3, -4, 2));
			BBox2 box = polygons.GetBBox();
			Assert.Equal(-1.0, box.min.x);
			Assert.Equal(-4.0, box.min.y);
			Assert.Equal(5.0, box.max.x);
			Assert.Equal(3.0, box.max.y);

			Line2List lines = new Line2List();
			lines.Add(new Line2(2, 7, -3, 1));
			BBox2 lineBox = lines.GetBBox();
			Assert.Equal(-3.0, lineBox.min.x);
			Assert.Equal(1.0, lineBox.min.y);
			Assert.Equal(2.0, lineBox.max.x);
			Assert.Equal(7.0, lineBox.max.y);

			Poly3List polys3 = new Poly3List();
			polys3.Add(Square3(0, 0, -2, 1));
			polys3.Add(Square3(4, 1, 3, 1));
			BBox3 box3 = polys3.GetBBox();
			Assert.True(box3.min.NearEqual(new Vector3(0, 0, -2)));
			Assert.True(box3.max.NearEqual(new Vector3(5, 2, 3)));
		}

		[Fact]
		public void FlattenKeepsOrderAndDropsTheAxisOfThePlane()
		{
			// A square standing in y = 2 with a hole, flattened to XZ: (x, y, z) becomes (x, z).
			Vector3List outer = new Vector3List { new Vector3(0, 2, 0), new Vector3(4, 2, 0), new Vector3(4, 2, 4), new Vector3(0, 2, 4) };
			Vector3List inner = new Vector3List { new Vector3(1, 2, 1), new Vector3(1, 2, 2), new Vector3(2, 2, 2), new Vector3(2, 2, 1) };
			Poly3Ex wall = new Poly3Ex(new Poly3(outer, true));
			wall.AddHole(new Poly3(inner, true));
			Poly3ExList list = new Poly3ExList();
			list.Add(wall);
			list.Add(new Poly3Ex(Square3(0, 0, 7, 1)));

			Poly2ExList flat = list.Flatten(Util.PlaneType.PlaneXZ);
			Assert.Equal(2, flat.Count);
			Assert.Equal(2, flat[0].Contours.Count);
			Assert.True(flat[0].Contours[0].Points[2].NearEqual(new Vector2(4, 4)));
			Assert.Equal(16.0 - 1.0, flat[0].Contours[0].Area - flat[0].Contours[1].Area, 10);
			// The flat square at z = 7 collapses onto the line z = 7.
			Assert.True(flat[1].Contours[0].Points[1].NearEqual(new Vector2(1, 7)));
			Assert.Equal(0.0, flat[1].Contours[0].Area, 10);
		}

		[Fact]
		public void LongestAndNearestPickTheFirstOnTies()
		{
			Line3List lines3 = new Line3List();
			Assert.Null(lines3.GetLongestLine());
			Line3 first = new Line3(0, 0, 0, 0, 3, 4);
			lines3.Add(new Line3(0, 0, 0, 1, 1, 1));
			lines3.Add(first);
			lines3.Add(new Line3(1, 1, 1, 1, 6, 1));
			Assert.Same(first, lines3.GetLongestLine());

			// The point (5,1) lies past the end of (0,0)-(2,0): its distance there is to the end
			// point, sqrt(10), not the distance 1 to the carrying line; (4,4)-(6,4) is 3 away.
			Line2List lines = new Line2List();
			lines.Add(new Line2(0, 0, 2, 0));
			Line2 upper = new Line2(4, 4, 6, 4);
			lines.Add(upper);
			Assert.Same(upper, lines.GetNearestLine(new Vector2(5, 1)));
			Assert.Same(lines[0], lines.GetNearestLine(new Vector2(1, 2)));

			// (1,0) is 1 away from both (0,0) and (2,0).
			Vector2List points = new Vector2List { new Vector2(0, 0), new Vector2(2, 0), new Vector2(0, 2) };
			Assert.Same(points[0], points.GetNearestPoint(new Vector2(1, 0)));
		}

		[Fact]
		public void RectanglesAndTrianglesSharingAnEdgeCombine()
		{
			// Two unit squares side by side share the edge x = 1 and become (0,0)-(2,1); a square
			// elsewhere stays.
			Rect2List rects = new Rect2List();
			rects.Add(new Rect2(0, 0, 1, 1));
			rects.Add(new Rect2(1, 0, 1, 1));
			Rect2 apart = new Rect2(5, 5, 1, 1);
			rects.Add(apart);
			rects.CombineRectangles();
			Assert.Equal(2, rects.Count);
			Assert.Same(apart, rects[0]);
			Assert.Equal(2.0, rects[1].Area, 10);
			Assert.True(rects[1].GetBBox().min.NearEqual(new Vector2(0, 0)));
			Assert.True(rects[1].GetBBox().max.NearEqual(new Vector2(2, 1)));

			// The 2x1 rectangle cut along its diagonal gives back one rectangle; the lone triangle
			// stays in the list.
			Triangle2List triangles = new Triangle2List();
			triangles.Add(new Triangle2(new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1)));
			Triangle2 lone = new Triangle2(new Vector2(5, 5), new Vector2(6, 5), new Vector2(5, 7));
			triangles.Add(lone);
			triangles.Add(new Triangle2(new Vector2(0, 0), new Vector2(2, 1), new Vector2(0, 1)));
			Rect2List extracted = triangles.ExtractRectangles();
			Assert.Equal(2.0, ((Rect2)Assert.Single(extracted)).Area, 10);
			Assert.Same(lone, Assert.Single(triangles));
		}

		[Fact]
		public void LinesJoinIntoPolygonsAtEqualEnds()
		{
			// The three sides of the triangle (0,0),(4,0),(0,3), given in mixed order and
			// direction, plus a separate segment.
			Line2List lines = new Line2List();
			lines.Add(new Line2(4, 0, 0, 3));
			lines.Add(new Line2(10, 10, 12, 10));
			lines.Add(new Line2(4, 0, 0, 0));
			lines.Add(new Line2(0, 0, 0, 3));
			Poly2List polygons = lines.CreatePolygons(true, Util.WindingRule.None);
			Assert.Equal(4, lines.Count);
			Assert.Equal(2, polygons.Count);
			Assert.Equal(3, polygons[0].PointCount);
			Assert.Equal(6.0, polygons[0].Area, 10);
			Assert.Equal(2, polygons[1].PointCount);

			// Along +x runs (10,10)-(12,10); (4,0)-(0,0) runs along -x and counts only when the
			// inverse is allowed. Nothing along (1,1) gives null, not an empty list.
			Assert.Equal(2, lines.GetLinesInDirection(new Line2(0, 0, 1, 0), true).Count);
			Assert.Same(lines[1], Assert.Single(lines.GetLinesInDirection(new Line2(0, 0, 1, 0), false)));
			Assert.Null(lines.GetLinesInDirection(new Line2(0, 0, 1, 1), true));
		}

		[Fact]
		public void CleanupRemovesSmallPolygonsAndRepeatedLines()
		{
			// Areas 1, 4 and an open polygon of area 1: below 4 goes, 4 itself stays, and the open
			// one stays while only closed polygons are judged.
			Poly2List polygons = new Poly2List();
			polygons.Add(Square(0, 0, 1));
			Poly2 four = Square(0, 0, 2);
			polygons.Add(four);
			Poly2 open = Square(5, 5, 1);
			open.Closed = false;
			polygons.Add(open);
			polygons.RemoveSmallPolygons(true, 4.0);
			Assert.Equal(2, polygons.Count);
			Assert.Same(four, polygons[0]);
			Assert.Same(open, polygons[1]);
			polygons.RemoveSmallPolygons(false, 4.0);
			Assert.Same(four, Assert.Single(polygons));

			// Lines equal in the same direction are repeats; the reversed line is not.
			Line2List lines = new Line2List();
			lines.Add(new Line2(0, 0, 1, 0));
			lines.Add(new Line2(0, 0, 1, 0));
			lines.Add(new Line2(1, 0, 0, 0));
			lines.Add(new Line2(0, 0, 1, 0));
			lines.RemoveDuplicates();
			Assert.Equal(2, lines.Count);
			Assert.True(lines.Contains(new Line2(0, 0, 1, 0)));
			Assert.True(lines.Contains(new Line2(1, 0, 0, 0)));
		}

		[Fact]
		public void ListsConvertBetween2DAnd3D()
		{
			// Raised to z = 2 and flattened back along Z.
			Poly2List flat = new Poly2List();
			flat.Add(Square(1, 1, 2));
			Poly3List raised = new Poly3List(flat, 2.0);
			Assert.True(raised[0].Points[2].NearEqual(new Vector3(3, 3, 2)));
			Poly2List back = new Poly2List(raised);
			Assert.True(back[0].Points[2].NearEqual(new Vector2(3, 3)));
			Assert.NotSame(flat[0], back[0]);

			// Dissection results give their pieces' polygons in list order.
			DissectionResult3 first = new DissectionResult3();
			first.Triangles.Add(new Triangle3(new Triangle2(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1))));
			DissectionResult3 second = new DissectionResult3();
			second.Triangles.Add(new Triangle3(new Triangle2(new Vector2(5, 0), new Vector2(7, 0), new Vector2(5, 2))));
			second.Triangles.Add(new Triangle3(new Triangle2(new Vector2(9, 0), new Vector2(9, 3), new Vector2(7, 0))));
			DissectionResult3List results = new DissectionResult3List();
			results.Add(first);
			results.Add(second);
			Poly3List pieces = results.CreatePolygons();
			Assert.Equal(3, pieces.Count);
			Assert.Equal(0.5, pieces[0].Area, 10);
			Assert.Equal(2.0, pieces[1].Area, 10);
			Assert.Equal(3.0, pieces[2].Area, 10);
		}
	}
}
