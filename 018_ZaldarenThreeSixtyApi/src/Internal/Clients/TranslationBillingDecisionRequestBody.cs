/*
 * Request body that asks for a billing decision for one user's translation.
 */
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal record TranslationBillingDecisionRequestBody
    {
        public string Operation { get; } = "translation";
        public string UserId { get; init; }
    }
}
