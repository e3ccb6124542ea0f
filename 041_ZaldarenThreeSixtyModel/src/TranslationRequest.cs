/*
 * Holds a translation request with camelCase JSON names and MessagePack keys taken from member
 * names. Its timestamps are kept as strings, its setters are private, and Expired is worked out
 * from ExpiresAt rather than stored.
 */
using MessagePack;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

#nullable enable

namespace Zaldaren.ThreeSixty.Model
{
    [Serializable, MessagePackObject(true)]
    public sealed partial class TranslationRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; private set; } = default!;

        [JsonProperty("subscriptionId")]
        public string SubscriptionId { get; private set; } = default!;

        [JsonProperty("translationProgress")]
        public List<TranslationProgress> TranslationProgresses { get; private set; } = default!;

        [JsonProperty("translationRequestId")]
        public string TranslationRequestId { get; private set; } = default!;

        [JsonProperty("createdAt")]
        public string CreatedAt { get; private set; } = default!;

        [JsonProperty("updatedAt")]
        public string UpdatedAt { get; private set; } = default!;

        [JsonProperty("expiresAt")]
        public string ExpiresAt { get; private set; } = default!;

        [JsonProperty("isSettled")]
        public bool IsSettled { get; private set; } = default!;

        /// <summary>
        /// A missing or unparseable ExpiresAt counts as expired. Otherwise the parsed time is
        /// compared with local DateTime.Now, so a value one minute in the past yields true.
        /// </summary>
        [JsonIgnore, IgnoreMember]
        public bool Expired => !DateTime.TryParse(ExpiresAt, out var date) || date < DateTime.Now;
    }
}
