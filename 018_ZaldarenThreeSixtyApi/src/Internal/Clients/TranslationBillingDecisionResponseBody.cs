/*
 * Response body carrying the credit system chosen for billing.
 */
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal record TranslationBillingDecisionResponseBody
    {
        public string CreditSystem { get; init; }
    }
}
