namespace Zaldaren.Replay.Model.Theme
{
    /// <summary>
    /// Which of an overlay item's images is meant.
    /// </summary>
    public enum OverlayImageType
    {
        Logo,
    }
}
