using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.VisualStyles;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dialog = Zaldaren.Windows.Forms.VisualStyles.Dialog;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// Inline file-path editor for a trigger hyperlink: a text box plus a "..." button that opens a
/// file picker. It is hidden until Show places it over the link being edited.
/// </summary>
[ToolboxItem(false)]
public sealed class TriggerOpenButton : PanelEx, ITriggerControl
{
    /// <summary>
    /// Set while the file dialog is modal. Opening the dialog takes focus away and fires
    /// Leave/LostFocus, and this flag stops those handlers from saving mid-pick.
    /// </summary>
    private bool dialogopen;

    private readonly MetroButton button = new();
    private readonly MetroTextBox textbox = new();

    private ViewMode viewmode = ViewMode.VistaWin7FileDialog;
    /// <summary>
    /// The text loaded by Add, compared with the text box so that Change reports whether the author
    /// edited anything.
    /// </summary>
    private string originalvalue = string.Empty;

    public TriggerOpenButton(Control parent)
    {
        Parent = parent;
        Visible = false;
        Leave += _Leave;
        LostFocus += _LostFocus;
        KeyDown += _KeyDown;

        textbox.Parent = this;
        textbox.Leave += _Leave;
        textbox.LostFocus += _LostFocus;
        textbox.KeyDown += _KeyDown;

        button.Parent = this;
        button.Text = "...";
        button.Leave += _Leave;
        button.LostFocus += _LostFocus;
        button.KeyDown += _KeyDown;
        button.Click += button_Click;
        BackColor = Color.Transparent;


    }

    private void button_Click(object? sender, EventArgs e)
    {
        using OpenFileDialog openFileDialog = new();
        openFileDialog.Multiselect = false;
        openFileDialog.CheckFileExists = true;
        openFileDialog.CheckPathExists = true;
        openFileDialog.Filter = Zaldaren.Resources.Properties.Resources.AllFilesFilter;

        bool changedFile = false;
        // The flag is cleared in finally so that a throwing dialog cannot leave the editor unable
        // to save.
        dialogopen = true;
        try
        {
            if (Dialog.ShowDialog(openFileDialog, ref viewmode) == System.Windows.Forms.DialogResult.OK)
            {
                textbox.Text = openFileDialog.FileName;
                textbox.Focus();
                changedFile = true;
            }
        }
        finally
        {
            dialogopen = false;
        }

        // The save runs after the flag is cleared; inside the try block UpdateValue would return
        // without saving.
        if (changedFile)
        {
            UpdateValue();
        }
    }

    /// <summary>
    /// Hides the base Size so that resizing also lays out the children: a square button of panel
    /// height on the right, and the text box filling the rest with a 1px margin.
    /// </summary>
    public new Size Size
    {
        get => base.Size;
        set
        {
            base.Size = value;
            // With a 300x24 panel, the button is 24x24 at x=275 and the text box is 274 wide at
            // x=1.
            button.Size = new Size(base.Size.Height, base.Size.Height);
            button.Location = new Point(base.Size.Width - button.Width - 1, 0);
            textbox.Size = new Size(base.Size.Width - button.Size.Width - 2, base.Size.Height);
            textbox.Location = new Point(1, 0);
        }
    }

    public void Show(TriggerHyperlink link)
    {
        Tag = link;
        // These offsets line the editor up with the link text, and the width runs to 5px short of
        // the parent's right edge.
        Location = new Point(link.Rectangle.X - 3, link.Rectangle.Y - 7);
        int width = Parent!.Width - link.Rectangle.Left - 5;
        // The height is taken from the text box, so the panel fits one line of text.
        Size = new Size(width, textbox.Size.Height);
        Visible = true;
        textbox.Focus();
    }

    private void _KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
        {
            UpdateValue();
        }
        else if (e.KeyCode == Keys.Escape)
        {
            Visible = false;
        }
    }

    private void _LostFocus(object? sender, EventArgs e)
    {
        // Only commit when focus has left both child controls, not when it has moved between them.
        if (!button.Focused && !textbox.Focused)
        {
            UpdateValue();
        }
    }

    private void _Leave(object? sender, EventArgs e)
    {
        // The Visible check keeps an editor that is already hidden (for example after Escape) from
        // saving again when it loses focus.
        if (Visible && !button.Focused && !textbox.Focused)
        {
            UpdateValue();
        }
    }

    public void UpdateValue()
    {
        // Commits through the hyperlink stored in Tag, which calls back into this control to read
        // SelectedItem and Change.
        if (dialogopen)
        {
            return;
        }

        TriggerHyperlink? link = Tag as TriggerHyperlink;
        if (link != null)
        {
            link.Save(this);
        }
    }

    int ITriggerControl.FindIndexOfDisplayName(string text)
    {
        return 0;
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

    void ITriggerControl.SetSimpleStyle(bool value)
    {
    }

    void ITriggerControl.Clear()
    {
    }


    void ITriggerControl.Add(TriggerComboItem item)
    {
        string text = item.Text;
        // The Unassigned placeholder text is shown as an empty box and not as a literal path.
        if (string.Compare(text, Properties.Resources.Unassigned, StringComparison.CurrentCultureIgnoreCase) == 0)
        {
            text = string.Empty;
        }
        textbox.Text = text;
        originalvalue = text;
    }

    public void Add(string headerDisplayName, TriggerComboItem item)
    {
    }

    /// <summary>
    /// True only when the box text differs from the value loaded by Add. This is passed to
    /// EndTransaction.
    /// </summary>
    bool ITriggerControl.Change => originalvalue != textbox.Text;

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

    TriggerComboItem? ITriggerControl.SelectedItem
    {
        get
        {
            if (Tag is not TriggerHyperlink link)
            {
                return null;
            }
            // The typed path is used as both the value and the display text, so Save reads the
            // path from Object.
            return new TriggerComboItem(link, textbox.Text, textbox.Text);
        }
    }

    int ITriggerControl.IndexOf(object? value)
    {
        return -1;
    }

    Control ITriggerControl.Parent => Parent!;

}
