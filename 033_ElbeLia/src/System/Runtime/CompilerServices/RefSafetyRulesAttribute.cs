#nullable enable

namespace System.Runtime.CompilerServices;

using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed partial class RefSafetyRulesAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RefSafetyRulesAttribute"/> class.
    /// </summary>
    public RefSafetyRulesAttribute (int version)
    {
        // The compiler puts this on the module to record which ref safety rules version it was
        // compiled under.
        this.Version = version;
    }
}
