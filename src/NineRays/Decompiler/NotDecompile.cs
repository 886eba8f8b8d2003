/*
 * Declares an empty internal marker attribute usable on any target.
 */
using System;

namespace NineRays.Decompiler
{
	[AttributeUsage(AttributeTargets.All )]
	internal class NotDecompile : Attribute
	{
		public NotDecompile()
		{
		}
	}
}
