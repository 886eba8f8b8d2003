/*
 * Tests Transform3D: building a placement from scale, rotation, move, mirror and reset calls, and
 * applying it. Each fact runs a point through the resulting Matrix with the Place helper, and
 * compares the result within a tolerance. Later calls act on the result of earlier ones, so the
 * order of calls decides the outcome.
 */
using Cad.JalneRel;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 3: building and applying a 3D placement.
	/// </summary>
	public class TransformTests
	{
		/// <summary>
		/// Applies the transform's current Matrix to a new point.
		/// </summary>
		private static Vector3 Place(Transform3D t, double x, double y, double z)
		{
			Vector3 p = new Vector3(x, y, z);
			p.Transform(t.Matrix);
			return p;
		}

		[Fact]
		public void ScaleRotateMoveIsAppliedInOrder()
		{
			Transform3D t = new Transform3D();
			t.Scale(2, 2, 2);
			t.RotateZ(Util.HalfPI);
			t.Move(10, 0, 5);
			// (1,0,0) scaled to (2,0,0), turned to (0,2,0), moved to (10,2,5).
			Assert.True(Place(t, 1, 0, 0).NearEqual(new Vector3(10, 2, 5), 1e-9));
			// The inverse matrix takes the placed point back to its start.
			Vector3 back = new Vector3(10, 2, 5);
			back.Transform(t.InverseMatrix);
			Assert.True(back.NearEqual(new Vector3(1, 0, 0), 1e-9));
		}

		[Fact]
		public void MoveToAndResetTranslateKeepRotation()
		{
			Transform3D t = new Transform3D();
			t.RotateZ(Util.HalfPI);
			t.Move(1, 1, 1);
			// MoveTo replaces the translation (1,1,1) rather than adding to it. (1,0,0) is turned
			// to (0,1,0), then moved to (5,7,7).
			t.MoveTo(5, 6, 7);
			Assert.True(t.ExtractTranslate().NearEqual(new Vector3(5, 6, 7), 1e-9));
			Assert.True(Place(t, 1, 0, 0).NearEqual(new Vector3(5, 7, 7), 1e-9));
			// With the translation cleared, only the quarter turn is left.
			t.ResetTranslate();
			Assert.True(Place(t, 1, 0, 0).NearEqual(new Vector3(0, 1, 0), 1e-9));
		}

		[Fact]
		public void ResetScaleAndResetRotationUndoOnlyTheirPart()
		{
			Transform3D t = new Transform3D();
			t.Scale(2, 3, 4);
			t.RotateZ(Util.HalfPI);
			t.Move(1, 0, 0);
			// Scale then move is left: (1,1,1) becomes (2,3,4), then (3,3,4).
			t.ResetRotation();
			Assert.True(Place(t, 1, 1, 1).NearEqual(new Vector3(3, 3, 4), 1e-9));

			Transform3D u = new Transform3D();
			u.Scale(2, 3, 4);
			u.RotateZ(Util.HalfPI);
			u.Move(1, 0, 0);
			// Turn then move is left: (1,0,0) becomes (0,1,0) plus (1,0,0), and (0,1,0) becomes
			// (-1,0,0) plus (1,0,0), the origin.
			u.ResetScale();
			Assert.True(Place(u, 1, 0, 0).NearEqual(new Vector3(1, 1, 0), 1e-9));
			Assert.True(Place(u, 0, 1, 0).NearEqual(new Vector3(0, 0, 0), 1e-9));
		}

		[Fact]
		public void RotateAboutCenterAndMirror()
		{
			Transform3D t = new Transform3D();
			// A half turn about the z axis through (1,1,0) takes offset (1,0,0) to (-1,0,0),
			// giving (0,1,0).
			t.Rotate(new Vector3(1, 1, 0), new Vector3(0, 0, 1), Util.PI);
			Assert.True(Place(t, 2, 1, 0).NearEqual(new Vector3(0, 1, 0), 1e-9));

			Transform3D m = new Transform3D();
			// The point comes first and the normal second, giving the plane x 3. The x of 1
			// mirrors to 5.
			m.Mirror(new Vector3(3, 0, 0), new Vector3(1, 0, 0));
			Assert.True(Place(m, 1, 2, 3).NearEqual(new Vector3(5, 2, 3), 1e-9));
		}

		[Fact]
		public void NearEqualUsesTheGivenTolerance()
		{
			Transform3D a = new Transform3D();
			a.Move(1, 0, 0);
			Transform3D b = new Transform3D();
			b.Move(1.000001, 0, 0);
			// A difference of 1e-6 fails at 1e-7 but passes the default tolerance.
			Assert.False(a.NearEqual(b, 1e-7));
			Assert.True(a.NearEqual(b));
		}

		[Fact]
		public void ChangedFiresAndResetRestoresIdentity()
		{
			Transform3D t = new Transform3D();
			int changes = 0;
			// A single Move raises Changed once.
			t.Changed += (s, e) => changes++;
			t.Move(1, 2, 3);
			Assert.Equal(1, changes);
			t.Reset();
			Assert.True(Place(t, 1, 2, 3).NearEqual(new Vector3(1, 2, 3), 1e-9));
			// Setting Matrix to null is rejected with an exception.
			Assert.Throws<Cad.CyUtil.BaseArgumentNullException>(() => t.Matrix = null);
		}
	}
}
