/*
 * Fetches the list of team-slides global files and downloads individual files. The listing is a
 * GET on a versioned endpoint that is created once in the constructor. Its text is deserialized
 * with a camel-case serializer, and on an empty or unreadable reply the method falls back to an
 * empty listing. Downloads go straight to the downloader, using a URI made from the global files
 * URI and the file id.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.IO;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal sealed class TeamSlidesGlobalFilesClient : ITeamSlidesGlobalFilesClient
    {
        private readonly IApiUris apiUris;
        private readonly IVersionedApiEndpoint globalFilesEndpoint;
        private readonly IDownloader downloader;
        private readonly CamelCaseJsonConvertSerializer serializer = new();

        public TeamSlidesGlobalFilesClient(
            IApiUris apiUris,
            Func<VersionedUri, IVersionedApiEndpoint> versionedEndpointFactory,
            IDownloader downloader)
        {
            this.apiUris = apiUris;
            this.globalFilesEndpoint = versionedEndpointFactory(apiUris.TeamSlidesGlobalFiles);
            this.downloader = downloader;
        }

        public async Task<GlobalFilesResponse> GetGlobalFilesAsync(CancellationToken cancellationToken = default)
        {
            var response = await this.globalFilesEndpoint.GetAsync(string.Empty, cancellationToken).ConfigureAwait(false);
            // A null response or a null Value both become null here, which then skips
            // deserialization.
            var responseValue = response?.Value;

            if (!string.IsNullOrWhiteSpace(responseValue))
            {
                try
                {
                    return this.serializer.Deserialize<GlobalFilesResponse>(responseValue);
                }
                catch (SerializationException)
                {
                    // We will fallback to returning an empty response
                }
            }

            // The fallback result has empty arrays rather than nulls, so callers can enumerate
            // Types and Files without null checks.
            return new GlobalFilesResponse()
            {
                Types = Array.Empty<GlobalFileType>(),
                Files = Array.Empty<GlobalFileItem>()
            };
        }

        public Task DownloadAsync(string fileId, Stream destinationStream, IProgress<IDownloadProgress> progress, CancellationToken cancellationToken)
        {
            var fileUri = this.apiUris.TeamSlidesGlobalFiles.Append(fileId);

            return this.downloader.DownloadAsync(fileUri, destinationStream, progress, cancellationToken);
        }
    }
}
