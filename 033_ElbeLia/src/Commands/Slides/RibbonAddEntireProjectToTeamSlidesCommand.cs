/*
 * Ribbon command that adds the whole open project to team slides. It is enabled only while the
 * project holds a slide that is not a question bank slide.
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

sealed class RibbonAddEntireProjectToTeamSlidesCommand : TeamSlidesCommand
{
    public override string Text => Resources.RibbonAddEntireProjectToTeamSlidesCommandText;

    public override string ToolTipTitle => Resources.RibbonAddEntireProjectToTeamSlidesCommandToolTip;

    public RibbonAddEntireProjectToTeamSlidesCommand()
    {
        // Using |= keeps the events the base constructor registered and adds a refresh on slide
        // change.
        Events |= ProjectEvent.CurrentSlideChanged;
    }

    protected override IDictionary<string, object> CreateBeginAnalyticsProperties()
    {
        var result = base.CreateBeginAnalyticsProperties();
        result["project-size"] = Project.Size;
        result["slide-count"] = Project.SlideCount;

        return result;
    }

    protected override Task OnExecuteAsync(params object[] values)
    {
        // MainForm is passed as a typed parameter so that Autofac can hand it to the operation's
        // constructor as its window.
        return ContainerFactoryBase.Container.Resolve<AddProjectToTeamSlidesOperation>(new TypedParameter(typeof(System.Windows.Forms.IWin32Window), MainForm)).AddEntireProjectAsync();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // A scene whose Slides is null counts as empty. A project whose only slides are question
        // bank slides leaves the command disabled.
        Enabled = Enabled && Project != null && Project.GetAllScenes().SelectMany(scene => scene.Slides?.Where(slide => !slide.IsQuestionBankSlide) ?? Enumerable.Empty<Zaldaren.Design.ISlide>()).Any();
    }
}
