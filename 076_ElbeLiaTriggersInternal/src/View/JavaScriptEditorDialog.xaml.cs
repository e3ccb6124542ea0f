/*
 * Shows a modal JavaScript editor. The static method builds the dialog and a view model, and hands
 * the model callbacks that set, read and select text in the editor control. It copies the edited
 * script back only when the dialog returns true. Hover and drop-down handlers pass shape
 * highlighting on to the combo items and the current trigger.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using System;

namespace ElbeLia.Triggers.Internal.View;

internal partial class JavaScriptEditorDialog
{
    public JavaScriptEditorDialog()
    {
        this.InitializeComponent();
        AvalonEditHelper.InitializeForJavaScript(TextEditor);
        // Copies the editor's automation name onto its inner text area, so the focused editing
        // surface carries the same accessible name.
        AutomationProperties.SetName(TextEditor.TextArea, AutomationProperties.GetName(TextEditor));
    }

    public static bool ShowJavaScriptEditorDialog(ref string javaScript, System.Windows.Forms.IWin32Window parentWindow)
    {
        var dialog = new JavaScriptEditorDialog();
        var jsEditorVm = new JavaScriptEditorViewModel(
            javaScript, 
            text => dialog.TextEditor.Text = text, 
            () => dialog.TextEditor.Text,
            (start, length) =>
            {
                dialog.TextEditor.Select(start, length);
                // After selecting, scrolls to the caret's line so the selected range comes into
                // view.
                dialog.TextEditor.ScrollToLine(dialog.TextEditor.TextArea.Caret.Line);
            });

        dialog.DataContext = jsEditorVm;
        // Any result other than true, including null, leaves javaScript unchanged and returns
        // false.
        if (dialog.ShowCenteredDialog(parentWindow.Handle) is true)
        {
            javaScript = jsEditorVm.JavaScript;
            return true;
        }

        return false;
    }

    private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
    {
        var item = (sender as FrameworkElement)?.DataContext as JavaScriptEditorShapeComboItem;
        item?.NotifyHovered();
    }

    private void ComboBox_DropDownClosed(object sender, EventArgs e)
    {
        if (ProjectProvider.CurrentSlideBase is Zaldaren.Design.Triggers.ITrigger trigger)
        {
            // Runs only when the current slide is a trigger; null is passed once the shape list
            // closes.
            trigger.HighlightShape(null);
        }
    }
}
