/*
 * Base for translation exporters, providing shared post-export handling. On success, OnAfterExport
 * records an analytics event and tries to open the exported file with its associated application.
 * If that throws, it opens the containing folder with the file selected instead. Any error text
 * left at the end, whether from the export or from the folder fallback, is logged and a generic
 * failure message is shown.
 */
using Zaldaren.Diagnostics;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Zaldaren.Globalization.Internal
{
    internal abstract class TranslationExporterBase : ITranslationExporter
    {
        public abstract void Export(IWin32Window parentWindow, string projectFileName, bool projectContainsCaptions, bool projectContainsThreeSixtyDegreeImage);

        protected TranslationExporterBase()
        {
        }

        protected static void OnAfterExport(string fileName, bool success, string lastError, ExportMetadata metadata)
        {
            if (success)
            {
                Instances.Analytics.Track(
                    "translation-exported",
                    new Dictionary<string, object>()
                    {
                        ["translation-version"] = metadata.TranslationVersion,
                        ["source-language"] = metadata.SourceLanguage,
                        ["file-character-count"] = metadata.CharacterCount,
                    }
                );

                try
                {
                    var psi = new ProcessStartInfo(fileName)
                    {
                        UseShellExecute = true
                    };
                    // Disposing the Process only releases the handle; the launched application
                    // keeps running.
                    using var process = Process.Start(psi);
                    return;
                }
                catch
                {
                    try
                    {
                        var fileInfo = new FileInfo(fileName);
                        // If the file is missing, nothing opens and control falls through with
                        // lastError unchanged, so a successful export with no error text ends
                        // silently.
                        if (fileInfo.Exists)
                        {
                            shell32.OpenFolderAndSelectFiles(fileInfo.DirectoryName, new string[] { fileInfo.Name });
                            return;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Replaces the incoming error so the report reflects the folder-open
                        // failure.
                        lastError = e.Message;
                    }
                }
            }

            // Reached by failed exports and by successful ones whose fallback failed. A failure
            // with empty error text shows nothing.
            if(!string.IsNullOrEmpty(lastError))
            {
                Loggers.Translation.LogError("Translation export error: {LastError}", lastError);
                MessageBoxEx.ShowError(Properties.Resources.TranslationExportFailure);
            }
        }
    }
}
