using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Exchanges a cold-start callback's code through the service's sign-in, trying again after a
/// transport failure (<see cref="MaximumAttempts"/> in all, <see cref="RetryDelay"/> apart).
/// </summary>
public sealed class OidcColdStartCodeExchanger : IOidcColdStartCodeExchanger
{
    internal const int MaximumAttempts = 3;
    internal static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(2);

    private readonly ISignIn signIn;
    private readonly ILogger logger;

    public OidcColdStartCodeExchanger(ISignIn signIn, ILogger logger)
    {
        this.signIn = signIn;
        this.logger = logger;
    }

    public async Task<ISession?> ExchangeWithRetryAsync(string code, PendingSignInState pending, CancellationToken cancellationToken)
    {
        for (int attempt = 1; ; attempt++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                return await signIn.ExchangeCodeAsync(code, pending.CodeVerifier, pending.RedirectUri).ConfigureAwait(false);
            }
            catch (Exception ex) when (attempt < MaximumAttempts && (ex is HttpRequestException || ex is TimeoutException || ex is TaskCanceledException && !cancellationToken.IsCancellationRequested))
            {
                logger.Warning(ex, "OIDC cold-start code exchange failed (attempt {Attempt} of {MaximumAttempts}); trying again", attempt, MaximumAttempts);
                await Task.Delay(RetryDelay, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
