namespace ElbeLia;

/// <summary>
/// An audio file chosen for a feedback layer: its working file, the name the user picked, and whether it changed.
/// </summary>
public sealed class SoundFile
{
    public SoundFile(string fileName, string originalFileName)
    {
        FileName = fileName;
        OriginalFileName = originalFileName;
    }

    /// <summary>The working audio file.</summary>
    public string FileName { get; set; }

    /// <summary>The file the user picked.</summary>
    public string OriginalFileName { get; set; }

    /// <summary>Whether the audio was changed in the dialog.</summary>
    public bool AudioChanged { get; set; }

    /// <summary>Whether there is an audio file.</summary>
    public bool HasAudio => !string.IsNullOrEmpty(FileName);
}
