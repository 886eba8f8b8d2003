using System;
using System.Collections.Generic;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// A list of double values.
	/// </summary>
	[Serializable]
	public class DoubleList : List<double>
	{
		public DoubleList()
		{
		}

		public DoubleList(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// Removes every value that lies within tolerance of a value kept before it; the order of
		/// the kept values is unchanged.
		/// </summary>
		public void RemoveDuplicates(double tolerance)
		{
			DoubleList kept = new DoubleList(Count);
			foreach (double value in this)
			{
				if (!kept.Exists(k => Math.Abs(k - value) <= tolerance))
				{
					kept.Add(value);
				}
			}
			Clear();
			AddRange(kept);
		}
	}
}
