using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autofac.Features.Metadata;

namespace Zaldaren.Globalization.Internal.UI
{
    /// <summary>
    /// Picks the translation file to import through an open file dialog that offers the file types
    /// registered for import; the chosen type is the one of the filter the file was picked with.
    /// </summary>
    internal sealed class TranslationImportDialog : ITranslationImportDialog
    {
        private readonly IFileDialogFilterProvider[] fileDialogFilterProviders;
        private readonly OpenFileDialog fileDialog = new OpenFileDialog();

        public TranslationImportDialog(IEnumerable<Meta<IFileDialogFilterProvider>> fileDialogFilterProviders)
        {
            this.fileDialogFilterProviders = fileDialogFilterProviders
                .Where(meta => meta.Metadata.ContainsKey(FileDialogFilterProviderMetaData.Import))
                .Select(meta => meta.Value)
                .ToArray();
        }

        public string FileName => fileDialog.FileName;

        /// <summary>
        /// The type of the filter chosen in the dialog (FilterIndex counts from 1).
        /// </summary>
        public TranslationType ChosenTranslationType =>
            fileDialogFilterProviders[Math.Max(0, Math.Min(fileDialog.FilterIndex, fileDialogFilterProviders.Length) - 1)].TranslationType;

        public DialogResult ShowDialog(string projectTitle = null, IWin32Window parentWindow = null)
        {
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            fileDialog.Filter = FilterStringBuilder.Join(fileDialogFilterProviders);
            fileDialog.Title = string.IsNullOrEmpty(projectTitle) ? Properties.Resources.SelectAFile : projectTitle;
            return fileDialog.ShowDialog(parentWindow);
        }

        public void Dispose()
        {
            fileDialog.Dispose();
        }
    }
}
