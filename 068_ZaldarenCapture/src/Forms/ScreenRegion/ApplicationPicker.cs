using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Capture.Forms.ScreenRegion
{
    /// <summary>
    /// The window picker of the recording-size combo ("select a window"): a clear layer over the
    /// screens that outlines the visible top-level window under the mouse; a click picks it (its
    /// bounds, handle and application name), Escape closes with none picked.
    /// </summary>
    public sealed class ApplicationPicker : Form
    {
        private readonly RecordingRegionPicker owner;
        private readonly List<WindowInfo> windows = new List<WindowInfo>();
        private WindowInfo hovered;

        public ApplicationPicker(RecordingRegionPicker owner)
        {
            this.owner = owner;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Bounds = SystemInformation.VirtualScreen;
            TopMost = true;
            BackColor = Color.Black;
            Opacity = 0.3;
            KeyPreview = true;
            Cursor = Cursors.Cross;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        /// <summary>Raised when the mouse comes over another window.</summary>
        public event HoveredWindowChangedHandler HoveredWindowChanged;

        /// <summary>The bounds of the window picked, in screen coordinates; empty when none was.</summary>
        public LogicalRect SelectedRectangle { get; private set; } = LogicalRect.Empty;

        public IntPtr SelectedWindow { get; private set; } = IntPtr.Zero;

        public string ApplicationName { get; private set; } = string.Empty;

        /// <summary>The window under the mouse, if any.</summary>
        public IntPtr HoveredWindow => hovered?.Handle ?? IntPtr.Zero;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The visible, not minimized top-level windows from the top of the z-order down, except
            // the picker's own (the region picker and its controls).
            user32.EnumWindows((hwnd, _) =>
            {
                if (hwnd != Handle && hwnd != owner?.Handle && hwnd != owner?.RecordingControlsHandle
                    && user32.IsWindowVisible(hwnd) && user32.IsIconic(hwnd) == 0)
                {
                    var rect = new RECT();
                    if (user32.GetWindowRect(hwnd, ref rect) && rect.Right > rect.Left && rect.Bottom > rect.Top)
                        windows.Add(new WindowInfo(Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom), hwnd));
                }
                return 1;
            }, IntPtr.Zero);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var point = PointToScreen(e.Location);
            var window = windows.Find(w => w.Bounds.Contains(point));
            if (window != hovered)
            {
                hovered = window;
                Invalidate();
                HoveredWindowChanged?.Invoke(this);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left || hovered == null)
                return;

            SelectedRectangle = new LogicalRect(hovered.Bounds);
            SelectedWindow = hovered.Handle;
            user32.GetWindowThreadProcessId(hovered.Handle, out uint processId);
            try
            {
                using var process = Process.GetProcessById((int)processId);
                ApplicationName = process.ProcessName;
            }
            catch (ArgumentException)
            {
                // the process has ended since
                ApplicationName = user32.GetWindowText(hovered.Handle);
            }
            DialogResult = DialogResult.OK;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (hovered == null)
                return;
            var bounds = RectangleToClient(hovered.Bounds);
            using var pen = new Pen(Color.Red, 4);
            e.Graphics.DrawRectangle(pen, bounds);
        }
    }
}
