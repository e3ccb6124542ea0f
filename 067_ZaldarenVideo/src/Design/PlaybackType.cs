namespace Zaldaren.Video.Design
{
    /// <summary>
    /// StillFrames shows single seeked frames; Normal plays continuously.
    /// </summary>
    public enum PlaybackType
    {
        None,
        StillFrames,    // seekframe
        Normal,         // NON Seekframe - mainly for playing audio and stuff
        FailedMedia     // the video could not be opened
    }
}
