using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Tools.Args;

/// <summary>
/// Shape the jq query produces: shape changes, the current slide, and group changes.
/// </summary>
internal sealed class UpdateShapeToolResult
{
    public List<ShapeUpdateModel> Shapes { get; init; }

    /// <summary>
    /// The current slide's id and background.
    /// </summary>
    public SlideUpdateModel CurrentSlide { get; init; }

    /// <summary>
    /// Each inner list is one set of shape ids to group together.
    /// </summary>
    public List<List<string>> Groups { get; init; }

    public List<string> Ungroups { get; init; }
}
