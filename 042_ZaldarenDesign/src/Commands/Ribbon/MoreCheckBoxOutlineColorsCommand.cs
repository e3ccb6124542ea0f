/*
 * Applies a color chosen through the more-colors picker to check box outlines. OnColorChanged runs
 * the MoreColorsCommand handling, then sets both outline properties within one undo grouping.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Command used to display a color picker for selecting checkbox outline colors.
/// </summary>
public sealed class MoreCheckBoxOutlineColorsCommand : MoreColorsCommand
{
    /// <summary>
    /// Private constructor, so new cannot create instances outside this class.
    /// </summary>
    private MoreCheckBoxOutlineColorsCommand() { }

    public override string Text => Properties.Resources.MoreBorderColorsDotDotDot;

    public override string ToolTipTitle => Properties.Resources.MoreBorderColors;

    /// <summary>
    /// Base handling runs before the formatter is touched. The BorderColor resource names the undo
    /// group.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.BorderColor))
        {
            // CheckBoxLastLineColor is written before CheckLineColor, both with the same Color.
            FormatterContext.CheckBoxLastLineColor = Color;
            FormatterContext.CheckLineColor = Color;
        }
    }
}
