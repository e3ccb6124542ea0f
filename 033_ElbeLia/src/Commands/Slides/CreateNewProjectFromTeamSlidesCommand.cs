/*
 * Ribbon command with the team slides label and an empty tooltip title, which starts the operation
 * that creates a new project from team slides.
 */
using ElbeLia.TeamSlides;
namespace ElbeLia.Commands.Slides;

using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.View;
using Zaldaren.Design.Commands;
using Properties;
using TeamSlides;

sealed class CreateNewProjectFromTeamSlidesCommand : TeamSlidesCommand
{
    public override string Text => Resources.TeamSlides;

    public override string ToolTipTitle => string.Empty;
    /// <summary>
    /// Autofac matches the main form and the factory's view to the operation's constructor
    /// parameters by type, and the task from the operation's ExecuteAsync is returned to the
    /// caller.
    /// </summary>
    protected override Task OnExecuteAsync(params object[] values) => ContainerFactoryBase.Container.Resolve<CreateNewProjectFromTeamSlidesOperation>(
        new TypedParameter(typeof(System.Windows.Forms.IWin32Window), MainForm),
        new TypedParameter(typeof(IView), Factory.View)).ExecuteAsync();
}
