/*
 * When DropDownOnly is on, each time a Popup opens it is placed at an absolute screen point just
 * below its placement target. Its left edge can come from another element, and its height is
 * capped to the space left on that monitor. The DropDownOnly callback only subscribes or
 * unsubscribes the Opened handler, and all placement happens in that handler.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using DoubleExtensions = Zaldaren.DoubleExtensions;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    public static class Popup
    {
        public static readonly DependencyProperty DropDownOnlyLeftTargetProperty =
            DependencyProperty.RegisterAttached("DropDownOnlyLeftTarget", typeof(UIElement), typeof(Popup),
            new PropertyMetadata(null));

        public static readonly DependencyProperty DropDownOnlyProperty =
            DependencyProperty.RegisterAttached("DropDownOnly", typeof(bool), typeof(Popup),
            new PropertyMetadata(false, (dependencyObject, args) =>
            {
                // Setting true twice subscribes twice, because the callback adds the handler
                // without removing it first.
                if (!(dependencyObject is System.Windows.Controls.Primitives.Popup popup)) return;

                if (!(args.NewValue is bool newValue)) return;

                if (newValue)
                {
                    popup.Opened += PopupOnOpened;
                }
                else
                {
                    popup.Opened -= PopupOnOpened;
                }
            }));

        public static void SetDropDownOnlyLeftTarget(DependencyObject element, UIElement value)
        {
            element.SetValue(DropDownOnlyLeftTargetProperty, value);
        }

        public static UIElement GetDropDownOnlyLeftTarget(DependencyObject element)
        {
            return (UIElement)element.GetValue(DropDownOnlyLeftTargetProperty);
        }

        public static void SetDropDownOnly(DependencyObject element, bool value)
        {
            element.SetValue(DropDownOnlyProperty, value);
        }

        public static bool GetDropDownOnly(DependencyObject element)
        {
            return (bool)element.GetValue(DropDownOnlyProperty);
        }

        private static void PopupOnOpened(object sender, EventArgs e)
        {
            if (!(sender is System.Windows.Controls.Primitives.Popup popup)) return;

            // PointToScreen throws for a visual with no PresentationSource, so a target that is
            // missing or not shown is left alone.
            if (popup.PlacementTarget is null || PresentationSource.FromVisual(popup.PlacementTarget) is null)
            {
                return;
            }

            // The popup's offsets are taken as a point in the target's own coordinates before
            // conversion to screen pixels.
            var point = popup.PlacementTarget.PointToScreen(new Point(popup.HorizontalOffset, popup.VerticalOffset));

            // Anchor the popup's left to a different element's left while keeping its vertical offset from the placement target.
            if (popup.GetValue(DropDownOnlyLeftTargetProperty) is UIElement leftTarget &&
                PresentationSource.FromVisual(leftTarget) is not null)
            {
                // Only X is replaced. Y still comes from the placement target.
                point.X = leftTarget.PointToScreen(new Point(popup.HorizontalOffset, 0)).X;
            }

            // Moves the point to the target's bottom edge. For example, a target at screen (100,
            // 200) with height 30 and zero offsets gives (100, 230).
            point.Offset(0, popup.PlacementTarget.RenderSize.Height);

            // Absolute placement with a zero-size rectangle puts the popup's top-left corner at
            // that screen point.
            popup.Placement = PlacementMode.Absolute;
            popup.PlacementRectangle = new Rect(point, new Size(0, 0));

            // Uses Windows Forms to find the bounds of the monitor that contains the rounded
            // point.
            Rectangle monitor = Screen.GetBounds(new System.Drawing.Point(point.X.RoundToInt(), point.Y.RoundToInt()));
            // For a monitor at Y 0 with height 1080 and a point at Y 230, the relative Y is 230
            // and MaxHeight becomes 850.
            var relativePoint = new Point(point.X - monitor.X, point.Y - monitor.Y);

            // Constrain the popup's height so it fits down to the bottom of the monitor.
            popup.MaxHeight = monitor.Height - relativePoint.Y;
        }
    }
}
