/*
 * Answers whether the current session's user is a credit purchaser, and keeps one cached answer
 * per session. A session observable feeds OnSessionChanged, which swaps the session and drops the
 * cache under sessionLock. GetAsync reads both under the same lock, then checks the test override,
 * then the cache, then calls growth. It stores the result only if the session is still the one it
 * started with. The override is never cached, so a change to it takes effect on the next call.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.Growth;

namespace Zaldaren.ThreeSixty.Remoting.Client.Internal
{
    public sealed class CreditPurchaserService : ICreditPurchaserService, IDisposable
    {
        /// <summary>
        /// Guards session and cached together, so a session change and a cache write cannot
        /// interleave.
        /// </summary>
        private readonly object sessionLock = new();
        private ISession session;
        private CreditPurchaserIdentity cached;
        private readonly IDisposable sessionObservableSubscription;
        private readonly IGrowth growth;
        private readonly ILocalizationTestOverrideRegistry overrideRegistry;

        public CreditPurchaserService(IObservable<ISession> sessionObservable, IGrowth growth, ILocalizationTestOverrideRegistry overrideRegistry)
        {
            this.growth = growth;
            this.overrideRegistry = overrideRegistry;

            sessionObservableSubscription = sessionObservable.Subscribe(OnSessionChanged);
        }

        public void Dispose() => sessionObservableSubscription?.Dispose();

        public async Task<CreditPurchaserIdentity> GetAsync(CancellationToken cancellationToken = default)
        {
            ISession requestSession;
            CreditPurchaserIdentity cachedValue;

            lock (sessionLock)
            {
                requestSession = session;
                cachedValue = cached;
            }

            var purchaserOverride = GetPurchaserOverride();
            if (purchaserOverride.HasValue)
            {
                // Both flags mirror the one override value. The subscription id comes from the
                // snapshotted session, which may be null.
                return new CreditPurchaserIdentity
                {
                    IsPurchaser = purchaserOverride.Value,
                    SelfServiceCheckoutEnabled = purchaserOverride.Value,
                    SubscriptionId = requestSession?.SubscriptionId,
                    WasFetched = true
                };
            }

            // A non-null cache is returned as is, whatever its WasFetched value.
            if (cachedValue != null)
            {
                return cachedValue;
            }

            CreditPurchaserIdentity fetched;
            try
            {
                fetched = await growth.GetCreditPurchaserAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
            {
                // Reached for any failure except an OperationCanceledException raised while the
                // caller's token is cancelled, which propagates instead.
                fetched = CreditPurchaserIdentity.Unknown;
            }

            lock (sessionLock)
            {
                // A session switch during the await means the answer belongs to the old session,
                // so it is returned as Unknown and not cached.
                if (requestSession != session)
                {
                    return CreditPurchaserIdentity.Unknown;
                }

                // A concurrent call may have filled the cache meanwhile. A result with WasFetched
                // false never displaces a cached one with WasFetched true; in every other pairing
                // the newer result wins.
                if (cached == null || !cached.WasFetched || fetched.WasFetched)
                {
                    cached = fetched;
                }

                return cached;
            }
        }

        private void OnSessionChanged(ISession newSession)
        {
            lock (sessionLock)
            {
                session = newSession;
                cached = null;
            }
        }

        private bool? GetPurchaserOverride()
        {
            if (!Features.LocalizationTestOrcaOverride.IsAvailable())
            {
                return null;
            }

            return overrideRegistry.Read()?.IsNovaCreditPurchaser;
        }
    }
}
