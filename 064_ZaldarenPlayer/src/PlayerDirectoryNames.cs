using System.IO;

namespace Zaldaren.Player
{
    /// <summary>
    /// Holds all Player Directory names (folder names)
    /// </summary>
    public static class PlayerDirectoryNames
    {
        public const string PlayerRootDirectory = "player";
        public const string PlayerSnippetsDirectory = "snippets";

        public static string GetRootDirectoryPath(IPlayerService service)
        {
            // The result is player/unified or player/classic under the installation folder.
            return Path.Combine(service.InstallationFolder, PlayerRootDirectory, ShouldUseUnifiedPlayer(service) ? "unified" : "classic");
        }

        public static string GetSnippetDirectoryPath(IPlayerService service)
        {
            // Snippets sit beside the two player variants and are not chosen per variant.
            return Path.Combine(service.InstallationFolder, PlayerRootDirectory, PlayerSnippetsDirectory);
        }

        /// <summary>
        /// Use the unified player when the frame asks for it or for MP4, the classic player otherwise.
        /// The unified player is not used for an interaction preview or a stage preview.
        /// </summary>
        private static bool ShouldUseUnifiedPlayer(IPlayerService playerService)
        {
            // The preview flags win over both the frame setting and MP4.
            return (playerService.PlayerFrameData.PlayerType == "unified" || playerService.MP4) 
                && (playerService.StagePreview == false && playerService.InteractionPreview == false);
        }
    }
}
