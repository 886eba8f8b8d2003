using System;
using System.Collections.Generic;
using System.Globalization;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.Geo3D;
using Cad.JalneRel.HiddenLine;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 15: hidden-line removal of triangles with edge visibility into visible 2D polylines.
	/// </summary>
	public class HiddenLineTests
	{
		// The processor projects onto XY and looks along +Z: a face hides what lies above it
		// (larger z), so the face with the smaller z is in front.
		private static void AddSquare(HiddenLineProcessor processor, double x0, double y0, double x1, double y1, double z, bool transparent, object tag)
		{
			Vector3 a = new Vector3(x0, y0, z);
			Vector3 b = new Vector3(x1, y0, z);
			Vector3 c = new Vector3(x1, y1, z);
			Vector3 d = new Vector3(x0, y1, z);
			// The diagonal a-c is the invisible edge of both triangles.
			Assert.True(processor.AddTriangle(a, b, c, true, true, false, transparent, tag));
			Assert.True(processor.AddTriangle(a, c, d, false, true, true, transparent, tag));
		}

		// Undirected segments of the polylines carrying the tag, as sorted text, and their count.
		private static List<string> Segments(Poly2List lines, object tag, out int polylineCount)
		{
			List<string> result = new List<string>();
			polylineCount = 0;
			foreach (Poly2 poly in lines)
			{
				if (!tag.Equals(((hPolyLine)poly).HiddenTag))
				{
					continue;
				}
				polylineCount++;
				for (int i = 0; i + 1 < poly.Points.Count; i++)
				{
					string p = Format(poly.Points[i]);
					string q = Format(poly.Points[i + 1]);
					result.Add(string.CompareOrdinal(p, q) < 0 ? p + "-" + q : q + "-" + p);
				}
			}
			result.Sort(string.CompareOrdinal);
			return result;
		}

		private static string Format(Vector2 v)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.####},{1:0.####})", v.x + 0.0, v.y + 0.0);
		}

		private static List<string> Sorted(params string[] segments)
		{
			List<string> result = new List<string>(segments);
			result.Sort(string.CompareOrdinal);
			return result;
		}

		[Fact]
		public void FrontSquareHidesPartOfBackSquare()
		{
			// Front square A (0,0)-(2,2) at z = 0, back square B (1,1)-(3,3) at z = 1. A covers the
			// corner x,y in [1,2] of B, so B keeps (1,2)-(1,3)-(3,3)-(3,1)-(2,1) as one open polyline
			// and A keeps its whole outline as one closed polyline.
			HiddenLineProcessor processor = new HiddenLineProcessor(eUnitOfMeasurement.mm);
			AddSquare(processor, 0, 0, 2, 2, 0, false, "A");
			AddSquare(processor, 1, 1, 3, 3, 1, false, "B");
			Poly2List lines = processor.Compute();
			Assert.NotNull(lines);
			Assert.Equal(Sorted("(0,0)-(2,0)", "(2,0)-(2,2)", "(0,2)-(2,2)", "(0,0)-(0,2)"), Segments(lines, "A", out int countA));
			Assert.Equal(1, countA);
			Assert.Equal(Sorted("(1,2)-(1,3)", "(1,3)-(3,3)", "(3,1)-(3,3)", "(2,1)-(3,1)"), Segments(lines, "B", out int countB));
			Assert.Equal(1, countB);
			Assert.Equal(2, lines.Count);
		}

		[Fact]
		public void TransparentFaceHidesNothingAndPiercingEdgeIsHiddenOnlyBehindThePlane()
		{
			// The same squares with A transparent: B is drawn in full.
			HiddenLineProcessor processor = new HiddenLineProcessor(eUnitOfMeasurement.mm);
			AddSquare(processor, 0, 0, 2, 2, 0, true, "A");
			AddSquare(processor, 1, 1, 3, 3, 1, false, "B");
			Poly2List lines = processor.Compute();
			Assert.Equal(Sorted("(1,1)-(3,1)", "(3,1)-(3,3)", "(1,3)-(3,3)", "(1,1)-(1,3)"), Segments(lines, "B", out int _));

			// A transparent triangle whose only visible edge runs from (-1,1,-1) to (3,1,1) crosses
			// the opaque square's plane z = 0 at x = 1: before x = 1 it is in front, from x = 1 to
			// the square's edge x = 2 it is behind and hidden.
			processor = new HiddenLineProcessor(eUnitOfMeasurement.mm);
			AddSquare(processor, 0, 0, 2, 2, 0, false, "A");
			Assert.True(processor.AddTriangle(new Vector3(-1, 1, -1), new Vector3(3, 1, 1), new Vector3(1, 5, 0), true, false, false, true, "T"));
			lines = processor.Compute();
			Assert.Equal(Sorted("(-1,1)-(1,1)", "(2,1)-(3,1)"), Segments(lines, "T", out int countT));
			Assert.Equal(2, countT);
			Assert.Equal(Sorted("(0,0)-(2,0)", "(2,0)-(2,2)", "(0,2)-(2,2)", "(0,0)-(0,2)"), Segments(lines, "A", out int _));
		}

		[Fact]
		public void EveryVisibleEdgeIsWalkedWhereSeveralMeet()
		{
			// Five visible edges of one tag on transparent triangles, none hiding another. Sorted by
			// x the ends are (0,0), (1,-1), (2,1), (3,0), (4,3); (3,0) joins three edges and (0,0),
			// (2,1) two each, so a point's second edge must still be walked after its first walk.
			HiddenLineProcessor processor = new HiddenLineProcessor(eUnitOfMeasurement.mm);
			double[,] edges = { { 0, 0, 3, 0 }, { 0, 0, 4, 3 }, { 1, -1, 3, 0 }, { 2, 1, 3, 0 }, { 2, 1, 4, 3 } };
			for (int i = 0; i < 5; i++)
			{
				Vector3 start = new Vector3(edges[i, 0], edges[i, 1], 0);
				Vector3 end = new Vector3(edges[i, 2], edges[i, 3], 0);
				Vector3 apex = new Vector3((start.x + end.x) / 2 + 0.1, (start.y + end.y) / 2 + 0.3, 0);
				Assert.True(processor.AddTriangle(start, end, apex, true, false, false, true, "T"));
			}
			Poly2List lines = processor.Compute();
			Assert.Equal(Sorted("(0,0)-(3,0)", "(0,0)-(4,3)", "(1,-1)-(3,0)", "(2,1)-(3,0)", "(2,1)-(4,3)"), Segments(lines, "T", out int _));
		}

		[Fact]
		public void NoTrianglesGiveEmptyListAndNoVisibleEdgeGivesNull()
		{
			Poly2List empty = new HiddenLineProcessor(eUnitOfMeasurement.cm).Compute();
			Assert.NotNull(empty);
			Assert.Empty(empty);

			HiddenLineProcessor processor = new HiddenLineProcessor(eUnitOfMeasurement.cm);
			Assert.True(processor.AddTriangle(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), false, false, false, false, "A"));
			Assert.Null(processor.Compute());
		}

		[Theory]
		[InlineData(eUnitOfMeasurement.mm, 5e-5, 2)]
		[InlineData(eUnitOfMeasurement.m, 5e-5, 1)]
		[InlineData(eUnitOfMeasurement.m, 5e-3, 2)]
		[InlineData(eUnitOfMeasurement.cm, 5e-3, 1)]
		public void EndsMergeWithinTheUnitsTolerance(eUnitOfMeasurement unit, double gap, int expectedPolylines)
		{
			// Two bottom edges (0,0)-(1,0) and (1+gap,0)-(2,0) of the same tag. Projected ends merge
			// within 1e-2 scaled by the unit (mm 0.001, m 0.01, cm 1): mm 1e-5, m 1e-4, cm 1e-2. When
			// they merge, the collinear chain becomes the single line (0,0)-(2,0).
			HiddenLineProcessor processor = new HiddenLineProcessor(unit);
			Assert.True(processor.AddTriangle(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0.5, 1, 0), true, false, false, false, "E"));
			Assert.True(processor.AddTriangle(new Vector3(1 + gap, 0, 0), new Vector3(2, 0, 0), new Vector3(1.5, 1, 0), true, false, false, false, "E"));
			Poly2List lines = processor.Compute();
			Assert.Equal(expectedPolylines, lines.Count);
			if (expectedPolylines == 1)
			{
				Assert.Equal(Sorted("(0,0)-(2,0)"), Segments(lines, "E", out int _));
			}
		}

		[Fact]
		public void NeighboursMarkTheSharedDiagonalWithinTolerance()
		{
			// Square (0,0)-(1,1) as a-b-c and a-c-d: the shared diagonal is edge 2 (c to a) of the
			// first and edge 0 (a to c) of the second. Ends match within 1e-5.
			Assert.Equal(new[] { false, false, true, true, false, false }, DiagonalMarks(5e-6));
			Assert.Equal(new[] { false, false, false, false, false, false }, DiagonalMarks(2e-5));
		}

		private static bool[] DiagonalMarks(double shift)
		{
			Triangle3List triangles = new Triangle3List();
			triangles.Add(Triangle(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0)));
			triangles.Add(Triangle(new Vector3(0, 0, 0), new Vector3(1, 1 + shift, 0), new Vector3(0, 1, 0)));
			TriangleNeighbours.FindNeighbours(triangles);
			bool[] marks = new bool[6];
			for (int i = 0; i < 6; i++)
			{
				marks[i] = TriangleNeighbours.TriangleGetFlag(triangles[i / 3], i % 3);
			}
			return marks;
		}

		private static Triangle3 Triangle(Vector3 p1, Vector3 p2, Vector3 p3)
		{
			Triangle3 triangle = new Triangle3(new Triangle2());
			triangle.p1 = p1;
			triangle.p2 = p2;
			triangle.p3 = p3;
			return triangle;
		}
	}
}
