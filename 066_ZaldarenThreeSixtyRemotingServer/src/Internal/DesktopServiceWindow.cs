using System;
using System.Windows.Forms;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// A hidden window on the service's UI thread. Closing it (as installers and the session end
    /// do) ends the service's message loop, so the service exits cleanly. The container keeps it
    /// until it is disposed. A control's own window, as Mono's Windows Forms destroys no other kind.
    /// </summary>
    internal sealed class DesktopServiceWindow : Control, IDesktopServiceWindow
    {
        private const int WM_CLOSE = 0x0010;
        private const int WM_ENDSESSION = 0x0016;

        public DesktopServiceWindow()
        {
            CreateHandle();
        }

        protected override CreateParams CreateParams => new CreateParams { Caption = "Zaldaren.ThreeSixty.Service" };

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CLOSE || m.Msg == WM_ENDSESSION && m.WParam != IntPtr.Zero)
            {
                Application.Exit();
            }

            base.WndProc(ref m);
        }
    }
}
