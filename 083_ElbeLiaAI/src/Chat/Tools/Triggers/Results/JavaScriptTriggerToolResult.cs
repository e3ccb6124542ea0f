using Zaldaren.Design.Triggers;
namespace ElbeLia.AI.Chat.Tools.Triggers.Results;
using Design = Zaldaren.Design;

using System.Diagnostics.CodeAnalysis;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Design.Triggers;

/// <summary>
/// Plain data carrier. Callers set every property and none is validated here.
/// </summary>
[ExcludeFromCodeCoverage]
internal sealed class JavaScriptTriggerToolResult : ToolResult
{
    public string Id { get; set; }

    public string? Title { get; set; }

    public string? ActionName { get; set; }

    public string? JavaScript { get; set; }

    public string? SlideId { get; set; }

    public ITriggerBase? Trigger { get; set; }

    /// <summary>
    /// Set to <see langword="true"/> when this tool call ran in preview mode.
    /// </summary>
    public bool IsPreviewActive { get; set; }
}
