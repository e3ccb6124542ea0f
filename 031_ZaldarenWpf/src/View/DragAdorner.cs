/*
 * Shows a drag preview over the adorned element: a Border with the highlight brush, rounded left
 * corners and a soft drop shadow, holding a non-hit-testable Rectangle painted with the given
 * brush at the given size. Callers move it with SetOffsets. The horizontal value becomes the
 * border's left padding. The vertical value is kept and applied as a translation in
 * GetDesiredTransform. Both take effect when the AdornerLayer is asked to update, and the border
 * is the adorner's single visual child.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace Zaldaren.Wpf.View;

/// <summary>
///     Custom adorner that renders a snapshot of the element being dragged
///     on a highlight background with a drop shadow.
/// </summary>
public sealed class DragAdorner : Adorner
{
    private const int HighlightLeftOffset = 3;
    private const int InternalVerticalPadding = 3;
    private const int ItemHorizontalOffset = 10;
    private const int CornerRadius = 3;
    private double offsetLeft;
    private double offsetTop;
    private readonly IDragAdornerViewConstants dragAdornerViewConstants;

    /// <summary>
    ///     The child element that renders the highlight background and the clone.
    /// </summary>
    private readonly Border child;

    /// <summary>
    /// GetVisualChild ignores its index and always returns the border, so this count must stay 1.
    /// </summary>
    protected override int VisualChildrenCount => 1;

    public DragAdorner(UIElement adornedElement, Size size, Brush brush, IDragAdornerViewConstants dragAdornerViewConstants)
        : base(adornedElement)
    {
        this.dragAdornerViewConstants = dragAdornerViewConstants;
        child = new Border
        {
            // Clone of the dragged item rendered as a Rectangle
            Child = new Rectangle
            {
                Fill = brush, Width = size.Width, Height = size.Height, IsHitTestVisible = false,
                Margin = new Thickness(
                    dragAdornerViewConstants.DragAdornerBrushLeftOffset, 0,
                    dragAdornerViewConstants.DragAdornerBrushRightOffset, 0)
            },
            Background = dragAdornerViewConstants.HighlightBrush,
            CornerRadius = new CornerRadius(CornerRadius, 0, 0, CornerRadius),
            Padding = new Thickness(0, InternalVerticalPadding, 0, InternalVerticalPadding),
            Margin = new Thickness(ItemHorizontalOffset, 0, 0, 0),
            Effect = new DropShadowEffect { ShadowDepth = 0, BlurRadius = 5, Opacity = 0.3 }
        };
        // Registers the border as a visual child so it is rendered; it works together with
        // VisualChildrenCount and GetVisualChild.
        AddVisualChild(child);
    }

    public void SetOffsets(double left, double top)
    {
        // Padding is only replaced when left moves by more than 0.01, so tiny moves do not rebuild
        // the Thickness. offsetTop is stored on every call.
        if(Math.Abs(offsetLeft - left) > 0.01)
        {
            // The 3 taken off here is added back by the X translation in GetDesiredTransform. For
            // left = 20 the padding is 17 and the rectangle starts 20 units in, plus the 10-unit
            // border margin and the brush left offset.
            child.Padding = new Thickness(left - HighlightLeftOffset, InternalVerticalPadding, 0, InternalVerticalPadding);
            offsetLeft = left;
        }

        offsetTop = top;

        // Refresh the adorner position
        if(Parent is AdornerLayer adornerLayer)
        {
            // The layer then queries GetDesiredTransform again. If the adorner is not yet in a
            // layer, the stored offsets only apply once it is.
            adornerLayer.Update(AdornedElement);
        }
    }

    public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
    {
        GeneralTransformGroup group = new GeneralTransformGroup();
        // The base transform comes first, so the later translation is applied after the adorner is
        // aligned with the element.
        group.Children.Add(base.GetDesiredTransform(transform));

        // Move the adorner position
        group.Children.Add(new TranslateTransform(HighlightLeftOffset, offsetTop));

        return group;
    }

    protected override Size MeasureOverride(Size constraint)
    {
        // The adorner takes the border's desired size, not the adorned element's size.
        child.Measure(constraint);
        return child.DesiredSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        child.Arrange(new Rect(finalSize));
        return finalSize;
    }

    protected override Visual GetVisualChild(int index) => child;
}
