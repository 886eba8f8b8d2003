/*
 * Checks the library's vector, matrix and interpolation types and Util's numeric helpers against
 * values worked out by hand. Each fact builds its inputs, runs one group of operations and
 * compares the result with NearEqual or with Assert.Equal to a fixed number of decimal places.
 */
using System.Collections.Generic;
using Cad.JalneRel;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 2: vectors, matrices, interpolation and Util's numeric helpers.
	/// </summary>
	public class MathTests
	{
		[Fact]
		public void VectorArithmeticAndRotation()
		{
			Vector2 a = new Vector2(3, 4);
			Assert.Equal(5.0, a.Length, 10);
			// 2 * (1,1) = (2,2), and (3,4) + (2,2) = (5,6).
			Vector2 sum = a + 2 * new Vector2(1, 1);
			Assert.True(sum.NearEqual(new Vector2(5, 6)));
			// A quarter turn counter-clockwise takes (3,4) to (-4,3).
			a.Rotate(Util.HalfPI);
			Assert.True(a.NearEqual(new Vector2(-4, 3)));

			Vector3 x = new Vector3(1, 0, 0);
			Vector3 cross = x.CrossProduct(new Vector3(0, 1, 0));
			Assert.True(cross.NearEqual(new Vector3(0, 0, 1)));
			Assert.Equal(0.0, x.DotProduct(cross), 10);
		}

		[Fact]
		public void MatrixTransformsAndInverts()
		{
			Matrix4 m = new Matrix4();
			m.InitZRotated(Util.HalfPI);
			Matrix4 move = new Matrix4();
			move.InitTranslated(1, 2, 3);
			// The expected (1,3,3) shows the rotation applied first: (1,0,0) turns to (0,1,0),
			// then the move by (1,2,3) gives (1,3,3).
			m.PostConcat(move);

			Vector3 p = new Vector3(1, 0, 0);
			p.Transform(m);
			Assert.True(p.NearEqual(new Vector3(1, 3, 3), 1e-9));

			Vector3 back = p.Transformed(m.Inverse());
			Assert.True(back.NearEqual(new Vector3(1, 0, 0), 1e-9));

			Vector3 direction = new Vector3(1, 0, 0);
			// A direction takes the rotation but not the translation, so (1,0,0) only turns to
			// (0,1,0).
			direction.TransformDirection(m);
			Assert.True(direction.NearEqual(new Vector3(0, 1, 0), 1e-9));
		}

		[Fact]
		public void SingularMatrixHasNoInverse()
		{
			Matrix4 m = new Matrix4();
			// A zero scale on y makes the matrix singular.
			m.InitScaled(1, 0, 1);
			Assert.ThrowsAny<System.InvalidOperationException>(() => m.Inverse());
		}

		[Fact]
		public void AxisRotationAndMirrorKeepTheirFixedPoints()
		{
			Matrix4 rotation = new Matrix4();
			// A third of a turn about (1,1,1) cycles the axes, taking x to y.
			rotation.InitAxisRotated(new Vector3(1, 1, 1), 2 * Util.PI / 3);
			Vector3 p = new Vector3(1, 0, 0);
			p.Transform(rotation);
			Assert.True(p.NearEqual(new Vector3(0, 1, 0), 1e-9));

			Matrix4 mirror = new Matrix4();
			// The plane z = 2: the point at z 5 lies 3 above it and lands 3 below, at z -1.
			mirror.InitMirrored(new Vector3(0, 0, 2), new Vector3(0, 0, 1));
			Vector3 q = new Vector3(1, 1, 5);
			q.Transform(mirror);
			Assert.True(q.NearEqual(new Vector3(1, 1, -1), 1e-9));
		}

		[Fact]
		public void CatmullRomPassesThroughItsPoints()
		{
			List<Vector2> points = new List<Vector2> { new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 0) };
			Assert.True(Util.Vector2Interpolator.CatmullRom(points, 0, false).NearEqual(new Vector2(0, 0)));
			// With three points, parameter 0.5 falls on the middle one.
			Assert.True(Util.Vector2Interpolator.CatmullRom(points, 0.5, false).NearEqual(new Vector2(1, 1)));
			Assert.True(Util.Vector2Interpolator.CatmullRom(points, 1, false).NearEqual(new Vector2(2, 0)));
			// Evenly rising values lie on a line, which the spline follows, so halfway between 1
			// and 4 is 2.5.
			Assert.Equal(2.5, Util.DoubleInterpolator.CatmullRom(new List<double> { 1, 2, 3, 4 }, 0.5, false), 10);
		}

		[Fact]
		public void NumericHelpers()
		{
			Assert.Equal(Util.HalfPI, Util.NormalizeAngle(Util.HalfPI + Util.TwoPI), 10);
			// Index -1 wraps to the last of 3, index 2.
			Assert.Equal(2, Util.NormalizeIndex(-1, 3));
			Assert.True(Util.NearEqual(1.0, 1.0 + 1e-9));
			Assert.False(Util.NearEqual(1.0, 1.0001));
			Assert.Equal(5, Util.Clamp(9, 0, 5));
			Assert.Equal(3.0, Util.RoundUp(2.5));
			// Halves round toward positive infinity, so -2.5 gives -2.
			Assert.Equal(-2.0, Util.RoundUp(-2.5));
			// The points run counter-clockwise in the xy plane, so the normal is +z.
			Vector3 normal = Util.CalculateBasicFaceNormal(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0));
			Assert.True(normal.NearEqual(new Vector3(0, 0, 1)));

			// At the March equinox, noon on the equator at longitude 0 has the sun almost overhead.
			Vector3 sun = Util.GetSunDirection(new System.DateTime(2026, 3, 20, 12, 0, 0), 0.0, 0.0);
			Assert.True(sun.z > 0.99);
		}
	}
}
