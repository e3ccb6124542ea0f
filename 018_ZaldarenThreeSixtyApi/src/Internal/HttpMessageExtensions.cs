/*
 * Renders HTTP requests and responses as multi-line text for logs: the start line, the message and
 * content headers, then the body. Authorization header values are replaced with a placeholder.
 * JSON bodies are pretty-printed, JWT bodies are shown only outside production builds, and any
 * other body is shown as a byte count. Any failure while reading a body becomes a placeholder
 * string instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal static class HttpMessageExtensions
    {
        /// <summary>
        /// The header name match ignores case, so "authorization" is sanitised too.
        /// </summary>
        private static readonly HashSet<string> HeadersWithSensitiveData = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) {"Authorization"};

        public static async Task<string> FormatAsync(this HttpRequestMessage request, bool isProductionBuild)
        {
            var message = new System.Text.StringBuilder();
            message.AppendLine().AppendLine($"{request.Method} {request.RequestUri.OriginalString}").AppendLine().AppendHeaders(request.Headers, request.Content);
            // Bodies of GET requests are not formatted.
            if (request.Method != HttpMethod.Get)
            {
                var body = await FormatContentAsync(request.Content, isProductionBuild).ConfigureAwait(false);
                message.AppendLine().AppendLine(body ?? "");
            }

            return message.ToString();
        }

        public static async Task<string> FormatAsync(this HttpResponseMessage response, bool isProductionBuild)
        {
            var message = new System.Text.StringBuilder();
            message.AppendLine().AppendLine($"{(int) response.StatusCode} {response.ReasonPhrase}").AppendLine().AppendHeaders(response.Headers, response.Content).AppendLine();
            var body = await FormatContentAsync(response.Content, isProductionBuild).ConfigureAwait(false);
            message.AppendLine(body ?? "");
            return message.ToString();
        }

        private static System.Text.StringBuilder AppendHeaders(this System.Text.StringBuilder builder, System.Net.Http.Headers.HttpHeaders headers, HttpContent content)
        {
            // Content headers such as Content-Type follow the message headers, and null content
            // adds none.
            foreach (var header in headers.Union(content?.Headers ?? Enumerable.Empty<KeyValuePair<string, IEnumerable<string>>>()))
            {
                builder.AppendLine(HeaderToString(header));
            }

            return builder;
        }

        private static string HeaderToString(KeyValuePair<string, IEnumerable<string>> header)
        {
            // Multiple values of one header are joined with single spaces.
            return HeadersWithSensitiveData.Contains(header.Key) ? $"{header.Key}: <sanitized>" : $"{header.Key}: {string.Join(" ", header.Value)}";
        }

        private static async Task<string> FormatContentAsync(HttpContent content, bool isProductionBuild)
        {
            if (content == null) return "<null>";
            try
            {
                // A missing Content-Length counts as 0, so JSON content of unknown length falls
                // through to "<0 bytes>".
                var length = content.Headers?.ContentLength ?? 0L;
                var mediaType = content.Headers?.ContentType?.MediaType;
                // The match is ordinal and case-sensitive on the media type, so both
                // "application/json" and "application/problem+json" qualify.
                if (mediaType?.Contains("json", StringComparison.Ordinal) == true && length != 0)
                {
                    var body = await ExtractBodyAsync(content).ConfigureAwait(false);
                    return string.IsNullOrEmpty(body) ? "<empty>" : JToken.Parse(body).ToString(Newtonsoft.Json.Formatting.Indented);
                }

                if (!isProductionBuild && mediaType?.Contains("jwt", StringComparison.Ordinal) == true)
                {
                    var body = await ExtractBodyAsync(content).ConfigureAwait(false);
                    return string.IsNullOrEmpty(body) ? "<empty>" : body;
                }

                return $"<{length} bytes>";
            }
            catch (Exception ex)
            {
                // Invalid JSON from JToken.Parse also ends up here, so formatting a message never
                // throws because of its body.
                return $"<exception occured '{ex.Message}'>";
            }
        }

        private static async Task<string> ExtractBodyAsync(HttpContent content)
        {
            // Buffering first lets the content be read again after it is logged.
            await content.LoadIntoBufferAsync().ConfigureAwait(false);
            using (var stream = await content.ReadAsStreamAsync().ConfigureAwait(false))
            using (var reader = new StreamReader(stream))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }
    }
}
