/*
 * Result that wraps GenerateNewQuestionToolArgs through the argument result base and declares no
 * members of its own.
 */
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Results;

internal sealed class GenerateNewQuestionToolResult : ArgumentToolResult<GenerateNewQuestionToolArgs>
{
}
