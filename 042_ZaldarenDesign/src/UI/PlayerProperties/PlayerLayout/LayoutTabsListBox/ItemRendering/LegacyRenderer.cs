/*
 * Draws player-layout tab rows by itself, without wrapping another renderer, and toggles their
 * checkbox or radio glyph on mouse-down. OnDrawItem ignores the passed item and reads Items[index]
 * from the list box. Draw and hit-test compute the same layout through GetDrawRect and
 * GetCheckBoxRect, so the clickable glyph lines up with the painted one. Hover state comes from
 * the live cursor position, not from event coordinates.
 */
using System.Linq;
using Zaldaren.Drawing;
using System.Windows.Forms.VisualStyles;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.Triggers.UI;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;

/// <summary>
/// Default player layout tab renderer
/// </summary>
internal sealed class LegacyRenderer : IPlayerLayoutTabListItemRenderer
{
    /// <summary>
    /// Unit of horizontal indentation, multiplied by the step count in GetDrawRect.
    /// </summary>
    private const int DefaultMargin = 12;
    private readonly ListBox listBox;
    /// <summary>
    /// Extra indentation steps added to every row, each worth DefaultMargin pixels.
    /// </summary>
    private readonly int extraIndentation;
    /// <summary>
    /// Selects radio-button glyphs and hit rectangles instead of checkbox ones.
    /// </summary>
    private readonly bool isRadioBox;

    /// <summary>
    /// Gets the mouse position.
    /// </summary>
    /// <value>
    /// The mouse position.
    /// </value>
    private static Point MousePosition => Control.MousePosition;

    /// <summary>
    /// Gets the handle.
    /// </summary>
    /// <value>
    /// The handle.
    /// </value>
    private IntPtr Handle => listBox.Handle;

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <value>
    /// The items.
    /// </value>
    private ListBox.ObjectCollection Items => listBox.Items;

    /// <summary>
    /// Initializes a new instance of the <see cref="LegacyRenderer"/> class.
    /// </summary>
    /// <param name="listBox">The list box.</param>
    internal LegacyRenderer(ListBox listBox) : this(listBox, 0, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LegacyRenderer"/> class.
    /// </summary>
    /// <param name="listBox">The list box.</param>
    /// <param name="extraIndentation">The extra indentation.</param>
    internal LegacyRenderer(ListBox listBox, int extraIndentation, bool isRadioBox)
    {
        this.listBox = listBox;
        this.extraIndentation = extraIndentation;
        this.isRadioBox = isRadioBox;
    }

    /// <summary>
    /// Toggles the checked state of the item if the mouse is over the item's checkbox.
    /// </summary>
    public void OnMouseDown(MouseEventArgs e, IPlayerLayoutTabListItem item, Rectangle itemBounds, Graphics g)
    {
        // Image rows, group headers and disabled rows have no toggleable glyph, so clicks on them
        // are ignored.
        if (item == null || !item.Enabled || item.IsGroupHeader || item.Image != null)
        {
            return;
        }

        // Always uses the checkbox layout, because only rows that draw a checkbox get past the
        // guard above.
        var drawingRect = GetDrawRect(itemBounds, true);
        var checkBoxRect = GetCheckBoxRect(g, drawingRect);
        if (IsMouseInCheckBox(checkBoxRect))
        {
            item.Checked = !item.Checked;
            listBox.Invalidate();
        }
    }

    /// <inheritdoc />
    public void OnDrawItem(IPlayerLayoutTabListItem item, DrawItemEventArgs e)
    {
        // WinForms passes -1 when there is nothing to draw, for example on an empty list. Indices
        // past the end are also skipped, which protects the Items lookup.
        if (e.Index == -1 || e.Index >= Items.Count) {return;}
        DrawItemCore(e.Graphics, e.State, e.Index, e.Font, e.Bounds);
    }

    private void DrawItemCore(Graphics graphics, DrawItemState drawItemState, int itemIndex, Font font, Rectangle itemBounds)
    {
        // The item can be any object. Non-tab items get no checkbox and fall back to ToString for
        // their text.
        var item = Items[itemIndex];
        var tabItem = item as IPlayerLayoutTabListItem;

        var hasImage = (tabItem?.Image) != null;
        var isGroupHeader = tabItem is {IsGroupHeader: true};
        var fontStyle = hasImage ? FontStyle.Bold : FontStyle.Regular;
        // Despite its name, drawCheckbox is true for image and group-header rows, and those rows
        // are drawn as bold headers without a checkbox. shouldDrawCheckbox is the real checkbox
        // condition.
        var drawCheckbox = hasImage || isGroupHeader;
        var shouldDrawCheckbox = tabItem != null && !drawCheckbox;
        var isSelected = (drawItemState & DrawItemState.Selected) > 0;
        // Header rows never show selection colors, even when selected.
        var drawingSelectedItem = !drawCheckbox && isSelected;
        var itemColor = drawingSelectedItem ? MetroTheme.ColorTable.TriggerSelectedColor : MetroTheme.ColorTable.WindowColor;

        // Header rows get the border color as a band. Other rows get the selection or window
        // color.
        using (var backgroundBrush = new SolidBrush(drawCheckbox ? MetroTheme.ColorTable.WindowBorderColor : itemColor))
        {
            graphics.FillRectangle(backgroundBrush, itemBounds);

            if (drawCheckbox)
            {
                var borderRect = itemBounds;
                // Height is reduced by one so the separator line drawn along the bottom edge stays
                // inside this item's bounds.
                borderRect.Height--;
                using (var borderPen = new Pen(MetroTheme.ColorTable.WindowColor))
                {
                    graphics.DrawLine(borderPen, borderRect.BottomLeft(), borderRect.BottomRight());
                }
            }

            // Text-only rows get one margin step less indentation than checkbox rows.
            var drawingRect = GetDrawRect(itemBounds, shouldDrawCheckbox);
            var checkBoxRect = GetCheckBoxRect(graphics, drawingRect);
            var textRect = GetTextRect(shouldDrawCheckbox, checkBoxRect, drawingRect);

            var textColor = drawingSelectedItem
                ? MetroTheme.ColorTable.ButtonTextColor
                : MetroTheme.ColorTable.LabelTextColor;

            RenderItemText(graphics, textRect, font, fontStyle, textColor, item);

            // The tabItem dereference is safe here because shouldDrawCheckbox already requires a
            // non-null tab item.
            if (shouldDrawCheckbox)
            {
                DrawCheckBox(graphics, checkBoxRect, tabItem.Checked, tabItem.Enabled);
            }
        }
    }

    private static void RenderItemText(
        Graphics graphics,
        Rectangle textRect,
        Font font,
        FontStyle fontStyle,
        Color textColor,
        object item)
    {
        var tabListItem = item as IPlayerLayoutTabListItem;
        // An empty DisplayText marks a separator. If the item also has a link, the link text and
        // its first trigger's description are shown instead.
        var text = tabListItem?.DisplayText ?? item.ToString();
        var isSeperator = string.IsNullOrEmpty(text);
        var linkIsAvailable = tabListItem?.Link != null;
        var useLinkText = tabListItem != null && isSeperator && linkIsAvailable;
        var textToRender = useLinkText ? tabListItem.Link.Link : text;
        var trigger = useLinkText ? tabListItem.Link.Triggers.First() : null;
        // The hint is only built for link rows, where a fixed line break and "When Click" suffix
        // in the description is collapsed to a space.
        var hint = useLinkText ? trigger.Description.Replace("\r\n  When Click", " ", StringComparison.Ordinal) : string.Empty;

        ObjectComboDrawing.DrawText(graphics, textToRender, hint, font, fontStyle, textColor, textRect);
    }

    private Rectangle GetDrawRect(Rectangle itemBounds, bool drawCheckbox)
    {
        // Example: a checkbox row with extraIndentation 1 gives (2 + 1) * 12 = 36, so bounds at
        // Left 0 and Width 200 become Left 36 and Width 164. A text row with no extra indentation
        // is offset by only 12.
        var offset = ((drawCheckbox ? 2 : 1) + extraIndentation) * DefaultMargin;
        return new Rectangle(itemBounds.Left + offset, itemBounds.Top, itemBounds.Width - offset, itemBounds.Height);
    }

    private Rectangle GetTextRect(bool drawCheckbox, Rectangle checkBoxRect, Rectangle itemRect)
    {
        if (!drawCheckbox)
        {
            return itemRect;
        }

        // Left is absolute, so the width runs from it to the absolute right edge of itemRect.
        var left = checkBoxRect.Right + 10;
        // Example: a checkbox Right of 70 gives left 80, and with an itemRect Right of 200 the
        // width is 120.
        var width = itemRect.Right - left;
        return new Rectangle(left, itemRect.Y, width, itemRect.Height);
    }

    private Rectangle GetCheckBoxRect(Graphics graphics, Rectangle drawRect)
    {
        var imageSize = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);
        var left = drawRect.Left + 8;
        // Centers the glyph vertically. Example: height 20 and glyph height 13 give top + 3, since
        // integer division truncates 3.5.
        var top = drawRect.Top + (drawRect.Height - imageSize.Height) / 2;
        return new Rectangle(left, top, imageSize.Width, imageSize.Height);
    }

    private void DrawCheckBox(Graphics graphics, Rectangle checkBoxRect, bool isChecked, bool isEnabled)
    {
        // Both branches share the same state logic. Only the glyph and the draw call differ.
        if (isRadioBox)
        {
            var radioState = GetRadioButtonState(checkBoxRect, isChecked, isEnabled);
            MetroRenderer.DrawRadioButton(graphics, radioState, checkBoxRect);
        }
        else
        {
            var checkBoxState = GetCheckBoxState(checkBoxRect, isChecked, isEnabled);
            MetroRenderer.DrawCheckBox(graphics, checkBoxState, checkBoxRect, System.Drawing.ContentAlignment.MiddleLeft);
        }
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
        // The radio state is mapped from the checkbox state so that disabled, hover and normal
        // rules stay in one place.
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

    private bool IsMouseInCheckBox(Rectangle rect)
    {
        // Reads the global cursor position in screen coordinates. It then rejects the hit if
        // another window is under the cursor, which stops hover states appearing through
        // overlapping windows.
        var pointFromLastMouseMove = new POINT(MousePosition);
        if (user32.WindowFromPoint(pointFromLastMouseMove) != Handle) {return false;}
        user32.ScreenToClient(Handle, ref pointFromLastMouseMove);

        // The rectangle is narrowed again through MetroRenderer's radio or checkbox helper. A 5x5
        // box at the cursor then counts as a hit if it overlaps the result, giving a few pixels of
        // tolerance.
        var checkBoxRectangle = isRadioBox ? MetroRenderer.GetRadioRectangleFromClientRectangle(rect) : MetroRenderer.GetCheckBoxRectangleFromClientRectangle(rect, System.Drawing.ContentAlignment.MiddleLeft);
        return checkBoxRectangle.IntersectsWith(new Rectangle(pointFromLastMouseMove.X, pointFromLastMouseMove.Y, 5, 5));
    }
}
