/*
 * Adds an IssueCode overload through a C# extension block that takes the accessibility view model,
 * fetches that model's issues for the code, and passes them to the GetBulkOperationItems overload
 * taking those issues.
 */
using System.Collections.Generic;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Design.BulkOperation.Contracts;
namespace Zaldaren.Design.ErrorList.Issues;

public static class IssueCodeBulkOperationExtensions
{
    extension(IssueCode issueCode)
    {
        public IList<IBulkOperationItem> GetBulkOperationItems(AccessibilityIssueListViewModel issueListViewModel)
        {
            return issueCode.GetBulkOperationItems(issueListViewModel.GetIssuesForCode(issueCode));
        }
    }
}
