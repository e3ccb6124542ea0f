/*
 * Result of an edit tool call, carrying its arguments and the live progress of the edit.
 */
using ElbeLia.AI.Chat.Tools.Images.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools.Images.Results;

internal sealed class EditImageToolResult : ArgumentToolResult<EditImageToolArgs>
{
    public ImageToolProgress? Progress { get; set; }
}
