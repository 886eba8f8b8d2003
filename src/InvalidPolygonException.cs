using System;

namespace Cad.JalneRel
{
	/// <summary>
	/// Thrown when an operation needs a polygon (or polyline) with more points than it has.
	/// </summary>
	public class InvalidPolygonException : Exception
	{
		public InvalidPolygonException(string message) : base(message) { }
	}
}
