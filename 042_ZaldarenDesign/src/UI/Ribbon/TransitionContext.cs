/*
 * Exposes the transition settings of the current formatter selection as static properties. Each
 * getter maps FormatterContext.Slides to their selected time managers and combines the per-slide
 * values with GetConsistentValue. Each setter ignores null and writes every selected slide inside
 * one undo grouping labelled with the SlideTransition resource string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Transitions;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.UI.Ribbon;

public static class TransitionContext
{
    /// <summary>
    /// Maps each slide to its controller's SelectedTimeManager. The as cast yields null for any
    /// time manager that is not an ISlideBase, so the list keeps one entry per input slide.
    /// </summary>
    public static IReadOnlyList<ISlideBase> GetCurrentSlides(this IEnumerable<ISlideBase> forSlides)
    {
        return forSlides.Select(x => x.TimeManagerController.SelectedTimeManager as ISlideBase).ToList();
    }

    public static  SlideTransition? SlideTransition
    {
        get =>
            FormatterContext.Slides.GetCurrentSlides()
                .Select(slide => slide.Transition.SlideTransition as SlideTransition?).GetConsistentValue();
        set
        {
            if (value.HasValue)
            {
                using (FormatterContext.BeginUndoGrouping(Design.Properties.Resources.SlideTransition))
                {
                    foreach (var slide in FormatterContext.Slides.GetCurrentSlides())
                    {
                        // Each slide gets its own newly created transition of the chosen kind.
                        // Unlike the other setters, this one adds no slide to the undo group.
                        slide.Transition = TransitionCreator.CreateTransition(value.Value);
                    }
                }
            }
        }
    }


    public static FadeType? SlideTransitionFadeType
    {
        // Only slides whose transition is a fade are counted, so slides with other transition
        // kinds do not affect the combined value.
        get =>
            FormatterContext.Slides.GetCurrentSlides().Where(x=>x.Transition is IFadeTransition).ToList()
                .Select(slide => (slide.Transition as IFadeTransition).FadeType as FadeType?).GetConsistentValue();

        set
        {
            if (value.HasValue)
            {
                using (var undoGroup = FormatterContext.BeginUndoGrouping(Design.Properties.Resources.SlideTransition))
                {
                    var slides = FormatterContext.Slides.GetCurrentSlides();
                    foreach (var slide in slides)
                    {
                        // A slide still on its default transition first gets a clone assigned, so
                        // the fade type is set on that clone rather than on the object the slide
                        // held before.
                        if (slide.IsDefaultTransition)
                        {
                            slide.Transition = slide.Transition.Clone();
                        }

                        if (slide.Transition is IFadeTransition fadeTransition)
                        {
                            // The slide joins the undo group only when its transition is a fade,
                            // and it is added before its fade type changes.
                            undoGroup.Add(slide);
                            fadeTransition.FadeType = value.Value;
                        }
                    }
                }
            }
        }
    }

    public static Direction? SlideTransitionDirection
    {
        // OfType keeps only directional transitions, in the same way the fade getter filters
        // fades.
        get =>
            FormatterContext.Slides.GetCurrentSlides().Select(x=>x.Transition).OfType<IDirectionTransition>().ToList()
                .Select(transition => transition.Direction as Direction?).GetConsistentValue();

        set
        {
            if (value.HasValue)
            {
                using (var undoGroup = FormatterContext.BeginUndoGrouping(Design.Properties.Resources.SlideTransition))
                {
                    var slides = FormatterContext.Slides.GetCurrentSlides();
                    foreach (var slide in slides)
                    {
                        if (slide.IsDefaultTransition)
                        {
                            slide.Transition = slide.Transition.Clone();
                        }

                        if (slide.Transition is IDirectionTransition directionTransition)
                        {
                            undoGroup.Add(slide);
                            directionTransition.Direction = value.Value;
                        }
                    }
                }
            }
        }
    }

   

    public static TimeSpan? SlideTransitionDuration
    {
        get =>
            FormatterContext.Slides.GetCurrentSlides()
                .Select(slide => slide.TransitionDuration as TimeSpan?).GetConsistentValue();
        set
        {
            if (value.HasValue)
            {
                var slides = FormatterContext.Slides.GetCurrentSlides();
                using (var undoGroup = FormatterContext.BeginUndoGrouping(Design.Properties.Resources.SlideTransition))
                {
                    foreach (var slide in slides)
                    {
                        // Every selected slide joins the group before its duration is set;
                        // duration applies whatever the transition kind.
                        undoGroup.Add(slide);
                        slide.TransitionDuration = value.Value;
                    }
                }
            }
        }
    }
   
}
