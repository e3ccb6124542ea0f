/*
 * Declares cancellable asynchronous discovery that returns a read-only list of WharfApiRoute
 * entries.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public interface IWharfRouteDiscovery
    {
        Task<IReadOnlyList<WharfApiRoute>> DiscoverAsync(CancellationToken cancellationToken);
    }
}
