/*
 * Callback signature for recording events, taking a sender and RecordingEventArgs.
 */
namespace Zaldaren.Capture.Recording;

public delegate void RecordingEventHandler(object sender, RecordingEventArgs args);
