namespace Zaldaren.Design
{
    /// <summary>
    /// Where a video asset came from: Captured for a screen recording, else Default.
    /// </summary>
    public enum VideoAssetOrigin
    {
        Default,
        Captured
    }
}
