/*
 * Provides an in-place text box for editing a hyperlink's text. Add seeds Text and remembers it as
 * the original value, Show places the box over the link and focuses it, and the typed text is
 * saved through the link in Tag on Return or when focus leaves while the box is visible. Change
 * compares the text with the original value. Members of the interface that deal with lists do
 * nothing or return fixed answers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI;

[ToolboxItem(false)]
public sealed class TriggerEdit : MetroTextBox, ITriggerControl
{
    #region PRIVATE FIELDS   

    private string originalvalue = string.Empty;

    #endregion

    #region INSTANCE INITIALIZATION

    public TriggerEdit(Control parent)
    {
        Parent = parent;
        Visible = false;
        Leave += Edit_Leave;
        LostFocus += Edit_LostFocus;
        KeyDown += Edit_KeyDown;
    }

    #endregion

    #region PUBLIC METHODS

    public void Show(TriggerHyperlink link)
    {
        Tag = link;
        // Stretches from just left of the link to 3 pixels short of the parent's right edge. For
        // example, with the right edge at 500 and the link at 200 the width is 297, placed at X
        // 197 and 8 pixels above the link.
        Width = Parent.ClientRectangle.Right - link.Rectangle.Left - 3;

        if (link.Rectangle.Left + Width > Parent.ClientRectangle.Right)
            Location = new Point(Parent.ClientRectangle.Right - Width, link.Rectangle.Y - 8);
        else
            Location = new Point(link.Rectangle.X - 3, link.Rectangle.Y - 8);

        Visible = true;
        Focus();
        SelectAll();
    }

    #endregion
    
    #region PRIVATE METHODS

    private void Edit_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
        {
            UpdateValue();
        }
        else if (e.KeyCode == Keys.Escape)
        {
            // Clearing Tag and hiding first means the focus loss that follows saves nothing.
            Tag = null;
            Visible = false;
        }
    }

    private void Edit_LostFocus(object sender, EventArgs e)
    {
        // Only a visible box saves, so a box already hidden by Escape does not.
        if (Visible)
            UpdateValue();
    }

    private void Edit_Leave(object sender, EventArgs e)
    {
        if (Visible)
            UpdateValue();
    }

    public void UpdateValue()
    {
        if (Tag is TriggerHyperlink link)
            link.Save(this);
    }

    #endregion

    /// <summary>
    /// Becomes true once the text differs from the value given to Add.
    /// </summary>
    bool ITriggerControl.Change => originalvalue != Text;

    void ITriggerControl.SetSimpleStyle(bool value)
    {
    }

    void ITriggerControl.Clear()
    {
    }

    void ITriggerControl.Add(TriggerComboItem item)
    {
        Text = item.Text;
        originalvalue = item.Text;
    }

    public void Add(string headerDisplayName, TriggerComboItem item)
    {
    }

    void ITriggerControl.Add(TriggerComboNewItem item)
    {
    }

    bool ITriggerControl.Visible
    {
        get => Visible;
        set
        {
            Visible = value;
            if (Parent != null) Parent.Invalidate();
        }
    }

    void ITriggerControl.Invalidate()
    {
        Invalidate();
    }

    void ITriggerControl.Show(TriggerHyperlink link)
    {
        Show(link);
    }

    TriggerComboItem ITriggerControl.SelectedItem
    {
        get
        {
            var tag = Tag as TriggerHyperlink;
            if (tag == null) return null;
            // The typed text becomes both the value and the caption of a new item bound to the
            // link.
            return new TriggerComboItem(tag, Text, Text);
        }
    }

    int ITriggerControl.IndexOf(object value)
    {
        // There is no item list, so lookups by value always fail and the display-name lookup
        // always answers 0.
        return -1;
    }

    double ITriggerControl.MinValue
    {
        get => double.MinValue;
        set { }
    }

    double ITriggerControl.MaxValue
    {
        get => double.MaxValue;
        set { }
    }

    int ITriggerControl.FindIndexOfDisplayName(string text)
    {
        return 0;
    }

    Control ITriggerControl.Parent => Parent;
}
