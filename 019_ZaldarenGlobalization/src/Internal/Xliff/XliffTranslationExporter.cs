/*
 * Runs an XLIFF export. The options view model supplies the file, version and source culture. A
 * background export then processes the project's translation units and saves them with the builder
 * resolved for the chosen version. Success, error text and metadata are reported through
 * OnAfterExport.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Globalization.Properties;

namespace Zaldaren.Globalization.Internal.Xliff;

/// <summary>
///     The XLIFF translation item exporter. It exports the projects provided translation units to the XLIFF file format.
/// </summary>
internal sealed class XliffTranslationExporter(
    IXLiffExportOptionsViewModel xliffExportOptionsViewModel,
    ITranslationUnitProvider translationUnitProvider,
    ITranslationItemProcessor translationItemProcessor) : TranslationExporterBase
{
    /// <summary>
    ///     Exports the given project's items to a XLIFF file.
    /// </summary>
    public override void Export(IWin32Window parentWindow, string projectFileName,
        bool projectContainsCaptions, bool projectContainsThreeSixtyDegreeImage)
    {
        // The warning is passed only when the project has 360-degree images; null hides the
        // warning label in the dialog.
        var warningMessage = projectContainsThreeSixtyDegreeImage
            ? Properties.Resources.ThreeSixtyDegreeImagesExcludedFromTranslationExport
            : null;
        if (!xliffExportOptionsViewModel.ShowDialog(parentWindow, projectFileName, projectContainsCaptions, warningMessage))
        {
            return;
        }
        // Shared between the work delegate, where Save writes it through out, and the result
        // callback, which reports it in the metadata.
        long characterCount = 0;
        ExportBackgroundWorkerFactory.Export(parentWindow, TranslationType.Xliff, progress =>
        {
            var success = true;
            string? lastError = null;
            // Any exception becomes a failed result that carries its message, instead of escaping
            // the work delegate.
            try
            {
                var translationTextUnits =
                    translationItemProcessor.ProcessItems(TranslationTarget.Xliff, translationUnitProvider).ToList();
                // The builder is resolved from the container, keyed by the chosen conformance
                // level.
                XliffBuilderSelector.Resolve(xliffExportOptionsViewModel.ConformanceLevel).Save(xliffExportOptionsViewModel.FileName,
                    translationUnitProvider.Name, xliffExportOptionsViewModel.SourceCultureInfo,
                    translationTextUnits, progress, out characterCount);
            }
            catch (Exception e)
            {
                success = false;
                lastError = e.Message;
            }
            return new ExportBackgroundTaskResult(success, lastError);
        }, result => OnAfterExport(xliffExportOptionsViewModel.FileName, result.Success, result.LastError,
            new ExportMetadata(
                xliffExportOptionsViewModel.ConformanceLevel.GetDescription(),
                xliffExportOptionsViewModel.SourceCultureInfo.ToString(),
                characterCount)));
    }
}
