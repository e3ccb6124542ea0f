using System.Threading;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// Numbers the inputs of a recording in the order they are caught, from any thread. The marker ids
/// it gives the hooks' inputs are negative, so they never meet the ids of the movie's own markers
/// that replace them (ScreenRecorderMarkers).
/// </summary>
public sealed class InputEventIndexer
{
    private int index;
    private int markerid;

    public int GetNextIndex() => Interlocked.Increment(ref index);

    public int GetNextMarkerID() => -Interlocked.Increment(ref markerid);
}
