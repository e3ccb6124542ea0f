using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Partial posted body for billing decisions
    /// </summary>
    internal record BillingDecisionLanguagePairBody(
        string SourceLanguageTag,
        string TargetLanguageTag,
        [property: JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        IReadOnlyList<string> TranscriptIds
    );
}
