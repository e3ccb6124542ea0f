/*
 * WPF dialog for editing the JavaScript that supplies the LRS actor, together with its
 * ActorJavaScriptType. The static show method builds the dialog and a view model that reads and
 * writes the editor text through two callbacks. It copies the edited values back into the caller's
 * ref parameters only when the dialog returns true.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using System;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Interaction logic for LrsActorJavaScriptEditorDialog.xaml
    /// </summary>
    internal partial class LrsActorJavaScriptEditorDialog : DialogWindow
    {
        public LrsActorJavaScriptEditorDialog()
        {
            InitializeComponent();
            AvalonEditHelper.InitializeForJavaScript(TextEditor);
            // Copies the editor's automation name onto its inner text area, so assistive tools
            // announce the editing surface under the same name.
            System.Windows.Automation.AutomationProperties.SetName(TextEditor.TextArea,
                System.Windows.Automation.AutomationProperties.GetName(TextEditor));
        }

        public static bool ShowLrsActorJavaScriptEditorDialog(
            ref string javaScript,
            ref ActorJavaScriptType actorJavaScriptType,
            System.Windows.Forms.IWin32Window parentWindow				)
        {
            var dialog = new LrsActorJavaScriptEditorDialog();

            // The view model never references the editor directly: it sets the text through the
            // first delegate and reads it through the second.
            var viewModel = new LrsActorJavaScriptEditorViewModel(
                javaScript,
                actorJavaScriptType,
                text =>
                {dialog.TextEditor.Text = text;}, () => dialog.TextEditor.Text);

            dialog.DataContext = viewModel;
            
            // Cancelling or closing leaves both ref arguments exactly as they were passed in.
            if (dialog.ShowCenteredDialog(parentWindow.Handle) == true)
            {
                javaScript = viewModel.JavaScript;
                actorJavaScriptType = viewModel.ActorJavaScriptType;
                return true;
            }

            return false;
        }

        private void ConvertPopup_OnOpened(object sender, EventArgs e)
        {
            // Moves keyboard focus to the first button in the popup when it opens; First throws if
            // the popup contains no Button.
            Keyboard.Focus(this.ConvertPopup.FindLogicalChildren<System.Windows.Controls.Button>().First());
        }
    }
}
