/*
 * States side panel entry, visible only when the current shape container is a shape state, and
 * always enabled. It starts hidden, updates on slide changes only, and does nothing on execution.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public sealed class SidePanelStatesCommand : BaseCommand
{
    private SidePanelStatesCommand()
    {
        Events |= ProjectEvent.CurrentSlideChanged;
        Visible = false;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.States; }
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = ProjectProvider.CurrentShapeContainer is IShapeState;
        Enabled = true;
    }
}
