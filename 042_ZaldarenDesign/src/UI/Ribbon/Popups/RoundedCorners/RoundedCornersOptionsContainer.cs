/*
 * Wraps the rounded-corner options host as a ribbon item, measuring to the size the host reports
 * and handing it the bounds chosen at layout.
 */
using System.Drawing;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners;

internal class RoundedCornersOptionsContainer : ControlContainerBase
{
    private RoundedCornersOptionsControlHost OptionsControlHost => (RoundedCornersOptionsControlHost) Control;

    public RoundedCornersOptionsContainer()
        : base (new RoundedCornersOptionsControlHost ())
    {
        // Linking or unlinking corners changes the reported height, so the layout must be measured
        // again.
        OptionsControlHost.ControlSizeChanged += InvalidateMeasure;
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        return OptionsControlHost.OptionsControlSize;
    }

    protected override void LayoutCore()
    {
        base.LayoutCore();
        OptionsControlHost.UpdateBounds(Bounds);
    }

    internal void RefreshOptions()
    {
        OptionsControlHost.RefreshOptions();
    }
}
