using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Zaldaren.ThreeSixty.Api;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// The claims of a read JWT; object claims stay JSON objects.
    /// </summary>
    internal sealed class JwtToken : IJwtSecurityToken
    {
        public JwtToken(IDictionary<string, object> payload)
        {
            Payload = payload;
        }

        public IDictionary<string, object> Payload { get; }

        public string GetClaim(string claimType) => Payload[claimType]?.ToString();

        public string TryGetClaim(string claimType) => Payload.TryGetValue(claimType, out var value) ? value?.ToString() : null;

        public IDictionary<string, object> TryGetClaimAsDictionary(string claimType) =>
            Payload.TryGetValue(claimType, out var value) && value is JObject claim ? claim.ToObject<Dictionary<string, object>>() : null;
    }
}
