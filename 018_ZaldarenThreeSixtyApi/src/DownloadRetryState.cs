/*
 * Holds per-download retry bookkeeping, an attempt count and the last HTTP client failure,
 * writable only within this assembly.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;
using Serilog;
using SDbg = System.Diagnostics.Debug;

namespace Zaldaren.ThreeSixty.Api
{
    public sealed class DownloadRetryState
    {
        internal int Attempts { get; set; }
        /// <summary>
        /// Null until a failure is stored.
        /// </summary>
        internal HttpClientException? LastFailure { get; set; }
    }
}
