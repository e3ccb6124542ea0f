namespace ElbeLia.Commands.TabCommands;

using Design.Commands;
using Design.Commands.Ribbon;

/// <summary>
/// Hides the View tab in the question bank view, otherwise keeping the base visibility.
/// </summary>
public sealed class RibbonTabViewCommand : Design.Commands.Ribbon.RibbonTabViewCommand
{
    public RibbonTabViewCommand()
    {
        Events = ProjectEvent.SlideActivated;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != ViewContext.QuestionBank;
    }
}
