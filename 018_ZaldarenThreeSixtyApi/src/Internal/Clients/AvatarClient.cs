/*
 * Downloads a user's large avatar into the caller's stream by appending the user id and a size
 * query to the configured avatars URI, then returns the downloader's response.
 */
using System.IO;
using System.Threading.Tasks;
using Zaldaren.Doubles.Net.Http;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// An Avatar Client
    /// </summary>
    internal sealed class AvatarClient : IAvatarClient
    {
        private const string ParametersFormat = "/{0}?size=large";
        private readonly IDownloader _downloader;
        private readonly IApiUris _apiUris;

        /// <summary>
        /// Create a new instance of <see cref="AvatarClient"/>
        /// </summary>
        public AvatarClient(IDownloader downloader, IApiUris apiUris)
        {
            _downloader = downloader;
            _apiUris = apiUris;
        }

        public Task<IHttpResponseMessage> DownloadAsync(string userId, Stream stream)
        {
            // For user "u42" the appended text is "/u42?size=large".
            return _downloader.DownloadAsync(
                _apiUris.Avatars.Append(string.Format(ParametersFormat, userId)),
                stream);
        }
    }
}
