/*
 * Runs the SpinnerStoryboard resource only while the control is both loaded and visible, starting
 * or stopping it as Loaded, Unloaded and IsVisibleChanged fire. The isAnimating flag keeps Begin
 * and Stop from being called twice in a row.
 */
#nullable enable
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Zaldaren.Wpf.View;

public partial class TrailingSpinner : UserControl
{
    private readonly Storyboard spinnerStoryboard;
    private bool isAnimating;
    public TrailingSpinner()
    {
        InitializeComponent();
        // Looked up after InitializeComponent so the markup's resources exist; FindResource throws
        // if the key is missing.
        this.spinnerStoryboard = (Storyboard)FindResource("SpinnerStoryboard");
    }

    private void TrailingSpinner_OnLoaded(object sender, RoutedEventArgs e) => UpdateAnimationState();

    private void TrailingSpinner_OnUnloaded(object sender, RoutedEventArgs e) => StopAnimation();

    private void TrailingSpinner_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) => UpdateAnimationState();

    private void UpdateAnimationState()
    {
        if (IsLoaded && IsVisible)
        {
            StartAnimation();
        }
        else
        {
            StopAnimation();
        }
    }

    private void StartAnimation()
    {
        if (isAnimating) return;

        // Passing true makes the storyboard controllable, which Stop(this) needs in order to halt
        // it.
        spinnerStoryboard.Begin(this, true);
        isAnimating = true;
    }

    private void StopAnimation()
    {
        if (!isAnimating) return;

        spinnerStoryboard.Stop(this);
        isAnimating = false;
    }
}
