/*
 * Declares an empty, sealed marker attribute that is marked with itself.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Microsoft.CodeAnalysis
{
	[CompilerGenerated]
	[Embedded]
	internal sealed class EmbeddedAttribute: Attribute
	{
		public EmbeddedAttribute()
		{
		}
	}
}
