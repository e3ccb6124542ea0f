using System.Windows.Forms.VisualStyles;
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;

/// <summary>
/// Checkbox at the left edge, with text starting 24 pixels in.
/// </summary>
internal sealed class LeftCheckboxRenderer : CheckableRenderer
{
    internal LeftCheckboxRenderer(ListBox listBox)
        : base(listBox)
    {
    }

    /// <summary>
    /// Gets the text rect.
    /// </summary>
    /// <param name="drawRect">The draw rect.</param>
    protected override Rectangle GetTextRect(Rectangle drawRect)
    {
        var textRect = drawRect;
        // With 24 fixed, a box glyph wider than about 24 pixels would run under the text.
        textRect.Offset(24, 0);
        textRect.Width -= 24;
        return textRect;
    }

    /// <summary>
    /// Gets the check box rect.
    /// </summary>
    /// <param name="drawRect">The draw rect.</param>
    protected override Rectangle GetCheckBoxRect(Rectangle drawRect)
    {
        return MetroRenderer.GetCheckBoxRectangleFromClientRectangle(drawRect, System.Drawing.ContentAlignment.MiddleLeft);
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
        var checkBoxState = GetCheckBoxState(checkBoxRect, isChecked, isEnabled);
        // It is drawn by alignment within the whole row rather than into checkBoxRect, so
        // GetCheckBoxRect must use the same alignment or clicks and paint drift apart.
        MetroRenderer.DrawCheckBox(graphics, checkBoxState, drawingRect, System.Drawing.ContentAlignment.MiddleLeft);
    }

    private CheckBoxState GetCheckBoxState(Rectangle checkBoxRect, bool isChecked, bool isEnabled)
    {
        // Disabled wins over hover, so a disabled box never shows as hot.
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
}
