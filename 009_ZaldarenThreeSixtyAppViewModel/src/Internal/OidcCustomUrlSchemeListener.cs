namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using Zaldaren.Configuration;
using Threading;

using System;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Oidc listener using a Custom URL Scheme rather than a Loopback Listener.
/// </summary>
internal sealed class OidcCustomUrlSchemeListener : IOidcLoopbackListener
{
    private readonly IOidcConfig oidcConfig;
    private readonly IOidcData data;

    public OidcCustomUrlSchemeListener(IOidcConfig oidcConfig, IOidcData data)
    {
        this.oidcConfig = oidcConfig;
        this.data = data;
    }

    public (string RedirectUri, Task<string> WaitForCallbackAsync) StartListening(CancellationToken cancellationToken)
    {
        // Switching the response mode and calling UpdateConfig raises the config update, which
        // rebuilds the client before the login is prepared.
        this.oidcConfig.ResponseMode = this.oidcConfig.CustomUrlResponseMode;
        this.oidcConfig.UpdateConfig();
        // Clears any earlier callback so a stale reply is not returned to this login.
        this.data.ResetTaskAsync().Forget();
        return (this.oidcConfig.CustomSchemeRedirectUri, this.ParseDataAsync(cancellationToken));
    }

    private async Task<string> ParseDataAsync(CancellationToken cancellationToken)
    {
        using var timeoutCts = new CancellationTokenSource(this.oidcConfig.TimeoutMs);
        using var linkedCts =
           CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);
        // Cancellation by the caller or the timeout also cancels the pending callback wait instead
        // of leaving it hanging.
        using var registration = linkedCts.Token.Register(() => this.data.CancelTaskAsync().Forget());
        try
        {
            var archUrl = await this.data.ServerCallbackTaskAsync().ConfigureAwait(false);

            var allArgs = archUrl.Split(',');
            // A callback that arrives just as cancellation fires is still treated as cancelled.
            linkedCts.Token.ThrowIfCancellationRequested();  // just checks if it needs to cancel

            // Use the relevant callback
            if (allArgs.Length >= this.oidcConfig.RelevantCallbackArg + 1)
            {
                // Remove the OIDC URL since we don't need it
                var relevantUrl = allArgs[this.oidcConfig.RelevantCallbackArg].Substring(this.oidcConfig.CustomSchemeResponseFormat.Length);
                // The callback is split on commas; e.g. with RelevantCallbackArg 1 and
                // "a,xCode=1", the second part minus the prefix length becomes the result.
                return LowercaseOidcArgs(relevantUrl);
            }
        }
        catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested)
        {
            // Only a timeout is turned into TimeoutException; cancellation by the caller
            // propagates unchanged.
            throw new TimeoutException("Timeout while waiting for OIDC Custom URL Scheme callback");
        }

        // Too few comma-separated parts yields an empty string rather than an exception.
        return string.Empty;
    }

    /// <summary>
    /// Lowercases parameters returned by the Custom URL Scheme, to ensure parity with the response params that IdentityModelOidClient expects (lowercase).
    /// </summary>
    private static string LowercaseOidcArgs(string data)
    {
        return data.Replace("Code=", "code=").Replace("State=", "state=");
    }
}
