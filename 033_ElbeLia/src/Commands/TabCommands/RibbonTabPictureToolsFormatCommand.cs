namespace ElbeLia.Commands.TabCommands;

using Design.Commands;
using Design.Commands.Ribbon;

/// <summary>
/// Hides the picture Format tab in the question bank view, otherwise keeping the base visibility.
/// </summary>
public sealed class RibbonTabPictureToolsFormatCommand : Design.Commands.Ribbon.RibbonTabPictureToolsFormatCommand
{
    public RibbonTabPictureToolsFormatCommand()
    {
        Events = ProjectEvent.SlideActivated;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != ViewContext.QuestionBank;
    }
}
