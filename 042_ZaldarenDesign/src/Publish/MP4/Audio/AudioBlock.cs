/*
 * Holds one audio source for MP4 publishing: duration, file, key, volume, optional captions file
 * and whether it comes from a video. It also carries a start time that is filled in after capture.
 */
namespace Zaldaren.Design.Publish.MP4.Audio;

public sealed class AudioBlock
{
    public AudioBlock(long durationMs,
                      string workingFilename,
                      string mediaUniqueKey,
                      int volume,
                      string closedCaptionsFilePath,
                      bool isVideo)
    {
        DurationMs = durationMs;
        WorkingFilename = workingFilename;
        Id = mediaUniqueKey;
        Volume = volume;
        ClosedCaptionsFilePath = closedCaptionsFilePath;
        IsVideo = isVideo;
    }

    public long DurationMs { get; }

    public string WorkingFilename { get; }

    public string Id { get; }

    public int Volume { get; }

    public string ClosedCaptionsFilePath { get; }
    
    public bool IsVideo { get; }
    
    /// <summary>
    /// Blank, whitespace-only or null caption paths all count as having no captions.
    /// </summary>
    public bool HasCaptions => !string.IsNullOrWhiteSpace(ClosedCaptionsFilePath);

    /// <summary>
    /// Stays null until a captured timing is matched to this Id, or until the builder presets it
    /// for background tracks.
    /// </summary>
    public long? CapturedStartTimeMs { get; internal set; }
}
