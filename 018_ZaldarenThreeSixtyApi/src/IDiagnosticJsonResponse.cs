using System;
namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Adds transport details to a versioned response so failures can be reported without throwing.
    /// </summary>
    public interface IDiagnosticJsonResponse<out T> : IVersionedJsonResponse<T>
    {
        /// Http status code of the response.
        int StatusCode { get; }

        /// Requested endpoint url.
        string Url { get; }

        /// Exception thrown by the client.
        Exception Exception { get; }
    }
}
