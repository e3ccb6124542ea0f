using Zaldaren.ThreeSixty.Model;
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Connection status checks, one per service.
    /// </summary>
    public interface IStatusClient
    {
        Task<ConnectionStatus> GetThreeSixtyAsync ();

        Task<ConnectionStatus> GetZaldarenIdAsync ();

        Task<ConnectionStatus> GetReachAsync ();

#pragma warning disable 0618
        /// <summary>
        /// Kept for older clients. New code should check characters and templates separately.
        /// </summary>
        [Obsolete ("Exists for backwards-compatibility with v360.1.9448-Stable and earlier. Use GetContentLibraryCharactersAsync or GetContentLibraryTemplatesAsync instead.")]
#pragma warning restore 0618
        Task<ConnectionStatus> GetContentLibraryAsync ();

        /// <summary>
        /// Characters and templates are checked separately so that either one can be reported down
        /// on its own.
        /// </summary>
        Task<ConnectionStatus> GetContentLibraryCharactersAsync ();

        Task<ConnectionStatus> GetContentLibraryTemplatesAsync ();

        Task<ConnectionStatus> GetProductsAsync ();

        Task<ConnectionStatus> GetReviewAsync ();

        Task<ConnectionStatus> GetStockMediaAsync ();

        Task<ConnectionStatus> GetTeamSlidesAsync ();

        Task<ConnectionStatus> GetTeamMediaAsync ();

        /// <summary>
        /// Covers the text-to-speech service that speech synthesis uses.
        /// </summary>
        Task<ConnectionStatus> GetTextToSpeechAsync ();

        /// <summary>
        /// Gets the status of the AI Connect service endpoints (AI Writer, AI Images, Captions, etc)
        /// </summary>
        Task<ConnectionStatus> GetAiConnectAsync ();

        /// <summary>
        /// Gets the status of the image generation service (/v1.1/ai/connect/images/status)
        /// </summary>
        Task<ConnectionStatus> GetImageGenerationAsync ();
    }
}
