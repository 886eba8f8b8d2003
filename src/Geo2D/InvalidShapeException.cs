using System;

namespace Cad.JalneRel.Geo2D
{
	/// <summary>
	/// Thrown when a shape cannot be computed for the given extent.
	/// </summary>
	public class InvalidShapeException : Exception
	{
		public InvalidShapeException(string message) : base(message) { }
	}
}
