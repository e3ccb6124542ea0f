/*
 * Waits for an OIDC callback that arrives through a custom URL scheme instead of a local HTTP
 * server. StartListening switches the shared config to the custom-URL response mode, resets the
 * data source and returns the scheme redirect URI with a task that splits the server callback on
 * commas and normalizes the configured argument. A timeout becomes TimeoutException, while caller
 * cancellation passes through.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Configuration;
using Serilog;

namespace ElbeLia.Internal.SignIn
{
    internal sealed class StorylineOidcCustomUrlSchemeListener : IStorylineOidcLoopbackListener
    {
        private readonly IOidcConfig oidcConfig;
        private readonly IOidcData data;
        private readonly ILogger logger;

        public StorylineOidcCustomUrlSchemeListener(
            IOidcConfig oidcConfig,
            IOidcData data,
            ILogger logger)
        {
            this.oidcConfig = oidcConfig;
            this.data = data;
            this.logger = logger;
        }

        public (string RedirectUri, Task<string> CallbackTask) StartListening(CancellationToken cancellationToken)
        {
            oidcConfig.ResponseMode = oidcConfig.CustomUrlResponseMode;
            // The reset is not awaited; the callback task below starts right after it.
            data.ResetTaskAsync().Forget();

            return (oidcConfig.CustomSchemeRedirectUri, ParseDataAsync(cancellationToken));
        }

        private async Task<string> ParseDataAsync(CancellationToken cancellationToken)
        {
            using var timeoutCts = new CancellationTokenSource(oidcConfig.TimeoutMs);
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);
            // Either a timeout or caller cancellation cancels the pending data task, so the await
            // below cannot hang.
            using var registration = linkedCts.Token.Register(() => data.CancelTaskAsync().Forget());

            string[] dataArray;
            try
            {
                dataArray = (await data.ServerCallbackTaskAsync().ConfigureAwait(false)).Split(',');

                // Data that arrived after cancellation is discarded; the filter below maps only a
                // timeout to TimeoutException.
                linkedCts.Token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested)
            {
                throw new TimeoutException("Timeout while waiting for OIDC custom URL scheme callback");
            }

            // For example, RelevantCallbackArg 1 needs at least two comma-separated parts; fewer
            // yields empty, which the sign-in service treats as no session.
            if (dataArray.Length < oidcConfig.RelevantCallbackArg + 1)
            {
                return string.Empty;
            }

            var parsedData = OidcCallbackParser.NormalizeCallbackData(
                dataArray[oidcConfig.RelevantCallbackArg],
                oidcConfig.CustomSchemeResponseFormat);

            logger.Information(
                "Storyline custom URL scheme callback received, data is empty: {IsEmpty}",
                string.IsNullOrWhiteSpace(parsedData));

            return parsedData;
        }
    }
}
