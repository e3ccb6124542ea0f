/*
 * Uploads a local file through a Yurl uploader and returns the key from a successful YurlResponse.
 * The uploader is rebuilt whenever the request configuration raises Updated, so it always targets
 * the current BaseAddress. An upload first tries the current OIDC access token. If that attempt
 * gets Unauthorized, the client refreshes the token once and retries, while any other Yurl error
 * fails at once. Failures come back as ClientException, with cancellation by the caller passed
 * through untouched, and a nested Log class sends Yurl's own logging to Serilog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using IdentityModel.Client;
using Serilog;
using YurlDotNet;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    sealed class YurlUploadClient : IUploadClient
    {
        /// <summary>
        /// Handed to the uploader factory on every rebuild, so every uploader uses this five-minute
        /// timeout.
        /// </summary>
        private static readonly TimeSpan UploadTimeout = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Not readonly, because the Updated handler replaces it after construction.
        /// </summary>
        private IYurlUploader yurlUploader;
        private readonly string yurlKeyPrefix;
        private readonly IFileSystem fileSystem;
        private readonly IOidc oidc;
        private readonly IOidcTokenClientFactory oidcTokenClientFactory;
        private readonly ILogger logger;
        /// <summary>
        /// Guards lastReportedValue in UploadAsync, since progress callbacks for one upload may run
        /// on different threads.
        /// </summary>
        private readonly object progressLock = new object();

        public YurlUploadClient(IRequestConfiguration requestConfiguration, IYurlUploaderFactory yurlUploaderFactory,
            string yurlKeyPrefix, IFileSystem fileSystem, IOidc oidc, IOidcTokenClientFactory oidcTokenClientFactory,
            ILogger logger)
        {
            this.yurlKeyPrefix = yurlKeyPrefix;
            this.fileSystem = fileSystem;
            this.oidc = oidc;
            this.oidcTokenClientFactory = oidcTokenClientFactory;
            this.logger = logger;

            // The handler is attached before the first build, and both capture the same
            // configuration and factory, so later Updated events recreate the uploader.
            requestConfiguration.Updated += (sender, args) => CreateYurlUploader(requestConfiguration, yurlUploaderFactory);
            CreateYurlUploader(requestConfiguration, yurlUploaderFactory);
        }

        public async Task<string> UploadFileAsync(string filePath, IProgress<int> progress, CancellationToken cancellationToken)
        {
            // The using declaration keeps the file open for reading until the method ends,
            // including the catch paths; FileShare.Read still lets other readers open it.
            using var file = fileSystem.FileOpen(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                return await UploadAsync(Path.GetFileName(filePath), file, progress, cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException cancelledException)
            {
                // A cancellation the caller asked for is rethrown as is; any other
                // OperationCanceledException is reported as an upload timeout.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw;
                }

                logger.Warning(cancelledException, "Timeout while uploading item to {yurlKeyPrefix}", yurlKeyPrefix);
                throw new ClientException("A timeout occurred while uploading", cancelledException)
                {
                    Data =
                    {
                        { "YurlKeyPrefix", yurlKeyPrefix }
                    }
                };
            }
            catch (Exception ex)
            {
                // A ClientException thrown inside UploadAsync is also caught here, so callers
                // receive it wrapped in a second ClientException that carries YurlKeyPrefix.
                logger.Warning(ex, "Exception while uploading item to {yurlKeyPrefix}", yurlKeyPrefix);
                throw new ClientException("An error occurred while uploading", ex)
                {
                    Data =
                    {
                        { "YurlKeyPrefix", yurlKeyPrefix }
                    }
                };
            }
        }

        private async Task<string> UploadAsync(string fileName, Stream content, IProgress<int> progress, CancellationToken cancellationToken)
        {
            // Shared by both upload attempts, so a retry reports nothing until it passes the
            // highest percentage already reported.
            int? lastReportedValue = null;
            var yurlProgress = new Progress<Tuple<long, long>>(progressTuple =>
            {
                int valueToReport;
                lock (progressLock)
                {
                    // Converts bytes sent over total bytes into a rounded percentage; for example,
                    // 512 of 1024 gives 50.
                    var progressPercentage = (int)Math.Round(progressTuple.Item1 / (float)progressTuple.Item2 * 100f);
                    // Only a strictly higher percentage is reported, so callers see a rising
                    // sequence with no repeats; the first value is always reported, because null
                    // counts as -1.
                    if ((lastReportedValue ?? -1) >= progressPercentage)
                    {
                        return;
                    }

                    lastReportedValue = progressPercentage;
                    valueToReport = progressPercentage;
                }
                // Report is called outside the lock, so the caller's handler never runs while the
                // lock is held.
                progress.Report(valueToReport);
            });
            
            // First attempt: Using existing token without refreshing
            var result = await yurlUploader.UploadAsync(oidc.AccessToken, fileName, content, yurlProgress, cancellationToken)
                .ConfigureAwait(false);
            // Unauthorized only logs at Information level and falls through to the token refresh
            // below; any other YurlError throws at once with the error in Data.
            if (result is YurlError error)
            {
                if (error.ErrorCode != System.Net.HttpStatusCode.Unauthorized)
                {
                    logger.Warning("Unsuccessful status code while uploading to Yurl: {error}", error);
                    throw new ClientException("Unsuccessful status code while uploading to Yurl") { Data = { ["Error"] = error } };
                }
                else
                {
                    logger.Information("Unsuccessful status code while uploading to Yurl: {error}", error);
                }
            } 
            else if (result is YurlResponse response)
            {
                return response.Key;
            }

            // Second attempt: refreshing the token and uploading
            using var oidcTokenClient = oidcTokenClientFactory.Create(oidc.TokenEndpoint);
            var tokenResponse = await oidcTokenClient
                .RequestRefreshTokenAsync(oidc.RefreshToken, cancellationToken: cancellationToken).ConfigureAwait(false);
            // A failed refresh is sent to analytics before the throw, and the token-endpoint error
            // is kept in Data.
            if (tokenResponse.IsError)
            {
                Zaldaren.ThreeSixty.Model.Instances.Analytics.Track("okta-info", new Dictionary<string, object>
                {
                    { "token-refresh-error", $"Error while refreshing token after validation failure: {tokenResponse.Error}" }
                });
                throw new ClientException("Could not refresh token while uploading to Yurl")
                {
                    Data =
                    {
                        { "Error", tokenResponse.Error }
                    }
                };
            }

            // The retry reuses the same stream, progress reporter and cancellation token with the
            // refreshed access token, and it runs only once.
            result = await yurlUploader.UploadAsync(tokenResponse.AccessToken, fileName, content, yurlProgress, cancellationToken).ConfigureAwait(false);
            if (result is YurlResponse response1)
            {
                return response1.Key;
            }

            // Any non-YurlResponse from the retry, including a second Unauthorized, ends here with
            // the raw result in Data.
            throw new ClientException("Unexpected Yurl upload response")
            {
                Data =
                {
                    { "Response", result }
                }
            };
        }

        private void CreateYurlUploader(IRequestConfiguration requestConfiguration, IYurlUploaderFactory yurlUploaderFactory)
        {
            // Each rebuild gets a logger tagged with the IYurlUploader context, wrapped in the Log
            // adapter.
            yurlUploader = yurlUploaderFactory.Create(requestConfiguration.BaseAddress, yurlKeyPrefix, UploadTimeout, new Log(logger.ForContext<IYurlUploader>()));
        }

        /// <summary>
        /// Adapts Yurl's ILog to Serilog, writing every line at Information level with the original
        /// format string and arguments.
        /// </summary>
        sealed class Log : ILog
        {
            private ILogger logger;

            public Log(ILogger logger)
            {
                this.logger = logger;
            }

            public void WriteLine(string formatString, params object[] formatArguments)
            {
                logger.Information(formatString, formatArguments);
            }
        }
    }
}
