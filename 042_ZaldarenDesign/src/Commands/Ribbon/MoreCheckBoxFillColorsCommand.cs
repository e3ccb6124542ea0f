/*
 * Applies a color chosen through the more-colors picker to check box fills. OnColorChanged runs
 * the MoreColorsCommand handling first, then writes both fill properties in one undo grouping.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Command used to display a color picker for selecting checkbox fill colors.
/// </summary>
public sealed class MoreCheckBoxFillColorsCommand : MoreColorsCommand
{
    /// <summary>
    /// Private constructor, so new cannot create instances outside this class.
    /// </summary>
    private MoreCheckBoxFillColorsCommand() { }

    public override string Text => Properties.Resources.MoreFillColorsDotDotDot;

    public override string ToolTipTitle => Properties.Resources.MoreFillColors;

    /// <summary>
    /// Base handling runs first. The CheckFillColor resource names the undo group.
    /// </summary>
    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);

        using (UndoManager.BeginUndoGrouping(Properties.Resources.CheckFillColor))
        {
            // CheckBoxLastFillColor is written before CheckFillColor, both set to Color.
            FormatterContext.CheckBoxLastFillColor = Color;
            FormatterContext.CheckFillColor = Color;
        }
    }
}
