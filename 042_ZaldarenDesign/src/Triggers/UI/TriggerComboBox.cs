/*
 * Provides an in-place drop-down editor that sits over a TriggerHyperlink on its parent control
 * and commits the chosen item back to that link. Show fills in the current value, sizes and places
 * the box, and makes it visible, which opens the list at once. A mouse pick, Return, or a
 * non-header choice reached through UpdateCombo saves through the link held in Tag, and
 * OnItemSaved fires on success. The onkeydownkey field carries the last key from OnKeyDown into
 * OnSelectedIndexChanged, so arrow browsing can step over header rows without committing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI;

[ToolboxItem(false)]
public sealed class TriggerComboBox : MetroComboBox, ITriggerControl
{
    /// <summary>
    /// Starts hidden on the given parent; it appears only when Show is called for a hyperlink.
    /// </summary>
    public TriggerComboBox(Control parent)
    {
        Parent = parent;
        Visible = false;
    }

    #region EVENTS   

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        //skip any IsGroup entries
        if (onkeydownkey == Keys.Down || onkeydownkey == Keys.Up)
        {
            // Landing on a header moves one more row in the same direction; that assignment
            // re-enters this method while onkeydownkey is still set, so a run of headers is
            // skipped, and the early return keeps arrow browsing from raising SelectedIndexChanged
            // or saving.
            if (SelectedItem is TriggerComboItem { IsGroup: true })
            {
                if (onkeydownkey == Keys.Down)
                    SelectedIndex = SelectedIndex + 1;
                else
                    SelectedIndex = SelectedIndex - 1;
            }

            // Cleared so the next mouse pick is treated as a real choice rather than arrow
            // navigation.
            onkeydownkey = Keys.None;
            return;
        }

        base.OnSelectedIndexChanged(e);

        // While shown, a pick commits and hides the box; while hidden, such as when Show
        // preselects the current item before appearing, the change only raises the event.
        if (Visible)
        {
            UpdateCombo();
            Visible = false;
        }

        onkeydownkey = Keys.None;
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        // Losing focus hides the box without saving, so the link keeps its previous value.
        Hide();
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        // Sending CB_SHOWDROPDOWN with wParam 1 opens the list as soon as the box appears, so one
        // click on a hyperlink shows the choices; Simple style has no list to drop.
        if (Visible && DropDownStyle != ComboBoxStyle.Simple)
            user32.SendMessage(Handle, user32.CB_SHOWDROPDOWN, 1, 0);
    }

    #endregion

    #region PUBLIC METHODS

    public void Show(TriggerHyperlink link)
    {
        Text = link.Text;

        // Branch targets are stored as a Guid, so the item whose IBranchItem.Guid matches is found
        // to show its display name and preselect it; other properties keep the hyperlink's text.
        if (link.PropertyName == "JumpToSlideGuid" ||
            link.PropertyName == "JumpToSceneGuid")
        {
            var p = link.GetPropertyToEdit();
            if (p != null)
            {
                var value = p.GetValue(link.DataObject, null);
                if (value is Guid)
                {
                    var guid = (Guid)value;
                    foreach (TriggerComboItem o in Items)
                        if (o.Object is IBranchItem && ((IBranchItem)o.Object).Guid == guid)
                        {
                            Text = ((IBranchItem)o.Object).DisplayName;
                            // Turns carriage returns into spaces so a multi-line target name fits
                            // on the single-line box.
                            Text = Text.Replace("\r", " ", StringComparison.Ordinal);
                            SelectedItem = o;
                            break;
                        }
                }
            }
        }

        // UpdateCombo reads the link back from Tag to save into it.
        Tag = link;

        var w = 0;
        var x = link.Rectangle.Left;
        // Example: client right 400, link X 300, widest item 200, scroll bar 17 gives w = 232,
        // which overflows, so w = max(400 - 300 - 5, 120) = 120 and, since 300 - 120 >= 0, x = 400
        // - 120 - 5 = 275.
        if (DropDownStyle == ComboBoxStyle.DropDownList)
        {
            w = MaxItemWidth + SystemInformation.VerticalScrollBarWidth + 15;
            if (link.Rectangle.X + w > Parent.ClientRectangle.Right)
            {
                w = Parent.ClientRectangle.Right - link.Rectangle.X - 5;
                w = Math.Max(w, 120);

                if (link.Rectangle.X - w < Parent.ClientRectangle.Left)
                    x = link.Rectangle.X - Parent.ClientRectangle.Left;
                else
                    x = Parent.ClientRectangle.Right - w - 5;
            }

            Location = new Point(x, link.Rectangle.Y - 7);
        }
        else
        {
            // Editable styles size from the link itself plus room for the button; on overflow the
            // width is capped at 120 rather than fitted to the space left.
            w = link.Rectangle.Width + SystemInformation.VerticalScrollBarWidth + 45;
            if (link.Rectangle.X + w > Parent.ClientRectangle.Right)
            {
                w = Math.Min(w, 120);

                if (link.Rectangle.X - w < Parent.ClientRectangle.Left)
                    x = link.Rectangle.X - Parent.ClientRectangle.Left;
                else
                    x = Parent.ClientRectangle.Right - w;
            }

            Location = new Point(x, link.Rectangle.Y - 7);
        }

        Size = new Size(w, Height);

        // Checks the box against the screen's working area, not just the parent, because the list
        // it opens can reach past the parent.
        var screen = Screen.FromControl(this);
        var loc = Parent.PointToScreen(Location);
        var rect = screen.WorkingArea;

        if (loc.X + Width > rect.Right)
        {
            if (Width < w)
            {
                // Keeps the right edge in place and restores the intended width if the control
                // came out narrower than w.
                Location = new Point(Right - w, Top);
                Width = w;
            }

            // Caps the opened list at 350 pixels when the box runs past the screen's right edge.
            DropDownWidth = Math.Min(Width, 350);
        }

        // Setting Visible runs OnVisibleChanged, which opens the list; focus and selection follow
        // so typing replaces the text.
        Visible = true;
        SelectAll();
        Focus();
    }

    public void UpdateCombo()
    {
        // An ActionGroup item, or a header with a null Object, is not saved; the selection moves
        // to the next row instead, and that change re-enters OnSelectedIndexChanged, which calls
        // back here while the box is visible. New-item and action-change entries are exempt.
        var o = (TriggerComboItem)SelectedItem;
        if (o != null)
        {
            var isNew = o is TriggerComboNewItem;
            if (o is not TriggerComboActionChangeItem && (o.Object is ActionGroup ||
                                                          (!isNew && o.Object == null)))
            {
                if (o.Object != null || o.IsGroup)
                {
                    SelectedIndex = SelectedIndex + 1;
                    return;
                }
            }
        }

        // Saving goes through the hyperlink in Tag, and listeners hear of it only when Save
        // reports success.
        if (Tag is TriggerHyperlink link)
            if (link.Save(this))
                NotifySaved();
    }

    public event EventHandler OnItemSaved;

    private void NotifySaved()
    {
        if (OnItemSaved != null!)
            OnItemSaved(this, EventArgs.Empty);
    }

    #endregion

    #region PRIVATE PROPERTIES

    /// <summary>
    /// Each item's width is its text plus warning plus image width; for example 150 + 40 + 16 =
    /// 206. The current Width is included so the result is at least that width, and the whole value
    /// is capped at 350.
    /// </summary>
    private int MaxItemWidth => Math.Min(
        Items.Cast<TriggerComboItem>().Select(item =>
                new
                {
                    item,
                    descriptionWidth = TextRenderer.MeasureText(item.Text, Font).Width
                })
            .Select(a =>
                new
                {
                    a,
                    warningWidth = TextRenderer.MeasureText(a.item.Warning, Font).Width
                })
            .Select(a =>
                new
                {
                    a,
                    imageWidth = a.a.item.Image != null ? a.a.item.Image.Width : 0
                })
            .Select(a =>
                a.a.a.descriptionWidth + a.a.warningWidth + a.imageWidth)
            .Concat(new[] { Width })
            .Max(),
        350);

    #endregion

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // Remembered so the index change that the arrow keys cause can be told apart from a real
        // pick.
        onkeydownkey = e.KeyCode;
        if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
        {
            // Escape hides the box without saving, while Return commits first.
            if (e.KeyCode == Keys.Return) UpdateCombo();

            // In Simple style the typed text is committed on both keys.
            if (DropDownStyle == ComboBoxStyle.Simple) UpdateCombo();

            Visible = false;
        }
    }

    double ITriggerControl.MinValue
    {
        // The full double range, since a combo box applies no numeric limits; values assigned
        // through the interface are ignored.
        get => double.MinValue;
        set { }
    }

    double ITriggerControl.MaxValue
    {
        get => double.MaxValue;
        set { }
    }

    void ITriggerControl.SetSimpleStyle(bool value)
    {
        // Simple style lets the user type a free value; otherwise only listed items can be chosen.
        DropDownStyle = value ? ComboBoxStyle.Simple : ComboBoxStyle.DropDownList;
    }

    void ITriggerControl.Clear()
    {
        // Also clears any stale arrow-key state so the next selection is not mistaken for
        // navigation.
        onkeydownkey = Keys.None;
        Items.Clear();
    }

    void ITriggerControl.Add(TriggerComboItem item)
    {
        Items.Add(item);
    }

    void ITriggerControl.Add(string headerDisplayName, TriggerComboItem item)
    {
        Add(headerDisplayName, item);
    }

    /// <summary>
    /// Always reports a change, so the save path treats every commit from this box as a change.
    /// </summary>
    bool ITriggerControl.Change => true;

    /// <summary>
    /// Last key pressed, shared by OnKeyDown, OnSelectedIndexChanged and the reset points;
    /// Keys.None means no arrow navigation is in progress.
    /// </summary>
    private Keys onkeydownkey;

    void ITriggerControl.Add(TriggerComboNewItem item)
    {
        Items.Add(item);
    }

    bool ITriggerControl.Visible
    {
        get => Visible;
        set
        {
            Visible = value;
            // The parent is repainted so the hyperlink under the box is redrawn when the box hides
            // or appears.
            if (Parent != null) Parent.Invalidate();
        }
    }

    void ITriggerControl.Invalidate()
    {
        Invalidate();
    }

    void ITriggerControl.Show(TriggerHyperlink link)
    {
        // Resets the key state before showing so a key from the previous edit can't block the
        // first commit.
        onkeydownkey = Keys.None;
        Show(link);
    }

    TriggerComboItem ITriggerControl.SelectedItem
    {
        get
        {
            // In Simple style the first item carries the typed text: its Object is overwritten
            // with Text, so Items must hold at least one entry.
            if (DropDownStyle == ComboBoxStyle.Simple)
            {
                //need to return current value of simple combobox
                var o = (TriggerComboItem)Items[0];
                o.Object = Text;
                return o;
            }

            return SelectedItem == null ? null : SelectedItem as TriggerComboItem;
        }
    }

    int ITriggerControl.IndexOf(object value)
    {
        // Compares with the == operator on object, which is reference equality, so a boxed value
        // matches only the same boxed instance.
        for (var i = 0; i < Items.Count; i++)
            if (((TriggerComboItem)Items[i]).Object == value)
                return i;
        return -1;
    }

    int ITriggerControl.FindIndexOfDisplayName(string text)
    {
        // With no text, the first selectable row is returned, skipping headers; -1 if there is
        // none.
        if (string.IsNullOrEmpty(text))
        {
            for (var i = 0; i <= Items.Count - 1; i++)
                if (Items[i] is TriggerComboItem item && item.CanSelect)
                    return i;
            return -1;
        }

        // Otherwise the match is on DisplayName, ignoring case by ordinal comparison, and -1 means
        // no match.
        for (var i = 0; i <= Items.Count - 1; i++)
            if (Items[i] is TriggerComboItem && string.Compare(((TriggerComboItem)Items[i]).DisplayName, text,
                    StringComparison.OrdinalIgnoreCase) == 0)
                return i;
        return -1;
    }

    Control ITriggerControl.Parent => Parent;
}
