namespace Zaldaren.Video.Encoder;

/// <summary>
/// A part of the source to encode: it starts StartTime ms into the source and lasts Duration ms.
/// </summary>
public sealed class VideoChunk(int startTime, int duration)
{
    public int StartTime { get; } = startTime;

    public int Duration { get; } = duration;
}
