namespace VidGrab
{
    /// <summary>
    /// The playlist actions (no caller names one).
    /// </summary>
    public enum TPlaylist
    {

    };
}
