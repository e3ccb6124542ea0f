/*
 * Names channel layouts with explicit values: Mono is 0 and Stereo is 1.
 */
namespace Zaldaren.Audio.Design;

public enum Channels
{
    Mono = 0,
    Stereo = 1
}
