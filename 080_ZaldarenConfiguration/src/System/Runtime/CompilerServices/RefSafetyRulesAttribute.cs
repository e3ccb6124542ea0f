/*
 * Declares a module-level attribute, allowed once and not inherited, that records one integer.
 */
namespace System.Runtime.CompilerServices
{
	[global::System.AttributeUsage( global::System.AttributeTargets.Module, AllowMultiple = false, Inherited = false )]
	internal sealed class RefSafetyRulesAttribute: global::System.Attribute
	{
		/// <summary>
		/// Holds the constructor argument unchanged.
		/// </summary>
		public readonly int Version;

		public RefSafetyRulesAttribute( int f )
		{
			Version = f;
		}
	}
}
