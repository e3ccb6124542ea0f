/*
 * Base for commands that act on an image selected on a slide outside the editor. Derived commands
 * call base.OnUpdate first and may narrow Enabled afterwards.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using global::Zaldaren.Design;
using global::Zaldaren.Design.Commands;
using global::Zaldaren.Design.ThreeSixtyDegreeMedia;
using global::Zaldaren.Design.UI.Ribbon;

public abstract class ThreeSixtyDegreeImageStageCommand : BaseCommand
{
    protected ThreeSixtyDegreeImageStageCommand() =>
        Events = ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged | ProjectEvent.ViewChanged;

    protected override void OnUpdate()
    {
        // Requires an open project and a current slide, a view other than the editor and the
        // formatter preview, and an image in the formatter context.
        var isEnabled = Project != null &&
            View != Zaldaren.Design.Views.ThreeSixtyDegreeMediaEditor &&
            View != Zaldaren.Design.UI.ViewType.FormatterPreview &&
            ProjectProvider.CurrentSlide != null &&
            FormatterContext.ThreeSixtyDegreeImage != null;

        Enabled = isEnabled;

        // Visible copies Enabled only at this point, so a derived class that lowers Enabled later
        // leaves the command visible but disabled.
        Visible = Enabled;
    }
}
