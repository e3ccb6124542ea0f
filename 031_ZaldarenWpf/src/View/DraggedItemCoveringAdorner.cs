using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Border = System.Windows.Controls.Border;

namespace Zaldaren.Wpf.View;

/// <summary>
///     Adorner that covers the list item under the cursor during a drag with a drop-hole background.
/// </summary>
public sealed class DraggedItemCoveringAdorner : Adorner
{
    private readonly IDragAdornerViewConstants dragAdornerViewConstants;

    /// <summary>
    ///     The child element that renders the background and shadow effect of the new adorner.
    /// </summary>
    private readonly Border child;

    /// <summary>
    ///     The transform from the item under cursor to the adorned element.
    /// </summary>
    private GeneralTransform ancestorTransform;

    /// <summary>
    /// The border is the only visual child, and GetVisualChild returns it for any index.
    /// </summary>
    protected override int VisualChildrenCount => 1;

    public DraggedItemCoveringAdorner(UIElement adornedElement, IDragAdornerViewConstants dragAdornerViewConstants)
        : base(adornedElement)
    {
        this.dragAdornerViewConstants = dragAdornerViewConstants;
        child = new Border
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Background = dragAdornerViewConstants.DropHoleBrush,
            ClipToBounds = true,
            Visibility = Visibility.Hidden,
            Child = new Border
            {
                // A transparent border with a thin black border to add a shadow.
                Background = Brushes.Transparent,
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(0.5, 1, 0, 0),
                Margin = new Thickness(-3),
                Effect = new DropShadowEffect { Opacity = 0.2 }
            }
        };
        AddVisualChild(child);
    }

    public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
    {
        GeneralTransformGroup group = new GeneralTransformGroup();

        group.Children.Add(base.GetDesiredTransform(transform));

        // Before the first item is set, or after it is cleared with null, only the base transform
        // applies and the child stays hidden.
        if(ancestorTransform != null)
        {
            group.Children.Add(ancestorTransform);
            group.Children.Add(dragAdornerViewConstants.DraggedItemCoveringTransform);
        }

        return group;
    }

    protected override Size MeasureOverride(Size constraint)
    {
        child.Measure(constraint);
        return child.DesiredSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        child.Arrange(new Rect(finalSize));
        return finalSize;
    }

    protected override Visual GetVisualChild(int index) => child;

    /// <summary>
    /// Adjust the size of the adorner to the list item under cursor.
    /// </summary>
    /// <param name="frameworkElement">The framework element.</param>
    public void UpdateItemUnderCursor(FrameworkElement frameworkElement)
    {
        // TransformToAncestor throws if the item is not a descendant of the adorned element, so
        // callers must pass an item inside it.
        ancestorTransform = frameworkElement?.TransformToAncestor(AdornedElement);
        child.Visibility = frameworkElement == null ? Visibility.Hidden : Visibility.Visible;
        // A null item gives a height of 0, which matches the hidden state set above.
        child.Height = (frameworkElement?.ActualHeight + dragAdornerViewConstants.DraggedItemCoveringHeightPadding) ?? 0;
        // The width follows the adorned element, not the item. For example, a width of 300, a
        // right margin of 10 and padding of 4 give 294; a non-FrameworkElement gives 0.
        child.Width = ((AdornedElement as FrameworkElement)?.ActualWidth - dragAdornerViewConstants.ParentContainerRightMargin + dragAdornerViewConstants.DraggedItemCoveringWidthPadding) ?? 0;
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
