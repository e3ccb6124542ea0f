using System;
using System.IO;

namespace Zaldaren.ClosedCaptionsEditor.Tools;

/// <summary>
/// The sound of one media file as a WAV file of its own: extracted into a temporary file when it
/// is made, deleted when it is disposed. Exists is false when the extraction gave no file.
/// </summary>
internal sealed class AudioTrack : IAudioTrack
{
    public AudioTrack(string mediaFilePath, IAudioExtractor audioExtractor)
    {
        Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
        Exists = audioExtractor.ExtractWavAudioFromVideo(mediaFilePath, Path) && File.Exists(Path);
    }

    public string Path { get; }

    public bool Exists { get; private set; }

    public void Dispose()
    {
        Exists = false;
        if (File.Exists(Path))
            File.Delete(Path);
    }
}
