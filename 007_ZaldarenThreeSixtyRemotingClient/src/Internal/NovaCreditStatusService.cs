/*
 * Fetches the credit status on demand, with no caching. When the feature is available and the test
 * override has a status set, that status is returned with WasFetched true. Otherwise the call
 * snapshots the session and awaits the client. It reports Offline if the session changed meanwhile
 * or if the call failed. Cancellation of the caller's own token propagates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.NovaCredits;

namespace Zaldaren.ThreeSixty.Remoting.Client.Internal
{
    public class NovaCreditStatusService : INovaCreditStatusService, IDisposable
    {
        /// <summary>
        /// Replaced by the subscription whenever the observable emits, and read without a lock by
        /// RefreshAsync.
        /// </summary>
        private ISession session;
        private readonly IDisposable sessionObservableSubscription;
        private readonly INovaCreditStatusClient novaCreditStatusClient;
        private readonly ILocalizationTestOverrideRegistry overrideRegistry;

        public NovaCreditStatusService(IObservable<ISession> sessionObservable,
            INovaCreditStatusClient novaCreditStatusClient,
            ILocalizationTestOverrideRegistry overrideRegistry)
        {
            this.novaCreditStatusClient = novaCreditStatusClient;
            this.overrideRegistry = overrideRegistry;

            sessionObservableSubscription = sessionObservable.Subscribe(newSession => session = newSession);
        }

        public async Task<NovaCreditStatusResult> RefreshAsync(CancellationToken cancellationToken = default)
        {
            var novaCreditStatusOverride = GetNovaCreditStatusOverride();
            if (novaCreditStatusOverride.HasValue)
            {
                return new NovaCreditStatusResult
                {
                    Status = novaCreditStatusOverride.Value,
                    WasFetched = true
                };
            }

            var requestSession = session;
            try
            {
                var result = await novaCreditStatusClient.GetNovaCreditStatusAsync(cancellationToken)
                    .ConfigureAwait(false);

                if (!ReferenceEquals(requestSession, session))
                {
                    // A different session object means the status describes the previous session,
                    // so Offline is returned in its place.
                    return NovaCreditStatusResult.Offline;
                }

                return result;
            }
            catch (Exception ex) when (ex is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
            {
                // Any failure becomes Offline, including a cancellation that the passed token did
                // not cause.
                return NovaCreditStatusResult.Offline;
            }
        }

        public void Dispose() => sessionObservableSubscription?.Dispose();

        private NovaCreditStatus? GetNovaCreditStatusOverride()
        {
            if (!Features.LocalizationTestOrcaOverride.IsAvailable())
            {
                return null;
            }

            return overrideRegistry.Read()?.NovaCreditStatus;
        }
    }
}
