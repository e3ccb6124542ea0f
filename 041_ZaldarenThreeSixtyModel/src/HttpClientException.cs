/*
 * Wraps an HTTP failure with its status code and derives classification flags from it, such as
 * auth failure, rate limiting, server error and intermittency. The code is kept in a private field
 * and written to and read from runtime serialization under the same "httpStatusCode" key, so those
 * two members must agree. The retry delay is read from the exception's Data dictionary.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public class HttpClientException : ClientException
{
    public const string ResponseBodyKey = "ResponseBody";
    public const string RetryAfterKey = "RetryAfter";

    private const int TooManyRequests = 429;
    private readonly HttpStatusCode httpStatusCode;

    /// <summary>
    /// Reading through as means a missing entry, or a value that is not a TimeSpan, gives null
    /// rather than throwing.
    /// </summary>
    public TimeSpan? RetryAfter => Data[RetryAfterKey] as TimeSpan?;
    public bool IsUnauthorized => httpStatusCode == HttpStatusCode.Unauthorized;
    public bool IsForbidden => httpStatusCode == HttpStatusCode.Forbidden;
    public bool IsUnauthorizedOrForbidden => IsUnauthorized || IsForbidden;
    /// <summary>
    /// Any code of 500 or above counts, including values outside the named enum members.
    /// </summary>
    public bool IsServerError => (int)httpStatusCode >= 500;
    public bool IsRateLimited => StatusCode == TooManyRequests;
    public bool IsProxyAuthRequired => httpStatusCode == HttpStatusCode.ProxyAuthenticationRequired;
    /// <summary>
    /// Counts 5xx, 429 and every other 4xx except 401, 403 and 407 as intermittent. For example,
    /// 404 is intermittent, while 401 and 302 are not.
    /// </summary>
    public bool IsIntermittentException => IsServerError
                                             || IsRateLimited
                                             || ((int)httpStatusCode >= 400
                                                 && (int)httpStatusCode < 500
                                                 && !IsUnauthorizedOrForbidden
                                                 && !IsProxyAuthRequired);
    public bool IsNotFound => httpStatusCode == HttpStatusCode.NotFound;
    public int StatusCode => (int)httpStatusCode;

    public HttpClientException(HttpStatusCode statusCode)
        : this(statusCode, string.Empty, null)
    {
    }

    public HttpClientException(HttpStatusCode statusCode, string message)
        : this(statusCode, message, null)
    {
    }

    public HttpClientException(HttpStatusCode statusCode, string message, Exception inner)
        : base(message, inner)
    {
        httpStatusCode = statusCode;
    }

    protected HttpClientException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        httpStatusCode = (HttpStatusCode)info.GetInt32("httpStatusCode");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("httpStatusCode", httpStatusCode);
    }

    public override string ToString() => $"HttpClientException Status Code: {httpStatusCode}\n{base.ToString()}";
}
