/*
 * Declares an empty internal attribute class with warnings suppressed around it.
 */
#pragma warning disable
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
#pragma warning restore
