/*
 * Returns the issue providers as an IEnumerable under a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Design.ErrorList.Issues
{
    public interface IIssueProviders
    {
        IEnumerable<IIssueProvider> GetIssueProviders(CancellationToken cancellationToken);
    }
}
