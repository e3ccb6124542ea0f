/*
 * Pops up a themed combo box that edits one trigger block's option, either as a single choice or,
 * when the block allows multiple selection, as a list of check boxes. Show takes the block,
 * attaches or releases a native hook on the drop-down list window, and copies each item's Checked
 * state into itemCacheState. Clicks and the space key flip entries in that copy only. Closing the
 * drop-down hides the control and writes the changed states back to the items inside one trigger
 * update scope. While the list is open, the committed item keeps the selected fill as the
 * highlight moves, and each highlight change is reported to the block.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.InteropServices;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;
using Autofac;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ElbeLia.Triggers.Internal.View;

// ReSharper disable LocalizableElement
internal sealed class TriggersListComboBox : MetroComboBox
{
    /// <summary>
    /// Subclass of the drop-down list window; it only sees messages while Show has assigned it in
    /// check-box mode.
    /// </summary>
    private readonly NativeDropDownList dropDown;
    private IComboBoxBlock block;
    private bool checkBoxes;
    /// <summary>
    /// Pending checked state per item in check-box mode, and null in single-choice mode; the toggle
    /// callback and OnDropDownClosed both test for null.
    /// </summary>
    private Dictionary<ComboBoxItem, bool> itemCacheState = new();
    /// <summary>
    /// Handle of the separate list window, read when the combo handle is created and handed to the
    /// hook by Show.
    /// </summary>
    private IntPtr dropDownHandle;
    /// <summary>
    /// Index painted as selected while the list is open; it is set on opening and on each committed
    /// choice.
    /// </summary>
    private int committedSelectedIndex;

    public TriggersListComboBox()
    {
        // Flips only the pending state, so item.Checked stays unchanged until the list closes; in
        // single-choice mode there is no dictionary and nothing changes.
        dropDown = new NativeDropDownList(this, (item) =>
        {
            if (itemCacheState != null)
            {
                itemCacheState[item] = !itemCacheState[item];
            }
        });
    }

    protected override Color GetItemFillColor(DrawItemEventArgs e)
    {
        // the edit portion shows no item highlight
        if (e.State.HasFlag(DrawItemState.ComboBoxEdit))
        {
            return ColorTable.ComboBoxBackgroundColor;
        }

        var c = base.GetItemFillColor(e);

        // Example: opened with item 2 selected, hovering over item 4 still paints item 2 in the
        // selected color.
        if (DroppedDown && e.Index == committedSelectedIndex)
        {
            c = MetroTheme.ColorTable.ControlSelectedColor;
        }

        return c;
    }

    protected override Color GetItemTextColor(DrawItemEventArgs e)
    {
        // the edit portion shows no item highlight
        if (e.State.HasFlag(DrawItemState.ComboBoxEdit))
        {
            return ColorTable.ComboBoxTextColor;
        }

        return base.GetItemTextColor(e);
    }

    protected override void OnDropDown(EventArgs e)
    {
        base.OnDropDown(e);
        committedSelectedIndex = SelectedIndex;
    }

    protected override void OnSelectionChangeCommitted(EventArgs e)
    {
        DoUpdateSelectedIndex();
        base.OnSelectionChangeCommitted(e);
    }

    /// <summary>
    /// A committed choice becomes the selection the highlight returns to.
    /// </summary>
    private void DoUpdateSelectedIndex()
    {
        committedSelectedIndex = SelectedIndex;
    }

    protected override void OnHighlightIndexChanged(HighlightIndexChangedArgs e)
    {
        base.OnHighlightIndexChanged(e);

        // Highlight changes while hidden or for an index outside Items are not passed to the
        // block.
        if (Visible == false || e.Index < 0 || e.Index >= Items.Count)
        {
            return;
        }

        if (Items[e.Index] is ComboBoxItem item && item.Value is { } option)
        {
            block.OptionHighlighted(option);
        }
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        if (Visible)
        {
            Focus();
        }

        // Hiding tells the block the editor closed; block is null-checked because it stays unset
        // until the first Show.
        if (Visible == false)
        {
            block?.Closed();
        }
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        base.OnDrawItem(e);

        // In single-choice mode items draw as the base draws them; otherwise a check box for the
        // pending state is drawn at the left of the item, where TextOffset 20 from Show leaves
        // room.
        if (checkBoxes == false || e.Index < 0)
        {
            return;
        }

        if (Items[e.Index] is not ComboBoxItem item)
        {
            return;
        }

        var isChecked = itemCacheState[item];
        DrawItemCheckBox(e.Graphics, e.Bounds, isChecked);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        var cbInfo = user32.GetComboBoxInfo(Handle);
        dropDownHandle = cbInfo.hwndList;
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        // Enter in an editable combo raises the base commit event directly, so
        // committedSelectedIndex is not updated on this path.
        if (e.KeyChar == '\r' && DropDownStyle == ComboBoxStyle.DropDown)
        {
            base.OnSelectionChangeCommitted(EventArgs.Empty);
        }

        base.OnKeyPress(e);

        // Space toggles the pending state of the selected item and repaints the list.
        if (e.KeyChar == ' ')
        {
            if (SelectedItem is ComboBoxItem item)
            {
                dropDown.ToggleItem(item);
            }
        }
    }

    protected override void OnDropDownClosed(EventArgs e)
    {
        base.OnDropDownClosed(e);
        // The control is shown only for one editing session, so closing the list hides it, which
        // also calls block.Closed.
        Hide();

        if (itemCacheState == null)
        {
            return;
        }

        // All Checked writes share one update scope that is disposed after the loop, and only
        // items whose pending state differs are written.
        using var edit = ContainerFactoryBase.Container.Resolve<ITriggerOperations>().BeginUpdate();

        foreach (var item in itemCacheState)
        {
            if (item.Key.Checked != item.Value)
            {
                item.Key.Checked = item.Value;
            }
        }
    }

    internal void Show(IComboBoxBlock combBoxBlock)
    {
        // The hook is attached or released only when the mode differs from the previous Show.
        if (combBoxBlock.MultipleSelection != checkBoxes)
        {
            if (combBoxBlock.MultipleSelection)
            {
                dropDown.AssignHandle(dropDownHandle);
            }
            else
            {
                dropDown.ReleaseHandle();
            }
        }

        block = combBoxBlock;
        checkBoxes = combBoxBlock.MultipleSelection;

        // Rebuilt from the items' current Checked values on every Show.
        itemCacheState = checkBoxes ? Items.OfType<ComboBoxItem>().ToDictionary(item => item, item => item.Checked) : null;

        TextOffset = checkBoxes ? 20 : 10;
        Show();
    }

    private static void DrawItemCheckBox(Graphics g, Rectangle itemBounds, bool isChecked)
    {
        var state = isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
        MetroRenderer.DrawCheckBox(g, state, itemBounds, System.Drawing.ContentAlignment.MiddleLeft);
    }

    // ReSharper disable once InconsistentNaming
    private sealed class NativeDropDownList(ComboBox parentControl, Action<ComboBoxItem> itemClicked) : NativeWindow
    {
        /// <summary>
        /// Win32 WM_LBUTTONDOWN, WM_LBUTTONDBLCLK and LB_GETCURSEL.
        /// </summary>
        private const int WmLButtonDown = 0x0201;
        private const int WmLButtonDblClk = 0x0203;
        private const int LbGetCurSel = 0x0188;

        internal void ToggleItem(ComboBoxItem comboBoxItem)
        {
            itemClicked(comboBoxItem);
            // Invalidating the list makes it repaint, so OnDrawItem shows the new pending state.
            user32.RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WmLButtonDown:
                    // A handled click returns 1 without reaching the default list procedure, so
                    // the click toggles the item instead of choosing it.
                    if (ItemClicked())
                    {
                        m.Result = new IntPtr(1);
                        return;
                    }
                    break;
                case WmLButtonDblClk:
                    {
                        // A double-click closes the drop-down, which runs OnDropDownClosed and
                        // commits the pending states.
                        parentControl.DroppedDown = false;
                        break;
                    }
            }

            base.WndProc(ref m);
        }

        private bool ItemClicked()
        {
            if (ContainsMouse() == false)
            {
                return false;
            }

            // Sent through this window's own WndProc to the list procedure to read the current
            // list selection; a negative result means none.
            var msg = Message.Create(Handle, LbGetCurSel, IntPtr.Zero, IntPtr.Zero);
            WndProc(ref msg);
            var index = msg.Result.ToInt32();

            if (index < 0)
            {
                return false;
            }

            ToggleItem(parentControl.Items[index] as ComboBoxItem);
            return true;
        }

        private bool ContainsMouse()
        {
            var rect = new RECT();
            user32.GetClientRect(Handle, ref rect);
            // Maps the two corners of the client rectangle into the parent window's coordinates
            // before comparing them with Control.MousePosition, which is in screen coordinates.
            user32.MapWindowPoints(Handle, user32.GetParent(Handle), ref rect, 2);
            var bounds = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            return bounds.Contains(Control.MousePosition);
        }
    }
}
