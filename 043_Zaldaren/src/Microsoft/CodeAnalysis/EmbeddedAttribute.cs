namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Specifies that a type has been added to a project by a source generator.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
