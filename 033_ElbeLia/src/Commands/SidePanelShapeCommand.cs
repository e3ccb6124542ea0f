/*
 * Shapes side panel entry, visible whenever the formatter holds at least one shape to format and
 * always enabled. It starts hidden, and execution does nothing.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public sealed class SidePanelShapeCommand : BaseCommand
{
    private SidePanelShapeCommand()
    {
        Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged;
        Visible = false;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.Shapes; }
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
        Visible = FormatterContext.ShapesToFormat.Count > 0;
        Enabled = true;
    }
}
