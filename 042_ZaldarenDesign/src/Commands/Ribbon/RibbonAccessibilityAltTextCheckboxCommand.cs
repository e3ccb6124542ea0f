/*
 * Checkbox bound two ways to the accessibility flag of the single selected shape. Updates copy the
 * flag into Checked, and a check change writes Checked back to the shape inside an undo grouping.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonAccessibilityAltTextCheckboxCommand : RibbonAccessibilityCommandBase
{
    public override string Text => string.Empty;

    public override string ToolTipTitle => Resources.AltTextCheckboxTooltip;

    public RibbonAccessibilityAltTextCheckboxCommand()
    {
        QuickAccessKey = "AC";
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        if (AccessibleShape is { } shape)
        {
            // Both the undo manager and the group may be null; the flag is then set without being
            // grouped.
            using (var undoGroup = UndoManager?.BeginUndoGrouping(global::Zaldaren.Resources.Properties.Resources.Accessible))
            {
                undoGroup?.Add(this);

                shape.IsAccessible = Checked;
            }
        }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        // With zero or several shapes selected there is no shape, so the box shows unchecked.
        Checked = AccessibleShape?.IsAccessible ?? false;
    }
}
