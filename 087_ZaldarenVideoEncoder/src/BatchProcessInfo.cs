using System.Diagnostics;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Holds the name of one file in a batch.
/// </summary>
internal class BatchProcessInfo(string fileName)
{
    public string FileName { get; set; } = fileName;      // Name of file

    /// <summary>
    /// A chunk job: the ffmpeg process that writes fileName, and the chunk's duration in ms.
    /// </summary>
    public BatchProcessInfo(Process process, int duration, string fileName) : this(fileName)
    {
        Process = process;
        Duration = duration;
    }

    public Process? Process { get; set; }

    public int Duration { get; }

    /// <summary>
    /// Milliseconds of the chunk encoded so far.
    /// </summary>
    public float Elapsed { get; set; }
}
