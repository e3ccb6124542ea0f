/*
 * Serves as the header and grouping key for one issue code in the accessibility issue list, split
 * by whether the group holds passed or failed results. Equality, hashing and ordering use only
 * Code and Passed. Most display values, such as expansion, counts and the issue list, are read
 * from the owning list view model when asked for and are not stored here. The list must therefore
 * call NotifyIssuesUpdated or NotifySuppressedCountChanged after changes so that bindings refresh.
 * Bulk fixes run through the bulk operation manager, keyed by the code's ShortName, and progress
 * and status come back through the NotifyBulkOperation methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public sealed class AccessibilityIssueGroupKey : NotifyPropertyChangedSource, IComparable
{
	private readonly AccessibilityIssueListViewModel listViewModel;

	private readonly IBulkOperationManager bulkOperationManager;

	private readonly IProjectFileProvider projectFileProvider;

	private double bulkOperationPercentProgress;

	private string bulkOperationItemsCompleted;

	private bool groupSelected;

	public IssueCode Code { get; }

	public string ShortName => Code.ShortName();

	public bool ShowLabsBadge
	{
		get
		{
			// The Labs badge shows only for the color contrast code, and only while that feature
			// is available.
			if (Features.AccessibilityCheckerColorContrast.IsAvailable())
			{
				return Code == IssueCode.A11yIssueColorContrast;
			}
			return false;
		}
	}

	public bool Passed { get; }

	public string ConformanceLevelName => Code.ConformanceLevel().GetLocalizedDescription();

	public string ConformanceLevelItemText => AccessibilityIssueViewModel.GetConformanceLevelItemText(Code);

	public bool Expanded
	{
		get
		{
			return listViewModel.IsExpanded(Code);
		}
		set
		{
			// Expansion is stored in the list view model per Code, so a passed key and a failed
			// key for the same code read and write the same flag.
			listViewModel.SetExpanded(Code, value);
			NotifyPropertyChanged("Expanded");
		}
	}

	public bool CanExpand => listViewModel.CanExpand(Code);

	public bool ExpanderVisible
	{
		get
		{
			// Passed groups never show the expander. Failed groups show it only when the filtered
			// issues for the code are not empty.
			if (!Passed)
			{
				return listViewModel.GetFilteredIssuesForCode(Code).Count > 0;
			}
			return false;
		}
	}

	public IList<AccessibilityIssueViewModel> IssuesForCode => listViewModel.GetIssuesForCode(Code);

	public IList<IBulkOperationItem> BulkOperationItems => Code.GetBulkOperationItems(IssuesForCode);

	public string BulkOperationLabel => Code.BulkOperationLabel();

	/// <summary>
	/// ItemCount counts only failed issues. ActiveItemCount also leaves out suppressed ones, so the
	/// difference between them is the skipped count.
	/// </summary>
	public int ItemCount => IssuesForCode.Count((AccessibilityIssueViewModel issue) => !issue.Passed);

	public int ActiveItemCount => IssuesForCode.Count((AccessibilityIssueViewModel issue) => !issue.Passed && !issue.Suppress);

	public string IssueCountTooltip
	{
		get
		{
			int itemCount = ItemCount;
			int activeItemCount = ActiveItemCount;
			// Example: with 5 failed issues and 3 active, num is 2, so the plural instance and
			// plural skipped strings are used. The singular string is picked only when the count
			// is exactly 1.
			int num = itemCount - activeItemCount;
			string countString = ((itemCount != 1) ? string.Format(Properties.Resources.AccessibilityCheckerInstances, itemCount) : Properties.Resources.AccessibilityCheckerOneInstance);
			string skippedString = ((num != 1) ? string.Format(Properties.Resources.AccessibilityCheckerSkippedPlural, num) : Properties.Resources.AccessibilityCheckerSkippedSingular);
			return countString + " (" + skippedString + ")";
		}
	}

	public IconType? ExpanderHeaderIcon => Code.IssueIcon();

	public bool SupportsBulkFix
	{
		get
		{
			IList<AccessibilityIssueViewModel> issuesForCode = IssuesForCode;
			// An empty or null issue list cannot be bulk fixed. Otherwise at least one issue view
			// model must also be an IBulkOperationItem.
			if (issuesForCode == null || !issuesForCode.Any())
			{
				return false;
			}
			return IssuesForCode.Any((AccessibilityIssueViewModel issueViewModel) => issueViewModel is IBulkOperationItem);
		}
	}

	public bool ShowBulkFixButton
	{
		get
		{
			// The button needs all four conditions: the AI subscription feature, a header icon, a
			// code that allows an icon in the expander, and bulk support.
			if (!Features.AiAssistantSubscription.IsAvailable())
			{
				return false;
			}
			if (!ExpanderHeaderIcon.HasValue)
			{
				return false;
			}
			if (!Code.ShowIconInExpander())
			{
				return false;
			}
			return SupportsBulkFix;
		}
	}

	public double BulkOperationPercentProgress
	{
		get
		{
			return bulkOperationPercentProgress;
		}
		private set
		{
			SetField(ref bulkOperationPercentProgress, value, "BulkOperationPercentProgress");
		}
	}

	public string BulkOperationItemsCompleted
	{
		get
		{
			return bulkOperationItemsCompleted;
		}
		private set
		{
			// The dependent flags are raised again only when SetField reports that the items text
			// actually changed.
			if (SetField(ref bulkOperationItemsCompleted, value, "BulkOperationItemsCompleted"))
			{
				OnPropertyChanged("IsBulkOperationInProgress");
				OnPropertyChanged("ShowProgressDash");
			}
		}
	}

	/// <summary>
	/// The dash appears only while an operation runs and a progress report has supplied a non-null
	/// items string.
	/// </summary>
	public bool ShowProgressDash => IsBulkOperationInProgress && BulkOperationItemsCompleted != null;

	public bool IsBulkOperationInProgress
	{
		get
		{
			// An operation is looked up by ShortName, the same key that BulkFixAsync starts it
			// under. If none is registered, nothing is in progress.
			IBulkOperation bulkOperation = bulkOperationManager.GetBulkOperation(ShortName);
			if (bulkOperation != null)
			{
				return bulkOperation.IsBulkOperationInProgress;
			}
			return false;
		}
	}

	public ICommand ToggleSuppressedAllCommand { get; }

	public ICommand BulkFixCommand { get; }

	public bool GroupSelected
	{
		get
		{
			return groupSelected;
		}
		set
		{
			if (groupSelected != value)
			{
				groupSelected = value;
				OnPropertyChanged("GroupSelected");
			}
		}
	}

	public bool AllFailedIssuesSuppressed => listViewModel.AllFailedIssuesSuppressed(Code);

	public AccessibilityIssueGroupKey(IssueCode issueCode, bool passed, AccessibilityIssueListViewModel listViewModel, IBulkOperationManager bulkOperationManager, IProjectFileProvider projectFileProvider)
	{
		this.listViewModel = listViewModel;
		this.bulkOperationManager = bulkOperationManager;
		this.projectFileProvider = projectFileProvider;

		Code = issueCode;
		Passed = passed;
		// The group is selected first so the details view shows this code. Then this key is passed
		// as the parameter of the list's suppress toggle command.
		ToggleSuppressedAllCommand = new Command(delegate
		{
			SelectGroup();
			listViewModel.ToggleSuppressedCommand.Execute(this);
		});
		BulkFixCommand = new AsyncCommand(BulkFixAsync, CanBulkFix);
	}

	public void SelectGroup()
	{
		listViewModel.NotifyGroupSelected(this);
		listViewModel.SetDetailsViewIssue(Code);
		GroupSelected = true;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		// Two keys are equal when both Code and Passed match, which agrees with GetHashCode. The
		// list view model is not compared.
		if (obj is AccessibilityIssueGroupKey accessibilityIssueGroupKey && accessibilityIssueGroupKey.Code == Code)
		{
			return accessibilityIssueGroupKey.Passed == Passed;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return Code.GetHashCode() * 397 ^ Passed.GetHashCode();
	}

	public int CompareTo(object obj)
	{
		// A non-key compares as equal. Failed groups sort before passed ones. Two passed groups
		// compare as 0 whatever their severity.
		if (!(obj is AccessibilityIssueGroupKey accessibilityIssueGroupKey))
		{
			return 0;
		}
		if (Passed)
		{
			if (accessibilityIssueGroupKey.Passed)
			{
				return 0;
			}
			if (!accessibilityIssueGroupKey.Passed)
			{
				return 1;
			}
		}
		else if (accessibilityIssueGroupKey.Passed)
		{
			return -1;
		}
		// The negation sorts failed groups by descending severity. If this code's severity
		// compares higher, the result is negative and this group comes first.
		return -Code.Severity().CompareTo(accessibilityIssueGroupKey.Code.Severity());
	}

	internal void Expand()
	{
		Expanded = true;
	}

	internal void NotifySuppressedCountChanged()
	{
		// These properties are computed from the list view model, so they must be raised by hand
		// after suppression changes.
		NotifyPropertiesChanged("CanExpand", "Expanded", "ItemCount", "ActiveItemCount", "IssueCountTooltip", "ExpanderVisible", "AllFailedIssuesSuppressed");
	}

	internal void NotifyIssuesUpdated()
	{
		NotifyPropertiesChanged("ItemCount", "ActiveItemCount", "IssueCountTooltip", "CanExpand", "Expanded", "AllFailedIssuesSuppressed");
	}

	internal void NotifyBulkOperationStarted()
	{
		NotifyBulkOperationStatusChanged();
	}

	internal void NotifyBulkOperationProgressed(double percentComplete, string itemsCompleted)
	{
		// Setting the items text also raises IsBulkOperationInProgress and ShowProgressDash when
		// the text changes.
		BulkOperationPercentProgress = percentComplete;
		BulkOperationItemsCompleted = itemsCompleted;
	}

	internal void NotifyBulkOperationCompleted()
	{
		NotifyBulkOperationStatusChanged();
	}

	private async Task BulkFixAsync()
	{
		// Support is checked again at run time because the issue list may have changed since
		// CanExecute was last queried.
		if (SupportsBulkFix)
		{
			TrackAiBulkGenerationClickedAnalytics();
			await bulkOperationManager.StartAsync(ShortName, "AccessibilityIssueGroupKey", BulkOperationItems, true);
		}
	}

	private bool CanBulkFix()
	{
		// With no operation registered, the command is enabled. Otherwise it raises the
		// in-progress flags as a side effect and enables only when the operation is idle and there
		// are items to fix.
		IBulkOperation bulkOperation = bulkOperationManager.GetBulkOperation(ShortName);
		if (bulkOperation == null)
		{
			return true;
		}
		OnPropertyChanged("IsBulkOperationInProgress");
		OnPropertyChanged("ShowProgressDash");
		if (!bulkOperation.IsBulkOperationInProgress)
		{
			return BulkOperationItems.Any();
		}
		return false;
	}

	private void NotifyBulkOperationStatusChanged()
	{
		NotifyPropertiesChanged("IsBulkOperationInProgress", "ShowProgressDash");
		// CanExecute is queried again so the button disables when an operation starts and
		// re-enables when it completes.
		AsyncCommand obj = BulkFixCommand as AsyncCommand;
		if (obj != null)
		{
			obj.NotifyCanExecuteChanged();
		}
	}

	private void TrackAiBulkGenerationClickedAnalytics()
	{
		// A missing project GUID is sent as an empty string. The issue count is the number of bulk
		// operation items at click time.
		Dictionary<string, object> dictionary = new Dictionary<string, object>
		{
			{
				"project-id",
				projectFileProvider.ProjectGuid?.ToString() ?? string.Empty
			},
			{
				"acc-checker-ai-bulk-gen-name",
				ShortName
			},
			{
				"acc-checker-ai-bulk-gen-button-location",
				"List View Expander Header"
			},
			{
				"acc-checker-number-of-bulk-gen-issues",
				BulkOperationItems.Count
			}
		};
		Zaldaren.Instances.Analytics.Track("acc-checker-ai-bulk-gen-clicked", dictionary);
	}
}
