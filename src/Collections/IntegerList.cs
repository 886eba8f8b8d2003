using System;
using System.Collections.Generic;

namespace Cad.JalneRel.Collections
{
	/// <summary>
	/// A list of int values.
	/// </summary>
	[Serializable]
	public class IntegerList : List<int>
	{
		public IntegerList()
		{
		}

		public IntegerList(int capacity) : base(capacity)
		{
		}
	}
}
