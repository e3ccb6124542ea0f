/*
 * Result type of the quiz tool, which carries its arguments through the ArgumentToolResult base.
 */
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
internal sealed class GenerateQuizToolResult : ArgumentToolResult<GenerateQuizToolArgs>;
