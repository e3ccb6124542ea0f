/*
 * Code-behind for the chat view, which the view model drives through events wired in the
 * constructor: scrolling to the bottom, focus requests, agency selection refresh and chat
 * completion. Work that may arrive off the UI thread is marshalled with the JoinableTaskFactory,
 * and some caret and scroll moves are deferred through the main form's BeginInvoke. The scroll
 * offset is recorded on every scroll change and put back when the pane becomes visible again,
 * clamped to the current scrollable height. Up and Down keys in the prompt box step through
 * earlier prompts via the view model.
 */
using Zaldaren;
using ComboBox = System.Windows.Controls.ComboBox;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Tools.AiAudio;
using ElbeLia.AI.Chat.UI.ViewModel;
using ThreadHelper = Zaldaren.ThreadHelper;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf.View.AttachedProperties;
using Microsoft.VisualStudio.Threading;
using System;

namespace ElbeLia.AI.Chat.UI.View;

/// <summary>
/// Interaction logic for ChatControl.xaml
/// </summary>
internal partial class ChatControl : UserControl, IChatControl
{
    public event EventHandler? ChatCompleted;
    /// <summary>
    /// Must be assigned before the view model calls ChatControlVisible, since that delegate invokes
    /// it with a null-forgiving operator and a null value throws.
    /// </summary>
    public Func<bool>? SidePaneIsVisible { get; set; }

    private readonly JoinableTaskFactory jtf;
    /// <summary>
    /// Null until a scroll has been recorded; RestoreScrollPosition does nothing while it is null.
    /// </summary>
    private double? savedScrollPosition; // Stores the last known scroll position

    public ChatControl(IChatControlViewModel chatControlViewModel, JoinableTaskFactory jtf)
    {
        InitializeComponent();

        this.jtf = jtf;

        chatControlViewModel.NotifyScrollToBottom += ChatControl_ScrollToBottom;
        chatControlViewModel.NotifySmoothScrollToBottom += ChatControl_SmoothScrollToBottom;
        chatControlViewModel.ChatCompleted += ChatControl_ChatCompleted;
        chatControlViewModel.TextBoxFocusRequested += ChatControlViewModel_TextBoxFocusRequested;
        chatControlViewModel.LanguageSwitchFocusRequested += ChatControlViewModel_LanguageSwitchFocusRequested;
        // The chat counts as visible only when this control and the hosting side pane are both
        // visible.
        chatControlViewModel.ChatControlVisible = () => IsVisible && SidePaneIsVisible!();
        chatControlViewModel.AgencyComboBoxRefreshRequested += OnAgencyComboBoxRefreshRequested;

        DataContext = chatControlViewModel;
    }

    /// <summary>
    /// Setting SelectedItem raises AgencyComboBox_OnSelectionChanged, whose equality check keeps
    /// the same agency from being written back to the view model.
    /// </summary>
    private void OnAgencyComboBoxRefreshRequested(object? sender, EventArgs e)
    {
        if (sender is not IChatControlViewModel viewModel)
        {
            return;
        }

        AgencyComboBox.SelectedItem = viewModel.CurrentAgency;
    }

    private void AgencyComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (DataContext is not IChatControlViewModel chatControlViewModel)
        {
            return;
        }

        if (AgencyComboBox.SelectedItem is not Agency selectedAgency)
        {
            return;
        }

        // Avoid redundant updates
        if (chatControlViewModel.CurrentAgency == selectedAgency)
        {
            return;
        }

        chatControlViewModel.CurrentAgency = selectedAgency;
    }


    /// <summary>
    /// On the main thread the scroll happens at once; otherwise jtf.Run blocks the calling thread
    /// until the scroll has run on the main thread.
    /// </summary>
    public void ChatControl_ScrollToBottom(object? sender, EventArgs e)
    {
        if (sender is not IChatControlViewModel || AiChatScrollViewer == null)
        {
            return;
        }

        if (ThreadHelper.IsMainThread)
        {
            AiChatScrollViewer.ScrollToBottom();
            return;
        }

        // This was added due to an exception occurring when writing additional toolbars to the shared toolbar pane
        jtf.Run(async () =>
        {
            await jtf.SwitchToMainThreadAsync();
            AiChatScrollViewer.ScrollToBottom();
        });
    }

    public void ChatControl_SmoothScrollToBottom(object? sender, EventArgs e)
    {
        if (sender is not IChatControlViewModel || AiChatScrollViewer == null)
        {
            return;
        }

        // Stop current animation cleanly
        AiChatScrollViewer.BeginAnimation(ScrollHelper.ScrollOffsetProperty, null);

        // Freeze current position
        ScrollHelper.SetScrollOffset(AiChatScrollViewer, AiChatScrollViewer.VerticalOffset);

        // Animates over 500 ms with ease-in-out from the current offset to the ScrollableHeight
        // taken now; content that grows during the animation is not followed.
        var animation = new DoubleAnimation
        {
            From = ScrollHelper.GetScrollOffset(AiChatScrollViewer),
            To = AiChatScrollViewer.ScrollableHeight,
            Duration = TimeSpan.FromMilliseconds(500),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };

        AiChatScrollViewer.BeginAnimation(
            ScrollHelper.ScrollOffsetProperty,
            animation,
            HandoffBehavior.SnapshotAndReplace);
    }

    /// <summary>
    /// The scroll restore is queued first; agency loading and the initial message then run without
    /// the caller waiting. ConfigureAwait(true) resumes on the captured context, so
    /// EnsureInitialMessage runs there after the agencies are loaded.
    /// </summary>
    public void PaneBecameVisible()
    {
        RestoreScrollPosition();

        // Ensure the ViewModel is initialized with a message when first visible
        // Using a delegated approach to allow parent pane to control when initial message is created
        if (this.DataContext is IChatControlViewModel viewModel)
        {
            jtf.RunAsync(async () =>
            {
                await viewModel.InitializeAgenciesAsync().ConfigureAwait(true);
                viewModel.EnsureInitialMessage();
            }).Forget();
        }
    }

    /// <summary>
    /// Example: saved 900 with ScrollableHeight 600 scrolls to 600; a negative target is never
    /// applied. Nothing is queued when no main form exists or it is disabled, and the values are
    /// read again inside the callback because layout can change before it runs.
    /// </summary>
    private void RestoreScrollPosition()
    {
        if (AiChatScrollViewer == null || !savedScrollPosition.HasValue)
        {
            return;
        }

        // Ensure that the dispatched action is processed only after all pending operations are completed
        var parent = MainFormBase.Current;
        if (parent != null && parent.Enabled)
        {
            parent.BeginInvoke(new Action(() =>
            {
                if (AiChatScrollViewer != null && savedScrollPosition.HasValue)
                {
                    var max = AiChatScrollViewer.ScrollableHeight;
                    double targetPosition = savedScrollPosition.Value;
                    if (targetPosition > max)
                    {
                        targetPosition = max;
                    }
                    if (targetPosition >= 0)
                    {
                        AiChatScrollViewer.ScrollToVerticalOffset(targetPosition);
                    }
                }
            }));
        }
    }

    private void ChatControl_ChatCompleted(object? sender, EventArgs e)
    {
        // Relays the view model's completion with this control as sender, so listeners see the
        // view rather than the view model.
        ChatCompleted?.Invoke(this, EventArgs.Empty);
    }

    private void ChatControlViewModel_TextBoxFocusRequested(object? sender, TextBoxFocusRequestedArgs e)
    {
        TextBox.Focus();

        if (e.CursorToEnd)
        {
            TextBox.CaretIndex = TextBox.Text.Length;
        }
    }

    /// <summary>
    /// Waiting for ApplicationIdle lets layout apply the language switch first, so the IsVisible
    /// checks below see the new state.
    /// </summary>
    private void ChatControlViewModel_LanguageSwitchFocusRequested(object? sender, EventArgs e)
    {
        jtf.RunAsync(async () =>
        {
            await jtf.SwitchToMainThreadAsync();
            await Dispatcher.Yield(DispatcherPriority.ApplicationIdle);
            FocusControlShownAfterLanguageSwitch();
        }).Forget();
    }

    /// <summary>
    /// Prefers the primary-language button, falls back to the text box, and focuses nothing if
    /// neither is visible.
    /// </summary>
    private void FocusControlShownAfterLanguageSwitch()
    {
        if (SwitchToPrimaryLanguageButton.IsVisible)
        {
            SwitchToPrimaryLanguageButton.Focus();
            return;
        }

        if (TextBox.IsVisible)
        {
            TextBox.Focus();
        }
    }

    private void AiChatScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        if (sender is not ScrollViewer scrollViewer || DataContext is not IChatControlViewModel chatControlViewModel)
        {
            return;
        }

        // With no scrollable content both values are 0, so the view counts as being at the bottom.
        chatControlViewModel.IsViewAtBottom = scrollViewer.VerticalOffset >= scrollViewer.ScrollableHeight;

        // Offsets are saved only when the AiChatDev feature is unavailable, and an offset equal to
        // 20 within 0.00001 is never saved.
        if (!Features.AiChatDev.IsAvailable() && Zaldaren.Utility.FloatingPointHelper.NotEqual(scrollViewer.VerticalOffset, 20, 0.00001))
        {
            savedScrollPosition = scrollViewer.VerticalOffset;
        }
    }

    private void TextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not TextBox textbox || DataContext is not IChatControlViewModel chatControlViewModel)
        {
            return;
        }

        // History only moves when the caret is on the first line for Up or the last line for Down,
        // so arrow keys inside multi-line text still move the caret.
        var caretLine = textbox.GetLineIndexFromCharacterIndex(textbox.CaretIndex);
        var text = textbox.Text;

        switch (e.Key)
        {
            case Key.Up when caretLine == 0:
                // The current text is passed along when going back; if the view model reports no
                // earlier prompt, the key falls through to normal TextBox handling.
                if (chatControlViewModel.ToPreviousPrompt(text))
                {
                    MoveCaretToEnd(textbox);
                    return;
                }

                break;
            case Key.Down:
                if (caretLine == textbox.LineCount - 1 && chatControlViewModel.ToNextPrompt())
                {
                    MoveCaretToEnd(textbox);
                }

                break;
        }
    }

    /// <summary>
    /// A single line gets the caret at once; multi-line text defers the move through the main
    /// form's BeginInvoke, and without an enabled main form the caret stays where it is.
    /// </summary>
    private void MoveCaretToEnd(TextBox textbox)
    {
        if (textbox.LineCount == 1)
        {
            textbox.CaretIndex = textbox.Text.Length;
        }
        else
        {
            // Ensure the caret move happens after the pending operations which ensures some vertical space to adjust window accordingly
            var parent = MainFormBase.Current;
            if (parent != null && parent.Enabled)
            {
                parent.BeginInvoke(new Action(() => textbox.CaretIndex = textbox.Text.Length));
            }
        }
    }

    private void ComboBox_OnPreviewKeyDown(object? sender, KeyEventArgs e)
    {
        if (sender is not ComboBox comboBox)
        {
            return;
        }

        switch (e.Key)
        {
            // Enter or Space opens a closed drop-down and consumes the key; when it is already
            // open the key is left for the ComboBox to handle.
            case Key.Enter or Key.Space:
            {
                if (comboBox.IsDropDownOpen)
                {
                    return;
                }

                comboBox.IsDropDownOpen = true;
                e.Handled = true;
                break;
            }
        }
    }

    private void ImageMenuItem_OnClick(object sender, RoutedEventArgs e)
    {
        // Unchecking the attachments toggle after an image item is picked is what closes its menu.
        AttachmentsButton.IsChecked = false;
    }

    /// <summary>
    /// Forwarding the panel's preview drag events to the text box lets files dropped anywhere on
    /// the chat panel reach the prompt box.
    /// </summary>
    private void ChatDockPanel_OnPreviewDragOver(object sender, DragEventArgs e)
    {
        TextBox.ApplyPreviewDragOver(e);
    }

    private void ChatDockPanel_OnPreviewDrop(object sender, DragEventArgs e)
    {
        TextBox.TryDropSupportedFile(e);
    }
}
