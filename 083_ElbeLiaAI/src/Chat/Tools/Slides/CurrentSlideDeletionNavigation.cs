/*
 * Chooses which slide becomes current when the current slide is deleted.
 * NavigateAwayFromCurrentSlide moves to the nearest remaining sibling before removal and reports
 * whether it did. FinalizeAfterRemoval is called after removal with that flag and clears a current
 * slide that still points at the removed one.
 */
using System.Linq;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Tools.Scenes;

namespace ElbeLia.AI.Chat.Tools.Slides;

internal static class CurrentSlideDeletionNavigation
{
    public static bool NavigateAwayFromCurrentSlide(IStorylineContext storylineContext, ISlide slideBeingDeleted, ISet<string> excludingSlideIds = null)
    {
        if (storylineContext.CurrentSlide != slideBeingDeleted)
        {
            return false;
        }

        // Returns true only when a replacement was set. With no candidate, the story view is
        // ensured and the current slide is cleared.
        ISlide nextSlide = GetAdjacentSlideAfterDeletion(slideBeingDeleted, excludingSlideIds);
        if (nextSlide is not null)
        {
            storylineContext.CurrentSlide = nextSlide;
            return true;
        }

        SceneOperationsHelper.EnsureStoryView();
        storylineContext.CurrentSlide = null;
        return false;
    }

    public static void FinalizeAfterRemoval(IStorylineContext storylineContext, ISlide removedSlide, bool selectedReplacement)
    {
        if (!selectedReplacement && storylineContext.CurrentSlide == removedSlide)
        {
            storylineContext.CurrentSlide = null;
        }
    }

    private static ISlide GetAdjacentSlideAfterDeletion(ISlide slide, ISet<string> excludingSlideIds = null)
    {
        // Siblings after the slide are preferred, then those before it, nearest first. Deleting B
        // from A, B, C, D with C excluded gives D; with C and D both excluded it gives A.
        IEnumerable<ISlide> otherSlidesAfter = slide.Slides.OfType<ISlide>().SkipWhile(s => s != slide).Skip(1);
        IEnumerable<ISlide> otherSlidesBefore = slide.Slides.OfType<ISlide>().TakeWhile(s => s != slide).Reverse();

        foreach (ISlide candidate in otherSlidesAfter)
        {
            if (!IsExcluded(candidate, excludingSlideIds))
            {
                return candidate;
            }
        }

        return otherSlidesBefore.FirstOrDefault(candidate => !IsExcluded(candidate, excludingSlideIds));
    }

    private static bool IsExcluded(ISlide candidate, ISet<string> excludingSlideIds)
    {
        return excludingSlideIds is not null && excludingSlideIds.Contains(candidate.UniqueKey);
    }
}
