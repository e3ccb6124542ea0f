/*
 * Shows a half-transparent, borderless, topmost window that holds an image following a drag. One
 * form and one image are kept in static fields. ShowWindow creates the form once and sets its
 * image, size and position. SetLocation moves the form and shows it without activating it.
 * HideWindow hides it and disposes the image, so the caller hands over ownership of that image.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Dialogs;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

[DialogAnalyticsIgnore]
internal sealed class DragItemWindow : Form
{
    private static Image img;
    private static DragItemWindow window;

    internal DragItemWindow()
    {
        Opacity = 0.5;
        ShowInTaskbar = false;
        TopMost = true;
        FormBorderStyle = FormBorderStyle.None;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        e.Graphics.DrawImage(img, 0, 0, img.Width, img.Height);
    }

    internal static void ShowWindow(Image image, Point screenLocation)
    {
        window ??= new DragItemWindow();

        window.Size = image.Size;

        img = image;
        window.Location = screenLocation;
    }

    internal static void HideWindow()
    {
        window.Hide();
        img.Dispose();
    }

    /// <summary>
    /// Zero when the window was never created or is hidden.
    /// </summary>
    internal static int WindowHeight => window != null && window.Visible ? window.Height : 0;

    internal static int WindowWidth => window != null && window.Visible ? window.Width : 0;

    internal static void SetLocation(Point pt)
    {
        window.Location = pt;

        if (!window.Visible)
        {
            user32.ShowWindow(window.Handle, Zaldaren.Runtime.InteropServices.ShowWindow.SW_SHOWNA);
        }
    }
}
