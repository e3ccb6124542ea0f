using System;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>The remoting face of the diagnostics log: clients report their failures into the service's log.</summary>
    internal sealed class DiagnosticsLogger : MarshalByRefObject, Remoting.Model.IDiagnosticsLogger
    {
        private readonly ThreeSixty.Model.IDiagnosticsLogger diagnosticsLogger;

        public DiagnosticsLogger(ThreeSixty.Model.IDiagnosticsLogger diagnosticsLogger)
        {
            this.diagnosticsLogger = diagnosticsLogger;
        }

        public void LogNetworkRequestFailureAsync(string uri, string message, MarshalableCompletionSource marshalableCompletionSource) =>
            RemoteWorker.Run(() => diagnosticsLogger.LogNetworkRequestFailureAsync(uri, message), marshalableCompletionSource);

        public void LogDownloadFailureAsync(string uri, string message, MarshalableCompletionSource marshalableCompletionSource) =>
            RemoteWorker.Run(() => diagnosticsLogger.LogDownloadFailureAsync(uri, message), marshalableCompletionSource);

        public void LogSyncFailureAsync(string message, MarshalableCompletionSource marshalableCompletionSource) =>
            RemoteWorker.Run(() => diagnosticsLogger.LogSyncFailureAsync(message), marshalableCompletionSource);
    }
}
