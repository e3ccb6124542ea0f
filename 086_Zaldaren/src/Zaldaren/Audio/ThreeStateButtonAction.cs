/*
 * Names six button actions, from None to LoopPlay, numbered from zero.
 */
namespace Zaldaren.Audio;

public enum ThreeStateButtonAction
{
    None,
    Play,
    Pause,
    Stop,
    Record,
    LoopPlay
}
