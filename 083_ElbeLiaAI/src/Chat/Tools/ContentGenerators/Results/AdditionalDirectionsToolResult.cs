using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Results;

using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

/// <summary>
/// Result that carries only which kind of content is being generated.
/// </summary>
internal sealed class AdditionalDirectionsToolResult : ToolResult
{
    /// <summary>
    /// Gets or sets the type of content being generated.
    /// </summary>
    public ContentGenerationType ContentType { get; set; }
}
