/*
 * Shows the mouse side panel entry only while the shapes being formatted include a mouse cursor
 * shape. The entry is always enabled, and execution does nothing.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Shapes;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public sealed class SidePanelMouseCommand : BaseCommand
{
    private SidePanelMouseCommand()
    {
        Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged;
        Visible = false;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Properties.Resources.Mouse; }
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
        IMouseCursorShape? shape = null;

        var shapes = FormatterContext.ShapesToFormat;
        // The scan stops at the first cursor shape, since only whether one exists matters. An
        // empty list leaves shape null, which hides the entry.
        if (shapes.Count > 0)
        {
            foreach (var iShape in shapes)
            {
                if (iShape is IMouseCursorShape mouseCursorShape)
                {
                    shape = mouseCursorShape;
                    break;
                }
            }
        }

        Visible = shape != null;
        Enabled = true;
    }
}
