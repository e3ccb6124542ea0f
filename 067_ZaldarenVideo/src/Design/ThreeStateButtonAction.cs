/*
 * Lists button actions, with None as the zero default.
 */
namespace Zaldaren.Video.Design
{
    public enum ThreeStateButtonAction
    {
        None,
        Play,
        Pause,
        Stop,
        Record,
        LoopPlay
    }
}
