using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    /// Used to retrieve a versioned IJsonResponse, used to check the actual returned
    /// version of a response from the server.
    public interface IVersionedJsonClient : IJsonClient<string>
    {
        /// <summary>
        /// Asks for a specific version. The version in the response shows what the server actually
        /// returned.
        /// </summary>
        Task<IVersionedJsonResponse<string>> GetAsync (string version, CancellationToken? cancellationToken = default);

        /// <summary>
        /// Same request with added query parameters.
        /// </summary>
        Task<IVersionedJsonResponse<string>> GetAsync (string version, IDictionary<string, string> parameters, CancellationToken? cancellationToken = default);
    }
}
