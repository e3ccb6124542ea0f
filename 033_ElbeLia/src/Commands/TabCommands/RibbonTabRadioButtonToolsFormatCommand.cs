namespace ElbeLia.Commands.TabCommands;

using Design.Commands;
using Design.Commands.Ribbon;

/// <summary>
/// Hides the radio button Format tab in the question bank view, otherwise keeping the base
/// visibility.
/// </summary>
public sealed class RibbonTabRadioButtonToolsFormatCommand : Design.Commands.Ribbon.RibbonTabRadioButtonToolsFormatCommand
{
    public RibbonTabRadioButtonToolsFormatCommand()
    {
        Events = ProjectEvent.SlideActivated;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != ViewContext.QuestionBank;
    }
}
