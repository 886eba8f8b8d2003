using System;
using System.Collections.Generic;
using Cad.JalneRel.Geo2D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// A list of Poly2Ex (polygons with holes).
	/// </summary>
	[Serializable]
	public class Poly2ExList : List<Poly2Ex>
	{
	}
}
