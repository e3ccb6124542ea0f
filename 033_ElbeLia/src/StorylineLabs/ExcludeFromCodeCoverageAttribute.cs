using System;

namespace System.Diagnostics.CodeAnalysis;

/// <summary>
/// The newer framework's form of the attribute, with the Justification that net48's lacks and
/// that the served polyfill packages don't add: the reason a type is left out of coverage.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false, AllowMultiple = false)]
internal sealed class ExcludeFromCodeCoverageAttribute : Attribute
{
    public string Justification { get; set; }
}
