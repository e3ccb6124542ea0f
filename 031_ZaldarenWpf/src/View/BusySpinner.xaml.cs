/*
 * Runs the spinner storyboard from the control's resources only while the control is loaded and
 * visible. Load and visibility changes re-evaluate that state, and unloading always stops the
 * storyboard. The isAnimating flag makes repeated start or stop requests harmless. TrackBrush and
 * SpinnerBrush are dependency properties with gray defaults.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Zaldaren;
using ZaldarenDependencyProperty=System.Windows.DependencyProperty;
using PropertyMetadata = System.Windows.PropertyMetadata;

namespace Zaldaren.Wpf.View
{
    public partial class BusySpinner : UserControl
    {
        private readonly Storyboard spinnerStoryboard;
        /// <summary>
        /// Tracks whether the storyboard has been begun on this control, so Begin and Stop each run
        /// only once per transition.
        /// </summary>
        private bool isAnimating;

        public static readonly ZaldarenDependencyProperty TrackBrushProperty =
            ZaldarenDependencyProperty.Register("TrackBrush", typeof(Brush), typeof(BusySpinner),
                new PropertyMetadata(Brushes.LightGray)
            );

        public Brush TrackBrush
        {
            get { return (Brush)GetValue(TrackBrushProperty); }
            set { SetValue(TrackBrushProperty, value); }
        }

        public static readonly ZaldarenDependencyProperty SpinnerBrushProperty = ZaldarenDependencyProperty.Register("SpinnerBrush", typeof(Brush), typeof(BusySpinner),
            new PropertyMetadata(Brushes.DimGray)
        );
        public Brush SpinnerBrush
        {
            get { return (Brush)GetValue(SpinnerBrushProperty); }
            set { SetValue(SpinnerBrushProperty, value); }
        }

        public BusySpinner()
        {
            InitializeComponent();
            // FindResource throws if the key is missing, so a missing storyboard fails here at
            // construction.
            spinnerStoryboard = (Storyboard)FindResource("SpinnerStoryboard");
        }

        private void BusySpinner_OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateAnimationState();
        }

        private void BusySpinner_OnUnloaded(object sender, RoutedEventArgs e)
        {
            StopAnimation();
        }

        private void BusySpinner_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateAnimationState();
        }

        private void UpdateAnimationState()
        {
            // A control that is hidden or unloaded is stopped, so the storyboard does not keep
            // running out of sight.
            if (IsLoaded && IsVisible)
            {
                StartAnimation();
                return;
            }

            StopAnimation();
        }

        private void StartAnimation()
        {
            if (isAnimating)
            {
                return;
            }

            // Passing true begins the storyboard as controllable, which Stop(this) needs in order
            // to stop it later.
            spinnerStoryboard.Begin(this, true);
            isAnimating = true;
        }

        private void StopAnimation()
        {
            if (!isAnimating)
            {
                return;
            }

            spinnerStoryboard.Stop(this);
            isAnimating = false;
        }
    }
}
