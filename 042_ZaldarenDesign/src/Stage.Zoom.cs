using System;
using System.Reactive.Disposables;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design;

/// <summary>
/// The stage as the ribbon's zoom control (its zoom slider, zoom dialog and fit button) and as the
/// layered image that the font replace and project invalidation repaint. Written from those callers.
/// </summary>
public partial class Stage : IZoomControl, ILayeredImage
{
    private ImageSize imageSize = ImageSize.Percentage;

    /// <summary>The smallest zoom the ribbon offers for the slide (the zoom dialog's lowest).</summary>
    public int MinZoomPercent => 10;

    /// <summary>Actual size, the middle of the ribbon's zoom slider.</summary>
    public int MidZoomPercent => 100;

    /// <summary>The largest zoom: the zoom dialog's highest preset.</summary>
    public int MaxZoomPercent => 400;

    /// <summary>
    /// Fit in window or page width follow the stage's size as it changes; Percentage keeps the zoom
    /// last set. Setting ZoomPercent switches to Percentage.
    /// </summary>
    public ImageSize ImageSize
    {
        get => imageSize;
        set
        {
            if (imageSize == value)
            {
                return;
            }

            imageSize = value;
            if (!FitZoom())
            {
                ZoomChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Holds the painting until the returned object is disposed (or EndUpdate is called).
    /// </summary>
    public IDisposable BeginUpdate(object userState)
    {
        BeginUpdate();
        return Disposable.Create(() => EndUpdate(userState));
    }

    public void EndUpdate(object userState) => EndUpdate();

    /// <summary>
    /// The stage listens to no image viewer of its own; nothing to let go.
    /// </summary>
    public void Unbind()
    {
    }

    protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
    {
        FitZoom();
        base.OnLayout(levent);
    }

    /// <summary>
    /// In fit in window or page width, sets the zoom that shows the whole stage (or its width) with
    /// its padding in the client area, within the zoom limits; true when the zoom changed.
    /// </summary>
    private bool FitZoom()
    {
        if (imageSize == ImageSize.Percentage || StageSize.IsEmpty || ClientSize.Width <= 0 || ClientSize.Height <= 0)
        {
            return false;
        }

        float widthScale = ClientSize.Width / (StageSize.Width + 2 * StagePadding);
        float heightScale = ClientSize.Height / (StageSize.Height + 2 * StagePadding);
        float scale = imageSize == ImageSize.PageWidth ? widthScale : Math.Min(widthScale, heightScale);
        scale = Math.Max(MinZoomPercent, Math.Min(MaxZoomPercent, scale * 100f)) / 100f;
        if (scale == Scale)
        {
            return false;
        }

        Scale = scale;
        ZoomChanged?.Invoke(this, EventArgs.Empty);
        return true;
    }
}
