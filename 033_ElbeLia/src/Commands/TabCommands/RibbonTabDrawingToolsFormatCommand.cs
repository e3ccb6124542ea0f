namespace ElbeLia.Commands.TabCommands;

using Design.Commands;
using Design.Commands.Ribbon;

/// <summary>
/// Hides the drawing Format tab in the question bank view, otherwise keeping the base visibility.
/// </summary>
public sealed class RibbonTabDrawingToolsFormatCommand : Design.Commands.Ribbon.RibbonTabDrawingToolsFormatCommand
{
    public RibbonTabDrawingToolsFormatCommand()
    {
        Events = ProjectEvent.SlideActivated;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != ViewContext.QuestionBank;
    }
}
