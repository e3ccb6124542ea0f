/*
 * Declares a disposable client with a single call. It takes a URI, query parameters, extra headers
 * and a serializer, and returns a diagnostic JSON response of T.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IDiagnosticClient : IDisposable
    {
        Task<IDiagnosticJsonResponse<T>> GetDiagnosticsAsync<T>(Uri uri, ISerializer serializer,
            IDictionary<string, string> parameters, IDictionary<string, string> additionalHeaders,
            CancellationToken
                cancellationToken);
    }
}
