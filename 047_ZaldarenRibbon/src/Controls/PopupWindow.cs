using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Ribbon.Controls;

/// <summary>
/// The borderless top-level window that shows a popup (a floating host control) or a tooltip.
/// It never takes the activation from the form that owns it.
/// </summary>
public class PopupWindow : Form
{
    private const int WS_EX_TOOLWINDOW = 0x00000080;
    private const int WS_EX_NOACTIVATE = 0x08000000;
    private const int WS_EX_TOPMOST = 0x00000008;
    private const int CS_DROPSHADOW = 0x00020000;

    private SandRibbonControlBase hostControl;

    public PopupWindow()
    {
        FormBorderStyle = FormBorderStyle.None;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        ControlBox = false;
        MinimizeBox = false;
        MaximizeBox = false;
        Text = string.Empty;
    }

    /// <summary>The control the window shows; it fills the window.</summary>
    public SandRibbonControlBase HostControl
    {
        get { return hostControl; }
        set
        {
            if (hostControl != null)
                Controls.Remove(hostControl);
            hostControl = value;
            if (hostControl != null)
            {
                hostControl.Dock = DockStyle.Fill;
                Controls.Add(hostControl);
            }
        }
    }

    protected override bool ShowWithoutActivation
    {
        get { return true; }
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE | WS_EX_TOPMOST;
            cp.ClassStyle |= CS_DROPSHADOW;
            return cp;
        }
    }

    /// <summary>
    /// Shows the window. Fade is done through the window's opacity; the other animations show the
    /// window at once.
    /// </summary>
    public void ShowWithAnimation(PopupAnimation animation)
    {
        if (animation == PopupAnimation.Fade && SystemInformation.IsMenuFadeEnabled)
        {
            Opacity = 0;
            Show();
            for (int i = 1; i <= 5; i++)
            {
                Opacity = i / 5.0;
                Update();
            }
        }
        else
        {
            Show();
        }
    }

    /// <summary>Hides the window.</summary>
    public void HideWithAnimation(PopupAnimation animation)
    {
        Hide();
    }
}
