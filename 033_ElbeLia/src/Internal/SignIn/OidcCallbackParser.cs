namespace ElbeLia.Internal.SignIn
{
    using System;
    using System.Linq;

    internal static class OidcCallbackParser
    {
        public static string NormalizeCallbackData(string url, string customSchemeResponseFormat)
        {
            var data = url;

            // Strip the custom scheme prefix if present (custom-scheme redirect URI).
            if (!TryStripCustomSchemePrefix(ref data, customSchemeResponseFormat))
            {
                // Strip loopback base URI (e.g., "http://localhost:PORT/sign-in") if present.
                var baseUri = customSchemeResponseFormat.TrimEnd('/');
                // The loopback comparison applies only when the format ends with a slash, so that
                // trimming changed its length.
                if (baseUri.Length < customSchemeResponseFormat.Length &&
                    data.StartsWith(baseUri, StringComparison.OrdinalIgnoreCase))
                {
                    var remainder = data.Substring(baseUri.Length);
                    // The remainder check stops a prefix match like "/sign-in2" from being taken
                    // as the base URI.
                    if (remainder.Length == 0 || remainder[0] == '?' || remainder[0] == '/')
                    {
                        data = remainder;
                    }
                }
            }

            // Strip leading '?' for OIDC parameters; query-form scheme URIs carry parameters after '?'.
            if (data.StartsWith("?", StringComparison.Ordinal))
            {
                data = data.Substring(1);
            }

            // Empty input is returned as is, so an empty callback does not become a lone empty
            // pair.
            if (string.IsNullOrEmpty(data))
            {
                return data;
            }

            // Normalize 'code' and 'state' parameter keys to lowercase (RFC 6749 requirement);
            // some OIDC servers return them in uppercase, causing downstream TryGetValue("code") to fail.
            return string.Join("&", data.Split('&').Select(NormalizePairKey));
        }

        private static bool TryStripCustomSchemePrefix(
            ref string data,
            string customSchemeResponseFormat)
        {
            // Comparison ignores case because scheme and host in the redirect may differ in case
            // from the configured format.
            if (!data.StartsWith(customSchemeResponseFormat, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            data = data.Substring(customSchemeResponseFormat.Length);
            return true;
        }

        private static string NormalizePairKey(string pair)
        {
            var equalsIndex = pair.IndexOf('=');
            // Pairs with no '=' or starting with '=' have no usable key and pass through
            // unchanged.
            if (equalsIndex <= 0)
            {
                return pair;
            }

            var key = pair.Substring(0, equalsIndex);
            // The value keeps its leading '=' so it can be appended directly to the normalized
            // key.
            var value = pair.Substring(equalsIndex);

            if (key.Equals("code", StringComparison.OrdinalIgnoreCase))
            {
                return "code" + value;
            }

            if (key.Equals("state", StringComparison.OrdinalIgnoreCase))
            {
                return "state" + value;
            }

            return pair;
        }

        /// <summary>
        /// Parses form_post response data.
        /// The data is URL-encoded form parameters (code, state).
        /// Returns the code value and the state value.
        /// </summary>
        /// <param name="data">Raw form data string.</param>
        public static (string accessToken, string state) ParseFormPostResponse(string data)
        {
            // Only the first '=' splits a pair, so values containing '=' stay intact; pairs
            // without '=' are dropped, and duplicate keys keep their first value.
            var parameters = data
                .Split('&')
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .Where(parts => parts.Length == 2)
                .Select(parts => (Key: Uri.UnescapeDataString(parts[0]), Value: Uri.UnescapeDataString(parts[1])))
                .GroupBy(pair => pair.Key, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => group.First().Value, StringComparer.OrdinalIgnoreCase);

            // Missing code or state leaves that tuple item null rather than throwing.
            parameters.TryGetValue("code", out var code);
            parameters.TryGetValue("state", out var state);

            return (code, state);
        }
    }
}
