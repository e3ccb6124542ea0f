using System;
using System.Windows.Forms;

namespace Zaldaren.Doubles.Windows.Forms;

/// <summary>
/// The tray icon as its users call it, so that code can take the Windows Forms icon or a double of it.
/// </summary>
public interface INotifyIcon : IDisposable
{
    event MouseEventHandler MouseClick;

    event EventHandler BalloonTipClicked;

    event EventHandler BalloonTipClosed;

    ContextMenuStrip ContextMenuStrip { get; }

    bool Visible { get; set; }

    void ShowBalloonTip(int timeout, string tipTitle, string tipText, ToolTipIcon tipIcon);
}
