namespace Zaldaren.Design.Video
{
    /// <summary>
    /// Maps an import source onto the origin that the imported video asset keeps.
    /// </summary>
    public static class VideoImportSourceExtensions
    {
        public static VideoAssetOrigin ToAssetOrigin(this VideoImportSource importSource)
        {
            return importSource == VideoImportSource.ScreenRecording
                ? VideoAssetOrigin.Captured
                : VideoAssetOrigin.Default;
        }
    }
}
