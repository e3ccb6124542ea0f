/*
 * Forwards review-item publishing calls to the item and stack clients and the backup manager,
 * mostly by wrapping JSON strings in ObjectContentJson and ids in ObjectId. The obsolete
 * path-based CreateAsync and UpdateAsync do more. They measure the package and thumbnail files to
 * build a combined upload progress and map recoverable failures to a false result. In every
 * outcome they schedule a delayed background sync that falls back to the retrying synchronizer.
 * After a path-based create succeeds, the publisher builds a ReviewItemMeta from the server
 * response and raises NewReviewItemCreated.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Doubles.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Core.Internal.Review;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemPublisher : IReviewItemPublisherWithNotification
    {
        private readonly Product product;
        private readonly IReviewItemPublishClient publishClient;
        private readonly IReviewItemStackPublishClient stackPublishClient;
        private readonly IReviewBackupManager reviewBackup;
        private readonly IFileInfoFactory fileInfoFactory;
        private readonly IReviewItemUploadProgressFactory uploadProgressFactory;
        private readonly ISynchronizer synchronizer;
        private readonly IRetryingSynchronizer retryingSynchronizer;
        private readonly ISignIn signIn;
        private readonly ISubscriptionChannelInformation subscriptionChannelInformation;

        /// <summary>
        /// How long UpdateReviewState waits after an upload before it synchronizes.
        /// </summary>
        private static readonly TimeSpan SynchronizationDelay = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Raised only by the obsolete path-based CreateAsync, after the upload returns and before
        /// the method reports success.
        /// </summary>
        public event EventHandler<IReviewItemMeta> NewReviewItemCreated;

        /// <summary>
        /// Takes the product from the client info and otherwise delegates to the main constructor.
        /// </summary>
        public ReviewItemPublisher(
            IClientInfo client,
            IReviewItemPublishClient publishClient,
            IReviewItemStackPublishClient stackPublishClient,
            IReviewBackupManager reviewBackup,
            IFileInfoFactory fileInfoFactory,
            IReviewItemUploadProgressFactory uploadProgressFactory,
            ISynchronizer synchronizer,
            Func<ISynchronizer, IRetryingSynchronizer> retryingFactory,
            ISignIn signIn,
            ISubscriptionChannelInformation subscriptionChannelInformation)
            : this(client.Product, publishClient, stackPublishClient, reviewBackup, fileInfoFactory, uploadProgressFactory, synchronizer, retryingFactory, signIn, subscriptionChannelInformation) { }

        public ReviewItemPublisher(
            Product product,
            IReviewItemPublishClient publishClient,
            IReviewItemStackPublishClient stackPublishClient,
            IReviewBackupManager reviewBackup,
            IFileInfoFactory fileInfoFactory,
            IReviewItemUploadProgressFactory uploadProgressFactory,
            ISynchronizer synchronizer,
            Func<ISynchronizer, IRetryingSynchronizer> retryingFactory,
            ISignIn signIn,
            ISubscriptionChannelInformation subscriptionChannelInformation)
        {
            this.product = product;
            this.publishClient = publishClient;
            this.stackPublishClient = stackPublishClient;
            this.reviewBackup = reviewBackup;
            this.fileInfoFactory = fileInfoFactory;
            this.uploadProgressFactory = uploadProgressFactory;
            this.synchronizer = synchronizer;
            // The injected factory builds the retrying synchronizer from the same synchronizer
            // instance that UpdateReviewState calls first.
            retryingSynchronizer = retryingFactory(synchronizer);
            this.signIn = signIn;
            this.subscriptionChannelInformation = subscriptionChannelInformation;
        }

        /// <summary>
        /// The JSON-based members pass the strings straight through. They neither catch errors nor
        /// schedule a sync.
        /// </summary>
        public Task<string> CreateAsync(string argsJson) => publishClient.CreateAsync(new ObjectContentJson(argsJson));

        public Task<string> UpdateAsync(string itemId, string argsJson) => publishClient.UpdateAsync(new ObjectId(itemId), new ObjectContentJson(argsJson));

        public Task EnqueueBackupAsync(string backupArgsJson) => reviewBackup.EnqueueBackupAsync(new ObjectContentJson(backupArgsJson));

        public Task<string> CreatePackageAsync(string packagePath, IProgress<int> progress, CancellationToken cancellationToken) => publishClient.CreatePackageAsync(packagePath, progress, cancellationToken);

        public Task<string> CreateStackAsync(string argsJson) => stackPublishClient.CreateAsync(new ObjectContentJson(argsJson));

        public Task<string> CreateSinglePackageAsync(string argsJson, CancellationToken cancellationToken) => publishClient.CreateSinglePackageAsync(new ObjectContentJson(argsJson), cancellationToken);

        public Task<string> UpdateSinglePackageAsync(string itemId, string argsJson, CancellationToken cancellationToken) => publishClient.UpdateSinglePackageAsync(new ObjectId(itemId), new ObjectContentJson(argsJson), cancellationToken);

        /// <summary>
        /// Only a forbidden HttpClientException becomes an AccessDenied result; any other exception
        /// propagates to the caller.
        /// </summary>
        public async Task<RemotableResult<string>> GetItemStacksResultAsync(GetItemStacksParameters parameters, CancellationToken cancellationToken = default)
        {
            try
            {
                var get = await stackPublishClient.GetStacksAsync(parameters, cancellationToken).ConfigureAwait(false);

                return RemotableResult<string>.Success(get.Value);
            }
            catch (HttpClientException exception) when (exception.IsForbidden)
            {
                return RemotableResult<string>.AccessDenied();
            }
        }

        /// <summary>
        /// Uses the same mapping as the parameter-object overload, but builds the query from a
        /// project id and the last applied change-request times.
        /// </summary>
        public async Task<RemotableResult<string>> GetItemStacksResultAsync(string projectId, IDictionary<string, DateTime> lastAppliedChangeRequests)
        {
            try
            {
                var get = await stackPublishClient.GetStacksAsync(new ObjectId(projectId), lastAppliedChangeRequests).ConfigureAwait(false);

                return RemotableResult<string>.Success(get.Value);
            }
            catch (HttpClientException exception) when (exception.IsForbidden)
            {
                return RemotableResult<string>.AccessDenied();
            }
        }

        /// <summary>
        /// Unlike the result-returning overloads, this one lets a forbidden response surface as an
        /// exception.
        /// </summary>
        [Obsolete("Use GetReviewStacksAsync(string projectId, Dictionary lastAppliedChangeRequests) instead. Exists for backwards compatibility with versions 95 and below only")]
        public async Task<string> GetItemStacksAsync(string projectId, IDictionary<string, DateTime> lastAppliedChangeRequests)
        {
            var get = await stackPublishClient.GetStacksAsync(new ObjectId(projectId), lastAppliedChangeRequests).ConfigureAwait(false);
            return get.Value;
        }

        [Obsolete("Use CreateAsync(string argsJson) instead. Exists for backwards compatibility with versions 79 and below only.")]
        public async Task<Tuple<bool, Uri>> CreateAsync(
            string title,
            string projectId,
            string packageFilePath,
            string thumbnailFilePath,
            IProgress<int> progress,
            CancellationToken cancellationToken)
        {
            try
            {
                // Both file lengths are read first, so the combined progress can weight the
                // package and thumbnail uploads by their sizes.
                var packageSize = fileInfoFactory.Create(packageFilePath).Length;
                var thumbnailSize = fileInfoFactory.Create(thumbnailFilePath).Length;
                var uploadProgress = uploadProgressFactory.Create(packageSize, thumbnailSize, progress);

                var reviewItemCreateResponse = await publishClient
                    .CreateAsync(title, product, projectId, packageFilePath, thumbnailFilePath, uploadProgress.PackageProgress, uploadProgress.ThumbnailProgress, cancellationToken)
                    .ConfigureAwait(false);

                // Raises NewReviewItemCreated before the success tuple is returned, so subscribers
                // see the item before the caller does.
                await NotifyNewItemCreatedAsync(reviewItemCreateResponse).ConfigureAwait(false);

                return Tuple.Create(true, reviewItemCreateResponse.Url);
            }
            catch (Exception exception) when (IsRecoverable(exception))
            {
                return Tuple.Create(false, default(Uri));
            }
            finally
            {
                // Runs on every outcome, including a propagating exception, and does not block,
                // because the sync starts in the background.
                UpdateReviewState();
            }
        }

        [Obsolete("Use UpdateAsync(string itemId, string argsJson) instead. Exists for backwards compatibility with versions 79 and below only")]
        public async Task<bool> UpdateAsync(
            string title,
            string itemId,
            string packageFilePath,
            string thumbnailFilePath,
            IProgress<int> progress,
            CancellationToken cancellationToken)
        {
            try
            {
                var packageSize = fileInfoFactory.Create(packageFilePath).Length;
                var thumbnailSize = fileInfoFactory.Create(thumbnailFilePath).Length;
                var uploadProgress = uploadProgressFactory.Create(packageSize, thumbnailSize, progress);
                // Unlike create, a successful update raises no event.
                await publishClient.UpdateAsync(title, itemId, packageFilePath, thumbnailFilePath, uploadProgress.PackageProgress, uploadProgress.ThumbnailProgress, cancellationToken).ConfigureAwait(false);

                return true;
            }
            catch (Exception exception) when (IsRecoverable(exception))
            {
                return false;
            }
            finally
            {
                UpdateReviewState();
            }
        }

        /// <summary>
        /// The task is not awaited or stored, so its errors never reach the caller. After a 30
        /// second delay it runs one synchronization. If that throws for any reason, it starts the
        /// retrying synchronizer instead.
        /// </summary>
        private void UpdateReviewState() => Task
            .Run(async () =>
            {
                try
                {
                    await Task.Delay(SynchronizationDelay).ConfigureAwait(false);
                    await synchronizer.SynchronizeAsync().ConfigureAwait(false);
                }
                catch
                {
                    retryingSynchronizer.Start();
                }
            });

        private async Task NotifyNewItemCreatedAsync(IReviewItemCreateResponse reviewItemCreateResponse)
        {
            // The environment, and with it the base address for the thumbnail URL, comes from the
            // refresh token's token_url entry when present. Otherwise Production is used.
            var tokenInfo = await signIn.GetRefreshTokenData().ConfigureAwait(false);

            var environment = Environment.Production;

            if (tokenInfo.TryGetValue("token_url", out var tokenUrl))
            {
                environment = EnvironmentParser.LoadEnvironmentFromTokenIssuer(tokenUrl.ToString());
            }

            // The event fires only when a handler is attached. The thumbnail URL is the base
            // address and the response's ThumbnailUrl joined as plain strings with no separator
            // added. UpdatedAt is the local UTC time at notification, not a server time, and
            // Platform is fixed to Windows desktop.
            NewReviewItemCreated?.Invoke(this, new ReviewItemMeta
            {
                Id = reviewItemCreateResponse.Id,
                Product = reviewItemCreateResponse.Product,
                ProjectId = reviewItemCreateResponse.ProjectId,
                Title = reviewItemCreateResponse.Title,
                Url = reviewItemCreateResponse.Url,
                UpdatedAt = DateTimeOffset.UtcNow,
                Thumbnail = new ApiAsset { Md5Checksum = reviewItemCreateResponse.ThumbnailMD5CheckSum, Url = new Uri($"{environment.BaseAddress}{reviewItemCreateResponse.ThumbnailUrl}") },
                Platform = new Platform(PlatformOs.Windows, PlatformType.Desktop)
            });
        }

        /// <summary>
        /// Decides which failures the obsolete create and update methods turn into a false result.
        /// </summary>
        private static bool IsRecoverable(Exception exception) => exception is ClientException || exception is System.IO.IOException;
    }
}
