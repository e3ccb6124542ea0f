/*
 * Two forms for generated summary content: PrebuiltLayout or BlankSlide.
 */
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Args.ContentGenerators;

internal enum SummaryContentType
{
    PrebuiltLayout,
    BlankSlide
}
