/*
 * Answers application-specific UI questions for the editor: whether the left panel shows, whether
 * form view follows a slide change, and which question control factory, ribbon XML and side panels
 * to use.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Questions;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using ElbeLia.Forms;
using ElbeLia.Forms.FormView;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using ElbeLia.Storyboard;
using MainFormBase = Zaldaren.Windows.Forms.Forms.MainFormBase;

namespace ElbeLia;

public sealed class StorylineApplicationRules : IStorylineApplicationRules
{
    /// <summary>
    /// Created on first access and then reused, while the slides-list panel and the question
    /// control factory are new on each access.
    /// </summary>
    private QuestionSidePanel? questionSidePanel;

    public bool ShouldDisplayLeftPanel(IShapeContainer? shapeContainer) => shapeContainer is not ThreeSixtyDegreeMediaBackingSlide;

    /// <summary>
    /// True only for a storyline slide while the main form is an exMainForm with its slide view in
    /// Form mode and the slide has a non-results interaction.
    /// </summary>
    public bool ShowInFormViewWhenChangingSlide(IShapeContainer? shapeContainer)
    {
        if (shapeContainer is IStorylineSlideBase storylineSlide && 
            MainFormBase.Current is exMainForm form &&
            form.SlideView is not null &&
            form.ExSlideView.SlideViewMode == SlideViewMode.Form)
        {
            var interaction = storylineSlide.GetInteraction();

            // quiz results are calculated and so the form view if displayed will show this result slide as information only
            return interaction is not null && interaction is not IResultsInteraction;
        }

        return false;
    }

    /// <summary>
    /// Needs a current scene; the null-forgiving access throws when there is none.
    /// </summary>
    public ISlide? CreateNewSlide() => ProgramState.CurrentScene!.Slides.New();

    public IQuestionControlFactory QuestionControlFactory => new QuestionControlFactory();

    public string RibbonXml => Shared.SR.GetRibbonXml();

    public IQuestionSidePanel QuestionSidePanel => questionSidePanel ??= new QuestionSidePanel();

    public ISlideListSidePanel SlidesListSidePanel => new StoryBoardSidePanel();
}
