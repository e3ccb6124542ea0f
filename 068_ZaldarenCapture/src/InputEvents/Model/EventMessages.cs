using Zaldaren.Capture.InputEvents.Interfaces;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// Event type values with a meaning of their own on the input queue.
/// </summary>
public static class EventMessages
{
    /// <summary>
    /// An input whose kind was not recognised; the queue drops it.
    /// </summary>
    public const InputEventType EVENT_UNKNOWN = InputEventType.Unknown;
}
