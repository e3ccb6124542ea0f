namespace Microsoft.CodeAnalysis;

/// <summary>
/// Indicates that a type has been added by the compiler, and is not part of the user's original source code.
/// </summary>
internal sealed class EmbeddedAttribute : global::System.Attribute
{
    /// <summary>
    /// A marker attribute with no data.
    /// </summary>
    public EmbeddedAttribute()
    {
    }
}
