using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using Zaldaren.Runtime.Remoting;
using ElbeLia.AssetLibrary.Views;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf.View;
using Microsoft.VisualStudio.Threading;

using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using FormsDialogResult = System.Windows.Forms.DialogResult;

namespace ElbeLia.ScreenRecorder2;

sealed partial class ScreenRecorder2ImportDialog : DialogWindow, IComponentConnector {

    readonly ScreenRecorder2ImportDialogViewModel viewModel;
    readonly JoinableTaskFactory joinableTaskFactory;

    VideoPlayer? player;
    WindowState windowStateBeforeTheater;
    bool recordAgain;

    public ScreenRecorder2ImportDialog(ScreenRecorder2ImportDialogViewModel viewModel, JoinableTaskFactory joinableTaskFactory) {
        this.viewModel = viewModel;
        this.joinableTaskFactory = joinableTaskFactory;
        DataContext = viewModel;

        InitializeComponent();

        Loaded += OnLoaded;
        Closed += OnClosed;
    }

    /// <summary>
    ///     Returns the largest size that keeps content at its aspect ratio while fitting inside the available size. Used to
    ///     scale the video within its safe area with letterboxing.
    /// </summary>
    internal static Size FitWithin(double contentWidth, double contentHeight, double availableWidth, double availableHeight) {
        // With any non-positive dimension there is no ratio to keep, so the available size is
        // returned with negatives clamped to zero.
        if (contentWidth <= 0 || contentHeight <= 0 || availableWidth <= 0 || availableHeight <= 0)
            return new Size(Math.Max(0, availableWidth), Math.Max(0, availableHeight));

        // For 1920x1080 content in 800x600, scale = min(0.417, 0.556) = 0.417, giving 800x450 with
        // bars above and below.
        var scale = Math.Min(availableWidth / contentWidth, availableHeight / contentHeight);

        return new Size(contentWidth * scale, contentHeight * scale);
    }

    void OnLoaded(object sender, RoutedEventArgs e) {
        // a new recording has no name, so start typing in the name box
        if (viewModel.IsNewRecording) {
            NameEditor.Focus();
            NameEditor.SelectAll();
        }

        if (viewModel.MediaUri is not { } mediaUri)
            return;

        // create the player only when there is media to preview
        player = new VideoPlayer {
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Focusable = false,
            IsTabStop = false
        };

        player.VideoLoaded += OnVideoLoaded;
        // Index 0 puts the player beneath PosterLayer, so the poster covers the video until
        // OnVideoLoaded collapses it.
        PreviewHost.Children.Insert(0, player);
        FitPlayerToPreview();
    }

    void OnVideoLoaded(object? sender, EventArgs e) => Zaldaren.JoinableTaskExtensions.Forget(joinableTaskFactory.RunAsync(async () => {
        // VideoLoaded may be raised off the UI thread; the UI elements below may only be touched
        // on the main thread.
        await joinableTaskFactory.SwitchToMainThreadAsync();

        // The dialog may have closed and released the player before this ran.
        if (player is null)
            return;

        PosterLayer.Visibility = Visibility.Collapsed;
        viewModel.IsVideoReady = true;
    }));

    void PreviewHost_OnSizeChanged(object sender, SizeChangedEventArgs e) => FitPlayerToPreview();

    void FitPlayerToPreview() {
        if (player is null)
            return;

        var fit = FitWithin(viewModel.VideoWidth, viewModel.VideoHeight, PreviewHost.ActualWidth, PreviewHost.ActualHeight);

        player.Width = fit.Width;
        player.Height = fit.Height;
    }

    void PlaybackButton_OnClick(object sender, RoutedEventArgs e) => viewModel.IsPlaying = !viewModel.IsPlaying;

    void TheaterButton_OnClick(object sender, RoutedEventArgs e) => SetTheaterMode(!viewModel.IsTheaterMode);

    void RecordAgainButton_OnClick(object sender, RoutedEventArgs e) {
        recordAgain = true;
        Close();
    }

    /// <summary>
    ///     Puts the dialog into or out of its fullscreen theater playback mode: chrome hides, primary regions collapse, and
    ///     the video fills the dialog. Leaving restores the window state the dialog had before entering.
    /// </summary>
    internal void SetTheaterMode(bool isTheaterMode) {
        if (viewModel.IsTheaterMode == isTheaterMode)
            return;

        if (isTheaterMode) {
            // The prior state is captured before maximizing so that leaving theater mode can
            // restore it.
            windowStateBeforeTheater = WindowState;
            viewModel.IsTheaterMode = true;
            WindowState = WindowState.Maximized;
        } else {
            // The flag is cleared before the window state is restored, so OnStateChanged has
            // nothing left to undo.
            viewModel.IsTheaterMode = false;
            WindowState = windowStateBeforeTheater;
        }
    }

    /// <summary>
    ///     Leaves theater mode, restoring the window state it had before theater mode was entered, and reports whether the
    ///     dialog was in theater mode.
    /// </summary>
    internal bool TryLeaveTheaterMode() {
        if (!viewModel.IsTheaterMode)
            return false;

        SetTheaterMode(false);
        return true;
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e) {
        // Escape is consumed only when it leaves theater mode; otherwise it goes on to the base
        // handler.
        if (e.Key == Key.Escape && TryLeaveTheaterMode()) {
            e.Handled = true;
            return;
        }

        base.OnPreviewKeyDown(e);
    }

    // keep the state in sync when theater mode is left by something other than the theater button
    protected override void OnStateChanged(EventArgs e) {
        base.OnStateChanged(e);

        if (viewModel.IsTheaterMode && WindowState != WindowState.Maximized)
            viewModel.IsTheaterMode = false;
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
        // The prompt appears only for a new recording whose dialog was not accepted.
        if (DialogResult != true && viewModel.IsNewRecording) {
            viewModel.IsPlaying = false;

            // Leaving was refused, so the close is cancelled and the record-again request is
            // dropped; a later close is then not treated as record again.
            if (!viewModel.TryLeave(AskToSaveForLater(), recordAgain)) {
                recordAgain = false;
                e.Cancel = true;
                return;
            }
        }

        // The window state before theater mode is restored as the dialog closes.
        SetTheaterMode(false);
        base.OnClosing(e);
    }

    /// <summary>
    /// Cancel and any other result map to null.
    /// </summary>
    bool? AskToSaveForLater() => MessageBoxEx.Show(new WindowWrapper(new WindowInteropHelper(this).Handle),
                    ElbeLia.Properties.Resources.ScreenRecorder2ImportDialogSaveForLater,
                    ElbeLia.Properties.Resources.SaveRecordingDialogTitle,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question) switch {
                        FormsDialogResult.Yes => true,
                        FormsDialogResult.No => false,
                        _ => null
                    };

    void OnClosed(object? sender, EventArgs e) {
        viewModel.IsPlaying = false;

        if (player is null)
            return;

        // The handler is unhooked and the field nulled before disposal, so a late VideoLoaded
        // callback returns without touching the removed player.
        player.VideoLoaded -= OnVideoLoaded;
        PreviewHost.Children.Remove(player);
        player.Dispose();
        player = null;
    }

}
