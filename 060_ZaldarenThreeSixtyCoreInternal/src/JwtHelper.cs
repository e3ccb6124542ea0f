using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Zaldaren.ThreeSixty.Api;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Reads the claims of a compact JWT (header.payload.signature). The signature is not checked
    /// here; the token validator does that.
    /// </summary>
    internal sealed class JwtHelper : IJwtHelper
    {
        public IJwtSecurityToken CreateToken(string jwtEncodedString)
        {
            var parts = jwtEncodedString?.Split('.');
            if (parts == null || parts.Length != 3)
            {
                throw new ArgumentException("Not a compact JWT", nameof(jwtEncodedString));
            }

            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            var claims = JsonConvert.DeserializeObject<Dictionary<string, object>>(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            return new JwtToken(claims ?? new Dictionary<string, object>());
        }
    }
}
