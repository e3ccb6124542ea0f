/*
 * Shared logic for export-options view models. GetFilterString builds the save-dialog filter from
 * the filter providers. GetDefaultFileName proposes an output path. SelectNewFile lets the user
 * pick a file, and ViewClosingValidation checks the chosen name before the options view closes.
 * Derived classes supply only the default extension, picked from the same providers that build the
 * filter. When a remembered path cannot be reused, the base class falls back to the user's My
 * Documents folder.
 */
using Zaldaren.Globalization.Internal.UI;
using Zaldaren.IO;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dialog = Zaldaren.Windows.Forms.VisualStyles.Dialog;

namespace Zaldaren.Globalization.Internal
{
    internal abstract class ExportOptionsViewModelBase
    {
        protected abstract string GetDefaultFileExtension(IEnumerable<IFileDialogFilterProvider> fileDialogFilterProviders);
        public string FileName { get; protected set; }

        private protected IEnumerable<IFileDialogFilterProvider> fileDialogFilterProviders;

        protected ExportOptionsViewModelBase(IEnumerable<IFileDialogFilterProvider> fileDialogFilterProviders)
        {
            this.fileDialogFilterProviders = fileDialogFilterProviders;
        }

        protected string GetFilterString()
        {
            return FilterStringBuilder.Join(fileDialogFilterProviders);
        }

        /// <summary>
        /// Three outcomes. If lastFileName is blank or invalid, it builds My Documents plus the
        /// project's base name with the default extension: project "Tour.proj" with extension
        /// ".xlf" gives MyDocuments\Tour.xlf. If the path is valid but its folder no longer exists,
        /// the file name is kept and moved to My Documents. Otherwise lastFileName is returned
        /// unchanged. When FileInfo.Directory is null, the negated null-conditional is null, the
        /// "?? false" makes the test false, and lastFileName is kept.
        /// </summary>
        protected string GetDefaultFileName(string lastFileName, string projectFileName)
        {
            return 
                string.IsNullOrWhiteSpace(lastFileName) ||
                !PathHelper.IsValidFilePath(lastFileName)
                    ? Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                        Path.ChangeExtension(
                            Path.GetFileNameWithoutExtension(projectFileName),
                            GetDefaultFileExtension(fileDialogFilterProviders)
                        )
                    )
                    : (!new FileInfo(lastFileName).Directory?.Exists ?? false)
                        ? Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), 
                            new FileInfo(lastFileName).Name
                          )
                        : lastFileName;
        }

        /// <summary>
        /// onSuccess runs only when the user confirms with OK, so cancelling leaves the caller's
        /// state untouched.
        /// </summary>
        protected static void SelectNewFile(string openFileDialogFilter, string initialFileName, Action<string> onSuccess)
        {
            using var fileDialog = new SaveFileDialog
            {
                CheckFileExists = false,

                AddExtension = true,
                CheckPathExists = true,
                Filter = openFileDialogFilter,
                Title = Properties.Resources.SelectAFile,
            };

            if (PathHelper.IsValidFilePath(initialFileName))
            {
                // The dialog needs the name and folder separately; GetFullPath resolves a relative
                // name against the current directory before the folder is taken.
                fileDialog.FileName = Path.GetFileName(initialFileName);
                fileDialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(initialFileName));
            }

            if (Dialog.ShowDialog(fileDialog) != DialogResult.OK)
                return;

            onSuccess(fileDialog.FileName);
        }

        /// <summary>
        /// The two checks are independent: an invalid name warns and cancels, yet File.Exists is
        /// still tested. Closing proceeds only when the name is valid and the file is new or the
        /// overwrite is confirmed with Yes.
        /// </summary>
        protected static void ViewClosingValidation(string fileName, FormClosingEventArgs args)
        {
            if (!PathHelper.IsValidFilePath(fileName))
            {
                MessageBoxEx.ShowWarning(string.Format(Zaldaren.Resources.Properties.Resources.InvalidFilename, fileName));
                args.Cancel = true;
            }

            if (File.Exists(fileName))
            {
                if (MessageBoxEx.ShowWarning(string.Format(Zaldaren.Resources.Properties.Resources.FileOverwritePrompt, Path.GetFileName(fileName)), MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    args.Cancel = true;
                }
            }
        }
    }
}
