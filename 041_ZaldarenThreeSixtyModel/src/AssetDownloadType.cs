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
        Background,

        /// <summary>
        /// The product's own download (the 360 app's name for it), which is a foreground one;
        /// add-ins download in the background.
        /// </summary>
        Primary = Foreground,
        Product = Foreground
    }
}
