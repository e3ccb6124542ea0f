/*
 * Names three time units, with explicit values 1, 2 and 4.
 */
namespace Dalretro.Audio;

public enum TimeFormat
{
    Milliseconds = 1,
    Samples = 2,
    Bytes = 4
}
