namespace Zaldaren.ScreenRecorder.Model
{
    using System;

    /// <summary>
    /// How long the app waits, once the recorder is launched, for it to connect to the session pipe.
    /// </summary>
    public static class ScreenRecorder2Connection
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
    }
}
