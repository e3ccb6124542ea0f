/*
 * Summary content-type choice result; unlike the quiz variant, it has no single-question flag.
 */
namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Results;

internal sealed class GenerateSummaryChooseContentTypeToolResult : ChooseContentTypeToolResult
{
}
