using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Variables;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

namespace ElbeLia.AI.Chat.Tools.Triggers.Results;

/// <summary>
/// Represents the result of a trigger create, update, or delete operation, carrying grouping keys and presentation text.
/// </summary>
internal sealed class TriggerToolResult : ToolGroupedResultItem
{
    /// <summary>
    /// Trigger rows build their own title from the trigger rather than using the anchored shape
    /// title layout.
    /// </summary>
    public override bool UsesAnchoredShapeTitleFormatting => false;

	/// <summary>
	/// Gets a value indicating whether the change is a trigger deletion rather than a create or update.
	/// </summary>
	public bool IsDeletion { get; }

	/// <summary>
	/// Gets optional analytics describing the semantic trigger change.
	/// </summary>
	public TriggerChangeAnalytics? Analytics { get; }

	/// <summary>
	/// Initializes a new instance of the <see cref="TriggerToolResult"/> class with optional presentation fields.
	/// </summary>
	/// <param name="isSuccess">A value indicating whether the edit succeeded.</param>
	/// <param name="triggerId">The unique id of the trigger that was edited.</param>
	/// <param name="title">The fallback display title when no trigger is found on the slide.</param>
	/// <param name="description">Short summary shown after the modification succeeds.</param>
	/// <param name="responseType">The original tool response classification.</param>
	/// <param name="errorMessage">Optional error detail when the operation failed.</param>
	/// <param name="isDeletion">A value indicating whether the change was a trigger deletion.</param>
	/// <param name="analytics">Optional semantic trigger analytics.</param>
	public TriggerToolResult(
		bool isSuccess,
		string triggerId,
		string title,
		string description,
		ResponseType responseType,
		string? errorMessage = null,
		bool isDeletion = false,
		TriggerChangeAnalytics? analytics = null)
		: base(isSuccess, triggerId, title, description, responseType, errorMessage)
	{
		// A deletion result still carries the trigger id as its shape id.
		IsDeletion = isDeletion;
		Analytics = analytics;
	}

	/// <summary>
	/// Creates the grouped-result row for a trigger result within the provided slide group.
	/// </summary>
	/// <param name="context">Context used to create the grouped-result row view model.</param>
	/// <returns>The created group row view model.</returns>
	public override NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context)
	{
		// The group key is the slide id, and the trigger is looked up only for successful results,
		// so failed rows never show a link or a resolved title.
		var slideBase = context.ProjectModelHelper.GetSlideBaseFromId(context.GroupKey);
		var trigger = slideBase is not null && IsSuccess
			? context.ProjectModelHelper.GetTriggerFromId(ShapeId, slideBase)
			: null;
		// When the trigger is found but has no short title, the caller-supplied Title is used, as
		// it is when the slide or trigger cannot be resolved.
		var rowTitle = trigger is not null
				? TriggerDisplayTextFormatter.GetShortTitle(trigger) ?? Title
				: Title;
		string? titleMarkdown = trigger is not null && context.IncludeRowNavigationLink
				? TriggerNavigationMarkdownBuilder.BuildTriggerLinkMarkdown(trigger)
				: null;
		// A link only exists when the trigger was resolved and the context asks for navigation
		// links; in that case the markdown carries the title, so the plain prefix is left empty to
		// avoid showing it twice.
		var hasLink = !string.IsNullOrEmpty(titleMarkdown);
		return new GroupedResultItemViewModel
		{
			Title = rowTitle,
			TitleMarkdown = titleMarkdown,
			UseMarkdownTitle = hasLink,
			TitlePrefix = hasLink ? string.Empty : rowTitle,
			ShapeName = string.Empty,
			TitleSuffix = string.Empty,
			Description = IsSuccess ? Description : ErrorMessage,
			IsFailure = DisplayStatus == GroupedResultDisplayStatus.Failure
		};
	}
}
