namespace VidGrab
{
    /// <summary>
    /// The native engine's file name, as the control's load failure names it. Under Mono the library's
    /// config maps it to the stand-in engine of stubs/native.
    /// </summary>
    internal static class VidGrabDLL
    {
        public const string DLL = "VideoEncoderPlayer.Internal.dll";
    }
}
