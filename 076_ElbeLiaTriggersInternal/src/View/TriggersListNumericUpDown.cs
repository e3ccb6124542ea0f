/*
 * Pops up a numeric editor that remembers the value it had when shown. Escape restores that value
 * and hides, while Enter or leaving hides with the current value. Every hide runs
 * OnVisibleChanged, which drops the PopupBehavior and calls DoUpdate.
 */
using System;
using System.Windows.Forms;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class TriggersListNumericUpDown : Zaldaren.Windows.Forms.Metro.MetroNumericUpDown
{
    private PopupBehavior? popupBehavior;
    private double initialValue;

    public TriggersListNumericUpDown()
    {
        // Escape is read from the inner TextBox, which receives focus from OnGotFocus.
        TextBox.PreviewKeyDown += (sender, args) =>
        {
            if (args.KeyCode == Keys.Escape)
            {
                Value = initialValue;
                Hide();
            }
        };
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        popupBehavior?.Dispose();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
        {
            Hide();
            // Suppressing the key press keeps the Enter character from reaching the text box.
            e.SuppressKeyPress = true;
        }
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        if (Visible == false)
        {
            popupBehavior?.Dispose();
            popupBehavior = null;
            DoUpdate();
        }
        else
        {
            popupBehavior = new PopupBehavior(this);
            initialValue = Value;
        }

        base.OnVisibleChanged(e);
    }

    protected override void OnLeave(EventArgs e)
    {
        base.OnLeave(e);
        Hide();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        _ = TextBox.Focus();
    }
}
