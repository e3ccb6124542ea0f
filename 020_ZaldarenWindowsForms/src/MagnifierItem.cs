/*
 * Shows a zoomed live view of the screen around the cursor and reports the pixel under a crosshair
 * as the picked color. A HookForm laid over the parent form supplies input: mouse moves record the
 * cursor position and clear any keyboard nudge, arrow keys shift a one-pixel offset, and both
 * invalidate the panel. Each paint computes the rectangles, copies that screen region into a
 * bitmap, stretches it onto the panel, XOR-draws the crosshair, then reads the center pixel.
 * OnUpdateColor fires when that pixel changes; OnColorSelected fires on a click, Enter or Space.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

internal sealed class MagnifierItem : Panel
{
    /// <summary>
    /// Path of the cursor file extracted from the embedded resource; deleted again in Dispose.
    /// </summary>
    private readonly string tempfilename;

    /// <summary>
    /// Screen position from the last mouse move over the hook form; Point.Empty until the first
    /// move.
    /// </summary>
    private Point lastSelectionPoint = Point.Empty;
    private HookForm hookform;
    /// <summary>
    /// Center pixel from the last paint, compared with the next read so OnUpdateColor fires only on
    /// change.
    /// </summary>
    private Color selectedcolor = Color.White;

    /// <summary>
    /// Arrow-key nudge relative to lastSelectionPoint; null means no arrow key since the last mouse
    /// move.
    /// </summary>
    private Point? keyboardPixelOffset;

    private readonly CursorFromFile cursorFromFile;

    public event ColorEventHandler OnColorSelected;
    public event ColorEventHandler OnUpdateColor;
    public event EventHandler OnEnterHookForm;
    public event EventHandler OnLeaveHookForm;

    public MagnifierItem(Form parentform)
    {
        this.tempfilename = PathHelper.GetTempPath() + "_Dropper";
        this.tempfilename = Path.ChangeExtension(this.tempfilename, ".cur");
        // The resource is written only when the file is absent, so an existing file at that path
        // is reused as it is.
        if (!File.Exists(this.tempfilename))
        {
            using var resStream = GetType().Assembly.GetManifestResourceStream("Zaldaren.Windows.Forms.Resources.ColorPicker.cur");

            using (var filestream = new FileStream(this.tempfilename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                resStream.CopyTo(filestream, 32 * 1024);
            }
        }

        cursorFromFile = new CursorFromFile(this.tempfilename);

        // These handlers are removed in Dispose before the hook form is disposed.
        hookform = new HookForm(parentform);
        hookform.MouseMove += hookform_MouseMove;
        hookform.MouseDown += hookform_MouseDown;
        hookform.MouseEnter += hookform_MouseEnter;
        hookform.MouseLeave += hookform_MouseLeave;
        hookform.KeyDown += hookform_KeyDown;
        hookform.Cursor = cursorFromFile.Cursor;

        Width = 200;
        Height = 100;

        // User-painted and double-buffered so each full-capture repaint is composed off screen.
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
    }

    private void hookform_KeyDown(object sender, KeyEventArgs e)
    {
        // Each arrow key first seeds the offset at (0,0) and then moves it one pixel; two Left
        // presses give (-2,0).
        if (e.KeyCode == Keys.Left)
        {
            InitializePixelOffsets();
            if (this.keyboardPixelOffset.HasValue)
            {
                this.keyboardPixelOffset = new Point(this.keyboardPixelOffset.Value.X - 1, this.keyboardPixelOffset.Value.Y);
            }
            e.Handled = true;
        }
        if (e.KeyCode == Keys.Right)
        {
            InitializePixelOffsets();
            if (this.keyboardPixelOffset.HasValue)
            {
                this.keyboardPixelOffset = new Point(this.keyboardPixelOffset.Value.X + 1, this.keyboardPixelOffset.Value.Y);
            }

            e.Handled = true;
        }
        if (e.KeyCode == Keys.Up)
        {
            InitializePixelOffsets();
            if (this.keyboardPixelOffset.HasValue)
            {
                this.keyboardPixelOffset = new Point(this.keyboardPixelOffset.Value.X, this.keyboardPixelOffset.Value.Y - 1);
            }

            e.Handled = true;
        }
        if (e.KeyCode == Keys.Down)
        {
            InitializePixelOffsets();
            if (this.keyboardPixelOffset.HasValue)
            {
                this.keyboardPixelOffset = new Point(this.keyboardPixelOffset.Value.X, this.keyboardPixelOffset.Value.Y + 1);
            }
            e.Handled = true;
        }

        if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space)
        {
            // Enter and Space reuse the click path: a synthetic middle-button event raises
            // OnColorSelected with the current color, with this panel as sender.
            hookform_MouseDown(this, new MouseEventArgs(MouseButtons.Middle, 1, Cursor.Position.X, Cursor.Position.Y, 0));
            e.Handled = true;
        }

        // Only handled keys repaint, so OnPaint recomputes the rectangles with the new offset.
        if (e.Handled)
        {
            this.Invalidate();
        }
    }


    private void ResetPixelOffsets()
    {
        this.keyboardPixelOffset = null;
    }

    private void InitializePixelOffsets()
    {
        if (!this.keyboardPixelOffset.HasValue)
        {
            this.keyboardPixelOffset = new Point(0, 0);
        }
    }


    public void HideHookForm()
    {
        hookform.Hide();
    }

    public void ShowHookForm()
    {
        hookform.Show();
    }

    public bool HookFormVisible => hookform.Visible;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            hookform.MouseEnter -= hookform_MouseEnter;
            hookform.MouseLeave -= hookform_MouseLeave;
            hookform.MouseMove -= hookform_MouseMove;
            hookform.MouseDown -= hookform_MouseDown;
            hookform.KeyDown -= hookform_KeyDown;
            hookform.Hide();

            hookform.Dispose();
            hookform = null;
        }

        // The temp file is deleted and the cursor disposed on every call, including when disposing
        // is false.
        if (File.Exists(this.tempfilename))
        {
            File.Delete(this.tempfilename);
        }
        cursorFromFile.Dispose();

        base.Dispose(disposing);
    }


    protected override void OnPaint(PaintEventArgs e)
    {
        // Filling first leaves any client area outside the render rectangle in the window color.
        e.Graphics.FillRectangle(SystemBrushes.Window, ClientRectangle);
        e.Graphics.CompositingMode = CompositingMode.SourceOver;

        // The same 20 goes to DrawSelectionCrosshair as the on-screen size of one captured pixel;
        // changing one without the other misplaces the crosshair.
        var constants = ColorPickerMagnifierMath.CalculateMagnifierConstants(
            this.lastSelectionPoint,
            this.keyboardPixelOffset,
            base.Size,
            20,
            null);

        using var desktopimage = new Bitmap(constants.ScreenCaptureRegion.Width, constants.ScreenCaptureRegion.Height,
                        PixelFormat.Format32bppRgb);

        // DrawZoomedScreenCapture fills desktopimage from the screen, so UpdateSelectedColor must
        // run after it to read real pixels.
        DrawZoomedScreenCapture(e.Graphics, desktopimage, constants);
        DrawOutline(e);
        DrawSelectionCrosshair(e.Graphics, 20, constants);
        UpdateSelectedColor(desktopimage, constants);
    }

    private void DrawZoomedScreenCapture(Graphics screenGraphics, Bitmap desktopimage, MagnifierConstants constants)
    {
        using (Graphics offscreenGraphics = Graphics.FromImage(desktopimage))
        {
            offscreenGraphics.CopyFromScreen(
                            constants.ScreenCaptureRegion.Location,
                            Point.Empty,
                            constants.ScreenCaptureRegion.Size);

            IntPtr hBitmap = IntPtr.Zero;
            IntPtr screenDC = IntPtr.Zero;
            IntPtr tempDC = IntPtr.Zero;
            IntPtr selectedDIB = IntPtr.Zero;

            try
            {
                hBitmap = desktopimage.GetHbitmap();
                screenDC = screenGraphics.GetHdc();
                // The bitmap's HBITMAP is selected into a memory DC compatible with the panel's DC
                // so StretchBlt can enlarge it into the render rectangle.
                tempDC = gdi32.CreateCompatibleDC(screenDC);
                selectedDIB = gdi32.SelectObject(tempDC, hBitmap);

                gdi32.StretchBlt(
                    screenDC,
                    constants.RenderRectangle.X,
                    constants.RenderRectangle.Y,
                    constants.RenderRectangle.Width,
                    constants.RenderRectangle.Height,
                    tempDC,
                    0,
                    0,
                    constants.ScreenCaptureRegion.Width,
                    constants.ScreenCaptureRegion.Height,
                    RasterOp.SourceCopy);
            }
            finally
            {
                // Cleanup runs in reverse: the original object is selected back so the bitmap is
                // no longer in the DC when DeleteObject frees it, then the memory DC is deleted
                // and the panel DC released.
                if (tempDC != IntPtr.Zero && selectedDIB != IntPtr.Zero)
                {
                    gdi32.SelectObject(tempDC, selectedDIB);
                }

                gdi32.DeleteDC(tempDC);

                if (screenDC != IntPtr.Zero)
                {
                    screenGraphics.ReleaseHdc(screenDC);
                }

                gdi32.DeleteObject(hBitmap);
            }

        }
    }

    private void DrawOutline(PaintEventArgs e)
    {
        using (Pen pen = new Pen(Color.FromArgb(189, 189, 189)))
        {
            // DrawRectangle's pen covers x through x+width, so one is subtracted; on a 200x100
            // panel the border spans pixels 0..199 and 0..99.
            e.Graphics.DrawRectangle(pen, new Rectangle(
                            ClientRectangle.X,
                            ClientRectangle.Y,
                            ClientRectangle.Width - 1,
                            ClientRectangle.Height - 1));
        }
    }

    private void DrawSelectionCrosshair(Graphics screenGraphics, int selectorRectangleSize, MagnifierConstants constants)
    {
        IntPtr hDC = screenGraphics.GetHdc(); // we are going to draw using a device context

        try
        {
            // With size 20 and an 11-pixel-wide capture, halfSize is 10 and centerX is
            // floor(5.5)*20 = 100 plus the render X, the left edge of the zoomed center pixel.
            var halfSize = (int)Math.Round(selectorRectangleSize / 2f);

            var centerX = (int)Math.Floor(constants.ScreenCaptureRegion.Width / 2f) * selectorRectangleSize;
            var centerY = (int)Math.Floor(constants.ScreenCaptureRegion.Height / 2f) * selectorRectangleSize;

            int x = constants.RenderRectangle.X;
            int y = constants.RenderRectangle.Y;

            centerX += x;
            centerY += y;

            // The four lines run from the panel edges to the box and stop at its sides, leaving
            // the center pixel covered only by the box outline.
            gdi32.DrawXORLine(
                hDC,
                centerX + halfSize,
                0,
                centerX + halfSize,
                centerY);

            gdi32.DrawXORLine(
                hDC,
                centerX + halfSize,
                centerY + selectorRectangleSize,
                centerX + halfSize,
                this.Height);

            gdi32.DrawXORLine(
                hDC,
                0,
                centerY + halfSize,
                centerX,
                centerY + halfSize);

            gdi32.DrawXORLine(
                hDC,
                centerX + selectorRectangleSize,
                centerY + halfSize,
                this.Width,
                centerY + halfSize);

            gdi32.DrawXORRectangle(
                 hDC,
                 new Rectangle(
                     centerX,
                     centerY,
                     selectorRectangleSize,
                     selectorRectangleSize));
        }
        finally
        {
            screenGraphics.ReleaseHdc(hDC);// don't forget to release the device context you have requested.
        }

    }

    private void UpdateSelectedColor(Bitmap desktopimage, MagnifierConstants constants)
    {
        // Integer division picks the same pixel as the crosshair's floor: width 11 gives column 5.
        Color centerColor = desktopimage.GetPixel(
            constants.ScreenCaptureRegion.Width / 2,
            constants.ScreenCaptureRegion.Height / 2);

        if (this.selectedcolor != centerColor)
        {
            this.selectedcolor = centerColor;
            NotifyColorChange(centerColor);
        }

    }

    private void NotifyColorChange(Color color)
    {
        if (OnUpdateColor != null)
            OnUpdateColor(this, new ColorPickerEventArgs(color));
    }


    private void hookform_MouseMove(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Middle) return;

        // This reports the color from the previous paint; the Invalidate below makes OnPaint read
        // the new position and raise again if the pixel differs.
        NotifyColorChange(this.selectedcolor);
        // A real mouse move cancels any arrow-key nudge.
        ResetPixelOffsets();
        this.lastSelectionPoint = Cursor.Position;
        Invalidate();
    }

    private void hookform_MouseDown(object sender, MouseEventArgs e)
    {
        // Any button, and Enter or Space through the keyboard path, picks the color the last paint
        // read.
        if (OnColorSelected != null)
            OnColorSelected(sender, new ColorPickerEventArgs(this.selectedcolor));
    }

    public Color SelectedColor => this.selectedcolor;

    private void hookform_MouseLeave(object sender, EventArgs e)
    {
        if (OnLeaveHookForm != null)
            OnLeaveHookForm(sender, e);
    }

    private void hookform_MouseEnter(object sender, EventArgs e)
    {
        if (OnEnterHookForm != null)
            OnEnterHookForm(sender, e);
    }

}
