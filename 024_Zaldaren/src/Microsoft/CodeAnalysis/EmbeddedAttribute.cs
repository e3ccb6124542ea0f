#pragma warning disable CA1018
#pragma warning disable CA1019
#pragma warning disable CA1050
#pragma warning disable CA1812
#pragma warning disable CA1813
#pragma warning disable CA2252
#pragma warning disable CS8021
#pragma warning disable CS9113

namespace Microsoft.CodeAnalysis
{
    /// <inheritdoc />
    internal sealed class EmbeddedAttribute() : System.Attribute
    {
    }
}
