using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Zaldaren.Windows.Forms.Forms;
using Form = System.Windows.Forms.Form;

namespace Zaldaren.Wpf.View;

/// <summary>
/// A borderless, transparent WPF window laid over the main window's client area: it is owned by
/// the main window and follows it when the main window moves or is resized. Written from its
/// users (the program's glass overlay for toasts, the assistant's highlights that place
/// themselves relative to the overlay).
/// </summary>
public class AnchoredWindow : System.Windows.Window
{
    private Form host;

    public AnchoredWindow()
    {
        WindowStyle = WindowStyle.None;
        AllowsTransparency = true;
        Background = System.Windows.Media.Brushes.Transparent;
        ShowInTaskbar = false;
        ShowActivated = false;
        ResizeMode = ResizeMode.NoResize;
    }

    /// <summary>The overlay's top-left corner in physical screen pixels: the host's client area's.</summary>
    public static System.Drawing.Point GetOverlayOriginPhysical(Form host) => host.PointToScreen(System.Drawing.Point.Empty);

    /// <summary>The overlay's size in physical pixels: the host's client area's.</summary>
    public static System.Drawing.Size GetOverlaySizePhysical(Form host) => host.ClientSize;

    /// <summary>
    /// Shows the window over the current main window's client area, owned by it; does nothing
    /// while there is no main window.
    /// </summary>
    public void ShowAnchored()
    {
        host = MainFormBase.Current;
        if (host == null)
        {
            return;
        }

        new WindowInteropHelper(this).Owner = host.Handle;
        host.Move += Host_BoundsChanged;
        host.Resize += Host_BoundsChanged;
        host.FormClosed += Host_FormClosed;
        Show();
        UpdateBounds();
    }

    private void Host_BoundsChanged(object sender, EventArgs e) => UpdateBounds();

    private void Host_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
    {
        Detach();
        Close();
    }

    protected override void OnClosed(EventArgs e)
    {
        Detach();
        base.OnClosed(e);
    }

    private void Detach()
    {
        if (host == null)
        {
            return;
        }

        host.Move -= Host_BoundsChanged;
        host.Resize -= Host_BoundsChanged;
        host.FormClosed -= Host_FormClosed;
        host = null;
    }

    /// <summary>Places the window over the host's client area, in device-independent units.</summary>
    private void UpdateBounds()
    {
        if (host == null || host.IsDisposed)
        {
            return;
        }

        var origin = GetOverlayOriginPhysical(host);
        var size = GetOverlaySizePhysical(host);
        var fromDevice = PresentationSource.FromVisual(this)?.CompositionTarget?.TransformFromDevice ?? Matrix.Identity;
        var topLeft = fromDevice.Transform(new System.Windows.Point(origin.X, origin.Y));
        var extent = fromDevice.Transform(new System.Windows.Point(size.Width, size.Height));
        Left = topLeft.X;
        Top = topLeft.Y;
        Width = Math.Max(0, extent.X);
        Height = Math.Max(0, extent.Y);
    }
}
