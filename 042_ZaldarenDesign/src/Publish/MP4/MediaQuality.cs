/*
 * Turns a numeric audio quality level into a rate and passes the video quality through unchanged.
 */
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish.MP4;

public sealed class MediaQuality : IMediaQuality
{
    private readonly int audioQuality;

    public MediaQuality(int audioQuality, int videoQuality)
    {
        this.audioQuality = audioQuality;
        VideoQuality = videoQuality;
    }

    public int AudioSampleRate
    {
        get
        {
            // Levels 0, 1 and 2 give 32000, 64000 and 112000; any other value, including 3 or a
            // negative number, gives 160000.
            switch (audioQuality)
            {
                case 0:
                    return 32000;
                case 1:
                    return 64000;
                case 2:
                    return 112000;
                default:
                    return 160000;
            }
        }
    }

    public int VideoQuality { get; }
}
