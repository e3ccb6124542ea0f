/*
 * Gathers a project's layout issues for analytics, either synchronously or asynchronously with
 * cancellation, and lists the issues of each provider; UsesLayoutIssueFinder is a settable switch.
 */
using Zaldaren.Design.ErrorList.Issues;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.ErrorList.Analytics
{
    public interface ILayoutIssuesAnalyticsTracker
    {
        bool UsesLayoutIssueFinder { get; set; }
        void GetIssues(IProjectBase project);
        Task GetIssuesAsync(IProjectBase project, CancellationToken cancellationToken);
        IEnumerable<IIssueProvider> GetProviders();
        IEnumerable<IPotentialIssue> GetIssuesForProvider(IIssueProvider provider);
    }
}
