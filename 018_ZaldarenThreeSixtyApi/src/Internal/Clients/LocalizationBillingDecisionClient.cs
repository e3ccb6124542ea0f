using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.BillingDecision;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Asks the translation service how translating and publishing are billed for the signed-in
    /// user. It reports only what the server decides; a value it does not know is an error.
    /// </summary>
    internal sealed class LocalizationBillingDecisionClient : ILocalizationBillingDecisionClient
    {
        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ISubscriptionClient subscriptionClient;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public LocalizationBillingDecisionClient(IAuthenticatedClient client, IApiUris apiUris, ISubscriptionClient subscriptionClient)
        {
            this.client = client;
            this.apiUris = apiUris;
            this.subscriptionClient = subscriptionClient;
        }

        public async Task<TranslationBillingDecisionResult> GetTranslationDecisionAsync(CancellationToken cancellationToken = default)
        {
            var body = new TranslationBillingDecisionRequestBody { UserId = subscriptionClient.AuthenticatedUserId };
            var response = await client.PostAsync<TranslationBillingDecisionResponseBody>(apiUris.TranslateBillingDecision, body, serializer, cancellationToken).ConfigureAwait(false);

            return new TranslationBillingDecisionResult { CreditSystem = Parse<LocalizationCreditSystem>(response.Value?.CreditSystem), WasFetched = true };
        }

        public async Task<PublishBillingDecisionResult> GetPublishDecisionsAsync(string courseId, IReadOnlyList<BillingDecisionLanguagePair> languages, CancellationToken cancellationToken = default)
        {
            var body = new PublishBillingDecisionRequestBody
            {
                UserId = subscriptionClient.AuthenticatedUserId,
                CourseId = courseId,
                Languages = languages.Select(pair => new BillingDecisionLanguagePairBody(pair.SourceLanguageTag, pair.TargetLanguageTag, pair.TranscriptIds)).ToList(),
            };
            var response = await client.PostAsync<PublishBillingDecisionResponseBody>(apiUris.TranslateBillingDecision, body, serializer, cancellationToken).ConfigureAwait(false);

            var decisions = (response.Value?.Results ?? new List<PublishBillingDecisionResponseEntry>())
                .Select(entry => new PublishBillingDecision(entry.SourceLanguageTag, entry.TargetLanguageTag, Parse<LocalizationBillingResult>(entry.BillingResult)))
                .ToList();
            return new PublishBillingDecisionResult { Decisions = decisions, WasFetched = true };
        }

        private static T Parse<T>(string value) where T : struct, System.Enum =>
            ApiStringValues.TryParse(value ?? string.Empty, out T result) ? result : throw new UnknownLocalizationBillingValueException(value);
    }
}
