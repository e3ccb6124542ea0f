/*
 * Ribbon command that adds the selected scene to team slides. It refreshes on slide and scene
 * changes and is enabled only while the included-slides service reports slides for the selected
 * scene.
 */
using ElbeLia.TeamSlides;
namespace ElbeLia.Commands.Slides;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Properties;
using TeamSlides;

sealed class RibbonAddSelectedSceneToTeamSlidesCommand : RibbonAddPartialProjectToTeamSlidesCommandBase
{
    public override string Text
    {
        get
        {
            // Question wording is checked before the view. So a question bank scene in Task view
            // gets the question bank label, while otherwise the project view says selected scene
            // and every other view says this scene.
            if (UseQuestionText)
            {
                return Resources.AddThisQuestionBank;
            }

            return View == Zaldaren.Design.UI.ViewType.Project ? Resources.AddSelectedScene : Resources.AddThisScene;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            if (UseQuestionText)
            {
                return Resources.AddThisQuestionBankTooltip;
            }

            return View == Zaldaren.Design.UI.ViewType.Project ? Resources.AddSelectedSceneTooltip : Resources.AddThisSceneTooltip;
        }
    }

    public RibbonAddSelectedSceneToTeamSlidesCommand()
    {
        Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSlideChanged;
    }

    protected override IDictionary<string, object> CreateBeginAnalyticsProperties()
    {
        var result = base.CreateBeginAnalyticsProperties();
        // Records how many slides the selected scene contributes when the command begins, e.g. 4
        // when SelectedScene yields four slides.
        result["slide-count"] = IncludedSlides.SelectedScene.Count();

        return result;
    }

    protected override Task OnExecuteAsync(params object[] values)
    {
        return ContainerFactoryBase.Container.Resolve<AddProjectToTeamSlidesOperation>(new TypedParameter(typeof(System.Windows.Forms.IWin32Window), MainForm)).AddSelectedSceneAsync();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = Enabled && IncludedSlides.SelectedScene.Any();
    }
}
