/*
 * Clears every caption from the editor's timeline after the user confirms in a Yes/No message box
 * owned by the main window. It is disabled during playback.
 */
using System.Windows.Forms;
using Zaldaren.ClosedCaptionsEditor.View;
using Zaldaren.ClosedCaptionsEditor.Properties;
using Zaldaren.Windows.Forms;

namespace Zaldaren.ClosedCaptionsEditor.Commands
{
    /// <summary>
    /// User command to delete all captions.
    /// </summary>
    public sealed class DeleteAllCaptionsCommand : BaseCommand
    {
        private readonly IEditor editor;
        private readonly MainWindow mainWindow;

        public DeleteAllCaptionsCommand(MediaLoadingState mediaLoadingState, IEditor editor, MainWindow mainWindow) : base(mediaLoadingState)
        {
            this.editor = editor;
            this.mainWindow = mainWindow;
        }

        protected override bool CanExecute()
        {
            return !editor.IsPlaying;
        }

        protected override void OnExecute(object parameter)
        {
            // Passing the main window's Win32 handle makes that window the owner of the message
            // box.
            var result = MessageBoxEx.Show(mainWindow.Win32Window, Properties.Resources.AreYouSureYouWantToDelete,
                 Properties.Resources.DeleteCaptions, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Only an explicit No cancels; any other result goes on to clear the captions.
            if (result == DialogResult.No)
                return;

            editor.TimelineData.ClearCaptions();
        }
    }
}
