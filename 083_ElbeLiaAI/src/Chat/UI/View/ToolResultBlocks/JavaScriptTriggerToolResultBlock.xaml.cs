/*
 * Shows streamed JavaScript in an AvalonEdit TextEditor and keeps it in step with the bound view
 * model. When the DataContext changes, the control unsubscribes from the old view model, copies
 * the new view model's JavaScript into the editor, scrolls to the end and subscribes. From then
 * on, each JavaScript change replaces the editor text and scrolls again. The key handler moves
 * focus out of the editor on Tab, Shift+Tab and Escape, so keyboard users are not trapped inside
 * it.
 */
using ICSharpCode.AvalonEdit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;
using ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Controls.MarkdownViewer;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks
{
    public partial class JavaScriptTriggerToolResultBlock : UserControl
    {
        public JavaScriptTriggerToolResultBlock()
        {
            InitializeComponent();
            // Unsubscribing first stops a replaced view model from still writing into this editor,
            // and stops a reused view model from being subscribed twice.
            DataContextChanged += (_, e) =>
            {
                if (e.OldValue is JavaScriptTriggerToolResultBlockViewModel oldViewModel)
                    oldViewModel.PropertyChanged -= ViewModel_OnPropertyChanged;
                if (DataContext is JavaScriptTriggerToolResultBlockViewModel viewModel)
                {
                    // The whole text is replaced rather than appended; scrolling to the end keeps
                    // the newest streamed lines in view.
                    TextEditor.Text = viewModel.JavaScript;
                    TextEditor.ScrollToEnd();
                    viewModel.PropertyChanged += ViewModel_OnPropertyChanged;
                }
            };
            AvalonEditHelper.InitializeForJavaScript(TextEditor);
        }

        private void ViewModel_OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only JavaScript changes touch the editor; other notifications from the view model,
            // such as IsActive or IsStreaming, are ignored here.
            if (args.PropertyName == nameof(JavaScriptTriggerToolResultBlockViewModel.JavaScript)
                && sender is JavaScriptTriggerToolResultBlockViewModel viewModel)
            {
                TextEditor.Text = viewModel.JavaScript;
                TextEditor.ScrollToEnd();
            }
        }
        private void TextEditor_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is not TextEditor textEditor)
                return;

            // Any Tab whose modifiers are not exactly Shift moves focus forward, so Ctrl+Shift+Tab
            // also goes forward. Setting Handled in the preview event keeps the editor from
            // receiving the key at all.
            if ((e.Key is Key.Tab && e.KeyboardDevice.Modifiers != ModifierKeys.Shift) || e.Key is Key.Escape)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                textEditor.MoveFocus(request);
                e.Handled = true;
            }

            // Shift+Tab moves focus back to the previous element.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift && e.Key == Key.Tab)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Previous);
                textEditor.MoveFocus(request);
                e.Handled = true;
            }
        }
    }
}
