/*
 * Whether a generated summary uses a prebuilt layout or a blank slide.
 */
namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

internal enum SummaryContentType
{
   PrebuiltLayout,
   BlankSlide,
}
