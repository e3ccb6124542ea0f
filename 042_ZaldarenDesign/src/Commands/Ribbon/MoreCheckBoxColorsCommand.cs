/*
 * Applies a color chosen through the more-colors picker to check box check marks. OnColorChanged
 * defers to MoreColorsCommand first, then writes the color into the formatter within one undo
 * grouping.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Command used to display a color picker for selecting checkbox check colors.
/// </summary>
public sealed class MoreCheckBoxColorsCommand : MoreColorsCommand
{
    /// <summary>
    /// Private constructor, so new cannot create instances outside this class.
    /// </summary>
    private MoreCheckBoxColorsCommand() { }

    public override string Text => Properties.Resources.MoreCheckColorsDotDotDot;

    public override string ToolTipTitle => Properties.Resources.MoreCheckColors;

    /// <summary>
    /// Base handling runs before the formatter changes. The CheckColor resource names the undo
    /// group.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.CheckColor))
        {
            // LastCheckBoxColor is written before CheckBoxColor, both with the same Color.
            FormatterContext.LastCheckBoxColor = Color;
            FormatterContext.CheckBoxColor = Color;
        }
    }
}
