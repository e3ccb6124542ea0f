/*
 * Result of a generation call; GenerateImageTool sets Progress so the live state travels with the
 * result.
 */
using ElbeLia.AI.Chat.Tools.Images.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools.Images.Results;

internal sealed class GenerateImageToolResult : ArgumentToolResult<GenerateImageToolArgs>
{
    public ImageToolProgress? Progress { get; set; }
}
