/*
 * A singly linked node for one segment piece: endpoints p1 and p2, the owning face index, a
 * direction index, and an axis-aligned box around the endpoints.
 */
using System;
namespace HiddenLineSupport
{
	internal class HiddenSegment
    {
		public object tag;
		public int faceInd;
		public int nDir;

		public Cad.JalneRel.Vector3 boxMin;
		public Cad.JalneRel.Vector3 boxMax;

		public Cad.JalneRel.Vector3 p1;
		public Cad.JalneRel.Vector3 p2;

		public HiddenSegment next;

    public HiddenSegment() {

    }

		/// <summary>
		/// Call again after changing p1 or p2.
		/// </summary>
		public void SetBox() {
			this.boxMin = new Cad.JalneRel.Vector3(
			Math.Min(this.p1.x, this.p2.x),
			Math.Min(this.p1.y, this.p2.y),
			Math.Min(this.p1.z, this.p2.z));
			this.boxMax = new Cad.JalneRel.Vector3(
			Math.Max(this.p1.x, this.p2.x),
			Math.Max(this.p1.y, this.p2.y),
			Math.Max(this.p1.z, this.p2.z));
		}

	}
}
