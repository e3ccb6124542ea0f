/*
 * Toggles suppression of all failed issues under one issue code, given an
 * AccessibilityIssueGroupKey parameter; any other parameter is ignored. SuppressingAll is held
 * true around the loop and is reset even if a setter throws. After that, counts, details and focus
 * are refreshed.
 */
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.Commands;

internal sealed class ToggleSuppressedCommand : BaseAccessibilityCheckerCommand
{
    private readonly AccessibilityIssueListViewModel viewModel;

    public ToggleSuppressedCommand(AccessibilityIssueListViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override void Execute(object parameter)
    {
        if (parameter is not AccessibilityIssueGroupKey key)
            return;

        var allVisibleIssues = viewModel
                               .GetIssuesForCode(key.Code)
                               .Where(issue => !issue.Passed)
                               .ToList();
        // Suppress all unless every failed issue already is. With 2 of 3 suppressed, 2 < 3 gives
        // true; with no failed issues, 0 < 0 gives false and nothing changes.
        var suppressAll = allVisibleIssues.Count(issue => issue.Suppress) < allVisibleIssues.Count;

        viewModel.SuppressingAll = true;
        try
        {
            foreach (var issue in allVisibleIssues)
                issue.Suppress = suppressAll;
        }
        finally
        {
            viewModel.SuppressingAll = false;
        }

        allVisibleIssues.FirstOrDefault()?.TrackAnalytics("acc-checker-toggle-hidden-all", ("acc-checker-toggle-hidden-value", suppressAll));

        viewModel.NotifySuppressedCountChanged();
        viewModel.DetailsViewIssue?.NotifyAllSuppressedChanged();

        if (!viewModel.ShowHidden)
        {
            viewModel.RequestFocus(key, preserveSelection: true);
            if (suppressAll)
                viewModel.DetailsViewIssue = null;
        }
    }
}
