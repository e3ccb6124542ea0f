/*
 * Remote contract for checking the connection status of separate services, with one method per
 * service. Each method returns void and delivers its ConnectionStatus through the completion
 * source it is given, so callers await that source rather than a return value. The contract sets
 * no order between the checks.
 */
using System;
using Zaldaren.ThreeSixty.Model;


namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Exposes methods for checking the connection status.
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Status is reported as a ConnectionStatus, the same result type that every check in this
        /// interface uses.
        /// </summary>
        void CheckZaldarenIdStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckReachStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        /// <summary>
        /// Obsolete. Exists for backwards-compatibility with v360.1.9448-Stable and earlier. Use CheckContentLibraryCharactersStatusAsync or CheckContentLibraryTemplatesStatusAsync instead.
        /// </summary>
        /// <param name="marshalableCompletionSource"></param>
        [Obsolete("Exists for backwards-compatibility with v360.1.9448-Stable and earlier. Use CheckContentLibraryCharactersStatusAsync or CheckContentLibraryTemplatesStatusAsync instead.")]
        void CheckContentLibraryStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        /// <summary>
        /// Together with the templates check below, this splits the single content library check
        /// above into its character and template parts, and new callers use these two.
        /// </summary>
        void CheckContentLibraryCharactersStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckContentLibraryTemplatesStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckProductsStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckReviewStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckStockMediaStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckTeamMediaStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckTeamSlidesStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckTextToSpeechStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckAiConnectStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
        void CheckImageGenerationStatusAsync(MarshalableCompletionSource<ConnectionStatus> marshalableCompletionSource);
    }
}
