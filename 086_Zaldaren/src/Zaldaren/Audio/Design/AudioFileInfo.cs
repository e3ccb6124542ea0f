using Zaldaren.Video.Encoder;

namespace Zaldaren.Audio.Design;
public sealed class AudioFileInfo
{
    private readonly string filename;

    /// <summary>
    /// Reads the file's facts at once; a missing file leaves every value at zero or null.
    /// </summary>
    public AudioFileInfo(string filename)
    {
        this.filename = filename;
        GetAudioInfo();
    }

    private double durationMs;
    private int channels;
    private int bitrate;
    private int frequency;
    private string fileType;

    private bool gotinfo;

    public double DurationInMs => durationMs;

    public int Channels => channels;

    public int Bitrate => bitrate;

    public int Frequency => frequency;

    public string FileType => fileType;

    public bool Valid
    {
        get
        {
            if (!System.IO.File.Exists(this.filename))
            {
                return false;
            }

            // Retries the read while no earlier attempt has succeeded, including one made before
            // the file existed.
            if (!gotinfo)
            {
                GetAudioInfo();
            }

            // A file counts as valid only if it has a type and a positive duration.
            return !string.IsNullOrEmpty(fileType) && durationMs > 0;
        }
    }

    private void GetAudioInfo()
    {
        if (!System.IO.File.Exists(filename))
        {
            // A missing file is left unread so Valid retries once it exists.
            gotinfo = false;
            return;
        }

        if (FfmpegMediaInfoService.GetMediaFileInfoStatic(filename, out durationMs, out channels, out bitrate, out frequency, out fileType))
        {
            gotinfo = true;
        }
    }
}
