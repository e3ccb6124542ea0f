/*
 * Source of potential issues, described by IssueData and returned as an IEnumerable under a
 * cancellation token.
 */
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Design.ErrorList.Issues
{
    public interface IIssueProvider
    {
        IssueData IssueData { get; }
        IEnumerable<IPotentialIssue> GetIssues(CancellationToken cancellationToken);
    }
}
