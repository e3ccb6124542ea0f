/*
 * Text box that treats one string as a placeholder-like default. While Text equals DefaultValue it
 * is drawn in the theme's disabled text color, and focusing it selects the whole default so typing
 * replaces it. On losing focus it can put the default back when the text is blank.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

public sealed class MetroDefaultValueTextBox
    : MetroTextBox
{
    private string defaultValue;

    public bool RevertToDefaultValueWhenEmptyOrWhitespace { get; set; }

    public string DefaultValue
    {
        get { return this.defaultValue; }
        set
        {
            if (this.defaultValue != value)
            {
                this.defaultValue = value;
                // Recolors here as well as on text change, because GetForeColor compares Text
                // against this value.
                this.UpdateColors();
            }
        }
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);

        if (this.Text == this.DefaultValue)
        {
            // Queued with BeginInvoke so the selection happens after the focus event has finished
            // being handled.
            BeginInvoke(new MethodInvoker(this.SelectAll));
        }
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);

        if (this.RevertToDefaultValueWhenEmptyOrWhitespace && string.IsNullOrWhiteSpace(this.Text))
        {
            // Setting Text raises TextChanged, so the default's grey color is restored through
            // OnTextChanged.
            this.Text = this.DefaultValue;
        }
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);

        this.UpdateColors();
    }

    protected override System.Drawing.Color GetForeColor()
    {
        if (this.Text == this.DefaultValue)
        {
            return MetroTheme.ColorTable.ButtonTextDisabledColor;
        }
        else
        {
            return base.GetForeColor();
        }
    }
}
