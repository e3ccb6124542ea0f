/*
 * Shows a text whose trailing "..." is drawn as three separate dot runs and, while animating,
 * reveals the dots one at a time on a timer. Setting AnimatedText or Foreground rebuilds the
 * inlines through BuildText, which gives each dot its own cloned brush, and ShowDots hides or
 * shows the dots by setting brush opacity. Loaded, Unloaded, visibility and IsAnimating changes
 * all go through UpdateAnimation, which runs the timer only while the control is loaded, visible,
 * asked to animate and actually has dots.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace Zaldaren.Wpf.View
{
    public sealed class AnimatedEllipsisTextBlock : TextBlock
    {
        public static readonly DependencyProperty AnimatedTextProperty = DependencyProperty.Register(
            nameof(AnimatedText),
            typeof(string),
            typeof(AnimatedEllipsisTextBlock),
            new PropertyMetadata(null, (d, _) => ((AnimatedEllipsisTextBlock)d).BuildText()));

        public static readonly DependencyProperty IsAnimatingProperty = DependencyProperty.Register(
            nameof(IsAnimating),
            typeof(bool),
            typeof(AnimatedEllipsisTextBlock),
            new PropertyMetadata(false, (d, _) => ((AnimatedEllipsisTextBlock)d).UpdateAnimation()));

        /// <summary>
        /// Rebuilding on a Foreground change keeps the dot brushes, which are copies, in step with
        /// the new brush.
        /// </summary>
        static AnimatedEllipsisTextBlock() =>
            ForegroundProperty.OverrideMetadata(
                typeof(AnimatedEllipsisTextBlock),
                new FrameworkPropertyMetadata((d, _) => ((AnimatedEllipsisTextBlock)d).BuildText()));

        private const string Ellipsis = "...";
        private const int DotCount = 3;

        /// <summary>
        /// One brush per dot. All slots are null when the text has no ellipsis, and UpdateAnimation
        /// checks slot 0 for that.
        /// </summary>
        private readonly Brush[] dotBrushes = new Brush[DotCount];
        private readonly DispatcherTimer timer;
        /// <summary>
        /// Number of dots currently visible, from 0 to DotCount; it survives rebuilds.
        /// </summary>
        private int shownDots = DotCount;

        public static TimeSpan DotInterval { get; } = TimeSpan.FromMilliseconds(400);

        public AnimatedEllipsisTextBlock()
        {
            // Tied to this control's Dispatcher so Tick runs on the UI thread, where the brushes
            // can be changed.
            timer = new DispatcherTimer(
                DispatcherPriority.Normal,
                Dispatcher)
            {
                Interval = DotInterval
            };
            timer.Tick += (_, _) => ShowNextDot();

            Loaded += (_, _) => UpdateAnimation();
            Unloaded += (_, _) => UpdateAnimation();
            IsVisibleChanged += (_, _) => UpdateAnimation();
        }

        public string AnimatedText
        {
            get => (string)GetValue(AnimatedTextProperty);
            set => SetValue(AnimatedTextProperty, value);
        }

        public bool IsAnimating
        {
            get => (bool)GetValue(IsAnimatingProperty);
            set => SetValue(IsAnimatingProperty, value);
        }

        internal bool IsCyclingDots => timer.IsEnabled;
        internal int ShownDots => shownDots;

        internal System.Collections.Generic.IReadOnlyList<double> DotOpacities =>
            dotBrushes.Select(brush => brush?.Opacity ?? 1).ToList();

        /// <summary>
        /// Cycles 0, 1, 2, 3, 0: with shownDots at 3, (3 + 1) % 4 gives 0.
        /// </summary>
        internal void ShowNextDot() => ShowDots((shownDots + 1) % (DotCount + 1));

        private void BuildText()
        {
            Inlines.Clear();
            var text = AnimatedText ?? string.Empty;

            if (!text.EndsWith(Ellipsis, StringComparison.Ordinal))
            {
                Array.Clear(dotBrushes, 0, DotCount);
                Inlines.Add(new Run(text));
                UpdateAnimation();
                return;
            }

            Inlines.Add(new Run(text.Substring(0, text.Length - Ellipsis.Length)));
            for (var i = 0; i < DotCount; i++)
            {
                // CloneCurrentValue returns an unfrozen copy, so its Opacity can be set even when
                // Foreground is a frozen shared brush.
                dotBrushes[i] = Foreground?.CloneCurrentValue() ?? new SolidColorBrush();
                Inlines.Add(new Run(".") { Foreground = dotBrushes[i] });
            }

            // Reapplies the current step so a rebuild in the middle of the animation keeps the
            // same number of dots visible.
            ShowDots(shownDots);
            UpdateAnimation();
        }

        private void UpdateAnimation()
        {
            var shouldAnimate = IsAnimating && IsLoaded && IsVisible && dotBrushes[0] != null;
            // Does nothing when the timer already matches, so repeated events don't restart the
            // cycle.
            if (shouldAnimate == timer.IsEnabled)
                return;

            if (shouldAnimate)
            {
                // The cycle starts from zero dots, and stopping shows all three, so an idle
                // control always shows the full ellipsis.
                ShowDots(0);
                timer.Start();
                return;
            }

            timer.Stop();
            ShowDots(DotCount);
        }

        private void ShowDots(int count)
        {
            shownDots = count;

            for (var i = 0; i < DotCount; i++)
            {
                if (dotBrushes[i] is { } dotBrush)
                    dotBrush.Opacity = i < count ? 1 : 0;
            }
        }
    }
}
