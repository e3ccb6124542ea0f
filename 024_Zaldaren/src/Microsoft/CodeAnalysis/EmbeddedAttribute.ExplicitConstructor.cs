/*
 * Internal marker attribute with an explicit parameterless constructor.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute: Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
