using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.ThreeDMedia;

/// <summary>
/// The modeless, borderless window that floats over a 3D object shape on the stage and holds the
/// browser that shows its model. The shape places and sizes it over itself; while the user edits
/// (interactive mode) the window is shown and takes the mouse, otherwise it stays invisible and
/// serves for the shape's thumbnail captures. Losing the focus ends the editing.
/// </summary>
public sealed class ThreeDObjectDialog : Window
{
    /// <summary>What a drag in the editor does.</summary>
    public enum InputMode
    {
        Rotate,
        Pan,
        Zoom
    }

    public ThreeDObjectDialog(ThreeDObject shape, ThreeDObjectBrowser? browser)
    {
        Browser = browser ?? new ThreeDObjectBrowser();

        WindowStyle = WindowStyle.None;
        ResizeMode = ResizeMode.NoResize;
        AllowsTransparency = true;
        Background = Brushes.Transparent;
        ShowInTaskbar = false;
        ShowActivated = false;
        Title = shape.DisplayName;
        Content = Browser;

        // The window belongs to the main window, so it stays above the stage and goes with it.
        if (MainFormBase.Current is { } mainForm)
        {
            new WindowInteropHelper(this).Owner = mainForm.Handle;
        }

        SetInteractive(false);
        Deactivated += OnDeactivated;
    }

    /// <summary>Raised when the window loses the focus while the user edits the model.</summary>
    public event Action? OnWindowDeactivating;

    public ThreeDObjectBrowser Browser { get; }

    public ThreeDObjectEditorApi EditorApi => Browser.EditorApi;

    /// <summary>True while the user edits the model in the window.</summary>
    public bool InteractiveMode { get; private set; }

    /// <summary>The left edge in screen pixels.</summary>
    public double PosX
    {
        get => Left / DeviceScale.X;
        set => Left = value * DeviceScale.X;
    }

    /// <summary>The top edge in screen pixels.</summary>
    public double PosY
    {
        get => Top / DeviceScale.Y;
        set => Top = value * DeviceScale.Y;
    }

    /// <summary>
    /// Factors from screen pixels to the window's device-independent units (1 at 96 dpi).
    /// </summary>
    private Vector DeviceScale
    {
        get
        {
            var transform = PresentationSource.FromVisual(this)?.CompositionTarget?.TransformFromDevice;
            return transform is { } matrix ? new Vector(matrix.M11, matrix.M22) : new Vector(1, 1);
        }
    }

    /// <summary>
    /// Shows the window over the shape, takes the focus and tells the page what a drag does.
    /// </summary>
    public void EnterInteractiveMode(InputMode inputMode)
    {
        SetInteractive(true);
        Activate();
        Browser.Focus();
        EditorApi.SetInputModeAsync(inputMode.ToString().ToLowerInvariant()).Forget();
    }

    /// <summary>
    /// Writes what the browser shows, at the window's size, to fileName as a PNG image.
    /// </summary>
    public void ScreenCapture(string fileName)
    {
        var width = (int)Math.Ceiling(Browser.ActualWidth > 0 ? Browser.ActualWidth : Width);
        var height = (int)Math.Ceiling(Browser.ActualHeight > 0 ? Browser.ActualHeight : Height);
        if (width <= 0 || height <= 0)
        {
            return;
        }

        var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(Browser);

        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmap));
        using var stream = File.Create(fileName);
        encoder.Save(stream);
    }

    protected override void OnClosed(EventArgs e)
    {
        Deactivated -= OnDeactivated;
        base.OnClosed(e);
        Browser.Dispose();
    }

    private void OnDeactivated(object? sender, EventArgs e)
    {
        if (!InteractiveMode)
        {
            return;
        }

        SetInteractive(false);
        OnWindowDeactivating?.Invoke();
    }

    /// <summary>
    /// Outside editing the window is fully transparent and lets the mouse through to the stage,
    /// where the shape shows its thumbnail instead.
    /// </summary>
    private void SetInteractive(bool interactive)
    {
        InteractiveMode = interactive;
        Opacity = interactive ? 1 : 0;
        IsHitTestVisible = interactive;
    }
}
