/*
 * Declares an empty internal marker attribute that carries no data and can be placed on any
 * program element.
 */
using System;

namespace NineRays.Obfuscator
{
	/// <summary>
	/// Only the target is set, so the defaults apply: at most once per element, and inherited by
	/// derived members.
	/// </summary>
	[AttributeUsage(AttributeTargets.All )]
	internal class NotObfuscateAttribute : Attribute
	{
		public NotObfuscateAttribute()
		{
		}
	}
}
