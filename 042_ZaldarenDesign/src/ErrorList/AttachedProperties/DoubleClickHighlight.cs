/*
 * Adds a double-click flash to any Control that has the attached Background brush set. Setting
 * that brush hooks the control's left mouse button, even for clicks already handled. A
 * double-click puts a fresh brush of that colour on the control and stores an ActiveHighlight that
 * remembers the colour to fade back to. The brush then holds for up to five seconds and fades out.
 * EndHold cuts the hold to 200 ms. When the newest animation completes, the stored state and the
 * local Background are cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Zaldaren.Design.ErrorList.AttachedProperties
{
    public static class DoubleClickHighlight
    {
        /// <summary>
        /// This is the hold used straight after a double-click, so the highlight stays up to 5 s
        /// unless EndHold shortens it.
        /// </summary>
        private static readonly TimeSpan MaximumHoldDuration = TimeSpan.FromSeconds(5.0);
        private static readonly TimeSpan HoldAfterWorkDuration = TimeSpan.FromMilliseconds(200.0);
        private static readonly TimeSpan FadeDuration = TimeSpan.FromMilliseconds(350.0);

        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.RegisterAttached(
                "Background",
                typeof(SolidColorBrush),
                typeof(DoubleClickHighlight),
                new PropertyMetadata(null, OnBackgroundChanged));

        /// <summary>
        /// Private per-control state that marks a highlight in progress; EndHold and the completion
        /// check both read it.
        /// </summary>
        private static readonly DependencyProperty ActiveHighlightProperty =
            DependencyProperty.RegisterAttached(
                "ActiveHighlight",
                typeof(ActiveHighlight),
                typeof(DoubleClickHighlight));

        /// <summary>
        /// Holds the animated brush and the colour to return to. Animation records the latest
        /// timeline, so Completed events from replaced timelines can be told apart.
        /// </summary>
        private sealed class ActiveHighlight
        {
            public ActiveHighlight(SolidColorBrush brush, Color restingColor)
            {
                Brush = brush;
                RestingColor = restingColor;
            }

            public SolidColorBrush Brush { get; }

            public Color RestingColor { get; }

            public AnimationTimeline? Animation { get; set; }
        }

        public static SolidColorBrush? GetBackground(Control control)
        {
            return (SolidColorBrush?)control.GetValue(BackgroundProperty);
        }

        public static void SetBackground(Control control, SolidColorBrush? value)
        {
            control.SetValue(BackgroundProperty, value);
        }

        /// <summary>
        /// Does nothing when the control is null or has no active highlight. Otherwise it restarts
        /// from the full colour, holding 200 ms and fading 350 ms, about 550 ms in all.
        /// </summary>
        public static void EndHold(Control control)
        {
            if (control?.GetValue(ActiveHighlightProperty) is not ActiveHighlight highlight)
            {
                return;
            }

            Animate(control, highlight, HoldAfterWorkDuration);
        }

        private static void OnBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Control control)
            {
                return;
            }

            // The old handler is removed first so that repeated property changes never register it
            // twice; clearing the brush to null leaves it unregistered.
            control.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown));
            if (e.NewValue is not null)
            {
                // handledEventsToo lets double-clicks still fire after a child control has marked
                // the event handled.
                control.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown), handledEventsToo: true);
            }
        }

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount below 2 skips single clicks; a triple click (ClickCount 3) passes and
            // restarts the highlight.
            if (e.ClickCount < 2 || sender is not Control control || GetBackground(control) is not { } brush)
            {
                return;
            }

            // An old highlight is cleared first so restingColor reads the underlying background,
            // not the half-animated highlight brush.
            if (control.GetValue(ActiveHighlightProperty) is not null)
            {
                control.ClearValue(ActiveHighlightProperty);
                control.ClearValue(Control.BackgroundProperty);
            }

            var restingColor = (control.Background as SolidColorBrush)?.Color ?? Colors.Transparent;
            // The colour goes into a new brush, so animating it changes only this control and
            // leaves the brush set in the attached property alone.
            var highlight = new ActiveHighlight(new SolidColorBrush(brush.Color), restingColor);
            control.Background = highlight.Brush;
            control.SetValue(ActiveHighlightProperty, highlight);
            Animate(control, highlight, MaximumHoldDuration);
        }

        private static void Animate(Control control, ActiveHighlight highlight, TimeSpan holdDuration)
        {
            var keyColor = highlight.Brush.Color;
            var animation = new ColorAnimationUsingKeyFrames();
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(keyColor, KeyTime.FromTimeSpan(TimeSpan.Zero)));
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(keyColor, KeyTime.FromTimeSpan(holdDuration)));
            // Key frames hold the colour from 0 to holdDuration, then fade linearly to
            // RestingColor. After a double-click the colour holds 5 s and reaches rest at 5.35 s.
            animation.KeyFrames.Add(new LinearColorKeyFrame(
                highlight.RestingColor,
                KeyTime.FromTimeSpan(holdDuration + FadeDuration)));

            animation.Completed += (_, _) =>
            {
                // A later EndHold or double-click replaces highlight.Animation or the stored
                // highlight. Only the newest timeline's completion clears state.
                if (ReferenceEquals(highlight.Animation, animation) &&
                    control.GetValue(ActiveHighlightProperty) is ActiveHighlight active &&
                    ReferenceEquals(active, highlight))
                {
                    control.ClearValue(ActiveHighlightProperty);
                    control.ClearValue(Control.BackgroundProperty);
                }
            };

            highlight.Animation = animation;
            highlight.Brush.BeginAnimation(SolidColorBrush.ColorProperty, animation);
        }
    }
}
