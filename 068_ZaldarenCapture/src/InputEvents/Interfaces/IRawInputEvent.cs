using System;
using System.Drawing;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// An input as the hooks caught it, before it is turned into a recorded event on the queue thread.
/// </summary>
public interface IRawInputEvent : IDisposable
{
    /// <summary>
    /// Makes the recorded event through inputs; null when the input records nothing.
    /// </summary>
    IInputEvent? CreateInputEvent(IInputs inputs);

    /// <summary>
    /// Where the cursor was when the input was caught.
    /// </summary>
    Point CursorPosition { get; }

    /// <summary>
    /// When the input was caught.
    /// </summary>
    DateTime EventTime { get; }
}
