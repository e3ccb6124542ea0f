/*
 * Declares what an error list view model offers its view: the selected issue and bulk selection, a
 * command to show an issue, filter and search controls, refresh, close and feedback checks, and
 * marking issues resolved or unresolved.
 */
using Zaldaren.Design.ErrorList.Issues;
using System.Windows.Input;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    public interface IErrorListViewModel
    {
        public bool IsFilterButtonEnabled { get; }
        IIssueViewModel SelectedIssue { get; set; }
        BulkSelectionModel BulkSelection { get; }
        ICommand ShowIssueCommand { get; }
        bool CanClose();
        bool CanCollectFeedback();
        void AddSearchString(string searchString);
        void ClearFilter();
        void ClearSearch();
        void Refresh();
        void ToggleAllVisibleBulkSelection();
        void ResolvedIssue(IIssueViewModel issue);
        void UnresolveIssue(IIssueViewModel issue);
    }
}
