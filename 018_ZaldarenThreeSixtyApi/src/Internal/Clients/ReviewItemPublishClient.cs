using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json.Linq;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Publishes review items: the package and thumbnail are uploaded through the review upload
    /// client, and the item is created or updated with the keys and MD5 checksums of both.
    /// </summary>
    internal sealed class ReviewItemPublishClient : IReviewItemPublishClient
    {
        private readonly IUploadClient uploadClient;
        private readonly IAuthenticatedClient authenticatedClient;
        private readonly IMd5Calculator md5Calculator;
        private readonly IApiUris apiUris;
        private readonly IVersionedApiEndpoint reviewItems;
        private readonly IVersionedApiEndpoint reviewItemsSinglePackage;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public ReviewItemPublishClient(IUploadClient uploadClient, IAuthenticatedClient authenticatedClient, IMd5Calculator md5Calculator, IApiUris apiUris, Func<VersionedUri, IVersionedApiEndpoint> versionedEndpointFactory)
        {
            this.uploadClient = uploadClient;
            this.authenticatedClient = authenticatedClient;
            this.md5Calculator = md5Calculator;
            this.apiUris = apiUris;
            reviewItems = versionedEndpointFactory(apiUris.ReviewItems);
            reviewItemsSinglePackage = versionedEndpointFactory(apiUris.ReviewItemsSinglePackage);
        }

        /// <summary>The uploaded package as the review item's arguments name it: its key and MD5 checksum, as JSON.</summary>
        public async Task<string> CreatePackageAsync(string packagePath, IProgress<int> progress, CancellationToken cancellationToken)
        {
            var package = await UploadAsync(packagePath, progress, cancellationToken).ConfigureAwait(false);
            return serializer.Serialize(new ReviewPackage { Key = package.Key, Md5Checksum = package.Md5Checksum });
        }

        public Task<string> CreateAsync(ObjectContentJson contentJson) => reviewItems.PostAsync(contentJson);

        public Task<string> UpdateAsync(ObjectId itemId, ObjectContentJson contentJson) => reviewItems.PatchAsync(itemId, contentJson);

        public Task<string> CreateSinglePackageAsync(ObjectContentJson contentJson, CancellationToken cancellationToken) =>
            reviewItemsSinglePackage.PostAsync(contentJson, cancellationToken);

        public Task<string> UpdateSinglePackageAsync(ObjectId itemId, ObjectContentJson contentJson, CancellationToken cancellationToken) =>
            reviewItemsSinglePackage.PatchAsync(itemId, contentJson, cancellationToken);

        public async Task<IReviewItemCreateResponse> CreateAsync(string title, Product product, string projectId, string packageFilePath, string thumbnailFilePath, IProgress<int> packageProgress, IProgress<int> thumbnailProgress, CancellationToken cancellationToken)
        {
            var package = await UploadAsync(packageFilePath, packageProgress, cancellationToken).ConfigureAwait(false);
            var thumbnail = await UploadAsync(thumbnailFilePath, thumbnailProgress, cancellationToken).ConfigureAwait(false);

            var body = new ReviewItemCreateRequestBody(title, package.Key, package.Md5Checksum, thumbnail.Key, thumbnail.Md5Checksum, product, projectId);
            var response = await authenticatedClient.PostAsync<ReviewItemCreateResponse>(apiUris.ReviewItems, body, serializer, cancellationToken).ConfigureAwait(false);

            // The thumbnail's address is not part of the item's own fields; it comes from the
            // thumbnail block of the response when there is one.
            var created = response.Value;
            created.ThumbnailMD5CheckSum = thumbnail.Md5Checksum;
            created.ThumbnailUrl = (string)JObject.Parse(response.RawJson).SelectToken("thumbnail.url");
            return created;
        }

        public async Task UpdateAsync(string title, string itemId, string packageFilePath, string thumbnailFilePath, IProgress<int> packageProgress, IProgress<int> thumbnailProgress, CancellationToken cancellationToken)
        {
            var package = await UploadAsync(packageFilePath, packageProgress, cancellationToken).ConfigureAwait(false);
            var thumbnail = await UploadAsync(thumbnailFilePath, thumbnailProgress, cancellationToken).ConfigureAwait(false);

            var body = new ReviewItemRequestBody(title, package.Key, package.Md5Checksum, thumbnail.Key, thumbnail.Md5Checksum);
            await authenticatedClient.PatchAsync<string>(apiUris.ReviewItems.Append(itemId), body, serializer, cancellationToken).ConfigureAwait(false);
        }

        private async Task<(string Key, string Md5Checksum)> UploadAsync(string filePath, IProgress<int> progress, CancellationToken cancellationToken)
        {
            var md5Checksum = await md5Calculator.CalculateAsync(filePath).ConfigureAwait(false);
            var key = await uploadClient.UploadFileAsync(filePath, progress, cancellationToken).ConfigureAwait(false);
            return (key, md5Checksum);
        }
    }
}
