using ElbeLia.AI.Chat.Tools.Images;
using ElbeLia.AI.Chat.Tools.Args.Images;

namespace ElbeLia.AI.Chat.Tools.ToolResults;

/// <summary>
/// Represents the result of an image edit operation, including progress for UI updates.
/// </summary>
internal sealed class LegacyImageEditToolResult : ArgumentToolResult<LegacyImageEditArgs>
{
    /// <summary>
    /// Nullable; the UI reads it to show the progress of the edit.
    /// </summary>
    public ImageToolProgress? Progress { get; set; }
}
