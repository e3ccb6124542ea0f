using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Gives the identity provider's discovery document, from the cache unless an update is forced.
    /// </summary>
    internal interface IDiscoveryClient
    {
        Task<IDiscoveryResponse> GetAsync(bool forceUpdate = false);
    }
}
