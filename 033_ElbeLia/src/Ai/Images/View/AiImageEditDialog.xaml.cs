using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Wpf.View;
using Zaldaren.Wpf.View.ImageComparison;
using IWin32Window = System.Windows.Forms.IWin32Window;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using DialogResult = System.Windows.Forms.DialogResult;
using TextBox = System.Windows.Controls.TextBox;
using Zaldaren.Windows.Forms;
using ElbeLia.Ai.Images.ViewModel;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Ai.Images.View;

/// <summary>
/// The dialog that edits an image with AI.
/// </summary>
internal sealed partial class AiImageEditDialog : DialogWindow
{
    private const double ScrollEndTolerance = 1; // How near its end a scroller still counts as at the end
    private static readonly DependencyPropertyDescriptor AnnouncedText = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock));

    private bool isHidden;
    private bool isClosed;
    private bool closesWithoutAsking;
    private bool closesOnceFinished;
    private bool isAskingToDiscard;
    private bool followsHistory = true; // True while the history scroller is pinned to its end
    private TextBox? editedTextBox;
    private string? textBeforeEditing;
    private readonly IMessageBoxExService messageBoxService;
    private readonly AiImageEditDialogViewModel viewModel;

    public AiImageEditDialog(IMessageBoxExService messageBoxService, AiImageEditDialogViewModel viewModel)
    {
        this.messageBoxService = messageBoxService;
        this.viewModel = viewModel;
        InitializeComponent();
        DataContext = viewModel;
        AddHandler(Keyboard.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(OnGotKeyboardFocus), true);
        viewModel.ComparisonRequested += OnComparisonRequested;
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    internal static void SelectThroughCommand(RadioButton tile)
    {
        if (tile.DataContext is not AiImageEditVersionViewModel option ||
            option.IsCurrent)
        {
            return;
        }

        var command = tile.Command;
        if (command is not null && command.CanExecute(tile.CommandParameter))
        {
            command.Execute(tile.CommandParameter);
        }
    }

    internal void ForceClose()
    {
        closesWithoutAsking = true;
        // While the discard question is open, Close is not called again; the close already under
        // way picks up the flag once the question returns.
        if (!isAskingToDiscard)
        {
            Close();
        }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        if (!closesWithoutAsking)
        {
            if (viewModel.IsFinishing)
            {
                // The work is still finishing: close by itself once it is done
                closesOnceFinished = true;
                e.Cancel = true;
            }
            else if (viewModel.HasChanges)
            {
                isAskingToDiscard = true;
                try
                {
                    // Closing counts as allowed when the user chooses to discard, or when a forced
                    // close arrived while the question was open; in that case ForceClose only set
                    // the flag and left the close to this call.
                    e.Cancel = !ConfirmDiscard() && !closesWithoutAsking;
                }
                finally
                {
                    isAskingToDiscard = false;
                }
            }
        }

        base.OnClosing(e);
    }

    protected override void OnClosed(EventArgs e)
    {
        isClosed = true;
        viewModel.ComparisonRequested -= OnComparisonRequested;
        viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        viewModel.CancelAllWork();
        base.OnClosed(e);
    }

    private void OnMaskToolClick(object sender, RoutedEventArgs e)
    {
        MaskToolMenu.DataContext = viewModel;
        MaskToolMenu.PlacementTarget = MaskToolButton;
        MaskToolMenu.IsOpen = true;
    }

    private void OnHistoryEntryClick(object sender, RoutedEventArgs e)
    {
        var entry = (sender as FrameworkElement)?.DataContext as AiImageEditRegionViewModel;
        if (entry is not null && !entry.IsHistoryOnly)
        {
            EditCanvas.OpenEditor(entry);
        }
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(viewModel.IsFinishing))
        {
            CloseOnceFinished();
        }
    }

    private void CloseOnceFinished()
    {
        // Acts only on a close postponed while finishing, and only once the work is done. The flag
        // is cleared before closing, so a later change does not close again.
        if (viewModel.IsFinishing || !closesOnceFinished)
        {
            return;
        }
        closesOnceFinished = false;
        // When the output has a problem the dialog stays open to show it, and the postponed close
        // is dropped.
        if (viewModel.OutputProblem is null)
        {
            Close();
        }
    }

    private void OnGlobalPromptPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Plain Enter applies the edit; Shift+Enter still types a new line
        if (e.Key != Key.Enter ||
            Keyboard.Modifiers != ModifierKeys.None)
        {
            return;
        }
        viewModel.SubmitGlobalEditCommand.Execute(null);
        e.Handled = true;
    }

    private void OnComparisonRequested(object? sender, AiImageEditVersionViewModel result)
    {
        // Compares the result with the image it was made from and with the original. Choosing
        // Keep Editing goes on from the result
        var source = result.Source;
        var original = new ImageComparisonImage(viewModel.OriginalVersion.Name, viewModel.OriginalVersion.Image);
        ImageComparisonImage[] images = source.IsMade
            ? [new ImageComparisonImage(source.Name, source.Image), original]
            : [original];
        var keepEditing = new ImageComparisonAction(StorylineResources.AiImageEditKeepEditing, true);
        var comparison = new ImageComparisonWindow(images, new ImageComparisonImage(result.Name, result.Image), [keepEditing])
        {
            Title = StorylineResources.AiImageEditReviewTitle,
            DetailsLabel = "View prompt",
            // The prompt that produced the result only with the developer tools
            Details = viewModel.ShowsDeveloperTools ? result.SentPrompt : null,
            MinWidth = MinWidth,
            MinHeight = MinHeight
        };

        // The comparison opens at this window's bounds. It records its own bounds as it closes, so
        // the edit window comes back where the comparison was left.
        var placement = MeasurePlacement(this);
        Place(comparison, placement);
        comparison.Closing += (_, _) => placement = MeasurePlacement(comparison);
        // Hide this window once the comparison shows in its place
        comparison.ContentRendered += (_, _) => SetHidden(true);
        comparison.ShowCenteredDialog(this);

        // ShowCenteredDialog returns only once the comparison closes, and by then the edit may
        // have been closed or forced closed.
        if (isClosed) // The edit itself was closed while the comparison was up
        {
            return;
        }

        // Leave this window exactly where the comparison window was
        Place(this, placement);
        if (ReferenceEquals(comparison.ChosenAction, keepEditing))
        {
            viewModel.KeepEditing(result);
        }
        SetHidden(false);
    }

    private static (Rect Bounds, bool Maximized) MeasurePlacement(Window window)
    {
        var maximized = window.WindowState == WindowState.Maximized;
        // A maximized window reports its normal bounds through RestoreBounds, so un-maximizing
        // keeps a sensible size.
        return (maximized ? window.RestoreBounds : new Rect(window.Left, window.Top, window.Width, window.Height), maximized);
    }

    private static void Place(Window window, (Rect Bounds, bool Maximized) placement)
    {
        var (bounds, maximized) = placement;
        // The bounds are unusable if the window never got a size, for example when it was never
        // shown; the window is then left as it is.
        if (bounds.IsEmpty || double.IsNaN(bounds.Left) || double.IsNaN(bounds.Width))
        {
            return;
        }
        window.WindowStartupLocation = WindowStartupLocation.Manual;
        // Left, Top and the size apply to the normal state only, so the window must be normal
        // while it is moved.
        window.WindowState = WindowState.Normal; // To move it, then maximize back if needed
        window.Left = bounds.Left;
        window.Top = bounds.Top;
        // Stored bounds can be smaller than this window's minimum, since the comparison's minimums
        // are copied from this window but may have been changed.
        window.Width = Math.Max(bounds.Width, window.MinWidth);
        window.Height = Math.Max(bounds.Height, window.MinHeight);
        if (maximized)
        {
            window.WindowState = WindowState.Maximized;
        }
    }

    private void OnHistoryScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // Only the history scroller itself scrolled (not a scroller inside an item)
        if (!ReferenceEquals(e.OriginalSource, GlobalEditHistory))
        {
            return;
        }
        // Extent and viewport changes come from new or resized content, not from the user, so they
        // must not clear followsHistory.
        if (e.ExtentHeightChange != 0 || e.ViewportHeightChange != 0)
        {
            // The content changed. Keep the newest entry in view when that was already the case
            if (followsHistory)
            {
                GlobalEditHistory.ScrollToEnd();
            }
        }
        else
        {
            // The scroller moved: remember whether that leaves the end in view
            followsHistory = e.VerticalOffset >= GlobalEditHistory.ScrollableHeight - ScrollEndTolerance;
        }
    }

    private void OnAnnouncedTextLoaded(object sender, RoutedEventArgs e)
    {
        var text = (TextBlock)sender;
        // Announce each later change of the text. A control can be loaded more than once,
        // so the handler is removed before it is added
        AnnouncedText.RemoveValueChanged(sender, OnAnnouncedTextChanged);
        AnnouncedText.AddValueChanged(sender, OnAnnouncedTextChanged);
        // The text can change while the control is hidden, so it is announced again when it shows
        text.IsVisibleChanged -= OnAnnouncedTextVisibleChanged;
        text.IsVisibleChanged += OnAnnouncedTextVisibleChanged;
        // The text present at load is announced at once as well.
        OnAnnouncedTextChanged(sender, EventArgs.Empty);
    }

    private void OnAnnouncedTextUnloaded(object sender, RoutedEventArgs e)
    {
        // An unloaded control stops announcing
        AnnouncedText.RemoveValueChanged(sender, OnAnnouncedTextChanged);
        ((TextBlock)sender).IsVisibleChanged -= OnAnnouncedTextVisibleChanged;
    }

    private static void OnAnnouncedTextVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        OnAnnouncedTextChanged(sender, EventArgs.Empty);
    }

    private static void OnAnnouncedTextChanged(object? sender, EventArgs e)
    {
        var text = (TextBlock)sender!;
        // Hidden or empty text is not announced. A hidden control speaks again when it becomes
        // visible.
        if (!text.IsVisible || string.IsNullOrEmpty(text.Text))
        {
            return;
        }
        // Screen readers read the new text of a live region
        var peer = UIElementAutomationPeer.FromElement(text) ?? UIElementAutomationPeer.CreatePeerForElement(text);
        peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }

    private void OnVersionsScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // Only the strip's own scroller (not a scroller inside a tile)
        if (!ReferenceEquals(e.OriginalSource, VersionsScroller))
        {
            return;
        }
        // The newest version comes into view when a new one arrives
        if (e.ExtentWidthChange > 0)
        {
            VersionsScroller.ScrollToRightEnd();
        }
        // The buttons only appear once there is more to browse than fits, and are disabled at the end they point to
        var shows = VersionsScroller.ScrollableWidth > ScrollEndTolerance ? Visibility.Visible : Visibility.Collapsed;
        EarlierVersionsButton.Visibility = shows;
        LaterVersionsButton.Visibility = shows;
        EarlierVersionsButton.IsEnabled = VersionsScroller.HorizontalOffset > ScrollEndTolerance;
        LaterVersionsButton.IsEnabled = VersionsScroller.HorizontalOffset < VersionsScroller.ScrollableWidth - ScrollEndTolerance;
    }

    private void OnVersionsMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // The wheel browses the versions sideways
        if (VersionsScroller.ScrollableWidth > 0)
        {
            // Delta is positive when the wheel turns away from the user, which moves the strip
            // toward earlier versions. One notch of 120 moves it 120 units.
            VersionsScroller.ScrollToHorizontalOffset(VersionsScroller.HorizontalOffset - e.Delta);
            e.Handled = true;
        }
    }

    private void OnEarlierVersionsClick(object sender, RoutedEventArgs e)
    {
        VersionsScroller.PageLeft();
    }

    private void OnLaterVersionsClick(object sender, RoutedEventArgs e)
    {
        VersionsScroller.PageRight();
    }

    private void OnVersionChecked(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource is RadioButton tile)
        {
            // A tile that is already current is ignored, and otherwise the choice goes through the
            // command so that its CanExecute is respected.
            SelectThroughCommand(tile);
        }
    }

    private void OnVersionStripPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Left and Right move from tile to tile without applying anything. Only these keys
        // are intercepted, everything else keeps its normal handling
        if (e.Key != Key.Left && e.Key != Key.Right ||
            Keyboard.Modifiers != ModifierKeys.None ||
            e.OriginalSource is not RadioButton tile)
        {
            return;
        }
        var tiles = GetVersionTiles();
        // A tile not in the list gives IndexOf -1. Right then goes to the original tile at index
        // 0, and Left goes out of range and does nothing.
        var next = tiles.IndexOf(tile) + (e.Key == Key.Right ? 1 : -1);
        if (next >= 0 && next < tiles.Count)
        {
            // Only the focus moves; the tile is not checked
            tiles[next].Focus();
            tiles[next].BringIntoView();
        }
        e.Handled = true;
    }

    private List<RadioButton> GetVersionTiles()
    {
        // The original first, then the made options in order
        var tiles = new List<RadioButton> { OriginalTile };
        for (var index = 0; index < VersionsList.Items.Count; index++)
        {
            // Containers not yet generated or not yet templated are skipped, as are hidden tiles,
            // so arrow keys never land on a tile that cannot take focus.
            if (VersionsList.ItemContainerGenerator.ContainerFromIndex(index) is ContentPresenter container &&
                VisualTreeHelper.GetChildrenCount(container) > 0 &&
                VisualTreeHelper.GetChild(container, 0) is RadioButton tile && tile.IsVisible)
            {
                tiles.Add(tile);
            }
        }
        return tiles;
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // The canvas gets the first chance at each key, unless a text box has focus.
        if (Keyboard.FocusedElement is not TextBoxBase && // Arrows type in a text box
            EditCanvas.HandlePanShortcut(e))
        {
            return;
        }
        if (e.Key != Key.Escape || Keyboard.Modifiers != ModifierKeys.None)
        {
            return;
        }
        if (MaskToolMenu.IsOpen)
        {
            MaskToolMenu.IsOpen = false;
        }
        else if (!SentPromptButton.ClosePopup() && // Close an open prompt window before dismissing
                 !CancelTextEditing() &&            // Undo an edit in a text box before dismissing
                 !EditCanvas.HandleEscape())
        {
            RequestClose(false);
        }
        e.Handled = true;
    }

    private void OnGotKeyboardFocus(object? sender, KeyboardFocusChangedEventArgs e)
    {
        // The text at the moment a text box gets focus is what Escape falls back to
        editedTextBox = e.NewFocus as TextBox;
        textBeforeEditing = editedTextBox?.Text;
    }

    private bool CancelTextEditing()
    {
        // Escape in a text box gives back the text it had when it was focused and moves the focus to the picture
        if (Keyboard.FocusedElement is not TextBox focused)
        {
            return false;
        }
        // The saved text is restored only when it belongs to this same text box and the box can be
        // edited. Focus still moves to the picture either way.
        if (ReferenceEquals(focused, editedTextBox) && !focused.IsReadOnly)
        {
            focused.Text = textBeforeEditing;
        }
        EditCanvas.FocusPicture();
        return true;
    }

    private void OnCancelClick(object sender, RoutedEventArgs e)
    {
        RequestClose(false);
    }

    private void SetHidden(bool hidden)
    {
        var handle = new WindowInteropHelper(this).Handle;
        // Repeated calls with the same state do nothing. Before the native window exists the
        // handle is 0, and the call is ignored.
        if (isHidden == hidden || handle == IntPtr.Zero)
        {
            return;
        }
        isHidden = hidden;
        // Native ShowWindow hides the window without changing WPF Visibility.
        user32.ShowWindow(handle, hidden ? ShowWindow.SW_HIDE : ShowWindow.SW_SHOW);
        if (!hidden)
        {
            Activate();
        }
    }

    private bool ConfirmDiscard()
    {
        // Button2 is the default, so Enter keeps editing and does not discard.
        var choice = messageBoxService.Show("AiImageEditDialog.ConfirmDiscard", new DialogOwner(this),
            StorylineResources.AiImageEditDiscardMessage, StorylineResources.AiImageEditDialogTitle, MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2,
            new[] { StorylineResources.AiImageEditDiscard, StorylineResources.AiImageEditKeepEditing });
        return choice == System.Windows.Forms.DialogResult.Yes;
    }

    private sealed class DialogOwner : IWin32Window
    {
        public nint Handle { get; }

        public DialogOwner(Window window)
        {
            // The handle is read once, when the owner is created.
            Handle = new WindowInteropHelper(window).Handle;
        }
    }
}
