using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Doubles.Windows.Forms;

/// <summary>
/// The Windows Forms tray icon behind <see cref="INotifyIcon"/>: made visible, with its text, icon
/// and an empty context menu, when it is created.
/// </summary>
public sealed class NotifyIconWrapper : INotifyIcon
{
    private readonly NotifyIcon notifyIcon;

    public NotifyIconWrapper(string text, Icon icon)
    {
        notifyIcon = new NotifyIcon { Text = text, Icon = icon, ContextMenuStrip = new ContextMenuStrip(), Visible = true };
    }

    public event MouseEventHandler MouseClick
    {
        add => notifyIcon.MouseClick += value;
        remove => notifyIcon.MouseClick -= value;
    }

    public event EventHandler BalloonTipClicked
    {
        add => notifyIcon.BalloonTipClicked += value;
        remove => notifyIcon.BalloonTipClicked -= value;
    }

    public event EventHandler BalloonTipClosed
    {
        add => notifyIcon.BalloonTipClosed += value;
        remove => notifyIcon.BalloonTipClosed -= value;
    }

    public ContextMenuStrip ContextMenuStrip => notifyIcon.ContextMenuStrip;

    public bool Visible
    {
        get => notifyIcon.Visible;
        set => notifyIcon.Visible = value;
    }

    public void ShowBalloonTip(int timeout, string tipTitle, string tipText, ToolTipIcon tipIcon) => notifyIcon.ShowBalloonTip(timeout, tipTitle, tipText, tipIcon);

    public void Dispose()
    {
        notifyIcon.ContextMenuStrip.Dispose();
        notifyIcon.Dispose();
    }
}
