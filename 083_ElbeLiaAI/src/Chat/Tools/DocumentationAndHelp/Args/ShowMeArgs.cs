/*
 * Locates a ribbon element to highlight by its path, with two optional flags that widen the
 * highlight to the control's sub-group or to its whole chunk. Both flags are nullable, so omitted
 * ones stay null rather than false.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;

internal sealed class ShowMeArgs
{
    [JsonRequired]
    [Description("LocationPath from GetHighlightablesTool (e.g. Home/Media/RibbonInsertAiImageCommand). Use Tab/Chunk (two segments) to highlight an entire ribbon chunk. Bare command type name is accepted as a fallback.")]
    public string Name { get; set; }

    [Description("When true, highlight sibling ribbon controls in the same layout group as the named control (e.g. the align button matrix) when several controls all answer the user's request.")]
    public bool? ExpandToSubGroup { get; set; }

    [Description("When true, highlight the entire ribbon chunk containing the named control instead of a single button or sub-group.")]
    public bool? ExpandToChunk { get; set; }
}
