/*
 * Answers every WM_NCHITTEST with -1 (HTTRANSPARENT), so the panel is transparent to hit testing
 * and the mouse reaches the window beneath it; other messages go to ClientPanel.
 */
using System;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Win32;
using Message = System.Windows.Forms.Message;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public sealed class RibbonClientPanel : ClientPanel
    {
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)WindowMessage.WM_NCHITTEST)
            {
                m.Result = new IntPtr(-1);
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
