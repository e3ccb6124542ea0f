/*
 * Carries one slide's grouping output: the wrapped triggers, the object groups built from them,
 * and the slide. The groups are re-sorted on construction, and Empty is a shared instance with no
 * triggers, no groups and a null slide.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class GroupResult
{
    public IList<ITrigger> WrappedTriggers { get; }

    public IEnumerable<IObjectGroup> Groups { get; private set; }

    public ISlide Slide { get; }

    public GroupResult(IList<ITrigger> wrappedTriggers, IEnumerable<IObjectGroup> groups, ISlide slide)
    {
        WrappedTriggers = wrappedTriggers;
        Groups = groups;
        Slide = slide;
        Sort();
    }

    /// <summary>
    /// Orders by Section first, then naturally by each group's first title; First() throws if a
    /// group has no titles.
    /// </summary>
    public void Sort()
    {
        Groups = Groups
            .OrderBy(group => group.Section)
            .ThenBy(group => group.Titles.First(), new NaturalStringComparer())
            .ToList();
    }

    public static readonly GroupResult Empty = new GroupResult(Enumerable.Empty<ITrigger>().ToList(),
        Enumerable.Empty<IObjectGroup>(), null);
}
