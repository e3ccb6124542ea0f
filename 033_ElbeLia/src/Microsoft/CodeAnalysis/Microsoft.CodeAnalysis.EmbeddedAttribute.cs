/*
 * Empty sealed attribute type in the Microsoft.CodeAnalysis namespace, with no members.
 */
namespace Microsoft.CodeAnalysis
{
    sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
