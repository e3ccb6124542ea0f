using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The ribbon's group button of a media tab: it groups the selected shapes as the Group command
/// does, and is enabled when that command is.
/// </summary>
public abstract class RibbonGroupCommand : BaseCommand
{
    protected RibbonGroupCommand()
    {
        Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged;
    }

    public override string Text => Resources.GroupCommandText;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.GroupToolTip;

    protected override void OnExecute(params object[] values) => GetCommand<GroupCommand>()?.Execute();

    protected override void OnUpdate()
    {
        var group = GetCommand<GroupCommand>();
        group?.Update();
        Visible = true;
        Enabled = group?.Enabled ?? false;
    }
}
