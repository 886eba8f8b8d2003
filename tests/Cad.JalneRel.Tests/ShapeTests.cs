using System;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 10: parametric shapes (rectangle, circle, polygon, arch of each type, half arch): contour and inflated contour.
	/// </summary>
	public class ShapeTests
	{
		private static void AssertBox(BBox2 box, double minX, double minY, double maxX, double maxY)
		{
			Assert.True(box.min.NearEqual(new Vector2(minX, minY), 1e-6), "min " + box.min.x + "," + box.min.y);
			Assert.True(box.max.NearEqual(new Vector2(maxX, maxY), 1e-6), "max " + box.max.x + "," + box.max.y);
		}

		[Fact]
		public void SegmentalArchLiesInItsBoxWithTheExpectedHeight()
		{
			// Box (0,0)-(4,3), top rise 1: straight sides up to y 2, then an arc over the chord of
			// width 4 with sagitta 1, radius 1/2 + 16/8 = 2.5, center (2,0.5), apex (2,3).
			// Area: the 4 x 2 rectangle plus the circular segment r^2/2 (t - sin t) with
			// t = 2 asin(0.8), sin t = 0.96: 8 + 3.125 (1.85459 - 0.96) = 10.7956, less about
			// 0.003 lost to the 32 chords.
			ShapeArch arch = new ShapeArch { Type = ArchType.Segmental, ArchRiseTop = 1.0 };
			arch.Compute(new Vector2(0, 0), new Vector2(4, 3));

			Poly2 contour = arch.Contour;
			Assert.True(contour.Closed);
			AssertBox(arch.GetBBox(), 0, 0, 4, 3);
			Assert.Equal(3.0, arch.GetBBox().Height, 6);
			Assert.True(contour.IsPointOfPoly(new Vector2(2, 3), 1e-6));
			Assert.True(contour.IsPointOfPoly(new Vector2(4, 2), 1e-6));
			Assert.True(contour.IsPointOfPoly(new Vector2(0, 2), 1e-6));
			Assert.Equal(10.7924, contour.Area, 2);
			Assert.Equal(Util.WindingRule.CounterClockwise, contour.Winding);
		}

		[Theory]
		[InlineData(ArchType.Segmental, 1.0)]
		[InlineData(ArchType.ThreeCentered, 1.0)]
		[InlineData(ArchType.Pointed, 3.0)]
		public void EveryArchTypeSpringsAtItsRiseAndPeaksAtTheTopMiddle(ArchType type, double rise)
		{
			// Box (0,0)-(4,6): the arch springs from the sides at 6 - rise and reaches the top in
			// the middle, (2,6). Three-centered, rise 1: middle circle radius (1 + (sqrt 5 - 1)/2)
			// sqrt 5 = 3.618 centered at (2,2.382). Pointed, rise 3: two circles of radius
			// (4 + 9) / 4 = 3.25 centered at (0.75,3) and (3.25,3) meet at (2,6).
			ShapeArch arch = new ShapeArch { Type = type, ArchRiseTop = rise };
			arch.Compute(new Vector2(0, 0), new Vector2(4, 6));

			AssertBox(arch.GetBBox(), 0, 0, 4, 6);
			Assert.True(arch.Contour.IsPointOfPoly(new Vector2(2, 6), 1e-6));
			Assert.True(arch.Contour.IsPointOfPoly(new Vector2(0, 6 - rise), 1e-6));
			Assert.True(arch.Contour.IsPointOfPoly(new Vector2(4, 6 - rise), 1e-6));
			Assert.True(arch.Contour.IsPointOfPoly(new Vector2(0, 0), 1e-6));
			Assert.True(arch.Contour.IsPointOfPoly(new Vector2(4, 0), 1e-6));
		}

		[Fact]
		public void ArchRisesAreDefaultedAndLimited()
		{
			// No rise given: the default tan(60) * half width = sqrt 3 is stored, but a segmental
			// arch of width 2 can rise at most 1, a half circle springing at y 4 in box (0,0)-(2,5).
			ShapeArch arch = new ShapeArch();
			arch.Compute(new Vector2(0, 0), new Vector2(2, 5));
			Assert.Equal(Math.Sqrt(3.0), arch.ArchRiseTop, 9);
			Assert.True(arch.Contour.IsPointOfPoly(new Vector2(0, 4), 1e-6));
			Assert.True(arch.Contour.IsPointOfPoly(new Vector2(1, 5), 1e-6));

			// Top and bottom rises of 2 do not fit a height of 2, so each gets 1: the bottom arc
			// springs at y 1 and dips to (2,0), the top one springs at y 1 and peaks at (2,2).
			ShapeArch both = new ShapeArch { ArchRiseTop = 2.0, ArchRiseBottom = 2.0 };
			both.Compute(new Vector2(0, 0), new Vector2(4, 2));
			AssertBox(both.GetBBox(), 0, 0, 4, 2);
			Assert.True(both.Contour.IsPointOfPoly(new Vector2(2, 0), 1e-6));
			Assert.True(both.Contour.IsPointOfPoly(new Vector2(2, 2), 1e-6));
			Assert.True(both.Contour.IsPointOfPoly(new Vector2(0, 1), 1e-6));
			Assert.True(both.Contour.IsPointOfPoly(new Vector2(4, 1), 1e-6));
			Assert.Equal(2.0, both.ArchRiseTop);

			// A pointed arch as flat as that has arcs of more than 90 degrees; they still meet at
			// the apexes and spring at y 1.
			ShapeArch flat = new ShapeArch { Type = ArchType.Pointed, ArchRiseTop = 2.0, ArchRiseBottom = 2.0 };
			flat.Compute(new Vector2(0, 0), new Vector2(4, 2));
			foreach (Vector2 p in new[] { new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 1), new Vector2(4, 1) })
				Assert.True(flat.Contour.IsPointOfPoly(p, 1e-6));
		}

		[Fact]
		public void BadBoxOrDistanceThrows()
		{
			Assert.Throws<InvalidShapeException>(() => new ShapeArch().Compute(new Vector2(0, 0), new Vector2(4, 0)));
			Assert.Throws<InvalidShapeException>(() => new ShapeArch { DistanceLeft = -1.0 }.Compute(new Vector2(0, 0), new Vector2(4, 3)));
			Assert.Throws<InvalidShapeException>(() => new ShapeCircle().Compute(new Vector2(0, 0), new Vector2(0, 4)));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void HalfArchIsAQuarterCircleOnTheOpenSide(bool mirrored)
		{
			// Box (0,0)-(2,4): the full arch is 4 wide, a half circle of radius 2 springing at
			// y 2, and the half in the box is cut off at the box side. Not mirrored the peak
			// (2,4) is on the right edge, mirrored (0,4) on the left. Area 2 x 2 + pi 2^2 / 4.
			ShapeArchHalf half = new ShapeArchHalf { Mirrored = mirrored };
			half.Compute(new Vector2(0, 0), new Vector2(2, 4));

			AssertBox(half.GetBBox(), 0, 0, 2, 4);
			Assert.True(half.Contour.IsPointOfPoly(new Vector2(mirrored ? 0 : 2, 4), 1e-4));
			Assert.True(half.Contour.IsPointOfPoly(new Vector2(mirrored ? 2 : 0, 2), 1e-4));
			Assert.Equal(4.0 + Math.PI, half.Contour.Area, 2);
		}

		[Fact]
		public void RectCircleAndPolyFitTheirBox()
		{
			// Rectangle (0,0)-(4,2) inflated by 1 is (-1,-1)-(5,3), area 24; the shape itself
			// stays as it is.
			ShapeRect rect = new ShapeRect();
			rect.Compute(new Vector2(0, 0), new Vector2(4, 2));
			Poly2 inflated = rect.CreateInflatedContour(1.0);
			AssertBox(inflated.GetBBox(), -1, -1, 5, 3);
			Assert.Equal(24.0, inflated.Area, 9);
			Assert.Equal(8.0, rect.Contour.Area, 9);

			// A 4 x 2 box holds an ellipse with radii 2 and 1 centered at (2,1).
			ShapeCircle ellipse = new ShapeCircle();
			ellipse.Compute(new Vector2(0, 0), new Vector2(4, 2));
			AssertBox(ellipse.GetBBox(), 0, 0, 4, 2);
			Assert.True(ellipse.Contour.IsPointOfPoly(new Vector2(4, 1), 1e-6));

			// A polygon keeps its points and is scaled into the box: the triangle (0,0),(2,0),(0,1)
			// fitted to (10,10)-(14,13) becomes (10,10),(14,10),(10,13); fitted to a box of its
			// own size it is only moved.
			ShapePoly poly = new ShapePoly();
			poly.Contour.Closed = true;
			poly.Contour.Points.AddRange(new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(0, 1) });
			poly.Compute(new Vector2(10, 10), new Vector2(14, 13));
			Assert.True(poly.Contour[1].NearEqual(new Vector2(14, 10), 1e-9));
			Assert.True(poly.Contour[2].NearEqual(new Vector2(10, 13), 1e-9));
			poly.Compute(new Vector2(0, 1), new Vector2(4, 4));
			Assert.True(poly.Contour[0].NearEqual(new Vector2(0, 1), 1e-9));
			Assert.True(poly.Contour[1].NearEqual(new Vector2(4, 1), 1e-9));
		}
	}
}
