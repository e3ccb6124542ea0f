#nullable enable

namespace Microsoft.CodeAnalysis;

using System;

/// <summary>
/// Marks compiler-generated support types as belonging to this assembly only.
/// </summary>
sealed class EmbeddedAttribute : global::System.Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmbeddedAttribute "/> class.
    /// </summary>
    public EmbeddedAttribute ()
    {

    }
}
