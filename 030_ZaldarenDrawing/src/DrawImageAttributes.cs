using System;
using System.Drawing.Imaging;

namespace Zaldaren.Drawing;

/// <summary>
/// The colour adjustments of an image drawn through <see cref="GraphicsExtensions.DrawImageUnmanaged"/>.
/// </summary>
public sealed class DrawImageAttributes : IDisposable
{
    public ImageAttributes Attributes { get; } = new ImageAttributes();

    public void SetColorMatrix(ColorMatrix colorMatrix, ColorMatrixFlag flags, ColorAdjustType type)
    {
        Attributes.SetColorMatrix(colorMatrix, flags, type);
    }

    public void Dispose()
    {
        Attributes.Dispose();
    }
}
