using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api
{
    /// Hides the IdentityModel.Tokens.Jwt.JwtSecurityToken object to make testing easier,
    /// in the case where you need to fake the existence of a JwtSecurityToken instance.
    public interface IJwtSecurityToken
    {
        /// <summary>
        /// Raw claims keyed by claim type.
        /// </summary>
        IDictionary<string, object> Payload { get; }

        /// <summary>
        /// Use GetClaim when the claim must be present.
        /// </summary>
        string GetClaim (string claimType);

        /// <summary>
        /// Use TryGetClaim when the claim may be absent.
        /// </summary>
        string TryGetClaim (string claimType);

        /// <summary>
        /// Reads a claim whose value is itself an object, as a dictionary.
        /// </summary>
        IDictionary<string, object> TryGetClaimAsDictionary (string claimType);
    }
}
