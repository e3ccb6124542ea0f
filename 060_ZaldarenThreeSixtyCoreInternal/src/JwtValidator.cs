/*
 * Checks a JWT's signature and lifetime against the given keys while leaving issuer, audience and
 * replay unchecked, and separately compares the nonce claim with an expected value. Any validation
 * failure surfaces as SecurityTokenValidationException.
 */
using Zaldaren.ThreeSixty.Api;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace Zaldaren.ThreeSixty.Core.Internal
{
	internal sealed class JwtValidator : IJwtValidator
	{
		public void Validate(string token, IEnumerable<SecurityKey> issuerSigningKeys, out SecurityToken validatedSecurityToken)
		{
			try
			{
				var jwtHandler = new JwtSecurityTokenHandler();

				// Clearing the map keeps claim names as they appear in the token, such as "sub",
				// instead of turning them into long claim type URIs.
				jwtHandler.InboundClaimTypeMap.Clear();

				var validationParameters = new TokenValidationParameters()
				{
					ValidateActor = false,
					ValidateAudience = false,
					ValidateIssuer = false,
					ValidateIssuerSigningKey = false,
					ValidateLifetime = true,
					ValidateTokenReplay = false,
					IssuerSigningKeys = issuerSigningKeys,
				};

				jwtHandler.ValidateToken(token, validationParameters, out validatedSecurityToken);
			}
			catch (Exception ex)
			{
				throw new SecurityTokenValidationException("Exception during token validation", ex);
			}
		}

		public void VerifyNonce(IDictionary<string, object> tokenPayload, string expectedNonce)
		{
			// identity model token validator leaves verifying nonce to the caller

			if (String.IsNullOrEmpty(expectedNonce))
			{
				// No expected nonce means the check is skipped, even when the token carries one.
				return;
			}

			string actualNonce = tokenPayload.TryGetValue("nonce", out var actualNonceRaw) ? actualNonceRaw?.ToString() : null;

			if (!string.Equals(actualNonce, expectedNonce, StringComparison.Ordinal))
			{
				var message = $"Security token nonce mismatch: expected '{expectedNonce}', actual '{actualNonce}'";
				throw new SecurityTokenValidationException(message);
			}
		}
	}
}
