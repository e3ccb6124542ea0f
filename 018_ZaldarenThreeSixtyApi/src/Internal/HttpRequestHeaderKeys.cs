
namespace Zaldaren.ThreeSixty.Api.Internal
{
    /// <summary>
    /// Names of request headers.
    /// </summary>
    internal static class HttpRequestHeaderKeys
    {
        //'Zaldaren.Http.HttpRequestHeaderKeys.Authorization' header is used for oidc tokens currently...

        public const string Accept = "Accept";

        /// Custom header we manage instead of using the User-Agent header for..
        /// couple reasons. Customer firewalls, security teams don't allow mayflies
        /// and locked down environments allow a single whitelisted User-Agent with
        /// no leading or trailing 360/Zaldaren strings.
        ///
        /// Clients that currently uses these headers at this time: 360Core, Connect
        public const string ZaldarenClient = "X-Zaldaren-Client";

        /// <summary>
        /// The constant named ETag actually holds If-None-Match, which is sent for conditional
        /// GETs.
        /// </summary>
        public const string ETag = "If-None-Match";
        /// <summary>
        /// Sent on writes so the server rejects them when the stored version has changed.
        /// </summary>
        public const string IfMatch = "If-Match";
    }
}
