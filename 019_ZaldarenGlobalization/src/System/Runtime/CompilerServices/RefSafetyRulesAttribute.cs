namespace System.Runtime.CompilerServices;

/// <summary>
/// Indicates the version of shipped C# ref safety rules the compiler should assume are in effect for a given compilation.
/// </summary>
[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class RefSafetyRulesAttribute : global::System.Attribute
{
    /// <summary>
    /// Initializes a <see cref="RefSafetyRulesAttribute"/>.
    /// </summary>
    public RefSafetyRulesAttribute(int version)
    {
        // The version number is stored unchecked.
        Version = version;
    }

    /// <summary>
    /// Specifies the version of shipped C# ref safety rules to assume.
    /// </summary>
    public int Version { get; }
}
