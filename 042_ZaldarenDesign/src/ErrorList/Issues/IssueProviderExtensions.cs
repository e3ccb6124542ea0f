using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Design.ErrorList.Issues;

public static class IssueProviderExtensions
{
    /// <summary>
    /// All the provider's issues, with no way to cancel the search.
    /// </summary>
    public static IEnumerable<IPotentialIssue> GetIssues(this IIssueProvider provider) =>
        provider.GetIssues(CancellationToken.None);
}
