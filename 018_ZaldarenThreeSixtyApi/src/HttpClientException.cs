/*
 * Exception that carries the HTTP status code of a failed call and sorts it into categories
 * through boolean properties, so callers test a property instead of comparing codes. Only the
 * internal constructors set the status, so code outside this assembly cannot create one with a
 * status. The status survives serialization: GetObjectData stores it under the field's name, and
 * the protected constructor reads it back as an integer.
 */
namespace Zaldaren.ThreeSixty.Api
{
    using System;
    using System.Net;
    using System.Runtime.Serialization;

    [Serializable]
    public class HttpClientException : ClientException
    {
        /// <summary>
        /// Status 429 Too Many Requests, cast to HttpStatusCode where it is compared.
        /// </summary>
        private const int TooManyRequests = 429;
        private readonly HttpStatusCode httpStatusCode;
        public bool IsUnauthorized => this.httpStatusCode == HttpStatusCode.Unauthorized;
        public bool IsForbidden => this.httpStatusCode == HttpStatusCode.Forbidden;
        public bool IsUnauthorizedOrForbidden => this.IsUnauthorized || this.IsForbidden;
        /// <summary>
        /// True for any code from 500 up, including values above 599.
        /// </summary>
        public bool IsServerError => (int) this.httpStatusCode >= 500;
        public bool IsRateLimited => this.httpStatusCode == (HttpStatusCode) TooManyRequests;
        public bool IsProxyAuthRequired => this.httpStatusCode == HttpStatusCode.ProxyAuthenticationRequired;

        /// <summary>
        /// True for any 5xx, for 429, and for any other 4xx except 401, 403 and 407; for example
        /// 404 yields true and 403 yields false, while codes below 400 are never intermittent.
        /// </summary>
        public bool IsIntermittentException => this.IsServerError ||
                                               this.IsRateLimited ||
                                               ((int) this.httpStatusCode >= 400 &&
                                                (int) this.httpStatusCode < 500 &&
                                                !this.IsUnauthorizedOrForbidden &&
                                                !this.IsProxyAuthRequired);

        public bool IsNotFound => this.httpStatusCode == HttpStatusCode.NotFound;

        /// <summary>
        /// Passes an empty message rather than null down to Exception.
        /// </summary>
        internal HttpClientException(HttpStatusCode statusCode) : this(statusCode, string.Empty)
        {
        }

        internal HttpClientException(HttpStatusCode statusCode, string message) : this(statusCode, message, null)
        {
        }

        internal HttpClientException(HttpStatusCode statusCode, string message, Exception inner) : base(message, inner)
        {
            this.httpStatusCode = statusCode;
        }

        protected HttpClientException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key must match the one written in GetObjectData, which is the field name.
            this.httpStatusCode = (HttpStatusCode) info.GetInt32(nameof(this.httpStatusCode));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(nameof(this.httpStatusCode), this.httpStatusCode);
        }

        public override string ToString()
        {
            // The status is formatted by the enum's ToString, so a named code such as NotFound
            // prints as its name.
            return string.Format("HttpClientException Status Code: {0}\n{1}", this.httpStatusCode, base.ToString());
        }
    }
}
