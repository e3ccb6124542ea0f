namespace VidGrab
{
    /// <summary>
    /// Enlists player state. Default is "Down" state.
    /// </summary>
    public enum TCurrentState
    {
        /// <summary>
        /// Any query about media information, adding new media into the video player, closing application without an existing preview is performed at this stage.
        /// </summary>
        cs_Down,
        /// <summary>
        /// At this stage, playing (playing with special effects, editing, extract audio), TV tuner or file recording operation, and others are available. 
        /// Pressing 'Play' command instead of 'Pause' at 'Playback' state ends up 'Preview' state to reset the media position to the beginning of the media.
        /// </summary>
        cs_Preview,
        /// <summary>
        /// File recording, snapped shot extraction, audio extraction operations are possible.
        /// </summary>
        cs_Recording,
        /// <summary>
        /// Only special playback operations (ie 'Fast-forward', 'Slow-Motion', 'Frame-Reversal') is possible at this stage. 
        /// Pressing 'Play' command ends up 'Playback' state. 
        /// If IsEosNotified is true and the media duration is above 1 second at the time of query (not available for IPCamera), 
        /// it goes back to the state beginning same as 'Playback' state. If IsEosNotified is false at 'Reencoding' state, 
        /// the encoded file may not be seen or playable because it is incomplete.
        /// </summary>
        cs_Playback,
        /// <summary>
        /// No playback command is available while encoding process. 
        /// 'Reencoding' state ends up 'Playback' state when encoding is completed or reported 
        /// completion as the IsEosNotified value is true. 
        /// If IsEosNotified value is false, the encoded file may not play correctly.
        /// </summary>
        cs_Reencoding
    }
}
