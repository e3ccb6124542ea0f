using Zaldaren.Design.Commands;

namespace ElbeLia.Commands;

/// <summary>
/// The trigger wizard opened from the keyboard: it does what the ribbon's trigger button does, while
/// that button is enabled. The button's tooltip names the shortcut while this command is enabled.
/// </summary>
public sealed class TriggerWizardShortcutKeyCommand : BaseCommand
{
    private TriggerWizardShortcutKeyCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.TriggerChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        Command.GetCommand<RibbonActionCommand>()?.Execute();
    }

    protected override void OnUpdate()
    {
        Visible = false;
        Enabled = Command.GetCommand<RibbonActionCommand>()?.Enabled == true;
    }
}
