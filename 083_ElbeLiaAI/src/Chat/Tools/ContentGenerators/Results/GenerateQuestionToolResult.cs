/*
 * Result that wraps GenerateQuestionToolArgs through the argument result base and adds no members.
 */
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Results;

internal sealed class GenerateQuestionToolResult : ArgumentToolResult<GenerateQuestionToolArgs>
{
}
