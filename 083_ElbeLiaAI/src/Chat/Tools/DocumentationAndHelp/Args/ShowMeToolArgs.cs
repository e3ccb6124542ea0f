/*
 * JSON arguments for ShowMeTool: a required Name that locates the control, plus two optional flags
 * that widen the highlight.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;

internal sealed class ShowMeToolArgs {
    [JsonRequired]
    [Description("LocationPath from GetHighlightablesTool (e.g. Home/Media/RibbonInsertAiImageCommand). Use Tab/Chunk (two segments) to highlight an entire ribbon chunk. Bare command type name is accepted as a fallback.")]
    public string Name { get; set; }

    [Description("When true, highlight sibling ribbon controls in the same layout group as the named control (e.g. the align button matrix) when several controls all answer the user's request.")]
    public bool? ExpandToSubGroup { get; set; }

    /// <summary>
    /// ShowMeTool checks ExpandToChunk before ExpandToSubGroup, so the chunk scope wins when both
    /// are true. Null counts as false.
    /// </summary>
    [Description("When true, highlight the entire ribbon chunk containing the named control instead of a single button or sub-group.")]
    public bool? ExpandToChunk { get; set; }
}
