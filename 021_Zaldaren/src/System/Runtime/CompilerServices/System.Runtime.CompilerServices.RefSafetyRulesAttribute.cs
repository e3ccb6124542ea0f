/*
 * Declares a module-level attribute that stores one integer version, set by its constructor and
 * exposed as a read-only field.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
namespace System.Runtime.CompilerServices
{
	[CompilerGenerated]
	[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
	internal sealed class RefSafetyRulesAttribute: Attribute
	{
		public readonly int Version;

		public RefSafetyRulesAttribute(int version)
		{
			Version = version;
		}
	}
}
