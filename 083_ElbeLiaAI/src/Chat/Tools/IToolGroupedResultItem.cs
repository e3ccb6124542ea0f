using ElbeLia.AI.Analytics;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// One row in a grouped result.
/// </summary>
internal interface IToolGroupedResultItem
{
    bool IsSuccess { get; }

    string Title { get; }

    string Description { get; }

    /// <summary>Slide object (shape) id when the row corresponds to one; otherwise null.</summary>
    string ShapeId { get; }

    /// <summary>
    /// Meaningful when IsSuccess is false.
    /// </summary>
    string ErrorMessage { get; }

    ResponseType ResponseType { get; }

    /// <summary>
    /// Defaults to Success (in <see cref="ToolGroupedResultItem"/>). Return Warning or Failure to get the orange triangle or red X instead
    /// of the green check.
    /// </summary>
    GroupedResultDisplayStatus DisplayStatus { get; }

    /// <summary>
    /// Creates the UI row view model for this result (optional icon comes from <paramref name="context"/>).
    /// </summary>
    NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context);
}
