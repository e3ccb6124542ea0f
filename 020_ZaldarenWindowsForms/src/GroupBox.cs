/*
 * Obsolete group box that, when WindowStyle is not Win32.WindowStyle.Present, answers message 0x14
 * by painting its own background into the device context passed in WParam, and allows a
 * transparent BackColor once its handle exists.
 */
using System.Security.Permissions;

using static Zaldaren.Win32.OS;

using Zaldaren.Runtime.InteropServices;
using System;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>The group box.</summary>
[Obsolete("This class has been deprecated. Please use System.Windows.Forms.GroupBox instead.")]
public sealed class GroupBox : System.Windows.Forms.GroupBox
{
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    protected override void WndProc(ref Message m)
    {
        if (m.Msg == 0x14 && WindowStyle != Win32.WindowStyle.Present)
        {
            RECT rc = new RECT();
            // The client rectangle becomes the paint clip, so the whole client area is repainted.
            user32.GetClientRect(this.Handle, ref rc);
            using (Graphics g = Graphics.FromHdcInternal(m.WParam))
            {
                using (PaintEventArgs pe = new PaintEventArgs(g, rc))
                {
                    this.InvokePaintBackground(this, pe);
                }
            }
            // The result 1 tells Windows the message was handled, and base.WndProc is skipped.
            m.Result = new IntPtr(1);
        }
        else
        {
            base.WndProc(ref m);
        }
    }

    protected override void CreateHandle()
    {

        base.CreateHandle();
        // Set after the handle is created.
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    }
}
