using System;
using System.Drawing;

namespace ElbeLia.Ribbon.Popups;

/// <summary>
/// Carries the screenshot picked in the screenshot popup; the receiver owns the image.
/// </summary>
public sealed class ScreenshotSelectedEventArgs : EventArgs
{
    public ScreenshotSelectedEventArgs(Image screenshot)
    {
        Screenshot = screenshot;
    }

    public Image Screenshot { get; }
}
