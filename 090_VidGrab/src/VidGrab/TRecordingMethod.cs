namespace VidGrab
{
    /// <summary>
    /// How a recording is written (the members that the callers name).
    /// </summary>
    public enum TRecordingMethod
    {
        rmFile,
        rmASF_File,
        rmSingleElementaryVideo
    };
}
