/*
 * Draws a progress ring as a WPF shape whose arc length follows a 0–100 value, anchored at the top
 * of the circle. In indeterminate mode a dispatcher timer ticks every 20 ms, rotating the anchor
 * angle while the value grows and then shrinks, so the arc appears to chase itself; the direction
 * flips at each end. Load and unload events reattach or detach the tick handler and resume or stop
 * the timer.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ElbeLia.TeamMedia
{
    public class CircularProgress : Shape
    {
        /// <summary>
        /// Value redraws on change and is clamped by CoerceValue, so callers may pass any double.
        /// </summary>
        private static readonly FrameworkPropertyMetadata ValueMetadata = new(
            0.0d,
            FrameworkPropertyMetadataOptions.AffectsRender,
            propertyChangedCallback: null,
            CoerceValue);

        /// <summary>
        /// Toggling indeterminate mode starts or stops the timer through the change callback.
        /// </summary>
        private static readonly FrameworkPropertyMetadata IsIndeterminateMetadata = new(
            false,
            FrameworkPropertyMetadataOptions.AffectsRender,
            IsIndeterminateChangedCallback);

        private static readonly FrameworkPropertyMetadata IndeterminateProgressStepMetadata = new(
            1,
            FrameworkPropertyMetadataOptions.AffectsRender);

        private static readonly FrameworkPropertyMetadata IndeterminateProgressSpeedMetadata = new(
            1.0d,
            FrameworkPropertyMetadataOptions.AffectsRender);

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value), typeof(double), typeof(CircularProgress), ValueMetadata);

        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyProperty.Register(
                nameof(IsIndeterminate), typeof(bool), typeof(CircularProgress), IsIndeterminateMetadata);

        public static readonly DependencyProperty IndeterminateProgressStepProperty =
            DependencyProperty.Register(
                nameof(IndeterminateProgressStep), typeof(int), typeof(CircularProgress),
                IndeterminateProgressStepMetadata);

        public static readonly DependencyProperty IndeterminateProgressSpeedProperty =
            DependencyProperty.Register(
                nameof(IndeterminateProgressSpeed), typeof(double), typeof(CircularProgress),
                IndeterminateProgressSpeedMetadata);

        /// <summary>
        /// It is placed at the top of circle.
        /// </summary>
        private const double InitialAngle = 90.0d;

        private const int IndeterminateTimerIntervalMilliseconds = 20;

        /// <summary>
        /// When true the value is shrinking and the arc is drawn forward from currentAngle instead
        /// of backward.
        /// </summary>
        private bool isCounterclockwise;

        private readonly DispatcherTimer indeterminateTimer;

        /// <summary>
        /// Anchor angle in degrees; each tick lowers it, and it wraps back to 90 once it would pass
        /// -270, which is one full turn.
        /// </summary>
        private double currentAngle = CircularProgress.InitialAngle;

        public CircularProgress()
        {
            indeterminateTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(IndeterminateTimerIntervalMilliseconds) };
            indeterminateTimer.Tick += OnIndeterminateTimerTick;

            // Detaching the handler and stopping the timer on unload means no ticks update the
            // control while it is unloaded.
            Unloaded += (_, _) =>
            {
                indeterminateTimer.Tick -= OnIndeterminateTimerTick;
                StopIndeterminateProgress();
            };

            // Reattaches the tick handler on load and resumes the animation when still indeterminate.
            Loaded += (_, _) =>
            {
                // Removing before adding keeps the handler from being attached twice, since the
                // constructor already attached it before the first load.
                indeterminateTimer.Tick -= OnIndeterminateTimerTick;
                indeterminateTimer.Tick += OnIndeterminateTimerTick;
                if (IsIndeterminate && !indeterminateTimer.IsEnabled)
                {
                    StartIndeterminateProgress();
                }
            };
        }

        public double Value
        {
            set => SetValue(ValueProperty, value);
            get => (double)GetValue(ValueProperty);
        }

        public bool IsIndeterminate
        {
            set => SetValue(IsIndeterminateProperty, value);
            get => (bool)GetValue(IsIndeterminateProperty);
        }

        public int IndeterminateProgressStep
        {
            set => SetValue(IndeterminateProgressStepProperty, value);
            get => (int)GetValue(IndeterminateProgressStepProperty);
        }

        public double IndeterminateProgressSpeed
        {
            set => SetValue(IndeterminateProgressSpeedProperty, value);
            get => (double)GetValue(IndeterminateProgressSpeedProperty);
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                // Percentage to degrees: a value of 25 gives a 90° arc.
                double circleAngle = Value / 100.0d * 360.0d;
                double startAngle;
                double endAngle;

                // Both branches keep startAngle minus endAngle equal to circleAngle; only which
                // end sits at the anchor changes.
                if (isCounterclockwise)
                {
                    startAngle = currentAngle + circleAngle;
                    endAngle = currentAngle;
                }
                else
                {
                    startAngle = currentAngle;
                    endAngle = currentAngle - circleAngle;
                }

                var geometry = new StreamGeometry();
                using StreamGeometryContext context = geometry.Open();
                DrawArc(context, startAngle, endAngle);

                return geometry;
            }
        }

        private void DrawArc(StreamGeometryContext context, double startAngle, double endAngle)
        {
            // Subtracting the stroke keeps it inside the render bounds; Max stops the radii going
            // negative when the stroke is wider than the control.
            double width = Math.Max(0.0d, RenderSize.Width - StrokeThickness);
            double height = Math.Max(0.0d, RenderSize.Height - StrokeThickness);

            double startOffsetX = width / 2.0d * Math.Cos(startAngle * Math.PI / 180.0d);

            // In WPF coordinate system, counterclockwise angles are measured positive.
            double startOffsetY = height / 2.0d * Math.Sin(startAngle * Math.PI / 180.0d);
            // Y is subtracted because screen Y grows downward, so 90° lands at the top centre.
            var startPoint = new Point(RenderSize.Width / 2.0d + startOffsetX, RenderSize.Height / 2.0d - startOffsetY);

            double endOffsetX = width / 2.0d * Math.Cos(endAngle * Math.PI / 180.0d);

            // In WPF coordinate system, counterclockwise angles are measured positive.
            double endOffsetY = height / 2.0d * Math.Sin(endAngle * Math.PI / 180.0d);
            var endPoint = new Point(RenderSize.Width / 2.0d + endOffsetX, RenderSize.Height / 2.0d - endOffsetY);

            // A filled, open figure holding a single arc that does not close back to its start.
            context.BeginFigure(startPoint, true, false);

            var size = new Size(width / 2.0d, height / 2.0d);
            // The large-arc flag is needed beyond 180°; e.g. a value of 75 gives 270°, so the long
            // way round must be drawn.
            bool isLargeArc = (startAngle - endAngle > 180.0d);
            // Going from the larger start angle to the smaller end angle runs clockwise on screen.
            context.ArcTo(endPoint, size, 0.0d, isLargeArc, SweepDirection.Clockwise, true, false);
        }

        private static object CoerceValue(DependencyObject dependency, object baseValue)
        {
            // Capping just below 100 keeps the start and end points apart, since a full 360° arc
            // would start and end at the same point.
            return Math.Max( Math.Min((double)baseValue, 99.999), 0);
        }

        private static void IsIndeterminateChangedCallback(
            DependencyObject dependency, DependencyPropertyChangedEventArgs eventArgs)
        {
            if (dependency is not CircularProgress progress)
            {
                return;
            }

            if (eventArgs.NewValue is bool newValue && newValue)
            {
                progress.StartIndeterminateProgress();
            }
            else
            {
                progress.StopIndeterminateProgress();
            }
        }

        private void StartIndeterminateProgress()
        {
            currentAngle = InitialAngle;
            // Each indeterminate run starts from the top with an empty arc; SetCurrentValue leaves
            // any binding on Value in place.
            SetCurrentValue(ValueProperty, 0.0d);
            indeterminateTimer.Start();
        }

        private void StopIndeterminateProgress()
        {
            indeterminateTimer.Stop();
            isCounterclockwise = false;
            currentAngle = InitialAngle;
        }

        private void OnIndeterminateTimerTick(object sender, EventArgs e)
        {
            // With speed 1 and step 1, the anchor moves 1° per tick while the value climbs by 1.
            // Reaching 100 flips the direction, and the value is coerced to 99.999. It then falls
            // to -0.001, which flips again and is coerced to 0.
            double temp = currentAngle - IndeterminateProgressSpeed;
            currentAngle = temp < -270.0d ? InitialAngle : temp;

            double tempValue = isCounterclockwise ? Value - IndeterminateProgressStep : Value + IndeterminateProgressStep;

            if (isCounterclockwise ? tempValue < 0.0d : tempValue >= 100.0d)
            {
                isCounterclockwise = !isCounterclockwise;
            }

            SetCurrentValue(ValueProperty, tempValue);
        }
    }
}
