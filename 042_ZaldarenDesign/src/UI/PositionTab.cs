namespace Zaldaren.Design.UI;

using System;
using System.Drawing;
using System.Windows.Forms;
using Windows.Forms;
using Windows.Forms.Metro;
using Zaldaren.Design.UI.Ribbon;

/// <summary>
/// The position page of the Size and Position dialog: the selection's horizontal and vertical
/// place on the slide, from its top left corner. It shows the first selected shape's place; a change
/// moves every selected shape by the same offset, as one undo step.
/// </summary>
public sealed class PositionTab : BaseSizeTab
{
    private readonly MetroLabel labelHorizontal = new() { AutoSize = true, Location = new Point(12, 44) };
    private readonly MetroNumericUpDown numericHorizontal = new() { Location = new Point(120, 40), Size = new Size(100, 24), Minimum = -9999, Maximum = 9999, DecimalPlaces = 0 };
    private readonly MetroLabel labelVertical = new() { AutoSize = true, Location = new Point(12, 78) };
    private readonly MetroNumericUpDown numericVertical = new() { Location = new Point(120, 74), Size = new Size(100, 24), Minimum = -9999, Maximum = 9999, DecimalPlaces = 0 };

    public PositionTab(ITab tab)
        : base(tab)
    {
        labelHorizontal.Text = Properties.Resources.Horizontal;
        labelVertical.Text = Zaldaren.Resources.Properties.Resources.Vertical;
        Controls.AddRange(new Control[] { labelHorizontal, numericHorizontal, labelVertical, numericVertical });
        Name = "PositionTab";

        numericHorizontal.ValueChanged += (_, _) => Move((float)numericHorizontal.Value - Shapes?[0].Left ?? 0, 0);
        numericVertical.ValueChanged += (_, _) => Move(0, (float)numericVertical.Value - Shapes?[0].Top ?? 0);
    }

    public override void UpdateControls(bool moved, bool shapesChanged)
    {
        base.UpdateControls(moved, shapesChanged);
        Enabled = enabled;
        var shapes = Shapes;
        if (shapes == null || shapes.Count == 0)
        {
            return;
        }

        BeginUpdate();
        try
        {
            numericHorizontal.Value = Math.Round(shapes[0].Left);
            numericVertical.Value = Math.Round(shapes[0].Top);
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>Moves every selected shape by the offset, in one undo group (not while the page fills itself).</summary>
    private void Move(float dx, float dy)
    {
        var shapes = Shapes;
        if (Updating || shapes == null || shapes.Count == 0 || (dx == 0 && dy == 0))
        {
            return;
        }

        using (FormatterContext.BeginUndoGrouping(Properties.Resources.TabPosition))
        {
            foreach (var shape in shapes)
            {
                shape.Left += dx;
                shape.Top += dy;
            }
        }
    }
}
