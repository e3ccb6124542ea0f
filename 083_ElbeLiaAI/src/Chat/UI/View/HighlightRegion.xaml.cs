using Zaldaren;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Zaldaren.Configuration;

using Autofac;

using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.View;

/// <summary>
/// Interaction logic for HighlightRegion.xaml.
/// </summary>
public partial class HighlightRegion : UserControl
{
    private const double DefaultDuration = 0.5;
    private const double MaskOpacity = 0.5;

    /// <summary>
    /// Only the most recently constructed control is reachable through the static methods; earlier
    /// instances stop receiving highlight calls.
    /// </summary>
    private static HighlightRegion? instance;
    /// <summary>
    /// Resolved from the global container at construction, so the container must be built before
    /// this control is created.
    /// </summary>
    private readonly JoinableTaskFactory jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

    public HighlightRegion()
    {
        InitializeComponent();
        instance = this;
    }

    /// <summary>
    /// Moves the highlight to the specified coordinates with the given height and width over the specified
    /// duration.
    /// </summary>
    /// <remarks>The highlight region is visual only and does not affect user interaction logic.
    /// Previous highlight animations are replaced by the new animation. The method returns immediately and does not
    /// wait for the animation to complete.</remarks>
    /// <param name="x">The horizontal coordinate, in pixels, to move the highlight to. Must be zero or greater.</param>
    /// <param name="y">The vertical coordinate, in pixels, to move the highlight to. Must be zero or greater.</param>
    /// <param name="height">The height, in pixels, of the highlight region. Must be greater than zero.</param>
    /// <param name="width">The width, in pixels, of the highlight region. Must be greater than zero.</param>
    /// <param name="duration">The duration, in seconds, of the animation used to move the highlight. Must be greater than zero.</param>
    /// <param name="nextAction">An optional action invoked once the mask has finished fading in.</param>
    private void MoveHighlightInternal(int x, int y, int height, int width, double duration, Action? nextAction)
    {
        // Callers may be on any thread; the work is marshalled to the UI thread and the returned
        // task is not awaited, so exceptions inside are not seen by the caller.
        jtf.RunAsync(async () =>
        {
            await jtf.SwitchToMainThreadAsync();
            // The mask is given a fill again here because removing the highlight sets it to null;
            // without this the mask would fade in invisibly after a removal.
            Mask.Background = Brushes.Black;

            // Create animations
            CubicEase easingFn = new()
            {
                EasingMode = EasingMode.EaseOut
            };
            // All five animations share one duration and easing so position, size and dimming
            // finish together; a duration of 0 jumps straight to the end values.
            ThicknessAnimation moveAnimation = new() { To = new Thickness(x, y, 0, 0), Duration = TimeSpan.FromSeconds(duration), FillBehavior = FillBehavior.HoldEnd, EasingFunction = easingFn };
            DoubleAnimation fadeInAnimation = new() { To = 1, Duration = TimeSpan.FromSeconds(duration), FillBehavior = FillBehavior.HoldEnd, EasingFunction = easingFn };
            DoubleAnimation expandHeightAnimation = new() { To = height, Duration = TimeSpan.FromSeconds(duration), FillBehavior = FillBehavior.HoldEnd, EasingFunction = easingFn };
            DoubleAnimation expandWidthAnimation = new() { To = width, Duration = TimeSpan.FromSeconds(duration), FillBehavior = FillBehavior.HoldEnd, EasingFunction = easingFn };
            DoubleAnimation fadeMaskAnimation = new() { To = MaskOpacity, Duration = TimeSpan.FromSeconds(duration), FillBehavior = FillBehavior.HoldEnd, EasingFunction = easingFn };

            // Each Completed handler writes the final value as a local value, so the property
            // still holds it if the held animation is later cleared.
            moveAnimation.Completed += (_, _) =>
            {
                Highlight.Margin = new Thickness(x, y, 0, 0);
            };

            fadeInAnimation.Completed += (_, _) =>
            {
                Highlight.Opacity = 1;
            };

            expandHeightAnimation.Completed += (_, _) =>
            {
                Highlight.Height = height;
            };

            expandWidthAnimation.Completed += (_, _) =>
            {
                Highlight.Width = width;
            };

            // nextAction runs only when the mask fade completes; if a newer call replaces this
            // animation first, this Completed may not fire and the action is skipped.
            fadeMaskAnimation.Completed += (_, _) =>
            {
                Mask.Opacity = MaskOpacity;
                nextAction?.Invoke();
            };

            // Begin animation
            Highlight.BeginAnimation(MarginProperty, moveAnimation);
            // Starting a new animation on a property replaces any running one, so a move issued
            // during a removal cancels the fade-out.
            Highlight.BeginAnimation(OpacityProperty, fadeInAnimation);
            Highlight.BeginAnimation(HeightProperty, expandHeightAnimation);
            Highlight.BeginAnimation(WidthProperty, expandWidthAnimation);
            Mask.BeginAnimation(OpacityProperty, fadeMaskAnimation);
        }).Forget();
    }

    /// <summary>
    /// Removes the highlight from the current element, restoring its normal appearance.
    /// </summary>
    /// <remarks>Call this method to visually remove any active highlight effect. This method does not throw
    /// if no highlight is currently applied.</remarks>
    private void RemoveHighlightInternal(Action? onRemoved)
    {
        // Fire-and-forget on the UI thread, like the move; callers cannot wait for the fade-out to
        // finish.
        jtf.RunAsync(async () =>
        {
            await jtf.SwitchToMainThreadAsync();

            // Create fade out animation
            DoubleAnimation fadeAnimation = new() { To = 0, Duration = TimeSpan.FromSeconds(DefaultDuration), FillBehavior = FillBehavior.HoldEnd };

            // Clearing Background after the fade stops the transparent mask from being drawn; the
            // next move restores it.
            fadeAnimation.Completed += (_, _) =>
            {
                Highlight.Opacity = 0;
                Mask.Opacity = 0;
                Mask.Background = null;
                onRemoved?.Invoke();
            };

            // Begin animation
            Highlight.BeginAnimation(OpacityProperty, fadeAnimation);
            // One animation instance drives both elements, so its single Completed event runs once
            // after both fades.
            Mask.BeginAnimation(OpacityProperty, fadeAnimation);
        }).Forget();
    }

    /// <summary>
    /// Moves or transitions the highlight to specified coordinates and size.
    /// </summary>
    /// <remarks>The highlight is visually updated at the specified location and size. This method is
    /// typically used to indicate focus or selection within a user interface. The highlight animates between its
    /// previous and new state.</remarks>
    /// <param name="x">The horizontal coordinate, in pixels, at which to display the highlight.</param>
    /// <param name="y">The vertical coordinate, in pixels, at which to display the highlight.</param>
    /// <param name="height">The height, in pixels, of the highlight area.</param>
    /// <param name="width">The width, in pixels, of the highlight area.</param>
    /// <param name="duration">The duration, in seconds, over which the highlight moves to its new position and size. Must be greater than or
    /// equal to 0. The default is 0.5 seconds.</param>
    /// <param name="nextAction">An optional action invoked once the mask has finished fading in.</param>
    public static void MoveHighlight(int x, int y, int height, int width, double duration = DefaultDuration, Action? nextAction = null)
    {
        // Does nothing when no HighlightRegion has been created yet.
        instance?.MoveHighlightInternal(x, y, height, width, duration, nextAction);
    }

    /// <summary>
    /// Removes the currently applied highlight.
    /// </summary>
    /// <remarks>Call this method to clear any highlight effect that may have been previously applied. If
    /// no highlight is active, the method has no effect. onRemoved runs when the fade-out has ended.</remarks>
    public static void RemoveHighlight(Action? onRemoved = null)
    {
        if (instance == null)
        {
            onRemoved?.Invoke();
            return;
        }

        instance.RemoveHighlightInternal(onRemoved);
    }
}
