using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Voices are returned in pages.
    /// </summary>
    public interface IDescribeVoicesClient : IJsonClient<string>
    {
        /// Fetches a page of voices for a language. API versions supported: v1.
        Task<IJsonResponse<string>> GetAsync (string languageCode, string nextToken, CancellationToken cancellationToken);
    }
}
