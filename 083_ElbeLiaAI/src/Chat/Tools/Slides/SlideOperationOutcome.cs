/*
 * Holds the outcome of one slide operation: success, failure or no-op. The three factory methods
 * fill in the matching fields, and SlideBatchResultBuilder later merges or lists these outcomes by
 * SlideId.
 */
namespace ElbeLia.AI.Chat.Tools.Slides;

/// <summary>
/// Internal per-item outcome aggregated by slide tools before mapping to <see cref="Results.SlideModificationResultItem"/>.
/// </summary>
internal sealed class SlideOperationOutcome
{
	public required bool IsSuccess { get; init; }

	public string? SlideId { get; init; }

	public string? SceneId { get; init; }

	public string? DisplayName { get; init; }

	public string? Description { get; init; }

	/// <summary>
	/// This is set only through the Success factory's optional argument. Delete in
	/// SlideOperationsHelper passes true.
	/// </summary>
	public bool IsDeletion { get; init; }

	/// <summary>
	/// A no-op is recorded with IsSuccess false and its explanation in ErrorMessage, so the result
	/// builder reports it like a failure.
	/// </summary>
	public bool IsNoOp { get; init; }

	public string? ErrorMessage { get; init; }

	public static SlideOperationOutcome Success(string slideId, string? sceneId, string displayName, string description, bool isDeletion = false)
	{
		return new SlideOperationOutcome
		{
			IsSuccess = true,
			SlideId = slideId,
			SceneId = sceneId,
			DisplayName = displayName,
			Description = description,
			IsDeletion = isDeletion
		};
	}

	public static SlideOperationOutcome Failure(string slideId, string? displayName, string errorMessage)
	{
		return new SlideOperationOutcome
		{
			IsSuccess = false,
			SlideId = slideId,
			DisplayName = displayName,
			ErrorMessage = errorMessage
		};
	}

	/// <summary>
	/// Leaves SceneId and Description null, the same as Failure.
	/// </summary>
	public static SlideOperationOutcome NoOp(string slideId, string? displayName, string message)
	{
		return new SlideOperationOutcome
		{
			IsSuccess = false,
			IsNoOp = true,
			SlideId = slideId,
			DisplayName = displayName,
			ErrorMessage = message
		};
	}
}
