using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.Images;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.Args.Images;

namespace ElbeLia.AI.Chat.Tools.ToolResults;

// Note: JSON schema may be emitted for this type; avoid dynamic/ExpandoObject and recursive types. Keep enums emitted as string names.
internal sealed class GenerateImageToolResult : ArgumentToolResult<GenerateImageArgs>
{
    /// <summary>
    /// Gets or sets the current progress of the tool.
    /// </summary>
    public ImageToolProgress Progress { get; set; }
}
