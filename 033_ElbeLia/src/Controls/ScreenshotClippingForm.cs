/*
 * Shows a borderless overlay across the whole virtual screen, with a desktop image as its
 * background, and lets the user drag out a rectangle with the left mouse button. Mouse down
 * records the start point, mouse move updates CaptureBounds, and mouse up clips that area into
 * Screenshot and raises Stop. The CaptureBounds setter requests repaints of the old and new areas,
 * and OnPaint then veils everything outside the selection in translucent white. Escape first
 * clears a selection; a second Escape, or the mouse leaving the form, ends the session through
 * Stop.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Dialogs;
using Zaldaren.Runtime.InteropServices;

namespace ElbeLia.Controls
{
    [DialogAnalyticsIgnore]
    internal sealed class ScreenshotClippingForm : Form
    {
        /// <summary>
        /// True only between a left press and the next Clear, so moves and releases from drags that
        /// began elsewhere are ignored.
        /// </summary>
        private bool capturing;
        private Image screenshot;
        private ScreenshotClipper screenshotClipper = new(new Desktop());

        public Rectangle capturebounds = Rectangle.Empty;
        private Point startpt = Point.Empty;

        public ScreenshotClippingForm()
        {
            // Taken in the constructor, while the form is not yet visible.
            CaptureDesktop();
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            // The virtual screen spans all monitors, so Left and Top can be negative.
            Bounds = SystemInformation.VirtualScreen;
            BringToFront();
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Cursor = Cursors.Cross;
        }

        public Rectangle CaptureBounds
        {
            get => capturebounds;
            set
            {
                // An unchanged value triggers no repaint; otherwise both the old area and the new
                // one are invalidated, so no stale frame is left behind.
                if (capturebounds != value)
                {
                    var previous = capturebounds;
                    capturebounds = value;

                    if (!previous.IsEmpty)
                    {
                        Invalidate(previous);
                    }

                    if (!capturebounds.IsEmpty)
                    {
                        Invalidate(capturebounds);
                    }
                }
            }
        }


        public event EventHandler Stop;

        private void OnStop(EventArgs e)
        {
            if (Stop != null)
            {
                Stop(this, e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                // With no selection Escape ends the session; with a selection it only drops it.
                if (CaptureBounds.IsEmpty)
                {
                    Clear();
                    OnStop(e);
                }
                else
                {
                    CaptureBounds = Rectangle.Empty;
                    Clear();
                }
            }
        }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                startpt = e.Location;
                capturing = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                if (capturing == true)
                {
                    // Dragging up or left makes FromLTRB produce negative sizes: a start of
                    // (200,150) and a cursor at (120,90) give a width of -80 and a height of -60.
                    // That is why the rectangle goes through ImagingHelper before it is stored.
                    CaptureBounds = ImagingHelper.NormalizeRectangle(Rectangle.FromLTRB(startpt.X, startpt.Y, e.X, e.Y));
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (capturing == true && e.Button == MouseButtons.Left)
            {
                // The form owns the image it exposes, so the previous clip is released before it
                // is replaced.
                screenshot?.Dispose();
                screenshot = screenshotClipper.ClipDesktopImage(CaptureBounds);
            }
            base.OnMouseUp(e);
            // Stop is raised only when a drag started on this form and has not been cleared by
            // Escape.
            if (capturing == true)
            {
                OnStop(e);
            }
        }


        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Clear();
            OnStop(e);
        }

        private void Clear()
        {
            capturing = false;
            startpt = Point.Empty;
            // Writes the field directly rather than CaptureBounds, so no repaint is requested
            // here.
            capturebounds = Rectangle.Empty;
        }

        public Image Screenshot => screenshot;

        public SizeF ScreenshotPreferredSize => screenshotClipper.PreferredSize;


        private void CaptureDesktop()
        {
            BackgroundImage = screenshotClipper.GetDesktopImage();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var g = e.Graphics;
            var r = CaptureBounds;

            if (!r.IsEmpty)
            {
                // Drawing one pixel smaller keeps the border inside r, because DrawRectangle
                // covers width+1 pixels.
                g.DrawRectangle(Pens.Black, r.Left, r.Top, r.Width - 1, r.Height - 1);
                // Excluding r leaves the selection unveiled, so it shows the background at full
                // strength.
                g.SetClip(r, CombineMode.Exclude);
            }
            // Alpha 167 of 255 lets the desktop image show faintly through the white.
            using (Brush blackbrush = new SolidBrush(Color.FromArgb(167, Color.White)))
            {
                g.FillRectangle(blackbrush, e.ClipRectangle);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible == true)
            {
                var rect = SystemInformation.VirtualScreen;

                user32.MoveWindow(Handle, rect.Left, rect.Top, rect.Width, rect.Height, true);
            }
            else
            {
                // When hidden, the window shrinks to zero size; when visible again, it is
                // stretched back over the virtual screen.
                user32.MoveWindow(Handle, 0, 0, 0, 0, false);
            }

            base.OnVisibleChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The fields are nulled after disposal, so a repeated call skips them.
            if (disposing)
            {
                if (screenshotClipper != null)
                {
                    screenshotClipper.Dispose();
                    screenshotClipper = null;
                }

                if (screenshot != null)
                {
                    screenshot.Dispose();
                    screenshot = null;
                }
            }
        }
    }
}
