/*
 * Empty, non-sealed result that the quiz and summary content-type choice results derive from.
 */
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Results;

using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

internal class ChooseContentTypeToolResult : ToolResult
{
}
