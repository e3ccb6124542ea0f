/*
 * Exports a project's translation units to a Word file after the user confirms an options dialog.
 * Export shows the dialog first and stops if it returns false. ExportInternal then hands a save
 * delegate to ExportBackgroundWorkerFactory. The save writes the units under
 * translationUnitProvider.RootNode to the chosen file and reports a character count. A completion
 * callback passes the outcome and metadata to OnAfterExport.
 */
using System.Windows.Forms;
using Zaldaren.Globalization.Properties;
using Zaldaren.Services;
using Zaldaren.Text;

namespace Zaldaren.Globalization.Internal.Word
{
    using Resources = Zaldaren.Globalization.Properties.Resources;

    internal sealed class OpenXmlWordTranslationExporter : TranslationExporterBase
    {
        private readonly ITranslationUnitProvider translationUnitProvider;
        private readonly OpenXmlExportOptionsViewModel wordExportOptionsViewModel;

        public OpenXmlWordTranslationExporter(ITranslationUnitProvider translationUnitProvider, OpenXmlExportOptionsViewModel wordExportOptionsViewModel)
        {
            this.translationUnitProvider = translationUnitProvider;
            this.wordExportOptionsViewModel = wordExportOptionsViewModel;
        }

        public override void Export(IWin32Window parentWindow, string projectFileName, bool projectContainsCaptions,
            bool projectContainsThreeSixtyDegreeImage)
        {
            // The dialog gets a notice only when the project has captions; otherwise it gets null.
            string informationMessage =
                projectContainsCaptions ? Resources.ClosedCaptionsExcludedFromTranslationExport : null;
            var result = wordExportOptionsViewModel.ShowDialog(parentWindow, projectFileName, projectContainsCaptions,
                informationMessage);
            if (!result)
            {
                return;
            }

            ExportInternal(parentWindow, projectFileName);
        }

        private void ExportInternal(IWin32Window parentWindow, string projectFileName)
        {
            // The save lambda sets charCount through its out parameter, and the completion
            // callback reads it, so the reported count is whatever the save wrote before the
            // callback ran.
            long charCount = 0;
            ExportBackgroundWorkerFactory.Export(parentWindow, wordExportOptionsViewModel.TranslationType, progress =>
            {
                return OpenXmlWordTranslation.Save(projectFileName, translationUnitProvider.RootNode,
                    wordExportOptionsViewModel.FileName, progress,
                    wordExportOptionsViewModel.ExportSettings, out charCount);
            }, result => OnAfterExport(wordExportOptionsViewModel.FileName, result.Success, result.LastError, metadata: new ExportMetadata(TranslationProvider.TranslationTypes.OpenXmlWord.ToString(), System.Globalization.CultureInfo.CurrentCulture.ToString(), charCount)));
        }
    }
}
