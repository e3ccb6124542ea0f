/*
 * A storyline slide that also reports which message slide type it is.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Slides;

namespace ElbeLia;

public interface IMessageSlide : IStorylineSlideBase
{
    MessageSlideType MessageSlideType { get; }
}
