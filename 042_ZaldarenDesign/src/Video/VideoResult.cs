using Zaldaren.Enums;

namespace Zaldaren.Design.Video
{
    /// <summary>
    /// Holds either a file path or an asset, never both; the other one stays null.
    /// </summary>
    public struct VideoResult
    {
        /// <summary>
        /// Gets the path to the video file.
        /// </summary>
        public string VideoFilePath { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the selected asset.
        /// </summary>
        public IAsset Asset { get; }

        /// <summary>
        /// Chains to the private constructor so the unused Asset field is set to null.
        /// </summary>
        public VideoResult(string videoFilePath, string displayName = null) : this(displayName)
        {
            VideoFilePath = videoFilePath;
        }

        public VideoResult(IAsset videoAsset, string displayName = null) : this(displayName)
        {
            Asset = videoAsset;
        }

        private VideoResult(string displayName)
        {
            VideoFilePath = null;
            Asset = null;
            DisplayName = displayName;
        }
    }
}
