using System;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;
using Cad.JalneRel.Geo3D;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 11: a 2D profile as Poly2 and placed in 3D as Poly3.
	/// </summary>
	public class Profile2Tests
	{
		[Fact]
		public void ProfileRelativeToItsOriginAsPoly2AndPoly3()
		{
			// A 4 x 2 rectangle from (2,3), given clockwise, with its origin at (2,3). Taken
			// relative to the origin and counter-clockwise it is (0,0),(4,0),(4,2),(0,2), area 8;
			// in 3D the same points lie at z 0.
			Poly2 rect = new Poly2(new Vector2List { new Vector2(2, 3), new Vector2(2, 5), new Vector2(6, 5), new Vector2(6, 3) }, true);
			Profile2 profile = new Profile2(rect) { origin = new Vector2(2, 3) };

			Poly2 poly = profile.GetPoly2(true);
			Vector2[] expected = { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 2), new Vector2(0, 2) };
			Assert.Equal(4, poly.PointCount);
			for (int i = 0; i < 4; i++)
			{
				Assert.True(poly[i].NearEqual(expected[i], 1e-9), "point " + i);
			}
			Assert.Equal(8.0, poly.Area, 9);

			Poly3 poly3 = profile.GetPoly3(true);
			Assert.Equal(4, poly3.Points.Count);
			Assert.True(poly3.Closed);
			for (int i = 0; i < 4; i++)
			{
				Assert.True(poly3.Points[i].NearEqual(new Vector3(expected[i].x, expected[i].y, 0.0)), "point " + i);
			}

			// The stored profile is untouched: still clockwise at its place.
			Assert.True(rect[1].NearEqual(new Vector2(2, 5)));
		}

		[Fact]
		public void WindingAndOriginChoices()
		{
			// The default profile is the unit square around the origin, stored clockwise from
			// its lower left corner; moved by (1,1) and not taken relative to the origin, it
			// stays where it is.
			Profile2 profile = new Profile2();
			profile.Translate(1, 1);
			Poly2 cw = profile.GetPoly2(false, Util.WindingRule.Clockwise);
			Assert.Equal(Util.WindingRule.Clockwise, cw.Winding);
			Assert.True(cw[0].NearEqual(new Vector2(0.5, 0.5)));
			Assert.True(cw[1].NearEqual(new Vector2(0.5, 1.5)));

			// The origin moved along, so relative to it the square is still centered on (0,0);
			// counter-clockwise keeps point 0 and reverses the rest.
			Poly2 ccw = profile.GetPoly2(true);
			Assert.Equal(Util.WindingRule.CounterClockwise, ccw.Winding);
			Assert.True(ccw[0].NearEqual(new Vector2(-0.5, -0.5)));
			Assert.True(ccw[1].NearEqual(new Vector2(0.5, -0.5)));
		}

		[Fact]
		public void PathProfileHasABoxButNoPolygon()
		{
			// A path profile gives its box, (0,0)-(3,2) for a 3 x 2 rectangle, but no Poly2 or Poly3.
			Path2 path = new Path2();
			path.AddRect(3, 2);
			Profile2 profile = new Profile2(path);
			BBox2 box = profile.GetBBox();
			Assert.True(box.min.NearEqual(new Vector2(0, 0)));
			Assert.True(box.max.NearEqual(new Vector2(3, 2)));
			Assert.Null(profile.GetPoly2(true));
			Assert.Null(profile.GetPoly3(true));
		}
	}
}
