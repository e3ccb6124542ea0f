using Zaldaren.ThreeSixty.Model.Growth;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// CancellationToken is optional here, unlike on most of the other service contracts.
    /// </summary>
    public interface ICreditPurchaserService
    {
        /// <summary>
        /// Retrieves the purchaser identity information needed by the back-end to
        /// identify and deduct credits for the user.
        /// </summary>
        Task<CreditPurchaserIdentity> GetAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
