/*
 * A versioned JSON response that also carries the request URL and either the HTTP status code or
 * the exception that ended the call. The exception constructor leaves StatusCode at 0, and the
 * status constructor leaves Exception null.
 */
using System;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal sealed class DiagnosticJsonResponse<T> : VersionedJsonResponse<T>, IDiagnosticJsonResponse<T>
    {
        public int StatusCode { get; }
        public string Url { get; }

        public Exception Exception { get; }

        public DiagnosticJsonResponse(T value, string rawJson, string version, int statusCode, string url)
            : base(value, rawJson, version)
        {
            this.StatusCode = statusCode;
            this.Url = url;
        }

        public DiagnosticJsonResponse(T value, string rawJson, string version, string url, Exception exception)
            : base(value, rawJson, version)
        {
            this.Url = url;
            this.Exception = exception;
        }
    }
}
