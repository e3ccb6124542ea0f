/*
 * Replaces the primary language's captions with a file the user chooses. After a Yes/No
 * confirmation, an open dialog starts in the remembered import folder. Once a path is chosen, the
 * primary language file is flagged as imported, the folder is saved, and the editor reloads
 * captions from that file.
 */
using Zaldaren.ClosedCaptionsEditor.View;
using Zaldaren.ClosedCaptionsEditor.Properties;
using Microsoft.Win32;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using System.IO;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.Commands
{
    /// <summary>
    /// User command to import captions.
    /// </summary>
    public sealed class ImportCaptionsCommand : BaseCommand
    {
        private readonly IEditor editor;
        private readonly IEnvironmentSettings environmentSettings;
        private readonly MainWindow mainWindow;

        public ImportCaptionsCommand(MediaLoadingState mediaLoadingState, IEditor editor, IEnvironmentSettings environmentSettings, MainWindow mainWindow) : base(mediaLoadingState)
        {
            this.editor = editor;
            this.environmentSettings = environmentSettings;
            this.mainWindow = mainWindow;
        }

        protected override bool CanExecute()
        {
            // Import is offered only when not playing and when the display language equals the
            // primary language.
            return !editor.IsPlaying && object.Equals(editor.DisplayLanguage, editor.PrimaryLanguage);
        }

        protected override void OnExecute(object parameter)
        {
            var result = MessageBoxEx.Show(mainWindow.Win32Window, Properties.Resources.AreYouSureYouWantToImport,
                Properties.Resources.ImportCaptions, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Anything but Yes, including closing the box, cancels.
            if (result != DialogResult.Yes)
                return;

            var path = ShowFileOpenDialog();
            // A cancelled dialog returns null, which ends the command here.
            if (string.IsNullOrEmpty(path))
                return;

            Instances.EditorArguments.PrimaryLanguageFile.HasBeenImportedFromFile = true;
            environmentSettings.ClosedCaptionsImportDirectory = Path.GetDirectoryName(path);

            editor.LoadCaptionsFile(path, LoadCaptionsState.Reload);
        }
        
        private string ShowFileOpenDialog()
        {
            // FilterIndex is 1-based, so 2 preselects the second filter entry; with Multiselect
            // off, FileName holds a single path.
            var openFileDialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = Properties.Resources.CaptionImportDialogTitle,
                Filter = Zaldaren.Resources.Properties.Resources.ClosedCaptionOpenFilter,
                InitialDirectory = environmentSettings.ClosedCaptionsImportDirectory,
                FilterIndex = 2,
                Multiselect = false
            };

            var dialogResult = openFileDialog.SafeShowDialog();
            if (dialogResult != true)
                return null;

            return openFileDialog.FileName;
        }
    }
}
