/*
 * Loops a storyboard while the control is loaded: it starts on Loaded, each completion waits half
 * a second and restarts it only if the control is still loaded, and Unloaded stops it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Zaldaren.Wpf.View;

public partial class AnimatedAiSparkle : UserControl
{
    private readonly Storyboard theStoryboard;

    public AnimatedAiSparkle()
    {
        InitializeComponent();
        theStoryboard = (Storyboard) FindResource("TheStoryboard");
    }

    private void AnimatedAiSparkle_OnLoaded(object sender, RoutedEventArgs e)
    {
        theStoryboard.Begin();
    }

    private async void TheStoryboard_OnCompleted(object? sender, EventArgs e)
    {
        // ConfigureAwait(true) resumes on the UI thread, where the storyboard and IsLoaded belong.
        await Task.Delay(500).ConfigureAwait(true);
        if (IsLoaded)
        {
            theStoryboard.Begin();
        }
    }

    private void AnimatedAiSparkle_OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Stopping on unload prevents further loops; a pending delay only restarts it while loaded.
        theStoryboard.Stop();
    }
}
