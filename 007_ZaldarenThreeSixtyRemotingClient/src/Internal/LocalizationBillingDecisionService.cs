/*
 * Fetches billing decisions for translating and for publishing localized content, with no caching.
 * Each call first checks the test override. When the feature is available and a value is set, the
 * override answers at once with WasFetched true. Otherwise the call snapshots the session, awaits
 * the client, and replaces the reply with Unknown if the session changed during the await.
 * Failures also become Unknown, while cancellation of the caller's own token propagates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.BillingDecision;

namespace Zaldaren.ThreeSixty.Remoting.Client.Internal
{
    public class LocalizationBillingDecisionService : ILocalizationBillingDecisionService, IDisposable
    {
        /// <summary>
        /// Written by the session subscription and read by the fetch methods without a lock. Only
        /// its reference identity is compared, to detect a session switch.
        /// </summary>
        private ISession session;
        private readonly IDisposable sessionObservableSubscription;
        private readonly ILocalizationBillingDecisionClient localizationBillingDecisionClient;
        private readonly ILocalizationTestOverrideRegistry overrideRegistry;

        public LocalizationBillingDecisionService(IObservable<ISession> sessionObservable,
            ILocalizationBillingDecisionClient localizationBillingDecisionClient,
            ILocalizationTestOverrideRegistry overrideRegistry)
        {
            this.localizationBillingDecisionClient = localizationBillingDecisionClient;
            this.overrideRegistry = overrideRegistry;

            // Only records the latest session; there is no cached state to clear.
            sessionObservableSubscription = sessionObservable.Subscribe(newSession => session = newSession);
        }

        public async Task<TranslationBillingDecisionResult> GetTranslationDecisionAsync(CancellationToken cancellationToken = default)
        {
            // Null when the feature is off, when the registry returns no data, or when no credit
            // system is set. Each of these falls through to the client.
            var creditSystemOverride = ReadOverride()?.LocalizationCreditSystem;
            if (creditSystemOverride.HasValue)
            {
                return new TranslationBillingDecisionResult
                {
                    CreditSystem = creditSystemOverride.Value,
                    WasFetched = true
                };
            }

            var requestSession = session;
            try
            {
                var result = await localizationBillingDecisionClient.GetTranslationDecisionAsync(cancellationToken)
                    .ConfigureAwait(false);

                // The comparison is by reference, so a new session object discards the reply even
                // if it is for the same user.
                if (!ReferenceEquals(requestSession, session))
                {
                    return TranslationBillingDecisionResult.Unknown;
                }

                return result;
            }
            catch (Exception ex) when (ex is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
            {
                // Any failure becomes Unknown, including a cancellation that the passed token did
                // not cause.
                return TranslationBillingDecisionResult.Unknown;
            }
        }

        public async Task<PublishBillingDecisionResult> GetPublishDecisionsAsync(string courseId, IReadOnlyList<BillingDecisionLanguagePair> languages, CancellationToken cancellationToken = default)
        {
            // Checked before the override, so a null or empty language list yields Unknown even
            // when an override is set.
            if (languages == null || languages.Count == 0)
            {
                return PublishBillingDecisionResult.Unknown;
            }

            var overrideBillingResult = ReadOverride()?.LocalizationPublishBillingResult;
            if (overrideBillingResult.HasValue)
            {
                // The override yields one decision per language pair, in input order, and each
                // carries the same billing result. For example, two pairs give two decisions with
                // the identical override value.
                var decisions = languages
                    .Select(language => new PublishBillingDecision(
                        language.SourceLanguageTag,
                        language.TargetLanguageTag,
                        overrideBillingResult.Value))
                    .ToList();

                return new PublishBillingDecisionResult
                {
                    Decisions = decisions,
                    WasFetched = true
                };
            }

            var requestSession = session;
            try
            {
                var result = await localizationBillingDecisionClient.GetPublishDecisionsAsync(courseId, languages, cancellationToken).ConfigureAwait(false);

                if (!ReferenceEquals(requestSession, session))
                {
                    return PublishBillingDecisionResult.Unknown;
                }

                return result;
            }
            catch (Exception ex) when (ex is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
            {
                // Same filter as the translation call: only an OperationCanceledException with the
                // passed token cancelled escapes.
                return PublishBillingDecisionResult.Unknown;
            }
        }

        public void Dispose() => sessionObservableSubscription?.Dispose();

        private LocalizationTestOverrideData ReadOverride()
        {
            if (!Features.LocalizationTestOrcaOverride.IsAvailable())
            {
                return null;
            }

            return overrideRegistry.Read();
        }
    }
}
