using System.Drawing.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;

/// <summary>
/// Base renderer for checkbox and radio rendering.
/// </summary>
internal abstract class CheckableRenderer : IPlayerLayoutTabListItemRenderer
{
    /// <summary>
    /// Needed for its window handle in hit testing and to repaint after a toggle.
    /// </summary>
    private readonly ListBox listBox;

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
    /// Initializes a new instance of the <see cref="CheckableRenderer"/> class.
    /// </summary>
    /// <param name="listBox">The list box.</param>
    internal CheckableRenderer(ListBox listBox)
    {
        this.listBox = listBox;
    }

    /// <summary>
    /// Toggles the checked state of the item if the mouse is over the item's checkbox.
    /// </summary>
    public virtual void OnMouseDown(MouseEventArgs e, IPlayerLayoutTabListItem item, Rectangle itemBounds, Graphics g)
    {
        // Disabled items, group headers and rows with an image have no box, so clicks on them
        // never toggle.
        if (item == null || !item.Enabled || item.IsGroupHeader || item.Image != null)
        {
            return;
        }

        var drawingRect = itemBounds;
        var checkBoxRect = GetCheckBoxRect(drawingRect);
        // The box is hit-tested against the live cursor position, not e.Location; itemBounds is
        // used only to place the box.
        if (IsMouseInCheckBox(checkBoxRect))
        {
            item.Checked = !item.Checked;
            listBox.Invalidate();
        }
    }

    /// <inheritdoc />
    public virtual void OnDrawItem(IPlayerLayoutTabListItem item, DrawItemEventArgs e)
    {
        // An index of -1 is raised when the list is empty or nothing is drawn. An index past Count
        // can happen while the list is changing, so both are skipped.
        if (e.Index == -1 || e.Index >= Items.Count) {return;}
        if (item == null) {return;}

        var drawingRect = e.Bounds;
        var checkBoxRect = GetCheckBoxRect(drawingRect);
        var textRect = GetTextRect(drawingRect);

        var textColor = (e.State & DrawItemState.Selected) > 0
            ? MetroTheme.ColorTable.ButtonTextColor
            : MetroTheme.ColorTable.LabelTextColor;

        RenderItemText(e.Graphics, textRect, e.Font, textColor, item);

        // The box is drawn after the text and over it where they overlap.
        DrawCheckBox(e.Graphics, drawingRect, checkBoxRect, item.Checked, item.Enabled);
    }

    /// <summary>
    /// Gets the text rect.
    /// </summary>
    /// <param name="drawRect">The draw rect.</param>
    /// <returns>The text rect to draw into.</returns>
    protected abstract Rectangle GetTextRect(Rectangle drawRect);

    /// <summary>
    /// Gets the check box rect.
    /// </summary>
    /// <param name="drawRect">The draw rect.</param>
    /// <returns>The rect to draw the checkbox into.</returns>
    protected abstract Rectangle GetCheckBoxRect(Rectangle drawRect);

    /// <summary>
    /// Draws the check box.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="drawingRect">The drawing rect.</param>
    /// <param name="checkBoxRect">The check box rect.</param>
    /// <param name="isChecked">if set to <c>true</c> is checked.</param>
    /// <param name="isEnabled">if set to <c>true</c> is enabled.</param>
    protected abstract void DrawCheckBox(Graphics graphics, Rectangle drawingRect, Rectangle checkBoxRect, bool isChecked, bool isEnabled);

    /// <summary>
    /// Determines whether [is mouse in check box] [the specified recetangle].
    /// </summary>
    /// <param name="rect">The recetangle.</param>
    protected bool IsMouseInCheckBox(Rectangle rect)
    {
        // The cursor is read fresh rather than from a mouse event, so this works from paint code
        // too. The point is in screen coordinates until it is converted.
        var pointFromLastMouseMove = new POINT(MousePosition);
        // If another window covers the list at the cursor, nothing counts as a hit.
        if (user32.WindowFromPoint(pointFromLastMouseMove) != Handle) {return false;}
        user32.ScreenToClient(Handle, ref pointFromLastMouseMove);
        // A 5x5 rectangle at the cursor is tested, so a click up to 4 pixels above or left of the
        // box still hits it.
        return rect.IntersectsWith(new Rectangle(pointFromLastMouseMove.X, pointFromLastMouseMove.Y, 5, 5));
    }

    private static void RenderItemText(Graphics graphics, Rectangle textRect, Font font, Color textColor, IPlayerLayoutTabListItem layoutTabListItem)
    {
        // No wrapping keeps each row on one line, and long text is cut with an ellipsis. An
        // ampersand marks a mnemonic, but its underline is hidden.
        var metroRendererTextOptions = new MetroRendererTextOptions
        {
            ShowEllipsis = true,
            UseMnemonic = true,
            ShowKeyboardCues = false,
            WordWrap = false
        };
        var textFormatFlags = MetroRenderer.CreateTextFormatFlags(ContentAlignment.MiddleLeft, metroRendererTextOptions);
        var text = layoutTabListItem.DisplayText;

        MetroRenderer.DrawText(graphics, text, font, textRect, textColor, textFormatFlags);
    }
}
