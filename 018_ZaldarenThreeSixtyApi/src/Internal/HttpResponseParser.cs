/*
 * Reads an HTTP response body as a string and deserializes it with the given serializer. It
 * returns the typed value together with the raw text, the ETag, the numeric status code and the
 * request URI, so callers keep the diagnostics even when decoding fails.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.Net.Http;
    using System.Reactive.Threading.Tasks;
    using System.Runtime.Serialization;
    using System.Threading.Tasks;

    using Zaldaren.IO;

    using Serilog;

    internal sealed class HttpResponseParser : IHttpResponseParser
    {
        private readonly ILogger logger;

        public HttpResponseParser(ILogger logger)
        {
            this.logger = logger;
        }

        public async Task<IDiagnosticJsonResponse<T>> ParseAsync<T>(
            HttpResponseMessage response,
            ISerializer serializer)
        {
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            T deserializedObject;
            try
            {
                // A null or empty body gives default(T) without calling the serializer. For
                // example, an empty 204 response gives null for a reference type.
                deserializedObject = string.IsNullOrEmpty(content) ? default(T) : serializer.Deserialize<T>(content);
            }
            catch (ArgumentException ex)
            {
                // A decode failure is logged and turned into default(T) instead of propagating, so
                // the raw content and status still reach the caller.
                this.logger.Error(ex, "Caught ArgumentException attempting to decode response");
                deserializedObject = default(T);
            }
            catch (SerializationException ex)
            {
                this.logger.Error(ex, "Caught SerializationException attempting to decode response");
                deserializedObject = default(T);
            }

            // The ETag tag is null when the response has none. A relative request URI is reported
            // by its original string, because Uri.AbsoluteUri throws on relative URIs.
            return new DiagnosticJsonResponse<T>(
                deserializedObject,
                content,
                response.Headers.ETag?.Tag,
                (int)response.StatusCode,
                response.RequestMessage.RequestUri.IsAbsoluteUri
                    ? response.RequestMessage.RequestUri.AbsoluteUri
                    : response.RequestMessage.RequestUri.OriginalString);
        }
    }
}
