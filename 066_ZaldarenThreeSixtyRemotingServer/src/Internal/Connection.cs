using System;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// The remoting face of the connection checks: each check runs on the service and its status
    /// goes back through the client's completion source.
    /// </summary>
    internal sealed class Connection : MarshalByRefObject, Remoting.Model.IConnection
    {
        private readonly ThreeSixty.Model.IConnection connection;

        public Connection(ThreeSixty.Model.IConnection connection)
        {
            this.connection = connection;
        }

        public void CheckZaldarenIdStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckZaldarenIdStatusAsync, marshalableCompletionSource);

        public void CheckReachStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckReachStatusAsync, marshalableCompletionSource);

        [Obsolete("Exists for backwards-compatibility with v360.1.9448-Stable and earlier. Use CheckContentLibraryCharactersStatusAsync or CheckContentLibraryTemplatesStatusAsync instead.")]
        public void CheckContentLibraryStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckContentLibraryStatusAsync, marshalableCompletionSource);

        public void CheckContentLibraryCharactersStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckContentLibraryCharactersStatusAsync, marshalableCompletionSource);

        public void CheckContentLibraryTemplatesStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckContentLibraryTemplatesStatusAsync, marshalableCompletionSource);

        public void CheckProductsStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckProductsStatusAsync, marshalableCompletionSource);

        public void CheckReviewStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckReviewStatusAsync, marshalableCompletionSource);

        public void CheckStockMediaStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckStockMediaStatusAsync, marshalableCompletionSource);

        public void CheckTeamMediaStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckTeamMediaStatusAsync, marshalableCompletionSource);

        public void CheckTeamSlidesStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckTeamSlidesStatusAsync, marshalableCompletionSource);

        public void CheckTextToSpeechStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckTextToSpeechStatusAsync, marshalableCompletionSource);

        public void CheckAiConnectStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckAiConnectStatusAsync, marshalableCompletionSource);

        public void CheckImageGenerationStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource) => RemoteWorker.Run(connection.CheckImageGenerationStatusAsync, marshalableCompletionSource);
    }
}
