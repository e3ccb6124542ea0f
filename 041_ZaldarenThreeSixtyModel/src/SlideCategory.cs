/*
 * Lists the slide categories. Every member except None carries a ResourceKey that names its
 * resource entry.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum SlideCategory
    {
        None,

        [ResourceKey("ContentLibrary")]
        Content,

        [ResourceKey("Questions")]
        Question,

        [ResourceKey("Results")]
        Result
    }
}
