/*
 * Lets the user pick a colour from anywhere on the desktop with a modal, borderless, almost
 * invisible form stretched over the whole virtual screen, which shows a custom cursor. A small
 * topmost ColorForm follows the cursor. Each time it paints, it copies the screen pixels under a
 * point offset from the cursor, takes the first pixel as its BackColor and then asks the dropper
 * to refresh its tooltip. Releasing a mouse button ends the dialog with OK, and SelectedColor
 * returns the swatch's last sampled colour; Escape or losing focus cancels. GetColor is the entry
 * point that runs this dialog and copies the result out.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Dialogs;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

[DialogAnalyticsIgnore]
public sealed class ColorEyeDropper : Form, IToolTipControl
{
    /// <summary>
    /// Nonzero, so the covering form stays a real window over the desktop while being barely
    /// visible.
    /// </summary>
    private const double SemiOpaqueOpacityValue = 0.004;
    /// <summary>
    /// Distance from the cursor to the point actually sampled: the swatch reads at X - 16 and Y +
    /// 16, and OnPaint marks the same offset with the red dot.
    /// </summary>
    private const int ModernCursorHotspotOffset = 16;

    /// <summary>
    /// The swatch window; its BackColor is both the live preview and the value returned as
    /// SelectedColor.
    /// </summary>
    private readonly Form colorForm;

    private string cursorFileName = string.Empty;

    private ToolTipEx? toolTip;

    private readonly CursorFromFile cursorFromFile;
    
    private readonly ColorFormat colorFormat;

    /// <summary>
    /// Writes the embedded .cur resource to a file named from the temp path plus "_Dropper" with a
    /// .cur extension, then loads the cursor from it. If a file with that name already exists it is
    /// reused as is; Dispose deletes it again.
    /// </summary>
    private CursorFromFile CreateCursor()
    {
        cursorFileName = Path.ChangeExtension(PathHelper.GetTempPath() + "_Dropper", ".cur");

        if (!File.Exists(cursorFileName))
        {
            using var stream = GetType().Assembly.GetManifestResourceStream("Zaldaren.Windows.Forms.Resources.ColorPickerModern.cur");

            using Stream output = new FileStream(cursorFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            stream!.CopyTo(output);
        }

        return new CursorFromFile(cursorFileName);
    }

    /// <summary>
    /// Repaints the dropper so the red marker follows, then places the swatch 18 px right of and 50
    /// px above the cursor, except while the left button is held. Near the right edge it moves 54
    /// px left, and above the top it moves 54 px down. For example, cursor (100, 30) on a screen
    /// whose top is 0 gives (118, -20), and then Y becomes 34.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        Refresh();

        if (e.Button == MouseButtons.Left)
        {
            return;
        }

        var point = System.Windows.Forms.Cursor.Position;

        point.Offset(18, -50);

        var workingArea = SystemInformation.VirtualScreen;
        if (point.X + colorForm.Width > workingArea.Right)
        {
            point.X -= 54;
        }

        if (point.Y < workingArea.Top)
        {
            point.Y += 54;
        }

        colorForm.Location = point;
        // Invalidating makes ColorForm.OnPaint sample the screen again at the new position, which
        // also updates SelectedColor.
        colorForm.Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // Any button release accepts the colour; setting DialogResult on a modal form closes it.
        DialogResult = DialogResult.OK;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        Refresh();
        // The swatch is hidden through opacity rather than Visible, so its window and sampled
        // colour remain.
        SetColorFormVisible(false);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        SetColorFormVisible(true);
    }

    public static bool GetColor(ref Color color, ColorFormat colorFormat)
    {
        using var dropper = new ColorEyeDropper(colorFormat);
        if (dropper.ShowDialog() == DialogResult.OK)
        {
            color = dropper.SelectedColor;
            return true;
        }
        return false;
    }

    public Color SelectedColor => colorForm.BackColor;

    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (keyData == Keys.Escape)
        {
            DialogResult = DialogResult.Cancel;
            return true;
        }
        return base.ProcessDialogKey(keyData);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        // A result already set by a click or by Escape is kept.
        if (DialogResult == DialogResult.None)
        {
            DialogResult = DialogResult.Cancel;
        }
    }

    /// <summary>
    /// The cursor is created first because the Cursor property is set from it. The form gets no
    /// border and no taskbar entry, covers the virtual screen and has near-zero opacity, so the
    /// whole desktop lies inside its client area.
    /// </summary>
    private ColorEyeDropper(ColorFormat colorFormat)
    {
        cursorFromFile = CreateCursor();
        this.colorFormat = colorFormat;
        StartPosition = FormStartPosition.Manual;
        FormBorderStyle = FormBorderStyle.None;
        ShowInTaskbar = false;
        Cursor = cursorFromFile.Cursor;
        Bounds = SystemInformation.VirtualScreen;
        SendToBack();
        Opacity = SemiOpaqueOpacityValue;
        colorForm = new ColorForm(this);
        SetColorFormVisible(false);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
        // With Red as TransparencyKey, the red dot drawn by OnPaint becomes a fully transparent
        // spot in the form.
        TransparencyKey = Color.Red;
    }

    /// <summary>
    /// A 32 px square topmost window that shows the colour under the sampling point inside a black
    /// outer frame and a white inner frame.
    /// </summary>
    [DialogAnalyticsIgnore]
    private sealed class ColorForm : Form
    {
        private const int SwatchSize = 32;

        /// <summary>
        /// Scratch bitmap for the screen copy; created on the first paint and reused until
        /// disposal.
        /// </summary>
        private Bitmap? desktopImage;
        private readonly ColorEyeDropper eyeDropper;

        protected override Size DefaultSize => new(SwatchSize, SwatchSize);

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Size = DefaultSize;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.CompositingMode = CompositingMode.SourceOver;

            desktopImage ??= new Bitmap(Width, Height, PixelFormat.Format32bppRgb);

            var desktop = user32.GetDC(IntPtr.Zero);

            try
            {
                using var graphics = Graphics.FromImage(desktopImage);
                // Each handle is released in its own finally: the bitmap DC before its Graphics is
                // disposed, and the screen DC last, even if drawing throws.
                var dc = graphics.GetHdc();
                try
                {
                    // The cursor shifted by the hotspot offset and multiplied by the DPI scale
                    // factors. With a factor of 1.5, cursor (200, 100) gives ((200 - 16) * 1.5,
                    // (100 + 16) * 1.5) = (276, 174).
                    var position = new Point(((System.Windows.Forms.Cursor.Position.X - ModernCursorHotspotOffset) * ScreenDpi.GetDpiXScaleFactor()).RoundToInt(), ((System.Windows.Forms.Cursor.Position.Y + ModernCursorHotspotOffset) * ScreenDpi.GetDpiYScaleFactor()).RoundToInt());

                    // Copies a 32 x 32 block of the screen starting at that point; only its
                    // top-left pixel becomes the colour.
                    gdi32.BitBlt(new HandleRef(this, dc), 0, 0, SwatchSize, SwatchSize, new HandleRef(this, desktop), position.X, position.Y, RasterOp.SRCCOPY);

                    BackColor = desktopImage.GetPixel(0, 0);
                    e.Graphics.Clear(BackColor);

                    // Shrunk by one pixel because DrawRectangle covers width + 1 by height + 1;
                    // after Inflate(-1, -1), the white frame sits one pixel inside the black one.
                    var border1 = new Rectangle(0, 0, SwatchSize, SwatchSize);
                    border1.Width -= 1;
                    border1.Height -= 1;
                    using (Pen pen = new(Color.Black))
                    {
                        e.Graphics.DrawRectangle(pen, border1);
                    }

                    border1.Inflate(-1, -1);
                    using Pen pen1 = new(Color.White);
                    e.Graphics.DrawRectangle(pen1, border1);
                }
                finally
                {
                    graphics.ReleaseHdc(dc);
                }
            }
            finally
            {
                user32.ReleaseDC(IntPtr.Zero, desktop);
            }

            // Called after every sample, so the tooltip follows the cursor and reads the new
            // colour.
            eyeDropper.UpdateToolTip();
        }

        public ColorForm(ColorEyeDropper eyeDropper)
        {
            this.eyeDropper = eyeDropper;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            Visible = true;
            TopMost = true;
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && desktopImage is not null)
            {
                desktopImage.Dispose();
                desktopImage = null!;
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Draws a 10 px red dot centred on the sampled point, in client coordinates, using the same
    /// offset as ColorForm but without DPI scaling.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        var point = PointToClient(System.Windows.Forms.Cursor.Position);

        point.Offset(-ModernCursorHotspotOffset, ModernCursorHotspotOffset);

        e.Graphics.FillEllipse(Brushes.Red, new Rectangle(point.X - 5, point.Y - 5, 10, 10));
    }

    // Hold the old position of the mouse
    private Point oldPos = Point.Empty;

    /// <summary>
    /// Only when the cursor has moved since the last call is the old ToolTipEx hidden and disposed
    /// and a new one attached to this form, with a 100 ms automatic delay and a 60 s auto-pop
    /// delay. Repeated paints at the same position leave it alone. The empty string is the only
    /// text set here.
    /// </summary>
    private void UpdateToolTip()
    {
        var pt = System.Windows.Forms.Cursor.Position;

        if (oldPos != pt)
        {
            if (toolTip is not null)
            {
                toolTip.Hide();
                toolTip.Dispose();
            }

            toolTip = new ToolTipEx();
            toolTip.SetToolTip(this, string.Empty);
            toolTip.AutomaticDelay = 100;
            toolTip.AutoPopDelay = 60000;
            oldPos = pt;
        }
    }

    /// <summary>
    /// When shown, the window is moved over the full virtual screen. When hidden, it is shrunk to
    /// nothing and the desktop window is invalidated and redrawn with all its children immediately,
    /// repainting whatever the overlay covered.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        if (Visible)
        {
            var bounds = SystemInformation.VirtualScreen;
            user32.MoveWindow(Handle, bounds.Left, bounds.Top, bounds.Width, bounds.Height, true);
        }
        else
        {
            user32.MoveWindow(Handle, 0, 0, 0, 0, false);
            user32.RedrawWindow(user32.GetDesktopWindow(), IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate | RedrawWindowFlag.AllChildren | RedrawWindowFlag.UpdateNow);
        }

        base.OnVisibleChanged(e);
    }

    /// <summary>
    /// The temporary cursor file is deleted and the cursor released on every call, disposing or
    /// not; the swatch and the tooltip are released only when disposing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && colorForm is not null)
        {
            colorForm.Dispose();
        }

        if (disposing)
        {
            toolTip?.Dispose();
            toolTip = null;
        }

        FileHelper.TryDelete(cursorFileName);
        cursorFromFile.Dispose();

        base.Dispose(disposing);
    }

    IntPtr IToolTipControl.ControlHandle => Handle;

    /// <summary>
    /// The format name followed by the swatch colour written in that format.
    /// </summary>
    string IToolTipControl.ToolTip => $"{colorFormat} {colorForm.BackColor.GetColorString(colorFormat)}";

    bool IToolTipControl.ShowF1 => false;

    /// <summary>
    /// Places the tooltip 4 px right of the swatch, centred vertically: with swatch top 100, height
    /// 32 and a tip 20 high, Y = 100 - (20 - 32) / 2 = 106. If that would cross the right edge of
    /// the virtual screen, the tip goes 4 px left of the swatch, and another 18 px further left
    /// when the swatch lies right of the cursor.
    /// </summary>
    Rectangle IToolTipControl.GetBounds(Rectangle bounds)
    {
        bounds.X = colorForm.Right + 4;
        bounds.Y = colorForm.Top - (bounds.Height - colorForm.Height) / 2;

        if (bounds.Right > SystemInformation.VirtualScreen.Right)
        {
            bounds.X = colorForm.Left - (bounds.Width + 4);
            if (colorForm.Left > System.Windows.Forms.Cursor.Position.X)
            {
                bounds.X -= 18;
            }
        }

        return bounds;
    }

    private void SetColorFormVisible(bool visible)
    {
        colorForm.Opacity = visible ? 1.0 : 0.0;
    }
}
