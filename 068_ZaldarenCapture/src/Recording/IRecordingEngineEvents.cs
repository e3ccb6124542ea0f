using System;
namespace Zaldaren.Capture.Recording;

/// <summary>
/// Contains events for the different occurrances during a recording.
/// </summary>
public interface IRecordingEngineEvents
{
    /// <summary>
    /// Reports a percent plus an optional user state, with the same signature as ProgressHandler.
    /// </summary>
    event ProgressHandler SaveProgress;
    event EventHandler? SaveComplete;
}
