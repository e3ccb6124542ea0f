using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A form that draws and answers its own non-client area: the window messages of the frame
    /// (hit test, size calculation, frame painting, cursor, mouse up on the frame, the start and end
    /// of a move or resize) are handed to overridable members, and the window's region is rebuilt
    /// from <see cref="CreateRegion"/> whenever its size changes.
    /// </summary>
    public abstract class CustomNonClientFormBase : Form
    {
        private const int WM_SETCURSOR = 0x0020;
        private const int WM_NCCALCSIZE = 0x0083;
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_NCPAINT = 0x0085;
        private const int WM_NCLBUTTONUP = 0x00A2;
        private const int WM_PAINT = 0x000F;
        private const int WM_ENTERSIZEMOVE = 0x0231;
        private const int WM_EXITSIZEMOVE = 0x0232;

        /// <summary>True between the start and the end of a move or resize of the window.</summary>
        protected bool Resizing { get; set; }

        /// <summary>Height over width of the window when the last move or resize began.</summary>
        protected double VerticalAspectRatioOnMouseDown { get; private set; } = 1;

        /// <summary>Width over height of the window when the last move or resize began.</summary>
        protected double HorizontalAspectRatioOnMouseDown { get; private set; } = 1;

        /// <summary>False when the form leaves its client area unpainted.</summary>
        protected virtual bool ClientPaintingEnabled => true;

        protected virtual IntPtr OnNonClientHitTest(Point p) => (IntPtr)HitTestCode.HTCLIENT;

        protected virtual void OnNonClientAreaCalcSize(ref Rectangle proposed)
        {
        }

        protected virtual void OnNonClientAreaPaint(NonClientPaintEventArgs nonClientPaintEventArgs)
        {
        }

        protected virtual void OnNonClientMouseUp(MouseEventArgs e)
        {
        }

        /// <summary>Returns true when the cursor has been set and the message is handled.</summary>
        protected virtual bool SetCursor(ref Message m) => false;

        protected virtual void OnResizingChanged(bool resizing)
        {
        }

        /// <summary>The region (an HRGN) of a window of the given bounds, in window coordinates.</summary>
        protected virtual IntPtr CreateRegion(Rectangle bounds) => IntPtr.Zero;

        /// <summary>Sets the window's region to the one <see cref="CreateRegion"/> gives for its size.</summary>
        protected virtual void ModifyRegion()
        {
            if (IsHandleCreated)
                user32.SetWindowRgn(Handle, CreateRegion(new Rectangle(Point.Empty, Size)), true);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ModifyRegion();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ModifyRegion();
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCHITTEST:
                    m.Result = OnNonClientHitTest(new Point((short)(long)m.LParam, (short)((long)m.LParam >> 16)));
                    return;
                case WM_NCCALCSIZE when m.WParam != IntPtr.Zero:
                    var proposed = Bounds;
                    OnNonClientAreaCalcSize(ref proposed);
                    m.Result = IntPtr.Zero;
                    return;
                case WM_NCPAINT:
                    using (var graphics = Graphics.FromHwnd(Handle))
                        OnNonClientAreaPaint(new NonClientPaintEventArgs(graphics, new Rectangle(Point.Empty, Size)));
                    m.Result = IntPtr.Zero;
                    return;
                case WM_SETCURSOR:
                    if (SetCursor(ref m))
                    {
                        m.Result = (IntPtr)1;
                        return;
                    }
                    break;
                case WM_NCLBUTTONUP:
                    base.WndProc(ref m);
                    var p = PointToClient(new Point((short)(long)m.LParam, (short)((long)m.LParam >> 16)));
                    OnNonClientMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                    return;
                case WM_ENTERSIZEMOVE:
                    if (Width > 0 && Height > 0)
                    {
                        VerticalAspectRatioOnMouseDown = (double)Height / Width;
                        HorizontalAspectRatioOnMouseDown = (double)Width / Height;
                    }
                    Resizing = true;
                    OnResizingChanged(true);
                    break;
                case WM_EXITSIZEMOVE:
                    Resizing = false;
                    OnResizingChanged(false);
                    break;
                case WM_PAINT when !ClientPaintingEnabled:
                    DefWndProc(ref m);
                    return;
            }
            base.WndProc(ref m);
        }
    }
}
