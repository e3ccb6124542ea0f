/*
 * Each value is a sample rate in hertz, and the names cut off the fraction: Fq44KHz is 44100 and
 * Fq11KHz is 11025.
 */
namespace Zaldaren.Audio.Design;

public enum Frequencies
{
    Fq96KHz = 96000,
    Fq88KHz = 88200,
    Fq48KHz = 48000,
    Fq44KHz = 44100,
    Fq32KHz = 32000,
    Fq24KHz = 24000,
    Fq22KHz = 22050,
    Fq16KHz = 16000,
    Fq12KHz = 12000,
    Fq11KHz = 11025,
    Fq8KHz = 8000,
    Fq6KHz = 6000
}
