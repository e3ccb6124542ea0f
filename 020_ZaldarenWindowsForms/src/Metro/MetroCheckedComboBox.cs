/*
 * Extends MetroComboBox into a drop-down list whose items that implement IMetroCheckedComboBoxItem
 * show a checkbox in front of their text. Clicking such an item, or pressing space while it is
 * selected, toggles its check state. A nested NativeWindow takes over the native list window once
 * the combo box handle exists, intercepts two mouse messages and toggles the current selection.
 * Each toggle runs a delegate built in the constructor that flips the state and raises ItemCheck.
 * The list is then redrawn and the displayed text is recomputed through CalculateText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Zaldaren.Runtime.InteropServices;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>This is the combo box that uses IMetroCheckedComboBoxItems.</summary>
public class MetroCheckedComboBox : MetroComboBox
{
    private const int CheckboxMargin = 10;
    private const int DefaultTextMargin = 4;
    /// <summary>
    /// Item text starts 32 pixels in, leaving room for the checkbox drawn 10 pixels from the item's
    /// left edge.
    /// </summary>
    private const int TextLeftMargin = 32;

    private readonly NativeDropDownList dropDown;
    public event ItemCheckEventHandler ItemCheck;

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        // The list window is taken over on each handle creation and released when the handle is
        // destroyed, so re-created handles are handled again.
        this.dropDown.AssignHandle(user32.GetComboBoxInfo(Handle).hwndList);
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
        base.OnHandleDestroyed(e);
        this.dropDown.ReleaseHandle();
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        base.OnKeyPress(e);
        // Only the space key toggles; ToggleCheckbox ignores items that cannot be checked.
        if (e.KeyChar != ' ')
        {
            return;
        }

        if (SelectedItem is IMetroCheckedComboBoxItem item)
        {
            this.dropDown.ToggleCheckbox(item);
        }
    }

    /// <summary>
    /// HotLight is tested before Disabled, so a hot item draws as hot even when it is also
    /// disabled; an unknown CheckState draws as UncheckedNormal.
    /// </summary>
    private CheckBoxState CalculateCheckBoxState(CheckState checkState, DrawItemEventArgs e) => checkState switch
    {
        CheckState.Checked => 0 != (e.State & DrawItemState.HotLight) ? CheckBoxState.CheckedHot : 0 != (e.State & DrawItemState.Disabled) ? CheckBoxState.CheckedDisabled : CheckBoxState.CheckedNormal,
        CheckState.Unchecked => 0 != (e.State & DrawItemState.HotLight) ? CheckBoxState.UncheckedHot : 0 != (e.State & DrawItemState.Disabled) ? CheckBoxState.UncheckedDisabled : CheckBoxState.UncheckedNormal,
        CheckState.Indeterminate => 0 != (e.State & DrawItemState.HotLight) ? CheckBoxState.MixedHot : 0 != (e.State & DrawItemState.Disabled) ? CheckBoxState.MixedDisabled : CheckBoxState.MixedNormal,
        _ => CheckBoxState.UncheckedNormal,
    };

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        base.OnDrawItem(e);

        // Index -1 means there is no item to draw, so no checkbox is added.
        if (e.Index == -1)
        {
            return;
        }

        if (Items[e.Index] is IMetroCheckedComboBoxItem item)
        {
            Rectangle bounds = e.Bounds;
            bounds.Offset(CheckboxMargin, 0);

            // Items that cannot be checked keep their computed state but are drawn with the
            // disabled background and inactive colours.
            if (item.CanCheck)
            {
                MetroRenderer.DrawCheckBox(e.Graphics, CalculateCheckBoxState(item.CheckState, e), bounds, ContentAlignment.MiddleLeft);
            }
            else
            {
                MetroRenderer.DrawCheckBox(
                    e.Graphics,
                    CalculateCheckBoxState(item.CheckState, e),
                    bounds,
                    MetroTheme.ColorTable.CheckBoxDisabledBackground,
                    MetroTheme.ColorTable.CheckBoxInactiveColor,
                    MetroTheme.ColorTable.CheckBoxInactiveColor,
                    ContentAlignment.MiddleLeft);
            }
        }
    }

    /// <summary>
    /// The base version returns Text unchanged; subclasses can override it to build the displayed
    /// text.
    /// </summary>
    protected virtual string CalculateText() => Text;

    internal void UpdateText()
    {
        Text = CalculateText();
        Invalidate();
    }

    protected override void PaintDefaultItemCore(Graphics graphics, Rectangle bounds)
    {
        // Example: a client width of 200 with an ArrowContainerWidth of 20 gives text bounds
        // starting at x = 4 with a width of 176, which keeps the text clear of the arrow.
        Rectangle textBounds = new(ClientRectangle.Left + DefaultTextMargin, ClientRectangle.Top, ClientRectangle.Width - ArrowContainerWidth - DefaultTextMargin, ClientRectangle.Height);

        PaintText(graphics, CalculateText(), textBounds, TextColor, CreateTextFormatFlags(DrawItemState.None, ContentAlignment.MiddleLeft));
    }

    public MetroCheckedComboBox()
    {
        TextOffset = TextLeftMargin;
        DropDownStyle = ComboBoxStyle.DropDownList;
        this.dropDown = new(
            this,
            item =>
            {
                CheckState orig = item.CheckState;
                // Checked becomes Unchecked, and both Unchecked and Indeterminate become Checked.
                // ItemCheck is raised after the item has already changed, with the item's index,
                // the new state and the old state.
                CheckState newState = item.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
                item.CheckState = newState;
                this.ItemCheck?.Invoke(this, new(Items.IndexOf(item), newState, orig));
            });
    }

    private sealed class NativeDropDownList : NativeWindow
    {
        private readonly MetroCheckedComboBox comboBox;
        private readonly Action<IMetroCheckedComboBoxItem> itemClickedAction;

        public NativeDropDownList(MetroCheckedComboBox comboBox, Action<IMetroCheckedComboBoxItem> itemClickedAction)
        {
            this.comboBox = comboBox;
            this.itemClickedAction = itemClickedAction;
        }

        internal void ToggleCheckbox(IMetroCheckedComboBoxItem item)
        {
            // Items that cannot be checked return before the delegate, the redraw and the text
            // update.
            if (!item.CanCheck)
            {
                return;
            }

            this.itemClickedAction(item);
            // Invalidates the list window so the changed checkbox is repainted.
            user32.RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate);
            this.comboBox.UpdateText();
        }

        protected override void WndProc(ref Message m)
        {
            // For these two mouse messages, a click that lands on an item is consumed here; every
            // other message goes to default handling.
            if ((m.Msg == 0x201 || m.Msg == 0x203) && this.ItemWasClicked())
            {
                // The message is marked handled and not passed to the list's default handling.
                m.Result = new(1);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        private bool ItemWasClicked()
        {
            RECT rect = new();
            user32.GetClientRect(Handle, ref rect);
            // The client rectangle is mapped into the coordinates of the list's parent and then
            // tested against Control.MousePosition; a miss returns false so the click is handled
            // normally.
            user32.MapWindowPoints(Handle, user32.GetParent(Handle), ref rect, 2);
            Rectangle regionRect = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            if (!regionRect.Contains(Control.MousePosition))
            {
                return false;
            }

            Message listCurSelMsg = Message.Create(Handle, 0x188, IntPtr.Zero, IntPtr.Zero);
            // Sent straight through this WndProc, which forwards it to base because it is neither
            // of the intercepted messages; its result is read as the selected index.
            WndProc(ref listCurSelMsg);
            Int32 index = ((IntPtr)listCurSelMsg.Result).ToInt32();

            // A negative index means nothing is selected, and the click is passed on.
            if (index < 0)
            {
                return false;
            }

            // If the item does not implement the interface, nothing is toggled, but true is still
            // returned and the click is consumed.
            if (this.comboBox.Items[index] is IMetroCheckedComboBoxItem item)
            {
                this.ToggleCheckbox(item);
            }
            return true;
        }
    }
}
