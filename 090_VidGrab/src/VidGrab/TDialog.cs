namespace VidGrab
{
    /// <summary>
    /// The engine's settings dialogs (the members that the callers name).
    /// </summary>
    public enum TDialog
    {
        dlgVideoSourceCrossbar
    };
}
