using System;
using System.Collections.Generic;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// A list of Line3 edges.
	/// </summary>
	[Serializable]
	public class Line3List : List<Line3>
	{
		public Line3List()
		{
		}

		public Line3List(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// Returns the longest line (the first one on ties), or null for an empty list.
		/// </summary>
		public Line3 GetLongestLine()
		{
			Line3 longest = null;
			double maxLength = double.MinValue;
			foreach (Line3 line in this)
			{
				double length = line.Length;
				if (length > maxLength)
				{
					maxLength = length;
					longest = line;
				}
			}
			return longest;
		}
	}
}
