namespace Zaldaren.Capture.Recording;

/// <summary>
/// Represents the recording session and allows perform operations against it.
/// </summary>
public interface IRecordingOperations
{
    /// <summary>
    /// Inserts a marker during the recording at the current time.
    /// </summary>
    /// <param name="id">The id of the marker (should be unique).</param>
    /// <param name="markerName">The name of the marker.</param>
    void StoreMarker(int id, string markerName);

    /// <summary>
    /// Determines whether the recording is currently active.
    /// </summary>
    bool RecordingActive { get; }
}
