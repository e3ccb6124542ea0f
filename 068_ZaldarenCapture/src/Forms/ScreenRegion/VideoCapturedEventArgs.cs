/*
 * Event arguments that pass a ScreenRecorder to handlers; the read-only Recorder property is set
 * once by the constructor.
 */
using Zaldaren.Capture.Recording;
using System;

namespace Zaldaren.Capture.Forms.ScreenRegion;


public sealed class VideoCapturedEventArgs : EventArgs
{
    public Recording.ScreenRecorder Recorder { get; }

    public VideoCapturedEventArgs(Recording.ScreenRecorder recorder)
    {
        Recorder = recorder;
    }
}
