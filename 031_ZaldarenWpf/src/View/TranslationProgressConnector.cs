/*
 * Draws a vertical bar: the track brush covers the whole element and the fill brush covers the top
 * part, in proportion to a private Progress value clamped to 0..1. Setting Fill animates Progress
 * toward it with a quadratic ease over FillDuration, but only once the element is loaded and
 * visible. Otherwise, or when going straight from empty to full, Progress jumps to Fill. When the
 * current animation completes, or a jump happens, with Fill at 1 or more, FilledCommand runs if it
 * can execute. currentAnimation marks the latest animation so that the completion of a superseded
 * one is ignored.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace Zaldaren.Wpf.View
{
    public sealed class TranslationProgressConnector : FrameworkElement
    {
        /// <summary>
        /// Its change callback starts the move toward the new value; before load that does nothing,
        /// and OnLoaded catches up.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill),
            typeof(double),
            typeof(TranslationProgressConnector),
            new PropertyMetadata(
                0.0,
                (d, _) => ((TranslationProgressConnector)d).MoveToFill()));

        public static readonly DependencyProperty FillDurationProperty = DependencyProperty.Register(
            nameof(FillDuration),
            typeof(TimeSpan),
            typeof(TranslationProgressConnector),
            new PropertyMetadata(TimeSpan.FromMilliseconds(300)));

        public static readonly DependencyProperty FilledCommandProperty = DependencyProperty.Register(
            nameof(FilledCommand),
            typeof(ICommand),
            typeof(TranslationProgressConnector));

        public static readonly DependencyProperty TrackBrushProperty = DependencyProperty.Register(
            nameof(TrackBrush),
            typeof(Brush),
            typeof(TranslationProgressConnector),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FillBrushProperty = DependencyProperty.Register(
            nameof(FillBrush),
            typeof(Brush),
            typeof(TranslationProgressConnector),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Private, animated target of the fill; AffectsRender makes every animated frame redraw.
        /// </summary>
        private static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(
            nameof(Progress),
            typeof(double),
            typeof(TranslationProgressConnector),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        private DoubleAnimation currentAnimation;

        public TranslationProgressConnector()
        {
            Loaded += (_, _) => OnLoaded();
            IsVisibleChanged += (_, _) => OnIsVisibleChanged();
        }

        public double Fill
        {
            get => (double)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        public TimeSpan FillDuration
        {
            get => (TimeSpan)GetValue(FillDurationProperty);
            set => SetValue(FillDurationProperty, value);
        }

        public ICommand FilledCommand
        {
            get => (ICommand)GetValue(FilledCommandProperty);
            set => SetValue(FilledCommandProperty, value);
        }

        public Brush TrackBrush
        {
            get => (Brush)GetValue(TrackBrushProperty);
            set => SetValue(TrackBrushProperty, value);
        }

        public Brush FillBrush
        {
            get => (Brush)GetValue(FillBrushProperty);
            set => SetValue(FillBrushProperty, value);
        }

        private double Progress => (double)GetValue(ProgressProperty);

        protected override void OnRender(DrawingContext drawingContext)
        {
            var outerBounds = new Rect(RenderSize);
            drawingContext.DrawRectangle(TrackBrush, null, outerBounds);

            // Example: Progress 0.4 on an element 50 units high fills the top 20 units. Values
            // outside 0..1 are clamped, and zero or less draws the track only.
            var height = Math.Max(0, Math.Min(1, Progress)) * outerBounds.Height;
            if (height <= 0)
            {
                return;
            }

            drawingContext.DrawRectangle(FillBrush, null, new Rect(0, 0, outerBounds.Width, height));
        }

        private void OnLoaded()
        {
            if (Progress == Fill)
            {
                return;
            }

            // A Progress already above zero at load is snapped to Fill without animating; only a
            // start from zero animates.
            if (Progress > 0)
            {
                JumpToFill();
            }
            else
            {
                MoveToFill();
            }
        }

        private void OnIsVisibleChanged()
        {
            // Hiding during an animation snaps to the target, so the fill command still gets its
            // chance to run and nothing keeps animating unseen.
            if (!IsVisible && currentAnimation is not null)
            {
                JumpToFill();
            }
        }

        private void MoveToFill()
        {
            if (!IsLoaded)
            {
                return;
            }

            // Example: Fill 1 with Progress 0 jumps at once instead of animating a full sweep.
            if (!IsVisible || (Fill >= 1 && Progress <= 0))
            {
                JumpToFill();
                return;
            }

            var animation = new DoubleAnimation(Fill, new Duration(FillDuration))
            {
                EasingFunction = new QuadraticEase
                {
                    EasingMode = EasingMode.EaseInOut
                }
            };

            // Completion of a superseded animation is ignored, so only the latest one clears
            // currentAnimation and reports.
            animation.Completed += (_, _) =>
            {
                if (animation != currentAnimation)
                {
                    return;
                }

                currentAnimation = null;
                ReportIfFilled();
            };

            currentAnimation = animation;
            BeginAnimation(ProgressProperty, animation);
        }

        private void JumpToFill()
        {
            currentAnimation = null;
            // The animation must be removed first, because while one holds ProgressProperty its
            // animated value would mask the SetValue below.
            BeginAnimation(ProgressProperty, null);
            SetValue(ProgressProperty, Fill);
            ReportIfFilled();
        }

        private void ReportIfFilled()
        {
            // Runs with a null parameter, and only when Fill has reached at least 1 and the
            // command allows it.
            if (Fill >= 1 && FilledCommand?.CanExecute(null) == true)
            {
                FilledCommand.Execute(null);
            }
        }
    }
}
