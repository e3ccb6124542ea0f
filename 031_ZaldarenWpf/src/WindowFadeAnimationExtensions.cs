/*
 * Fades and scales a window in and out: PrepareForFadeAnimation runs first, making the window
 * transparent and giving its content the centred ScaleTransform that the later scale animations
 * target; AnimateOpacityIn then grows it to full size and opacity, and CloseNicely shrinks and
 * fades it before closing.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Wpf;

internal static class WindowFadeAnimationExtensions
{
    internal static void PrepareForFadeAnimation(this System.Windows.Window window)
    {
        window.Opacity = 0;

        if (window.Content is not FrameworkElement windowContainer)
        {
            return;
        }

        windowContainer.RenderTransformOrigin = new Point(0.5, 0.5);
        // Content starts at 90% size around its centre, so fading in also grows it.
        windowContainer.RenderTransform = new ScaleTransform(0.9, 0.9);
    }

    public static void AnimateOpacityIn(this System.Windows.Window window, int durationMilliseconds)
    {
        var opacityAnimation = new System.Windows.Media.Animation.DoubleAnimation(
            1,
            TimeSpan.FromMilliseconds(durationMilliseconds));
        window.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);

        if (window.Content is not FrameworkElement windowContainer)
        {
            return;
        }

        // With durationMilliseconds 200, opacity and both scale axes reach 1 together after 200
        // ms; content that is not a FrameworkElement only fades.
        var scaleAnimation = new System.Windows.Media.Animation.DoubleAnimation(
            1,
            TimeSpan.FromMilliseconds(durationMilliseconds));

        windowContainer.RenderTransform.BeginAnimation(
            ScaleTransform.ScaleXProperty,
            scaleAnimation);

        windowContainer.RenderTransform.BeginAnimation(
            ScaleTransform.ScaleYProperty,
            scaleAnimation);
    }

    public static void CloseNicely(this System.Windows.Window window, int durationMilliseconds)
    {
        // A window already at zero opacity has nothing to fade, so it closes at once.
        if (window.Opacity <= 0)
        {
            window.Close();
            return;
        }

        var animation = new System.Windows.Media.Animation.DoubleAnimation(
            0,
            TimeSpan.FromMilliseconds(durationMilliseconds));
        // Closing waits for the opacity animation to finish.
        animation.Completed += (_, _) => { window.Close(); };

        if (window.Content is FrameworkElement windowContainer)
        {
            var scaleAnimation = new System.Windows.Media.Animation.DoubleAnimation(
                0.9,
                TimeSpan.FromMilliseconds(durationMilliseconds));

            windowContainer.RenderTransform.BeginAnimation(
                ScaleTransform.ScaleXProperty,
                scaleAnimation);

            windowContainer.RenderTransform.BeginAnimation(
                ScaleTransform.ScaleYProperty,
                scaleAnimation);
        }

        window.BeginAnimation(UIElement.OpacityProperty, animation);
    }
}
