/*
 * A Border that clips its child to its inner rounded corner, rebuilding the clip on every render
 * from CornerRadius, BorderThickness and the child's size. Replacing the child restores the old
 * child's saved local Clip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zaldaren.Wpf.View;

public class ClippingBorder : Border
{
    private readonly RectangleGeometry clipRectangle = new();
    private object? oldClip;

    public override UIElement? Child
    {
        get => base.Child;
        set
        {
            if (Child == value)
                return;

            (Child as DependencyObject)?.SetValue(ClipProperty, oldClip);
            oldClip = (value as DependencyObject)?.ReadLocalValue(ClipProperty);
            base.Child = value;
        }
    }

    protected override void OnRender(DrawingContext dc)
    {
        OnApplyChildClip();
        base.OnRender(dc);
    }

    protected virtual void OnApplyChildClip()
    {
        if (Child == null)
            return;

        // Only TopLeft and Left are used. For example, radius 8 with thickness 2 gives 8 - 1 = 7,
        // clamped at zero.
        clipRectangle.RadiusY = clipRectangle.RadiusX = Math.Max(0.0, CornerRadius.TopLeft - (BorderThickness.Left * 0.5));
        clipRectangle.Rect = new Rect(Child.RenderSize);
        Child.Clip = clipRectangle;
    }
}
