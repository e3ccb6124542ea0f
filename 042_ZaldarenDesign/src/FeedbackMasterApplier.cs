using Zaldaren.Model;
using Zaldaren.Undo;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

/// <summary>
/// Applies default FeedbackMaster to project and slides.
/// </summary>
public static class FeedbackMasterApplier
{
    /// <summary>
    /// Applies the specified feedback master since could be applied to multiple slides.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="slides">The slides.</param>
    /// <param name="feedbackMaster">The feedback master.</param>
    /// <param name="undoGroup">The undo group.</param>
    public static void Apply(IProject project, IEnumerable<ISlide> slides, IMasterSlide feedbackMaster, IUndoGroup undoGroup)
    {
        // Materialized once because the sequence is walked twice and must yield the same slides
        // both times.
        var slideList = slides.ToList();

        // Include subslides for each slide
        foreach (var slide in slideList)
        {
            // Every object is added to the undo group before any is changed, so undo can restore
            // their earlier state.
            undoGroup.Add(slide);

            foreach (var subSlide in slide.SubSlides)
            {
                undoGroup.Add(subSlide);
            }
        }

        undoGroup.Add(project);

        // Set the default for the project
        project.SetDefaultMasterSlide("Feedback", feedbackMaster!);

        // Apply to all slides 
        foreach (var slide in slideList)
        {
            slide.DefaultFeedbackMaster = feedbackMaster;

            foreach (var subSlide in slide.SubSlides)
            {
                // Subslides get the master directly, while the parent slide only gets it as its
                // feedback default.
                subSlide.MasterSlide = feedbackMaster;
            }
        }
    }

    public static bool IsApplied(IProject project, ISlide slide, IMasterSlide feedbackMaster)
    {
        // True only when the project default, the slide default and every subslide match; a slide
        // with no subslides passes the last test.
        return Equals(project.GetDefaultMasterSlide("Feedback"), feedbackMaster) &&
               Equals(slide.DefaultFeedbackMaster, feedbackMaster) &&
               slide.SubSlides.All(subSlide => Equals(subSlide.MasterSlide, feedbackMaster));
    }
}
