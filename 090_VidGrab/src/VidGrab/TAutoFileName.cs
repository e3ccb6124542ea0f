namespace VidGrab
{
    /// <summary>
    /// How the engine names a recording when it names it itself (the members that the callers name).
    /// </summary>
    public enum TAutoFileName
    {
        afnPrefixPlusDateTime
    };
}
