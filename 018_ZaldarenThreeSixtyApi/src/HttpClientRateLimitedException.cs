/*
 * Represents an HTTP 429 response and keeps the X-RateLimit-Reset header value, parsed as an
 * integer. The constructor reads that header from the response headers. RateLimitReset converts
 * the value through EpochToDateTime, and a value of 0 counts as a lockout with no reset time. The
 * parsed value is serialized next to the base status code.
 */
namespace Zaldaren.ThreeSixty.Api
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http.Headers;
    using System.Runtime.Serialization;

    [Serializable]
    public sealed class HttpClientRateLimitedException : HttpClientException
    {
        private const string RateLimitResetHeaderKey = "X-RateLimit-Reset";

        private readonly int? rateLimitResetHeader;
        /// <summary>
        /// Only a value of exactly 0 means locked out; a missing or unparsable header leaves null,
        /// which is not a lockout.
        /// </summary>
        public bool IsLockedOut => this.rateLimitResetHeader == 0;

        /// <summary>
        /// Null when locked out or when there is no value; for example a header of 0 gives null,
        /// and any other integer is converted.
        /// </summary>
        public DateTimeOffset? RateLimitReset =>
            this.IsLockedOut
                ? null
                : this.rateLimitResetHeader.HasValue
                    ? (DateTimeOffset?) this.rateLimitResetHeader.Value.EpochToDateTime()
                    : null;

        public HttpClientRateLimitedException(HttpHeaders httpHeaders) : base((HttpStatusCode) 429)
        {
            // SingleOrDefault throws if the header holds more than one value; an absent header
            // yields null.
            var rateLimitResetHeaderValue =
                GetHeaderValues(httpHeaders, RateLimitResetHeaderKey)?.SingleOrDefault();

            // A value that is not an integer leaves the field null instead of failing
            // construction.
            if (rateLimitResetHeaderValue != null && int.TryParse(rateLimitResetHeaderValue, out var rateLimitResetHeaderInt))
            {
                this.rateLimitResetHeader = rateLimitResetHeaderInt;
            }
        }

        public HttpClientRateLimitedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Read as a nullable int so that a missing reset value round-trips as null.
            this.rateLimitResetHeader = (int?) info.GetValue(nameof(rateLimitResetHeader), typeof(int?));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(nameof(rateLimitResetHeader), this.rateLimitResetHeader);
        }

        public override string ToString()
        {
            return string.Format(
                "{0}\nRate Limit Reset Header: {1}",
                base.ToString(),
                this.rateLimitResetHeader);
        }

        private static IEnumerable<string> GetHeaderValues(HttpHeaders httpHeaders, string key)
        {
            return httpHeaders.TryGetValues(key, out var headerValues)
                ? headerValues
                : null;
        }
    }
}
