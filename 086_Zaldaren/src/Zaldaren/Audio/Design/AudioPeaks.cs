/*
 * Holds a minimum and maximum peak pair, which are both zero unless they are given.
 */
namespace Zaldaren.Audio.Design
{
    public sealed class AudioPeaks
    {
        public AudioPeaks(int min = 0, int max = 0)
        {
            Max = max;
            Min = min;
        }

        public int Min { get; set; }

        public int Max { get; set; }
    }
}
