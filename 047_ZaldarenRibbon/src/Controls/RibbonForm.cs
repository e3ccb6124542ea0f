using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Ribbon.Controls;

/// <summary>
/// A form that hosts a ribbon which draws the title bar itself. The title is split into the
/// document part and the application part ("Document - Application"). The form keeps the
/// system's frame; it reports where the ribbon's title area counts as caption.
/// </summary>
public class RibbonForm : Form
{
    private const int WM_SYSCOMMAND = 0x0112;
    private const int SC_MINIMIZE = 0xF020;
    private const int SC_MAXIMIZE = 0xF030;
    private const int SC_RESTORE = 0xF120;
    private const int SC_CLOSE = 0xF060;
    private const int HTCLIENT = 1;
    private const int HTCAPTION = 2;

    private string applicationText = string.Empty;
    private bool isActive;

    /// <summary>Gets or sets the application part of the title.</summary>
    [Category("Appearance")]
    [DefaultValue("")]
    [Localizable(true)]
    public string ApplicationText
    {
        get { return applicationText; }
        set
        {
            applicationText = value ?? string.Empty;
            OnTextChanged(EventArgs.Empty);
        }
    }

    /// <summary>The document part of the title: the form's text.</summary>
    [Browsable(false)]
    public string WindowText
    {
        get { return Text; }
    }

    /// <summary>The whole title, "Document - Application", leaving out an empty part.</summary>
    [Browsable(false)]
    public string ConcatenatedWindowTitle
    {
        get
        {
            if (applicationText.Length == 0)
                return Text;
            if (Text.Length == 0)
                return applicationText;
            return Text + " - " + applicationText;
        }
    }

    /// <summary>The size of the sizing border.</summary>
    [Browsable(false)]
    public Size BorderSize
    {
        get { return SystemInformation.FrameBorderSize; }
    }

    /// <summary>Whether the form is the active window.</summary>
    [Browsable(false)]
    public bool IsActive
    {
        get { return isActive; }
    }

    /// <summary>Whether the desktop composes the frame (glass); never the case here.</summary>
    [Browsable(false)]
    public bool IsDwmEnabled
    {
        get { return false; }
    }

    protected override void OnActivated(EventArgs e)
    {
        isActive = true;
        base.OnActivated(e);
        Invalidate(true);
    }

    protected override void OnDeactivate(EventArgs e)
    {
        isActive = false;
        base.OnDeactivate(e);
        Invalidate(true);
    }

    /// <summary>The colour of title text drawn on a composed frame.</summary>
    internal static Color GetDwmTitleBarTextColor(Form form, bool active)
    {
        return active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
    }

    /// <summary>
    /// Hit test of a point (client coordinates) on the ribbon's title area: the caption there,
    /// the client elsewhere.
    /// </summary>
    internal int GetHitTest(Point point, ref Message m)
    {
        foreach (Control control in Controls)
        {
            Ribbon ribbon = control as Ribbon;
            if (ribbon != null && ribbon.Visible)
            {
                Rectangle title = new Rectangle(ribbon.Left, ribbon.Top, ribbon.Width, Ribbon.TITLEBARHEIGHT);
                if (title.Contains(point) && ribbon.GetItemAt(ribbon.PointToClient(PointToScreen(point))) == null)
                    return HTCAPTION;
            }
        }
        return HTCLIENT;
    }

    /// <summary>Sends the form a system command (WM_SYSCOMMAND), as its system menu would.</summary>
    internal static void SendSystemMessage(Form form, IntPtr command)
    {
        Win32.SendMessage(form.Handle, WM_SYSCOMMAND, command, IntPtr.Zero);
    }

    internal static void SendCloseMessage(Form form)
    {
        SendSystemMessage(form, (IntPtr)SC_CLOSE);
    }

    /// <summary>Maximizes the form, or restores it when it is maximized.</summary>
    internal static void SendMaximizeMessage(Form form)
    {
        SendSystemMessage(form, (IntPtr)(form.WindowState == FormWindowState.Maximized ? SC_RESTORE : SC_MAXIMIZE));
    }

    internal static void SendMinimizeMessage(Form form)
    {
        SendSystemMessage(form, (IntPtr)SC_MINIMIZE);
    }
}
