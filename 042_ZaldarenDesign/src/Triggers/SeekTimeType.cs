/*
 * Five seek kinds: time, cue point, relative, timeline start and end.
 */
namespace Zaldaren.Design.Triggers;

public enum SeekTimeType
{
    Time,
    Cuepoint,
    Relative,
    StartOfTimeline,
    EndOfTimeline,
}
