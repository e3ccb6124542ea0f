/*
 * Parse splits text into pairs of block type and text. Alongside it sit enums for the time unit
 * (minutes, seconds or none) and for special next, previous and submit trigger sources and
 * targets.
 */
using System;
using System.Collections.Generic;
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerParser
{
    IEnumerable<Tuple<BlockType, string>> Parse(string text);
}
internal enum TimeUnit
{
    Min,
    Sec,
    None
}
public enum SpecialTriggerSource
{
    None,
    NextButtonAndOrSwipe,
    PreviousButtonAndOrSwipe,
    SubmitButton
}
public enum SpecialTriggerTarget
{
    None,

    Unassigned,

    NextButton,
    NextScene,
    NextSlide,

    PreviousButton,
    PreviousScene,
    PreviousSlide,
}
