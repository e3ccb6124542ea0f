namespace Microsoft.CodeAnalysis;

#if !EMBED
internal
#else
public
#endif
    sealed class EmbeddedAttribute : System.Attribute
{
}
