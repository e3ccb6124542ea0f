/*
 * Reports which slides the current view has in focus, leaving out question bank slides.
 * CurrentControl picks a slide list wrapper from a keyed index by the main form's view: story,
 * question bank, or otherwise slide view. The three public key constants name those entries.
 */
using System.Linq;
using System;
using System.Collections.Generic;
namespace ElbeLia.TeamSlides;

using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.Quiz;
using Zaldaren.Windows.Forms.Forms;
using Autofac.Features.Indexed;

internal sealed class IncludedSlides : IIncludedSlides
{
    public const string StoryViewKey = "storyView";

    public const string SlideViewKey = "slideView";

    public const string QuestionBankKey = "questionBank";

    private readonly IIndex<string, ISlideListControlWrapper> slideListControls;

    private readonly IMainForm mainForm;

    public IEnumerable<ISlide> SelectedScene
    {
        get
        {
            // In slide view the scene comes from the first slide the control lists; the story and
            // question bank views ask the control for its selected scene instead.
            ISlides? slides = (!this.IsStoryView && !this.IsQuestionBankView) ?
                (this.CurrentControl.GetSlides().FirstOrDefault() as ISlide)?.Scene?.Slides :
                this.CurrentControl.SelectedScene()?.Slides;

            // A null scene, or one holding only question bank slides, yields an empty sequence.
            return slides is not null && slides.Any(IncludeSlide) ?
                slides.Where(IncludeSlide) :
                [];
        }
    }

    public IEnumerable<ISlide> SelectedSlides
    {
        get
        {
            IEnumerable<IQuestionBankSlide> selectedSlides = this.CurrentControl.SelectedSlides().
                OfType<IQuestionBankSlide>();

            // Filter out the Questions that are draw slides.
            IEnumerable<Guid> questionsReferencedByQuestionDrawSlides = selectedSlides.
                SelectMany(
                    questionBankSlide => questionBankSlide.GetQuestions().
                        Select(question => question.SlideGuid));

            // SelectedSlides() is called twice, and the Guid sequence is rebuilt lazily on each
            // Contains check, so the result reflects the selection at the time it is enumerated.
            return this.CurrentControl.SelectedSlides().
                Where(slide => !questionsReferencedByQuestionDrawSlides.Contains(slide.Guid) && IncludeSlide(slide));
        }
    }

    private ISlideListControlWrapper CurrentControl
    {
        get
        {
            if (this.IsStoryView)
            {
                return this.slideListControls[StoryViewKey];
            }

            if (this.IsQuestionBankView)
            {
                return this.slideListControls[QuestionBankKey];
            }

            return this.slideListControls[SlideViewKey];
        }
    }

    private bool IsStoryView => this.mainForm.CurrentView == ViewType.Story;

    private bool IsQuestionBankView => this.mainForm.CurrentView == ViewType.QuestionBank;

    public IncludedSlides(IIndex<string, ISlideListControlWrapper> slideListControls, IMainForm mainForm)
    {
        this.slideListControls = slideListControls;
        this.mainForm = mainForm;
    }

    #region Private Methods

    /// <summary>
    /// Determines whether the slide should be included in the <see cref="IIncludedSlides"/>.
    /// </summary>
    /// <param name="slide">The slide to check for includes.</param>
    /// <returns>True if the slides should be included.</returns>
    private static bool IncludeSlide(ISlide slide) => !slide.IsQuestionBankSlide;

    #endregion
}
