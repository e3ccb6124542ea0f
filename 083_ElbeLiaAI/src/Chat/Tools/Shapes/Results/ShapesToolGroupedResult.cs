using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.AI.Chat.Tools.Shapes.Results;

/// <summary>
/// The grouped result of a shape-editing tool: one row per changed shape, then the rows of other
/// changes (such as the slide background); Counts is what the model reads back.
/// </summary>
internal sealed class ShapesToolGroupedResult : ToolGroupedResultBase
{
    public ShapesToolGroupedResult(bool Success, object Counts, string SlideId, IList<ShapeToolResult> ShapeResults, IList<ShapeToolResult>? OtherResults = null)
        : base(SlideId)
    {
        IsSuccessful = Success;
        ToolResponse = Counts;
        this.ShapeResults = ShapeResults;
        this.OtherResults = OtherResults ?? [];
    }

    public IList<ShapeToolResult> ShapeResults { get; }

    public IList<ShapeToolResult> OtherResults { get; }

    public override IEnumerable<IToolGroupedResultItem> Results => ShapeResults.Concat(OtherResults);

    public override ActionType ActionType => ActionType.Modifying;
}
