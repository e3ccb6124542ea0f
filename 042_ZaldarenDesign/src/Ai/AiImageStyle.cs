/*
 * AI image styles, each tagged by its Id attribute with a fixed identifier string.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Ai;

public enum AiImageStyle
{
    [Id("d7721663-94bd-411a-877f-02c443884fbb")]
    DefaultStyle,

    [Id("ef35509d-c57b-4344-817f-b55ec434ae9a")]
    CustomImageStyle
}
