/*
 * Mirrors the JavaScript text of a JavaScriptTriggerToolViewModel into an AvalonEdit editor. The
 * text is copied when the data context changes and on each JavaScript property change, and the
 * editor scrolls to the end each time. The PropertyChanged subscription follows the data context,
 * so a replaced view model stops updating this view. Tab and Escape move keyboard focus out of the
 * editor instead of being handled as input.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Controls.MarkdownViewer;
using ICSharpCode.AvalonEdit;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class JavaScriptTriggerToolView : UserControl
{
    public JavaScriptTriggerToolView()
    {
        this.InitializeComponent();

        this.DataContextChanged += (_, e) =>
        {
            // Detaching from the old view model keeps it from writing into this editor after it is
            // replaced.
            if (e.OldValue is JavaScriptTriggerToolViewModel oldVm)
            {
                oldVm.PropertyChanged -= this.OnViewModelPropertyChanged;
            }

            if (this.DataContext is JavaScriptTriggerToolViewModel vm)
            {
                // The initial copy is needed because PropertyChanged only reports later changes.
                this.TextEditor.Text = vm.JavaScript;
                this.TextEditor.ScrollToEnd();

                vm.PropertyChanged += this.OnViewModelPropertyChanged;
            }
        };

        AvalonEditHelper.InitializeForJavaScript(this.TextEditor);
    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        if (sender is JavaScriptTriggerToolViewModel vm &&
            args.PropertyName == nameof(JavaScriptTriggerToolViewModel.JavaScript))
        {
            this.TextEditor.Text = vm.JavaScript;
            this.TextEditor.ScrollToEnd();
        }
    }

    private void TextEditor_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not TextEditor editor)
        {
            return;
        }

        // Tab without Shift, or Escape with any modifiers, moves focus to the next element;
        // Handled keeps the editor from inserting a tab.
        if ((e.Key is Key.Tab && e.KeyboardDevice.Modifiers != ModifierKeys.Shift) || e.Key is Key.Escape)
        {
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
            editor.MoveFocus(request);
            e.Handled = true;
        }

        // Shift+Tab moves focus back to the previous element.
        if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift &&
            e.Key == Key.Tab)
        {
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Previous);
            editor.MoveFocus(request);
            e.Handled = true;
        }
    }
}
