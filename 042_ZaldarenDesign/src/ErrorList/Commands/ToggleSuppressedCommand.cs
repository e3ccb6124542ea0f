/*
 * Flips the suppressed state of every issue sharing the clicked group's rule code, records the new
 * state as an analytics event, and re-requests focus on the group when hidden issues are not
 * shown.
 */
using System.Linq;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.ErrorList.Commands
{
    internal sealed class ToggleSuppressedCommand : BaseErrorListCommand
    {
        private readonly AccessibilityIssueListViewModel viewModel;
        public ToggleSuppressedCommand(AccessibilityIssueListViewModel viewModel)
        {
            this.viewModel = viewModel;
        }
        public override void Execute(object parameter)
        {
            // Parameters that are not a group key do nothing.
            if ((parameter is AccessibilityIssueGroupKey key))
            {
                var listViewModel = viewModel.GetIssuesForCode(key.Code);
                // True unless every issue is already suppressed: with 2 of 3 suppressed this gives
                // true; with 3 of 3, false. An empty list gives false.
                var suppress = listViewModel.Count(issue => issue.Suppress) < listViewModel.Count;
                foreach (var issue in listViewModel) // Apply one state to all issues in the selected rule group.
                {
                    issue.Suppress = suppress;
                }
                // The event is sent once through the first issue and is skipped when the group is
                // empty.
                listViewModel.FirstOrDefault()?.TrackAnalytics("acc-checker-toggle-hidden-all", ("acc-checker-toggle-hidden-value", (object)suppress));
                if (!viewModel.ShowHidden)
                {
                    viewModel.RequestFocus(key, true);
                }
            }
        }
    }
}
