using System;

namespace ElbeLia.StorylineLabs;

/// <summary>
/// The newer framework's form of the attribute, with the Justification that net48's lacks and
/// that the served polyfill packages don't add: the reason a type is left out of coverage. It stands in
/// this folder's namespace, which its users' names find first, so other assemblies keep net48's.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false, AllowMultiple = false)]
internal sealed class ExcludeFromCodeCoverageAttribute : Attribute
{
    public string Justification { get; set; }
}
