using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// A MetroTextBox with a small button at its right edge (e.g. "..." to open translations of the
/// text); the button raises ButtonClick and is shown only while ButtonVisible is true.
/// </summary>
public class MetroButtonTextBox : MetroTextBox
{
    private readonly Button button;
    private bool buttonVisible;

    public MetroButtonTextBox()
    {
        button = new Button
        {
            Text = "...",
            Dock = DockStyle.Right,
            Width = 24,
            FlatStyle = FlatStyle.Flat,
            Cursor = Cursors.Default,
            TabStop = false,
            Visible = false,
        };
        button.FlatAppearance.BorderSize = 0;
        button.Click += (sender, e) => OnButtonClick(e);
        Controls.Add(button);
    }

    /// <summary>
    /// Raised when the button at the right edge is clicked.
    /// </summary>
    public event EventHandler ButtonClick;

    [DefaultValue(false)]
    public bool ButtonVisible
    {
        get => buttonVisible;
        set => button.Visible = buttonVisible = value;
    }

    protected virtual void OnButtonClick(EventArgs e) => ButtonClick?.Invoke(this, e);
}
