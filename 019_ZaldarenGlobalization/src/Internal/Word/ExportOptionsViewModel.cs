/*
 * Runs the Word translation export options dialog. It picks the translation type from the
 * original-text-column checkbox, makes sure the file name carries that type's extension, and
 * writes the choices back into the export settings. Subclasses change the two translation types,
 * the alternate option label and the single-table checkbox through the virtual members. The base
 * class receives only export-tagged Word 2- and 3-column filter providers. TranslationType starts
 * as the with-original-column type and changes only when the dialog is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Globalization.Internal.UI;
using Autofac.Features.Metadata;

namespace Zaldaren.Globalization.Internal.Word;

internal class ExportOptionsViewModel : ExportOptionsViewModelBase, IWordExportOptionsViewModel, IExportOptionsViewModel
{
    private readonly IGlobalizationExportSettings globalizationExportSettings;

    public TranslationType TranslationType { get; private set; }

    protected virtual string AlternateOptionLabel { get { return null; }}
    protected virtual bool UseSingleTableCheckbox => false;
    /// <summary>
    /// These overrides are read in the constructor, so they must not depend on fields set by a
    /// subclass constructor.
    /// </summary>
    protected virtual TranslationType TypeWithOriginalTextColumn => TranslationType.Word3Column;
    protected virtual TranslationType TypeWithoutOriginalTextColumn => TranslationType.Word2Column;

    public ExportOptionsViewModel(
        IGlobalizationExportSettings globalizationExportSettings,
        IEnumerable<Meta<IFileDialogFilterProvider>> fileDialogFilterProviders) : base(SelectFilters(fileDialogFilterProviders))
    {
        this.globalizationExportSettings = globalizationExportSettings;
        this.TranslationType = this.TypeWithOriginalTextColumn;
    }

    public bool ShowDialog(IWin32Window parent, string projectFileName, bool projectContainsCaptions, string warningMessage)
    {
        using (var view = new WordTranslationExportOptionsDialog(AlternateOptionLabel, UseSingleTableCheckbox))
        {
            view.SelectNewFileRequested += (sender, args) =>
            {
                SelectNewFile(this.GetFilterString(), view.FileName, fileName => view.Set(fileName));
            };

            view.CloseRequested += (sender, args) =>
            {
                ViewClosingValidation(this.FixUpFileName(view.FileName), args);
            };

            view.Set(this.globalizationExportSettings, this.GetDefaultFileName(this.globalizationExportSettings.LastWordTranslationExportFileName, projectFileName), warningMessage);
            // On cancel, the method returns false and leaves TranslationType, FileName and the
            // settings unchanged.
            if (view.ShowDialog(parent) != DialogResult.OK)
            {
                return false;
            }

            // Must come before FixUpFileName, which takes the extension from TranslationType.
            this.TranslationType = view.IncludeOriginalTextColumn
                ? this.TypeWithOriginalTextColumn
                : this.TypeWithoutOriginalTextColumn;

            this.FileName = this.FixUpFileName(view.FileName);

            this.globalizationExportSettings.LastWordTranslationExportFileName = this.FileName;
            this.globalizationExportSettings.WordIncludeOriginalTextColumn = view.IncludeOriginalTextColumn;
            this.globalizationExportSettings.WordExportSingleTable = view.ExportAsSingleTable;
            // The export file and type are also stored as the last import choice, so a later
            // import defaults to this file.
            this.globalizationExportSettings.LastImportFileName = this.FileName;
            this.globalizationExportSettings.LastImportTranslationType = this.TranslationType;
        }

        return true;
    }

    private string FixUpFileName(string fileName)
    {
        // Comparison ignores case: "a.DOCX" against ".docx" keeps its extension.
        var extension = new System.IO.FileInfo(fileName).Extension;

        // The match ignores case, and a different extension is added to rather than replaced. For
        // example, "report.txt" becomes "report.txt" plus the type's extension, and "report"
        // becomes "report" plus that extension.
        if (string.IsNullOrEmpty(extension) || !string.Equals(extension, this.TranslationType.FileExtension(), StringComparison.OrdinalIgnoreCase))
        {
            fileName = fileName + this.TranslationType.FileExtension();
        }

        return fileName;
    }

    private static IEnumerable<IFileDialogFilterProvider> SelectFilters(
        IEnumerable<Meta<IFileDialogFilterProvider>> fileDialogFilterProvider)
    {
        var translationTypes = new[] { TranslationType.Word2Column, TranslationType.Word3Column };
        // A provider passes only if its metadata has the "Export" key and its type is Word2Column
        // or Word3Column.
        return fileDialogFilterProvider
            .Where(meta => meta.Metadata.ContainsKey("Export") && translationTypes.Contains(meta.Value.TranslationType))
            .Select(meta => meta.Value);
    }

    protected override string GetDefaultFileExtension(IEnumerable<IFileDialogFilterProvider> fileDialogFilterProviders)
    {
        // Takes the first extension of the first provider. First throws if no provider passed the
        // filter.
        return fileDialogFilterProviders.First().FileExtensions[0];
    }
}
