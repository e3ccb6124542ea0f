/*
 * Builds a TInterface from a tag and text; covariant in the result, contravariant in the tag.
 */
namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITaggedStringObjectFactory<out TInterface, in TEnum>
    {
        TInterface Create(TEnum tag, string text);
    }
}
