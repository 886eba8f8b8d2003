using System;
using Cad.JalneRel.Collections;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Geo3D
{
	/// <summary>
	/// Represents a planar 3D polygon with holes: contour 0 is the external contour, all further
	/// contours are holes wound opposite to it.
	/// </summary>
	[Serializable]
	public class Poly3Ex : ICloneable
	{
		private readonly Poly3List contourList;

		#region Constructors
		/// <summary>
		/// Initializes a new instance without contours.
		/// </summary>
		public Poly3Ex()
		{
			contourList = new Poly3List(1);
		}

		/// <summary>
		/// Initializes a new instance with the given polygon (stored by reference) as external
		/// contour.
		/// </summary>
		public Poly3Ex(Poly3 poly)
		{
			if (poly == null)
				throw new Cad.CyUtil.BaseArgumentNullException("poly");
			contourList = new Poly3List(1);
			contourList.Add(poly);
		}

		/// <summary>
		/// Copy constructor; the contours are copied deeply.
		/// </summary>
		public Poly3Ex(Poly3Ex poly)
		{
			if (poly == null)
				throw new Cad.CyUtil.BaseArgumentNullException("poly");
			contourList = poly.contourList.Copy();
		}
		#endregion

		#region Members
		/// <summary>
		/// Returns the bounding box of all contours.
		/// </summary>
		public BBox3 GetBBox()
		{
			// Starts inverted so that the first contour sets the bounds.
			BBox3 box = new BBox3(double.MaxValue, double.MinValue);
			foreach (Poly3 p in contourList)
				box.AddBounds(p.GetBBox());
			return box;
		}

		public void Translate(Vector3 translation)
		{
			foreach (Poly3 p in contourList)
				p.Translate(translation);
		}

		public void Rotate(Vector3 center, Vector3 axis, double angle)
		{
			foreach (Poly3 p in contourList)
				p.Rotate(center, axis, angle);
		}

		public object Clone()
		{
			return new Poly3Ex(this);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the contours (the live list): index 0 is the external contour, the rest are holes.
		/// </summary>
		public Poly3List Contours { get { return contourList; } }

		/// <summary>
		/// Gets the count of contours, external contour and holes.
		/// </summary>
		public int ContourCount { get { return contourList.Count; } }

		/// <summary>
		/// Gets the area of the external contour minus the areas of the holes.
		/// </summary>
		public double Area
		{
			get
			{
				if (contourList.Count < 1)
					return 0.0;
				double area = contourList[0].Area;
				for (int i = 1; i < contourList.Count; i++)
					area -= contourList[i].Area;
				return area;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds a hole. The polygon is closed and turned, if needed, so that it winds opposite
		/// to the external contour. Invalid polygons are only logged.
		/// </summary>
		public void AddHole(Poly3 poly)
		{
			if (poly == null)
				throw new Cad.CyUtil.BaseArgumentNullException("poly");
			poly.Closed = true;
			if (!poly.IsValid)
			{
				Cad.CyUtil.Logging.Log(this, "AddHole(Poly3)", "Trying to add an invalid polygon as hole.",
					Cad.CyUtil.LoggingType.Info);
				return;
			}
			if (contourList.Count == 0)
				throw new InvalidPolygonException("Adding a hole to a 'Poly3Ex' without an external contour.");
			// The normals follow the winding, so equal directions mean equal winding.
			Vector3 outerNormal = contourList[0].GetPolygonPlane().Normal;
			if (poly.GetPolygonPlane().Normal.DotProduct(outerNormal) > 0.0)
				poly.Revert();
			contourList.Add(poly);
		}

		/// <summary>
		/// Creates a 2D polygon with holes by flattening every contour onto the given plane type.
		/// For PlaneSelf all contours use the plane of the external contour.
		/// </summary>
		public Poly2Ex Flatten(Util.PlaneType planeType)
		{
			Poly2Ex result = new Poly2Ex(contourList.Count);
			if (contourList.Count == 0)
				return result;
			Plane plane = planeType == Util.PlaneType.PlaneSelf ? contourList[0].GetPolygonPlane() : null;
			foreach (Poly3 p in contourList)
				result.Contours.Add(plane != null ? p.Flatten(plane) : p.Flatten(planeType));
			return result;
		}

		/// <summary>
		/// Determines whether the areas of this and the given polygon overlap, seen along the
		/// normal of this polygon's external contour. Polygons that only touch do not count. With
		/// ignoreHoles, a polygon lying inside a hole of the other still counts as overlapping.
		/// </summary>
		public bool IsInstersecting(Poly3Ex poly, bool ignoreHoles)
		{
			if (poly == null || contourList.Count == 0 || poly.contourList.Count == 0)
				return false;
			Plane plane = contourList[0].GetPolygonPlane();
			Poly2 outerA = contourList[0].Flatten(plane);
			Poly2 outerB = poly.contourList[0].Flatten(plane);
			if (outerA.IsIntersecting(outerB))
				return true;
			bool aInB = outerA.IsInside(outerB, true, true);
			bool bInA = outerB.IsInside(outerA, true, true);
			if (!aInB && !bInA)
				return false;
			if (ignoreHoles)
				return true;
			// Without crossing edges, one external contour encloses the other. They are apart only
			// if the inner one lies within a hole of the outer one.
			Poly3Ex outer = aInB ? poly : this;
			Poly2 inner = aInB ? outerA : outerB;
			for (int i = 1; i < outer.contourList.Count; i++)
			{
				if (inner.IsInside(outer.contourList[i].Flatten(plane), true, true))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Determines whether both polygons have the same count of contours and each contour is
		/// nearly equal to its counterpart (default tolerance).
		/// </summary>
		public bool NearEqual(Poly3Ex poly)
		{
			if (poly == null || poly.contourList.Count != contourList.Count)
				return false;
			for (int i = 0; i < contourList.Count; i++)
			{
				if (!contourList[i].NearEqual(poly.contourList[i]))
					return false;
			}
			return true;
		}
		#endregion
	}
}
