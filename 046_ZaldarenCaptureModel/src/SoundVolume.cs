/*
 * Volume reading with its current Value and the Min and Max bounds.
 */
namespace Zaldaren.Capture.Model
{
    public class SoundVolume
    {
        public int Value;
        public int Min;
        public int Max;
    }
}
