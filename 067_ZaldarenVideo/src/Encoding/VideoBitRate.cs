/*
 * Each value is the bitrate in bits per second, while the name gives it in kilobits. For example,
 * Rate1000KBitPerSec is 1000000, and dividing by 1000 gives the number in the name. Values run
 * from 56000 to 1500000, and None is zero.
 */
namespace Zaldaren.Video.Encoding
{
    public enum VideoBitRate
    {
        None,
        Rate56KBitPerSec = 56000,           //56k
        Rate80KBitPerSec = 80000,           //80k
        Rate112KBitPerSec = 112000,         //112k
        Rate140KBitPerSec = 140000,
        Rate200KBitPerSec = 200000,
        Rate240KBitPerSec = 240000,
        Rate256KBitPerSec = 256000,
        Rate300KBitPerSec = 300000,
        Rate340KBitPerSec = 340000,
        Rate384KBitPerSec = 384000,
        Rate400KBitPerSec = 400000,
        Rate480KBitPerSec = 480000,
        Rate512KBitPerSec = 512000,
        Rate640KBitPerSec = 640000,
        Rate768KBitPerSec = 768000,
        Rate800KBitPerSec = 800000,
        Rate1000KBitPerSec = 1000000,       //1M
        Rate1200KBitPerSec = 1200000,
        Rate1500KBitPerSec = 1500000
    }
}
