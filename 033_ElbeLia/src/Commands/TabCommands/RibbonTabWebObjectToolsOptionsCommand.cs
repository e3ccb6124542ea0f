namespace ElbeLia.Commands.TabCommands;

using Design.Commands;
using Design.Commands.Ribbon;

/// <summary>
/// Hides the web object Options tab in the question bank view, otherwise keeping the base
/// visibility.
/// </summary>
public sealed class RibbonTabWebObjectToolsOptionsCommand : Design.Commands.Ribbon.RibbonTabWebObjectToolsOptionsCommand
{
    public RibbonTabWebObjectToolsOptionsCommand()
    {
        Events = ProjectEvent.SlideActivated;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != ViewContext.QuestionBank;
    }
}
