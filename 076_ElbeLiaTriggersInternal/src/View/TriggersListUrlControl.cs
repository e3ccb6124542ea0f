/*
 * Pops up a file path editor made of a text box and a browse button. Setting Size places the
 * button as a square at the right edge and lets the text box fill the rest. On show it remembers
 * the text and focuses the box. Enter hides and keeps the text, Escape restores the remembered
 * text and hides, and the button opens a file dialog whose choice replaces the text.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.VisualStyles;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.Triggers.Internal.View;

// ReSharper disable once InconsistentNaming
internal sealed class TriggersListUrlControl : PanelEx
{
    private PopupBehavior? popupBehavior;
    private string? initialText;

    public new Size Size
    {
        get => base.Size;
        set
        {
            base.Size = value;
            // Example: for a size of 200 by 24, the button is 24 square at x 175, and the text box
            // is 174 wide at x 1.
            selectFileButton.Size = new Size(base.Size.Height, base.Size.Height);
            selectFileButton.Location = new Point(base.Size.Width - selectFileButton.Width - 1, 0);

            textBox.Size = new Size(base.Size.Width - selectFileButton.Size.Width - 2, base.Size.Height);
            textBox.Location = new Point(1, 0);
        }
    }

    public string Url
    {
        get => textBox.Text;
        set => textBox.Text = value;
    }
    private readonly MetroButton selectFileButton;

    private readonly MetroTextBox textBox;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        popupBehavior?.Dispose();
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        if (Visible)
        {
            // Remembered so that Escape can restore it.
            initialText = Url;
            textBox.Focus();
            popupBehavior = new PopupBehavior(this);
        }
        else
        {
            popupBehavior?.Dispose();
            popupBehavior = null;
        }
    }

    /// <summary>
    /// Returns true and sets fileName only when the dialog ends with OK; otherwise fileName is left
    /// as passed.
    /// </summary>
    internal static bool Browse(ref string fileName)
    {
        using (var dialog = new OpenFileDialog { Multiselect = false, CheckFileExists = true, CheckPathExists = true, Filter = Zaldaren.Resources.Properties.Resources.AllFilesFilter })
        {
            var style = (ViewMode)0x702B;

            if (Dialog.ShowDialog(dialog, ref style) == DialogResult.OK)
            {
                fileName = dialog.FileName;
                return true;
            }

            return false;
        }
    }

    private void SelectFileButtonClick(object sender, EventArgs e)
    {
        var fileName = string.Empty;

        if (Browse(ref fileName))
        {
            textBox.Text = fileName;
            _ = textBox.Focus();
        }

        // Hides whether or not a file was chosen.
        Hide();
    }

    private void ControlKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
        {
            Visible = false;
        }
        else if (e.KeyCode == Keys.Escape)
        {
            Url = initialText!;
            Visible = false;
        }

        // Once Enter or Escape has hidden the control, the key press is suppressed so it is not
        // passed on.
        if (Visible == false)
        {
            e.SuppressKeyPress = true;
        }
    }
}
