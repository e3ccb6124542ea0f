using Design = Zaldaren.Design;
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Slides;
using ISlide = Zaldaren.Design.ISlide;
using ISlides = Zaldaren.Design.ISlides;
using ISubSlide = Zaldaren.Design.ISubSlide;
using IUndoGroup = Zaldaren.Undo.IUndoGroup;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Rewires navigation when the assistant inserts a block of slides.  If the slide before the block
/// jumped to a specific target, that slide's jumps to the target now go to the next slide (the
/// block).  The block's last slide, through its next-slide exits and its navigation trigger, then
/// jumps on to that target.  A specific slide (Action 4/SubType 1) and a specific scene
/// (Action 5/SubType 1) are matched by their target.
/// </summary>
internal static class SlideNavigationLinker
{
    /// <summary>Returns <c>true</c> when any trigger was repointed.</summary>
    public static bool LinkInsertedSlides(IReadOnlyList<ISlide> insertedSlides, IUndoGroup undo)
    {
        // The block's first slide decides the scene. A slide without a scene, or an empty list,
        // links nothing.
        if (insertedSlides is not { Count: > 0 } || insertedSlides[0].Scene?.Slides is not {} slideDeck)
        {
            return false;
        }

        var slides = slideDeck.ToList();
        // IndexOf returns -1 when the first inserted slide is not in its scene's deck. The check
        // below treats this the same as having no previous slide.
        var first  = slides.IndexOf(insertedSlides[0]);

        // No block, or no previous slide: there is nothing to carry over.
        if (first <= 0)
        {
            return false;
        }

        var previous = slides[first - 1];
        // Without a carried-over jump, the previous slide already flows into the block by default,
        // so no change is made.
        if (FindJumpToCarryOver(previous) is not { } target)
        {
            return false;
        }

        // The block's last slide takes over the jump: its next-slide exits and its navigation trigger.
        var last = insertedSlides[^1];
        // Distinct keeps the navigation trigger, which may also be among the exits, from being
        // added to the undo group twice.
        foreach (var trigger in Exits(last).Where(trigger => IsNextSlideJump(trigger.Data.Action, trigger.Data.ActionSubType))
                                          .Concat(last.HasNavigationTrigger ? [last.NavigationTrigger] : [])
                                          .Distinct())
        {
            Retarget(trigger, target, undo);
        }

        // The previous slide's jumps to that target now go on to the inserted block.  A question's
        // feedback layers count as its exits too.
        foreach (var trigger in ((Zaldaren.Design.ISlideBase)previous).Triggers
                                        .Concat(IsQuestion(previous) ? FeedbackExits(previous) : [])
                                        .Concat(previous.HasNavigationTrigger ? [previous.NavigationTrigger] : [])
                                        .Where(trigger => target.Matches(trigger.Data))
                                        .Distinct()
                                        .ToList())
        {
            // This runs after the block's last slide is retargeted, and the matched list is
            // materialized first. Retarget changes Data, and Matches would stop matching midway
            // through a lazy query.
            Retarget(trigger, Jump.NextSlide, undo);
        }

        return true;
    }

    /// <summary>
    /// Whether <paramref name="previous"/> leads on to slides inserted after it: through a jump that
    /// linking would carry over, or by going to the next slide.
    /// </summary>
    public static bool LeadsToInsertedSlides(ISlide previous)
    {
        if (FindJumpToCarryOver(previous) is not null)
        {
            return true;
        }

        // The navigation trigger goes to the next slide.
        if (previous.HasNavigationTrigger
            && IsNextSlideJump(previous.NavigationTrigger.Data.Action, previous.NavigationTrigger.Data.ActionSubType))
        {
            return true;
        }

        // Or any of the slide's triggers, feedback layers included, goes to the next slide.
        return Exits(previous).Any(trigger => IsNextSlideJump(trigger.Data.Action, trigger.Data.ActionSubType));
    }

    // The jump to carry over from the slide before the insertion: its navigation trigger's jump to a
    // specific target, or, for a question, the first such jump among its feedback layers unless one of
    // them already goes to the next slide.
    private static Jump? FindJumpToCarryOver(ISlide previous)
    {
        if (previous.HasNavigationTrigger)
        {
            var jump = previous.NavigationTrigger.Data;
            if (IsRetargetableJump(jump.Action, jump.ActionSubType))
            {
                return Jump.From(jump);
            }

            // Only a submitting navigation trigger leaves the route to the feedback layers.
            if (jump.Action != Zaldaren.Design.Triggers.Action.submitInteraction)
            {
                return null;
            }
        }

        if (!IsQuestion(previous))
        {
            return null;
        }

        var feedback = FeedbackExits(previous).ToList();

        // If any feedback layer already goes to the next slide, the block is reached anyway, so
        // there is nothing to carry over.
        if (feedback.Any(trigger => IsNextSlideJump(trigger.Data.Action, trigger.Data.ActionSubType)))
        {
            return null;
        }

        // The first retargetable feedback jump wins, so with several feedback layers only one
        // target is carried over. Triggers that send elsewhere in the previous slide are left
        // alone.
        return feedback.Select(trigger => trigger.Data).Where(data => IsRetargetableJump(data.Action, data.ActionSubType)).Select(Jump.From).FirstOrDefault();
    }

    internal static bool IsRetargetableJump(Zaldaren.Design.Triggers.Action action, Zaldaren.Enums.ActionSubType subType) => action switch
    {
        Zaldaren.Design.Triggers.Action.jumpToSlide                   => subType == Zaldaren.Enums.ActionSubType.Specific,
        Zaldaren.Design.Triggers.Action.jumpToScene                   => subType is Zaldaren.Enums.ActionSubType.Specific
                                                                      or Zaldaren.Enums.ActionSubType.JumpToNext
                                                                      or Zaldaren.Enums.ActionSubType.JumpToPrevious,
        _                                                  => false
    };

    // Everything a slide can leave by, feedback layers included.
    private static IEnumerable<ITriggerBase> Exits(ISlide slide) =>
        ((Zaldaren.Design.ISlideBase)slide).GetAllTriggers().Concat(FeedbackExits(slide));

    private static IEnumerable<ITriggerBase> FeedbackExits(ISlide slide)
    {
        if (!slide.HasSubSlides)
        {
            return [];
        }

        return slide.SubSlides.SelectMany(layer => ((Zaldaren.Design.ISlideBase)layer).GetAllTriggers());
    }

    private static bool IsQuestion(ISlide slide) => slide is IStorylineSlideBase { HasInteraction: true };

    private static bool IsNextSlideJump(Zaldaren.Design.Triggers.Action action, Zaldaren.Enums.ActionSubType subType) =>
        action == Zaldaren.Design.Triggers.Action.jumpToSlide && subType == Zaldaren.Enums.ActionSubType.JumpToNext;

    private static void Retarget(ITriggerBase trigger, Jump jump, IUndoGroup? undo)
    {
        // The trigger goes into the undo group before its Data changes, so the recorded state is
        // the one before retargeting.
        undo?.Add(trigger);

        trigger.Data.Action            = jump.Action;
        trigger.Data.ActionSubType     = jump.SubType;
        trigger.Data.JumpToSlideGuid   = jump.SlideGuid;
        trigger.Data.JumpToSceneGuid   = jump.SceneGuid;

        // Project may be null for a detached trigger. In that case only the data changes and no
        // one is notified.
        trigger.Project?.NotifyTriggerChanged(trigger);
    }

    // Where a jump is sent.  SlideGuid and SceneGuid are both kept, so retargeting writes whichever
    // the author had set.
    private sealed record Jump(Zaldaren.Design.Triggers.Action Action, Zaldaren.Enums.ActionSubType SubType, Guid SlideGuid, Guid SceneGuid)
    {
        /// <summary>
        /// Empty GUIDs are written on purpose: a next-slide jump has no target, and Retarget copies
        /// both GUIDs onto the trigger.
        /// </summary>
        public static readonly Jump NextSlide = new(Zaldaren.Design.Triggers.Action.jumpToSlide, Zaldaren.Enums.ActionSubType.JumpToNext, Guid.Empty, Guid.Empty);

        public static Jump From(ITriggerData data) => new(data.Action, data.ActionSubType, data.JumpToSlideGuid, data.JumpToSceneGuid);

        // Same action and sub-type; for a specific slide or scene, the same target too.
        public bool Matches(ITriggerData data) =>
            data.Action == Action
            && data.ActionSubType == SubType
            && (Action != Zaldaren.Design.Triggers.Action.jumpToSlide || SubType != Zaldaren.Enums.ActionSubType.Specific || data.JumpToSlideGuid == SlideGuid)
            && (Action != Zaldaren.Design.Triggers.Action.jumpToScene || SubType != Zaldaren.Enums.ActionSubType.Specific || data.JumpToSceneGuid == SceneGuid);
    }
}
