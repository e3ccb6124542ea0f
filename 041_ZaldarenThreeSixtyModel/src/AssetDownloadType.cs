namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Indicates the type of download to perform
    /// </summary>
    public enum AssetDownloadType
    {
        /// <summary>
        /// File will be downloaded from the Walt foreground service
        /// </summary>
        Foreground,
        
        /// <summary>
        /// File will be download from the Walt background service
        /// </summary>
        Background
    }
}
