/*
 * Holds the result of a single master layout operation and is created only through the Success and
 * Failure factories. MasterLayoutBatchResultBuilder.ToModificationItems reads these outcomes to
 * build the per-item results.
 */
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.Tools.MasterLayouts;

internal sealed class MasterLayoutOperationOutcome
{
    public bool IsSuccess { get; init; }

    public string ItemId { get; init; } = null!;

    public string? Title { get; init; }

    public string? Description { get; init; }

    public string? ErrorMessage { get; init; }

    /// <summary>
    /// Only the Success factory can set this; a Failure outcome leaves it null.
    /// </summary>
    public IBaseLayout? TouchedLayout { get; init; }

    public static MasterLayoutOperationOutcome Success(
        string itemId,
        string? title,
        string? description,
        IBaseLayout? touched = null) => new()
    {
        IsSuccess = true,
        ItemId = itemId,
        Title = title,
        Description = description,
        TouchedLayout = touched
    };

    /// <summary>
    /// The error text is copied into Description as well, so Description is non-null even for a
    /// failed outcome.
    /// </summary>
    public static MasterLayoutOperationOutcome Failure(
        string itemId,
        string? title,
        string errorMessage) => new()
    {
        IsSuccess = false,
        ItemId = itemId,
        Title = title,
        ErrorMessage = errorMessage,
        Description = errorMessage
    };
}
