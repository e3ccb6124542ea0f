/*
 * A pair of predicates deciding whether a given slide or scene is included.
 */
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;

namespace ElbeLia;

public interface ISaveFilter
{
    bool IsIncluded(ISlide slide);
    bool IsIncluded(IScene scene);
}
