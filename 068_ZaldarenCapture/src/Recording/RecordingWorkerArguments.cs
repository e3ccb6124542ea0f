/*
 * Bundles the values passed to a recording run (UI, capture rectangle, recording, screen,
 * settings, window handle) with the reason the run ended, so one object can carry them and be
 * reused after Reset.
 */
using System;
using System.Drawing;
using Zaldaren.Capture.Settings;

namespace Zaldaren.Capture.Recording;

public sealed class RecordingWorkerArguments
{    
    public IRecordingMainForm? UI { get; set; } = null;
    public Rectangle Location { get; set; } = Rectangle.Empty;
    
    public IRecordingBase? Recording { get; set; } = null;
    public System.Windows.Forms.Screen? Screen { get; set; } = null;
    public ICaptureSettings? CaptureSettings { get; set; } = null;
    public nint SelectedWindowHandle { get; set; } = IntPtr.Zero;

    private RecordingFinishedReason reason = RecordingFinishedReason.None;
    /// <summary>
    /// A value to set indicating the reason recording was aborted
    /// The last value set will win
    /// </summary>
    public RecordingFinishedReason FinishReason
    {
        get => reason;
        set => reason = value;
    }

    /// <summary>
    /// Clears UI, Location, Recording and the finish reason, but leaves Screen, CaptureSettings and
    /// SelectedWindowHandle as they were.
    /// </summary>
    public void Reset()
    {
        UI = null!;
        Location = Rectangle.Empty;
        Recording = null!;
        FinishReason = RecordingFinishedReason.None;
    }

    /// <summary>
    /// Writes the same field as the FinishReason setter, so whichever call runs last decides the
    /// reason.
    /// </summary>
    public void SetFinishReason(RecordingFinishedReason reason)
    {
        this.reason = reason;
    }
}
