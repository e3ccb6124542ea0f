/*
 * Exports a project to the legacy Word translation format. A warning is chosen for captions and
 * 360-degree images, which are left out of the export, and the options dialog is shown. If the
 * dialog is confirmed, a background export runs. It processes items for the Word target, drops
 * caption units and units whose RTF cannot be read, and saves the rest. The completion callback
 * reports the result along with the character count produced by the save.
 */
using System.Linq;
using System;
using Zaldaren.Resources;
using Zaldaren.Services;
using System.Windows.Forms;
using Zaldaren.Threading;

namespace Zaldaren.Globalization.Internal.Word;

internal sealed class LegacyWordTranslationExporter : TranslationExporterBase
{
    private readonly ITranslationUnitProvider translationUnitProvider;
    private readonly IWordExportOptionsViewModel wordExportOptionsViewModel;
    private readonly ITranslationItemProcessor translationItemProcessor;

    public LegacyWordTranslationExporter(
        ITranslationUnitProvider translationUnitProvider,
        IWordExportOptionsViewModel wordExportOptionsViewModel,
        ITranslationItemProcessor translationItemProcessor)
    {
        this.translationUnitProvider = translationUnitProvider;
        this.wordExportOptionsViewModel = wordExportOptionsViewModel;
        this.translationItemProcessor = translationItemProcessor;
    }

    public override void Export(IWin32Window parentWindow, string projectFileName, bool projectContainsCaptions, bool projectContainsThreeSixtyDegreeImage)
    {
        string warningMessage = null;

        // Captions plus 360-degree images get a combined warning. Either one alone gets its own
        // warning, and neither gets no warning.
        if (projectContainsCaptions)
        {
            warningMessage = projectContainsThreeSixtyDegreeImage
                ? Properties.Resources.ClosedCaptionsThreeSixtyDegreeImagesExcludedFromTranslationExport
                : Properties.Resources.ClosedCaptionsExcludedFromTranslationExport;
        }
        else if (projectContainsThreeSixtyDegreeImage)
        {
            warningMessage = Properties.Resources.ThreeSixtyDegreeImagesExcludedFromTranslationExport;
        }

        // A cancelled dialog ends the export before any background work starts.
        if (!this.wordExportOptionsViewModel.ShowDialog(parentWindow, projectFileName, projectContainsCaptions, warningMessage))
        {
            return;
        }

        // Captured by both lambdas. Save fills it through its out parameter, and the completion
        // callback reads it for the export metadata.
        long charCount = 0;

        ExportBackgroundWorkerFactory.Export(
            parentWindow,
            this.wordExportOptionsViewModel.TranslationType,
            (progress) =>
            {
                try
                {
                    var items = this.translationItemProcessor.ProcessItems(
                        TranslationTarget.Word,
                        this.translationUnitProvider,
                        null)
                        .Where(unit => unit.TranslationUnitFormat != TranslationUnitFormat.Captions &&
                                       SupportsRtf(unit)).ToList();

                    var wordTranslation = new WordTranslation();

                    // The source column is included only for Word3Column. The result carries
                    // Save's success flag and the exporter's LastError.
                    return new ExportBackgroundTaskResult(wordTranslation.Save(projectFileName, items, wordExportOptionsViewModel.FileName, progress, new TranslationWordOptions()
                        {
                            IncludeSourceColumn = this.wordExportOptionsViewModel.TranslationType == TranslationType.Word3Column
                        }, out charCount), wordTranslation.LastError);
                }
                catch (Exception e)
                {
                    // Any exception becomes a failed result carrying its message instead of
                    // escaping the work delegate.
                    return new ExportBackgroundTaskResult(false, e.Message);
                }
            },
            result => OnAfterExport(this.wordExportOptionsViewModel.FileName, result.Success, result.LastError,
                new ExportMetadata(TranslationProvider.TranslationTypes.LegacyWord.ToString(),
                    System.Globalization.CultureInfo.CurrentCulture.ToString(), charCount)));
    }



    /// <summary>
    /// Returns false if the unit is not an IWordTranslationUnit or if reading SourceRtf throws.
    /// </summary>
    private static bool SupportsRtf(ITranslationTextUnit translationUnit)
    {
        try
        {
            _ = ((IWordTranslationUnit) translationUnit).SourceRtf;
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
