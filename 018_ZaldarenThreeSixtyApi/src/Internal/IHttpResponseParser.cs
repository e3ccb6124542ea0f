/*
 * Reads an HttpResponseMessage asynchronously into a diagnostic JSON response of T, using the
 * given serializer.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IHttpResponseParser
    {
        Task<IDiagnosticJsonResponse<T>> ParseAsync<T>(HttpResponseMessage response, ISerializer serializer);
    }
}
