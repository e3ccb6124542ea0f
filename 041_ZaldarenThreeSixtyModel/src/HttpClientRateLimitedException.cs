/*
 * Represents a 429 response that also records the X-RateLimit-Reset header as a nullable integer.
 * Zero means locked out and yields no reset time. Any other value becomes a time through
 * CommonUtils.EpochToDateTime, and a missing or non-integer header leaves both unset. The header
 * value round-trips through runtime serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public sealed class HttpClientRateLimitedException : HttpClientException
{
    private const string RateLimitResetHeaderKey = "X-RateLimit-Reset";

    private readonly int? rateLimitResetHeader;

    public bool IsLockedOut => rateLimitResetHeader == 0;
    /// <summary>
    /// For example, a header of "0" gives IsLockedOut true and null here, while an absent header
    /// gives false and null.
    /// </summary>
    public DateTimeOffset? RateLimitReset => IsLockedOut || !rateLimitResetHeader.HasValue
                                                 ? null
                                                 : CommonUtils.EpochToDateTime(rateLimitResetHeader.Value);

    public HttpClientRateLimitedException(HttpHeaders httpHeaders) : base((HttpStatusCode)429)
    {
        // GetHeaderValues returns null when the header is absent, so ?. skips SingleOrDefault. If
        // the header holds more than one value, SingleOrDefault throws.
        var rateLimitResetHeaderValue = GetHeaderValues(httpHeaders, RateLimitResetHeaderKey)?.SingleOrDefault();
        if (rateLimitResetHeaderValue != null && int.TryParse(rateLimitResetHeaderValue, out var intRateLimitResetHeader))
        {
            rateLimitResetHeader = intRateLimitResetHeader;
        }
    }

    public HttpClientRateLimitedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // Reads the field back under the same key that GetObjectData writes.
        rateLimitResetHeader = (int?)info.GetValue("rateLimitResetHeader", typeof(int?));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("rateLimitResetHeader", rateLimitResetHeader);
    }

    public override string ToString() =>
        $"{base.ToString()}\nRate Limit Reset Header: {rateLimitResetHeader}";

    private static IEnumerable<string> GetHeaderValues(HttpHeaders httpHeaders, string key)
    {
        return !httpHeaders.TryGetValues(key, out var headerValues)
                   ? null
                   : headerValues;
    }
}
