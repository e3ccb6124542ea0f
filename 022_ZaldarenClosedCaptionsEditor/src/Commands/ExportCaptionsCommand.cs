/*
 * Exports the current display language's captions to a file the user picks. A save dialog opens in
 * the remembered export folder with a name derived from the media file. The chosen folder is then
 * stored back in the settings, and that language's package is written through the caption file
 * creator. Save failures from I/O or missing access rights are shown in a message box instead of
 * propagating.
 */
using System;
using System.IO;
using System.Linq;
using Zaldaren.ClosedCaptionsEditor.View;
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.ClosedCaptions;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Wpf;
using Microsoft.Win32;
using System.Windows;

namespace Zaldaren.ClosedCaptionsEditor.Commands
{
    /// <summary>
    /// User command to export captions.
    /// </summary>
    public sealed class ExportCaptionsCommand : BaseCommand
    {
        private readonly IEditor editor;
        private readonly ICaptionFileCreator fileCreator;
        private readonly IClosedCaptionsFormat defaultCaptionsFileFormat;
        private readonly IEnvironmentSettings environmentSettings;

        public ExportCaptionsCommand(MediaLoadingState mediaLoadingState, IEditor editor, ICaptionFileCreator fileCreator, IClosedCaptionsFormat defaultCaptionsFileFormat, IEnvironmentSettings environmentSettings) : base(mediaLoadingState)
        {
            this.editor = editor;
            this.fileCreator = fileCreator;
            this.defaultCaptionsFileFormat = defaultCaptionsFileFormat;
            this.environmentSettings = environmentSettings;
        }

        protected override bool CanExecute()
        {
            return !editor.IsPlaying;
        }

        protected override void OnExecute(object parameter)
        {
            var exportFileDialog = new SaveFileDialog
            {
                Title = Properties.Resources.ExportCaptions,
                Filter = Properties.Resources.WebVttFileOpenFilter,
                InitialDirectory = environmentSettings.ClosedCaptionsExportDirectory,
                AddExtension = true,
                FileName = CreateDefaultFileName()
            };

            var dialogResult = exportFileDialog.SafeShowDialog();
            // A cancelled or closed dialog ends the command with nothing changed, not even the
            // remembered folder.
            if (dialogResult != true)
                return;

            var activeFile = Instances.EditorArguments.FileForLanguage(editor.DisplayLanguage);
            var package = editor.GetPackageForLanguage(editor.DisplayLanguage);

            // The folder is stored before the write, so it is remembered even when the save then
            // fails.
            environmentSettings.ClosedCaptionsExportDirectory = Path.GetDirectoryName(exportFileDialog.FileName);

            try
            {
                // Each timeline caption is copied into a cue holding its start, end and
                // display-language text. Media type, duration and source checksums are passed
                // alongside.
                fileCreator.SaveCaptionsToFile(
                    activeFile.MediaType,
                    package.TimelineData.MediaDuration,
                    package.TimelineData.Captions.Select(caption => (ICaptionCue)new CaptionCue(caption.StartTime, caption.EndTime, caption.GetTextForLanguage(MainWindow.Editor.DisplayLanguage))).ToList(), package.SourceCheckSums,
                    exportFileDialog.FileName);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Only IOException and UnauthorizedAccessException are caught; any other exception
                // leaves the command.
                MessageBox.Show(Design.Properties.Resources.IoFailedToSaveUserFriendlyMessage, Properties.Resources.ExportCaptions, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Uses the original media file name when set, otherwise the current media path. E.g.
        /// "C:\clips\intro.mp4" becomes "intro" followed by the default format's extension.
        /// </summary>
        private string CreateDefaultFileName()
        {
            var activeFile = Instances.EditorArguments.FileForLanguage(editor.DisplayLanguage);
            var actual = Path.GetFileNameWithoutExtension(string.IsNullOrEmpty(activeFile.OriginalMediaFileName) ? editor.CurrentMediaFilePath : activeFile.OriginalMediaFileName) +
                           defaultCaptionsFileFormat.DefaultFileExtension;

            return Path.Combine(actual);
        }
    }
}
