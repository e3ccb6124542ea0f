/*
 * Draws a horizontal insertion line over the adorned element at a stored vertical offset. The line
 * is 1 unit high and spans the element's width minus the parent container's right margin, with a
 * filled circle at its left end. Nothing is drawn until UpdateOffset gets a non-null value, and
 * passing null removes the line on the next render.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Zaldaren.Wpf.View;

/// <summary>
///     Adorner that renders a horizontal drop-line indicator at the current drag insertion point.
/// </summary>
public sealed class DragSeparatorAdorner : Adorner
{
    private const int DropLineNobDiameter = 3;
    private const int DropLineThickness = 1;
    private double? offset;
    private readonly IDragAdornerViewConstants dragAdornerViewConstants;
    private readonly Brush dropLineBrush;

    public DragSeparatorAdorner(UIElement adornedElement, IDragAdornerViewConstants dragAdornerViewConstants)
        : base(adornedElement)
    {
        this.dragAdornerViewConstants = dragAdornerViewConstants;
        dropLineBrush = dragAdornerViewConstants.DropLineBrush;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        // This is null when the adorned element is not a FrameworkElement, and then nothing is
        // drawn.
        double? width = (AdornedElement as FrameworkElement)?.ActualWidth;
        if(offset is { } offsetValue && width is { } widthValue)
        {
            // Create a drop line
            Rect dropLine = new Rect(0, offsetValue, widthValue - dragAdornerViewConstants.ParentContainerRightMargin, DropLineThickness);
            drawingContext.DrawRectangle(dropLineBrush, null, dropLine);
            // The circle is centred on the line's top-left corner, with radius 3 in both
            // directions.
            drawingContext.DrawEllipse(dropLineBrush, null, new Point(0, offsetValue), DropLineNobDiameter, DropLineNobDiameter);
        }

        base.OnRender(drawingContext);
    }

    /// <summary>
    /// Update the drop line position.
    /// </summary>
    /// <param name="yOffset">The y-offset.</param>
    public void UpdateOffset(double? yOffset)
    {
        offset = yOffset;
        // Asks the adorner layer to update this element's adorners. Nothing happens while the
        // adorner is not in a layer.
        Update();
    }

    private void Update()
    {
        if(Parent is AdornerLayer adornerLayer)
        {
            adornerLayer.Update(AdornedElement);
        }
    }
}
