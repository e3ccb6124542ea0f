/*
 * Builds the six summary tiles, three by fix complexity and three by conformance level A, AA and
 * AAA, all bound to the same parent list view model. No tile is created for the None conformance
 * level. Each tile subscribes to the parent's events itself, so they all update independently.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public sealed class AccessibilityIssueListSummaryViewModel : NotifyPropertyChangedSource
{
	public AccessibilityIssueListSummaryTileViewModel OneClickViewModel { get; }

	public AccessibilityIssueListSummaryTileViewModel AiViewModel { get; }

	public AccessibilityIssueListSummaryTileViewModel ManualViewModel { get; }

	public AccessibilityIssueListSummaryTileViewModel LevelAViewModel { get; }

	public AccessibilityIssueListSummaryTileViewModel LevelAaViewModel { get; }

	public AccessibilityIssueListSummaryTileViewModel LevelAaaViewModel { get; }

	public string NoteMarkdown { get; }

	public AccessibilityIssueListSummaryViewModel(AccessibilityIssueListViewModel parentViewModel, IProjectFileProvider projectFileProvider)
	{
		OneClickViewModel = new AccessibilityIssueListSummaryTileViewModel(parentViewModel, IssueComplexity.OneClick, null, projectFileProvider);
		AiViewModel = new AccessibilityIssueListSummaryTileViewModel(parentViewModel, IssueComplexity.Ai, null, projectFileProvider);
		ManualViewModel = new AccessibilityIssueListSummaryTileViewModel(parentViewModel, IssueComplexity.Manual, null, projectFileProvider);
		LevelAViewModel = new AccessibilityIssueListSummaryTileViewModel(parentViewModel, null, IssueConformanceLevel.A, projectFileProvider);
		LevelAaViewModel = new AccessibilityIssueListSummaryTileViewModel(parentViewModel, null, IssueConformanceLevel.AA, projectFileProvider);
		LevelAaaViewModel = new AccessibilityIssueListSummaryTileViewModel(parentViewModel, null, IssueConformanceLevel.AAA, projectFileProvider);
		// The note text comes from a resource format string filled with the accessibility
		// checker's in-product content id.
		NoteMarkdown = string.Format(Properties.Resources.AccessibilityListSummaryNoteMarkdownFormatString, InProductContentId.AccessibilityChecker);
	}
}
