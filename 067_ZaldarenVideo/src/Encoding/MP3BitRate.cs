/*
 * Each member's value is the bitrate in bits per second; for example, Rate128KBitPerSec is 128000.
 * The range runs from 8000 to 320000, and None is zero. The values are not consecutive, so casting
 * an arbitrary integer can give an unnamed value.
 */
namespace Zaldaren.Video.Encoding
{
    public enum MP3BitRate
    {
        None,
        Rate8KBitPerSec = 8000,
        Rate16KBitPerSec = 16000,
        Rate24KBitPerSec = 24000,
        Rate32KBitPerSec = 32000,
        Rate40KBitPerSec = 40000,
        Rate48KBitPerSec = 48000,
        Rate56KBitPerSec = 56000,
        Rate64KBitPerSec = 64000,
        Rate80KBitPerSec = 80000,
        Rate96KBitPerSec = 96000,
        Rate112KBitPerSec = 112000,
        Rate128KBitPerSec = 128000,
        Rate144KBitPerSec = 144000,
        Rate160KBitPerSec = 160000,
        Rate192KBitPerSec = 192000,
        Rate224KBitPerSec = 224000,
        Rate256KBitPerSec = 256000,
        Rate320KBitPerSec = 320000
    }
}
