using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;

/// <summary>
/// The buttons an insert-slide tab shows in the dialog's bottom panel, right of the shared Cancel
/// button. The dialog docks the set, calls LayoutControls once, and passes its tab's valid state
/// through IsValid. A set may show a learn-more link at its left; the link asks for help through
/// WM_HELP, so the dialog's help topic opens.
/// </summary>
[ToolboxItem(false)]
public class ButtonSetBase : UserControl
{
    private const int Margin = 10;

    private bool isValid = true;

    protected readonly MetroLearnMoreLabel helpLink;

    public ButtonSetBase()
    {
        BackColor = System.Drawing.Color.Transparent;
        helpLink = new MetroLearnMoreLabel { Visible = false, TabStop = false };
        Controls.Add(helpLink);
    }

    /// <summary>Gets or sets whether the tab is in a state its action can run in.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool IsValid
    {
        get => isValid;
        set => isValid = value;
    }

    [DefaultValue(false)]
    public bool ShowHelpLink
    {
        get => helpLink.Visible;
        set
        {
            helpLink.Visible = value;
            LayoutControls();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string HelpLinkText
    {
        get => helpLink.Text;
        set
        {
            helpLink.Text = value;
            LayoutControls();
        }
    }

    /// <summary>
    /// Places the help link at the left and the visible buttons of the set right-aligned, in
    /// reverse order of ActionControls, each vertically centred.
    /// </summary>
    public virtual void LayoutControls()
    {
        helpLink.Left = Margin;
        helpLink.Top = (Height - helpLink.Height) / 2;

        int right = ClientSize.Width - Margin;
        Control[] controls = ActionControls;
        for (int i = controls.Length - 1; i >= 0; i--)
        {
            Control control = controls[i];
            if (!control.Visible)
                continue;
            control.Left = right - control.Width;
            control.Top = (Height - control.Height) / 2;
            right = control.Left - Margin;
        }
    }

    /// <summary>Gives the focus to the set's main button.</summary>
    public virtual void SetFocus()
    {
        Control[] controls = ActionControls;
        if (controls.Length > 0)
            controls[controls.Length - 1].Focus();
    }

    /// <summary>The set's controls right of the help link, left to right; the last is the main button.</summary>
    protected virtual Control[] ActionControls => new Control[0];

    protected override void OnSizeChanged(System.EventArgs e)
    {
        base.OnSizeChanged(e);
        LayoutControls();
    }
}
