/*
 * Read-only pair of video quality and audio sample rate integers.
 */
namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IMediaQuality
    {
        int VideoQuality { get;  }
        int AudioSampleRate { get;  }
    }
}
