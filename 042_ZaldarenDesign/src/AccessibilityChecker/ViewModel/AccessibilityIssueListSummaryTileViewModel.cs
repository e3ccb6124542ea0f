/*
 * Counts the unsuppressed, failed issues that match one complexity or one conformance level, and
 * lets the user jump to the list filtered to that category. While the list is loading, the count
 * comes from workingCount, which is updated from collection-change events. At other times it is
 * recounted from Issues. Each change of IsLoading resets workingCount to a full recount.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Wpf;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public sealed class AccessibilityIssueListSummaryTileViewModel : NotifyPropertyChangedSource
{
	private const int ManualFixCardColumnWithoutAi = 1;

	private const int ManualFixCardColumnWithAi = 2;

	private readonly AccessibilityIssueListViewModel listViewModel;

	private readonly IssueComplexity? complexity;

	private readonly IssueConformanceLevel? conformanceLevel;

	private readonly IProjectFileProvider projectFileProvider;

	private int workingCount;

	public string Title
	{
		get
		{
			// The conformance level wins when it is set. A tile with neither value set has an
			// empty title.
			if (!conformanceLevel.HasValue)
			{
				if (!complexity.HasValue)
				{
					return string.Empty;
				}
				return complexity.GetLocalizedDescription();
			}
			return string.Format(Properties.Resources.AccessibilityListConformanceLevelFormatString, conformanceLevel.GetLocalizedDescription());
		}
	}

	public bool ShowAiIcon => complexity.GetValueOrDefault() == IssueComplexity.Ai;

	public bool IsAiSubscriptionAvailable => Features.AiAssistantSubscription.IsAvailable();

	public int ManualFixCardColumn
	{
		get
		{
			// The column is 2 with an AI subscription and 1 without, matching the two constants.
			if (!IsAiSubscriptionAvailable)
			{
				return 1;
			}
			return 2;
		}
	}

	public string CountString => Count.ToString();

	public string IssuesFoundLabelText
	{
		get
		{
			if (Count != 1)
			{
				return Properties.Resources.AccessibilityListSummaryIssuesFoundPlural;
			}
			return Properties.Resources.AccessibilityListSummaryIssuesFoundSingular;
		}
	}

	public ICommand NavigateCommand { get; }

	private int Count
	{
		get
		{
			// During loading, the incremental count is used instead of a full pass over Issues.
			if (listViewModel.IsLoading)
			{
				return workingCount;
			}
			return listViewModel.Issues.Count(IssueMatches);
		}
	}

	public AccessibilityIssueListSummaryTileViewModel(AccessibilityIssueListViewModel listViewModel, IssueComplexity? complexity, IssueConformanceLevel? conformanceLevel, IProjectFileProvider projectFileProvider)
	{
		this.listViewModel = listViewModel;
		this.complexity = complexity;
		this.conformanceLevel = conformanceLevel;
		this.projectFileProvider = projectFileProvider;
		this.listViewModel.Issues.CollectionChanged += ListViewModel_IssuesChanged;
		this.listViewModel.SuppressedCountChanged += ListViewModel_SuppressedCountChanged;
		this.listViewModel.PropertyChanged += delegate(object sender, PropertyChangedEventArgs args)
		{
			if (args.PropertyName == "IsLoading")
			{
				// The full recount runs both when loading starts and when it ends, giving the
				// incremental updates a correct base.
				workingCount = listViewModel.Issues.Count(IssueMatches);
				NotifyNewCount();
			}
		};
		NavigateCommand = new Command(delegate
		{
			TrackSummaryTileAnalytics();
			// After the filter is cleared, only the matching flag is turned on. For example, the
			// AI tile sets ShowAiComplexity true and the other two complexity flags false.
			listViewModel.ClearFilter();
			if (complexity.HasValue)
			{
				listViewModel.ShowAiComplexity = complexity.GetValueOrDefault() == IssueComplexity.Ai;
				listViewModel.ShowOneClickComplexity = complexity.GetValueOrDefault() == IssueComplexity.OneClick;
				listViewModel.ShowManualComplexity = complexity.GetValueOrDefault() == IssueComplexity.Manual;
			}
			else if (conformanceLevel.HasValue)
			{
				listViewModel.ShowLevelA = conformanceLevel.GetValueOrDefault() == IssueConformanceLevel.A;
				listViewModel.ShowLevelAA = conformanceLevel.GetValueOrDefault() == IssueConformanceLevel.AA;
				listViewModel.ShowLevelAAA = conformanceLevel.GetValueOrDefault() == IssueConformanceLevel.AAA;
				listViewModel.ShowLevelNone = conformanceLevel.GetValueOrDefault() == IssueConformanceLevel.None;
			}
			listViewModel.ListView = true;
		});
	}

	private void ListViewModel_SuppressedCountChanged(object sender, EventArgs e)
	{
		NotifyNewCount();
	}

	private void ListViewModel_IssuesChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		// Matching new items are added and matching old items are subtracted. A missing item list
		// counts as 0. Example: adding 3 issues, 2 of them matching, raises the count by 2.
		workingCount += e.NewItems?.Cast<AccessibilityIssueViewModel>()?.Count(IssueMatches) ?? 0;
		workingCount -= e.OldItems?.Cast<AccessibilityIssueViewModel>()?.Count(IssueMatches) ?? 0;
		NotifyNewCount();
	}

	private void NotifyNewCount()
	{
		NotifyPropertyChanged("CountString");
		NotifyPropertyChanged("IssuesFoundLabelText");
	}

	private bool IssueMatches(AccessibilityIssueViewModel issue)
	{
		// A tile with neither value set matches nothing, so its count stays at 0.
		if (!complexity.HasValue && !conformanceLevel.HasValue)
		{
			return false;
		}
		if (issue.Suppress || issue.Passed)
		{
			return false;
		}
		// Complexity is checked before conformance level, so a tile with both set filters by
		// complexity alone.
		if (complexity.HasValue)
		{
			return issue.Complexity == complexity.Value;
		}
		if (conformanceLevel.HasValue)
		{
			return issue.ConformanceLevel == conformanceLevel.Value;
		}
		return false;
	}

	private void TrackSummaryTileAnalytics()
	{
		// The tile type is the complexity, or else the conformance level, or else empty. The count
		// sent is the displayed count at the moment of the click.
		string value = ((!complexity.HasValue) ? (conformanceLevel.HasValue ? conformanceLevel.ToString() : string.Empty) : complexity.ToString());
		Dictionary<string, object> properties = new Dictionary<string, object>
		{
			{
				"project-id",
				projectFileProvider.ProjectGuid.ToString() ?? string.Empty
			},
			{
				"acc-checker-summary-tile-type",
				value
			},
			{
				"acc-checker-summary-tile-issue-count",
				CountString
			}
		};
		Zaldaren.Instances.Analytics.Track("acc-checker-summary-tile-clicked", properties);
	}
}
