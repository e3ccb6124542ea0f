namespace Zaldaren.Enums
{
    /// <summary>
    /// Marker asset type
    /// </summary>
    internal enum MarkerAssetType
    {
        /// <summary>
        /// Image
        /// </summary>
        Image = 0,

        /// <summary>
        /// Video
        /// </summary>
        Video = 1,

        /// <summary>
        /// Audio
        /// </summary>
        Audio = 2,
    }
}
