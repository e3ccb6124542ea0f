using Microsoft.IdentityModel.Tokens;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api
{
    /// Wraps System.IdentityModel.Tokens.JwtSecurityTokenHandler.ValidateToken
    /// to hide the creation of the SecurityToken out parameter
    public interface IJwtValidator
    {
        /// <summary>
        /// Throws when validation fails. The validated token is only usable after the call returns
        /// normally.
        /// </summary>
        void Validate (string token, IEnumerable<SecurityKey> issuerSigningKeys, out SecurityToken validatedSecurityToken);

        /// <summary>
        /// Checks the nonce claim in an already decoded payload against the value sent with the
        /// sign-in request.
        /// </summary>
        void VerifyNonce (IDictionary<string, object> tokenPayload, string expectedNonce);
    }
}
