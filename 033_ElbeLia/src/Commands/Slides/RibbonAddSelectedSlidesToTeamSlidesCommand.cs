/*
 * Ribbon command that adds the selected slides to team slides. It refreshes on slide and scene
 * changes and is enabled only while the included-slides service reports a selection.
 */
using ElbeLia.TeamSlides;
namespace ElbeLia.Commands.Slides;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Properties;
using TeamSlides;

sealed class RibbonAddSelectedSlidesToTeamSlidesCommand : RibbonAddPartialProjectToTeamSlidesCommandBase
{
    public override string Text
    {
        get
        {
            // With a selection the label shows the count: one slide gives the single text, and
            // three slides fill the multiple format with 3. With no selection it falls back to the
            // generic selected slides or selected questions text.
            if (IncludedSlides.SelectedSlides.Any())
            {
                return SlidesSelectedText;
            }

            return UseQuestionText
                ? Resources.AddSelectedQuestions
                : Resources.AddSelectedSlides;
        }
    }

    /// <summary>
    /// The tooltip never includes the count; it only switches between question wording and slide
    /// wording.
    /// </summary>
    public override string ToolTipTitle => UseQuestionText ? Resources.AddSelectedQuestionsToolTip : Resources.AddSelectedSlidesToolTip;

    string SlidesSelectedText => IncludedSlides.SelectedSlides.Count() == 1
        ? SingleSelectionText
        : string.Format(MultipleSelectionFormat, IncludedSlides.SelectedSlides.Count());

    string SingleSelectionText => UseQuestionText ? Resources.AddSelectedQuestion : Resources.AddSelectedSlide;

    /// <summary>
    /// Both count texts still follow UseQuestionText, so selected questions get question wording in
    /// the single form and in the multiple form.
    /// </summary>
    string MultipleSelectionFormat => UseQuestionText
        ? Resources.AddSelectedQuestionsFormat
        : Resources.AddXSelectedSlidesFormat;

    public RibbonAddSelectedSlidesToTeamSlidesCommand()
    {
        Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSlideChanged;
    }

    protected override IDictionary<string, object> CreateBeginAnalyticsProperties()
    {
        var result = base.CreateBeginAnalyticsProperties();
        // Records the same count that the label shows.
        result["slide-count"] = IncludedSlides.SelectedSlides.Count();

        return result;
    }

    protected override Task OnExecuteAsync(params object[] values)
    {
        return ContainerFactoryBase.Container.Resolve<AddProjectToTeamSlidesOperation>(new TypedParameter(typeof(System.Windows.Forms.IWin32Window), MainForm)).AddSelectedSlidesAsync();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = Enabled && IncludedSlides.SelectedSlides.Any();
    }
}
