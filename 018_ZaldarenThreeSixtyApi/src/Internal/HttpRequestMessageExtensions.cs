/*
 * Builds a new HttpRequestMessage that copies the method, URI, version, properties, headers and
 * content of an existing one, so an equivalent request can be sent again.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.Net.Http;

    internal static class HttpRequestMessageExtensions
    {
        public static HttpRequestMessage Recreate(this HttpRequestMessage request)
        {
            IRecreatableContent recreatableContent = request.Content as IRecreatableContent;
            // Content that does not implement IRecreatableContent cannot be copied, so the method
            // throws. A request with no content passes this check and gets null content.
            if (request.Content != null && recreatableContent == null)
            {
                throw new InvalidOperationException("content must be recreatable to support recreating the request");
            }

            var result = new HttpRequestMessage(request.Method, request.RequestUri)
            {
                Content = recreatableContent == null
                    ? null
                    : recreatableContent.Recreate(),
                Version = request.Version
            };
            foreach (var p in request.Properties)
            {
                result.Properties.Add(p);
            }

            foreach (var header in request.Headers)
            {
                // TryAddWithoutValidation copies each header's values as they are and skips a
                // header it cannot add instead of throwing.
                result.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return result;
        }
    }
}
