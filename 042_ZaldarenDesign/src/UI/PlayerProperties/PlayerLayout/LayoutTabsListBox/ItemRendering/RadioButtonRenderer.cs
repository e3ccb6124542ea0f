using System.Windows.Forms.VisualStyles;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;

/// <summary>
/// <see cref="IPlayerLayoutTabListItemRenderer"/> for radio buttons.
/// </summary>
internal sealed class RadioButtonRenderer : CheckableRenderer
{
    internal RadioButtonRenderer(ListBox listBox) : base(listBox) { }

    /// <summary>
    /// Gets the text rect.
    /// </summary>
    /// <param name="drawRect">The draw rect.</param>
    protected override Rectangle GetTextRect(Rectangle drawRect)
    {
        // The text begins 6 pixels past the radio glyph's width, measured from the row's left
        // edge.
        var checkRect = GetCheckBoxRect(drawRect);

        var offset = 6 + checkRect.Width;
        var textRect = drawRect;
        textRect.Offset(offset, 0);
        textRect.Width -= offset;
        return textRect;
    }

    /// <summary>
    /// Gets the check box rect.
    /// </summary>
    /// <param name="drawRect">The draw rect.</param>
    protected override Rectangle GetCheckBoxRect(Rectangle drawRect)
    {
        return MetroRenderer.GetRadioRectangleFromClientRectangle(drawRect);
    }

    /// <summary>
    /// Draws the check box.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="drawingRect">The drawing rect.</param>
    /// <param name="checkBoxRect">The check box rect.</param>
    /// <param name="isChecked">if set to <c>true</c> is checked.</param>
    /// <param name="isEnabled">if set to <c>true</c> is enabled.</param>
    protected override void DrawCheckBox(Graphics graphics, Rectangle drawingRect, Rectangle checkBoxRect, bool isChecked, bool isEnabled)
    {
        var checkBoxState = GetRadioButtonState(checkBoxRect, isChecked, isEnabled);
        // Draws into the full row while hit testing uses the radio rectangle, so both depend on
        // the same MetroRenderer placement.
        MetroRenderer.DrawRadioButton(graphics, checkBoxState, drawingRect);
    }

    private CheckBoxState GetCheckBoxState(Rectangle checkBoxRect, bool isChecked, bool isEnabled)
    {
        if (!isEnabled)
        {
            return isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;
        }

        if (IsMouseInCheckBox(checkBoxRect))
        {
            return isChecked ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
        }

        return isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
    }

    private RadioButtonState GetRadioButtonState(Rectangle checkBoxRect, bool isChecked, bool isEnabled)
    {
        var cbState = GetCheckBoxState(checkBoxRect, isChecked, isEnabled);

        return cbState switch
        {
            CheckBoxState.CheckedDisabled => RadioButtonState.CheckedDisabled,
            CheckBoxState.UncheckedDisabled => RadioButtonState.UncheckedDisabled,
            CheckBoxState.CheckedHot => RadioButtonState.CheckedHot,
            CheckBoxState.UncheckedHot => RadioButtonState.UncheckedHot,
            CheckBoxState.CheckedNormal => RadioButtonState.CheckedNormal,
            CheckBoxState.UncheckedNormal => RadioButtonState.UncheckedNormal,
            _ => throw new ArgumentOutOfRangeException(nameof(cbState))
        };
    }
}
