/*
 * Application rules plus an optional slide list side panel, which may be null.
 */
using Zaldaren.Design;

namespace ElbeLia;

public interface IStorylineApplicationRules : IApplicationRules
{
    ISlideListSidePanel? SlidesListSidePanel { get; }
}
