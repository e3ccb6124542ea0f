namespace Zaldaren.Design.UI;

using System;
using System.Drawing;
using System.Windows.Forms;
using Windows.Forms;
using Windows.Forms.Metro;
using Zaldaren.Design.UI.Ribbon;

/// <summary>
/// The size page of the Size and Position dialog: the selection's width, height and rotation and
/// whether its aspect ratio is locked. It shows the first selected shape's values; a change is
/// written at once to every selected shape, as one undo step.
/// </summary>
public sealed class SizeTab : BaseSizeTab
{
    private readonly MetroLabel labelWidth = new() { AutoSize = true, Location = new Point(12, 44) };
    private readonly MetroNumericUpDown numericWidth = new() { Location = new Point(120, 40), Size = new Size(100, 24), Minimum = 1, Maximum = 9999, DecimalPlaces = 0 };
    private readonly MetroLabel labelHeight = new() { AutoSize = true, Location = new Point(12, 78) };
    private readonly MetroNumericUpDown numericHeight = new() { Location = new Point(120, 74), Size = new Size(100, 24), Minimum = 1, Maximum = 9999, DecimalPlaces = 0 };
    private readonly MetroLabel labelRotation = new() { AutoSize = true, Location = new Point(12, 112) };
    private readonly MetroNumericUpDown numericRotation = new() { Location = new Point(120, 108), Size = new Size(100, 24), Minimum = -1000, Maximum = 1000, DecimalPlaces = 0, PostFix = "°" };
    private readonly MetroCheckBox checkBoxLockAspect = new() { AutoSize = true, Location = new Point(12, 146) };

    public SizeTab(ITab tab)
        : base(tab)
    {
        labelWidth.Text = Properties.Resources.WidthColon;
        labelHeight.Text = Properties.Resources.HeightColon;
        labelRotation.Text = Properties.Resources.Rotation;
        checkBoxLockAspect.Text = Properties.Resources.AspectRatio;
        Controls.AddRange(new Control[] { labelWidth, numericWidth, labelHeight, numericHeight, labelRotation, numericRotation, checkBoxLockAspect });
        Name = "SizeTab";

        numericWidth.ValueChanged += (_, _) => Apply(shape =>
        {
            float height = shape.LockAspectRatio && shape.Width > 0 ? shape.Height * (float)numericWidth.Value / shape.Width : shape.Height;
            shape.Width = (float)numericWidth.Value;
            shape.Height = height;
        });
        numericHeight.ValueChanged += (_, _) => Apply(shape =>
        {
            float width = shape.LockAspectRatio && shape.Height > 0 ? shape.Width * (float)numericHeight.Value / shape.Height : shape.Width;
            shape.Height = (float)numericHeight.Value;
            shape.Width = width;
        });
        // Any angle typed is folded into one turn.
        numericRotation.ValueChanged += (_, _) => Apply(shape => shape.Rotation = (float)(((numericRotation.Value % 360) + 360) % 360));
        checkBoxLockAspect.CheckedChanged += (_, _) => Apply(shape => shape.LockAspectRatio = checkBoxLockAspect.Checked);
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
            IShape first = shapes[0];
            numericWidth.Value = Math.Round(first.Width);
            numericHeight.Value = Math.Round(first.Height);
            numericRotation.Value = Math.Round(first.Rotation);
            checkBoxLockAspect.Checked = first.LockAspectRatio;
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>Writes one change to every selected shape in one undo group (not while the page fills itself).</summary>
    private void Apply(Action<IShape> change)
    {
        var shapes = Shapes;
        if (Updating || shapes == null || shapes.Count == 0)
        {
            return;
        }

        using (FormatterContext.BeginUndoGrouping(Properties.Resources.TabSize))
        {
            foreach (var shape in shapes)
            {
                change(shape);
            }
        }

        SizeAndPosition.UpdateControls(false, false);
    }
}
