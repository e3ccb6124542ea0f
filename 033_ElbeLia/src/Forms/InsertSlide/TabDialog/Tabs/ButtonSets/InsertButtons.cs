using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;

/// <summary>
/// A button set with one Insert button. The button is enabled while the tab is valid and
/// InsertEnabled is set; InsertClicked passes on its click.
/// </summary>
[ToolboxItem(false)]
public class InsertButtons : ButtonSetBase
{
    private readonly MetroButton insertButton;
    private bool insertEnabled = true;

    public event EventHandler InsertClicked;

    public InsertButtons()
    {
        insertButton = new MetroButton
        {
            Name = "insertButton",
            Text = ElbeLia.Properties.Resources.InsertButtonText,
            Width = 100,
            Height = 30,
        };
        insertButton.Click += (sender, e) => InsertClicked?.Invoke(this, e);
        Controls.Add(insertButton);
    }

    public Button InsertButton => insertButton;

    [DefaultValue(true)]
    public bool InsertEnabled
    {
        get => insertEnabled;
        set
        {
            insertEnabled = value;
            UpdateInsertButton();
        }
    }

    public override bool IsValid
    {
        get => base.IsValid;
        set
        {
            base.IsValid = value;
            UpdateInsertButton();
        }
    }

    protected override Control[] ActionControls => new Control[] { insertButton };

    private void UpdateInsertButton()
    {
        insertButton.Enabled = insertEnabled && IsValid;
    }
}
