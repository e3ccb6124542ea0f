/*
 * Empty internal attribute class with no members or data.
 */
namespace Microsoft.CodeAnalysis;

using System;

internal sealed class EmbeddedAttribute : Attribute
{
}
