/*
 * Reads review translation changes as versioned JSON for a requested version and parameters, and
 * posts JSON request bodies. Cancellation tokens are nullable and optional.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IReviewTranslationsClient
    {
        Task<IVersionedJsonResponse<string>> GetAsync (string version, IDictionary<string, string> parameters, CancellationToken? cancellationToken = default);

        Task<string> PostAsync (ObjectContentJson requestBodyJson, CancellationToken? cancellationToken = default);
    }
}
