/*
 * Wraps video import checks, editing and webcam recording in modal dialog flows. CanImport tries
 * to build a default encoding package and reports whether that succeeded. Edit keeps a clone of
 * the incoming package as a baseline and shows the editor. Only when the edited package or the
 * source path differs from that baseline does it show the publish dialog, which picks a temp
 * output file. Cancelling either dialog puts the input file location back to inputFilePath, and
 * Success is set only after publishing is confirmed.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Diagnostics;
using Zaldaren.Translation;
using Zaldaren.Video.Design.Dialogs;
using Zaldaren.Video.Design.Interfaces;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoding;
using static Zaldaren.Windows.Forms.Instances;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Video.Design;

public static class Wrapper
{
    /// <summary>
    /// The package that gets built is discarded; only whether its construction throws matters.
    /// Exceptions other than the two caught types propagate to the caller.
    /// </summary>
    public static bool CanImport(string fileName)
    {
        try
        {
            EncodingPackage.CreateDefaultEncodingPackage(fileName);
            return true;
        }
        catch (EncodingException ex)
        {
            Loggers.Video.LogInformation(ex, "Video import check failed for {VideoFilePath}", fileName);
            return false;
        }
        catch (EncodingPackageException ex)
        {
            Loggers.Video.LogInformation(ex, "Video import check failed for {VideoFilePath}", fileName);
            return false;
        }
    }

    public static EditVideoResult Edit(string sourceFilePath, string inputFilePath,
                                       IEncodingPackage package, IVideoChanger videoChanger, IWin32Window owner,
                                       ILanguage primaryLanguage, ILanguage displayLanguage)
    {
        EditVideoResult result = new EditVideoResult();

        try
        {
            // The clone captures the pre-edit state for the comparison further down. A null
            // package gives a null baseline.
            IEncodingPackage originalPackage = package?.Clone();

            originalPackage?.Encoder.LoadInputVideo(package.InputFileLocation);

            // If the parameter is null, the active form becomes the dialog owner, and that can
            // itself be null.
            if (owner == null)
                owner = Form.ActiveForm;

            using (IVideoEditorForm editor = new VideoEditorForm(package, sourceFilePath, videoChanger, primaryLanguage,
                       displayLanguage))
            {
                if (editor.ShowDialog(owner) != DialogResult.OK)
                {
                    // The editor receives the same package instance, so cancelling restores its
                    // input location to the caller's original value.
                    if (package != null) package.InputFileLocation = inputFilePath;
                    return result;
                }

                result.EncodingPackage = editor.EncodingPackage;
                result.SourceFilePath = editor.SourceVideoFilePath;
                result.VideoEncodingFormat = editor.VideoEncodingFormat;

                // The comparison ignores case, so "C:\a.mp4" and "c:\A.MP4" count as the same
                // source.
                bool sourceFileNameChanged = !result.SourceFilePath.Equals(sourceFilePath, StringComparison.OrdinalIgnoreCase);

                // With no content change and the same source, the result returns with Success
                // still false, just as on cancel, but with the editor's values filled in.
                if (result.EncodingPackage.ContentEquals(originalPackage) && !sourceFileNameChanged)
                    return result;

                using (PublishDialog publishDialog = new PublishDialog())
                {
                    publishDialog.Video = null;
                    publishDialog.Package = result.EncodingPackage;
                    publishDialog.OutputFormat = result.VideoEncodingFormat;
                    publishDialog.IsCaptured = false;

                    // Initially, set the name of the file to something that we can get the extension from
                    publishDialog.Initialize(false);

                    // Set the correct output location which will generate generate the correct folder structure and fix the file name
                    publishDialog.OutputLocation = FileEnvironmentSettings.GetTempFileName(FileHelper.GetFileExtensionFromOutputFormat(result.VideoEncodingFormat));

                    // Backing out of publishing also restores the input location, this time on the
                    // edited package.
                    if (publishDialog.ShowDialog(owner) != DialogResult.OK)
                    {
                        result.EncodingPackage.InputFileLocation = inputFilePath;
                        return result;
                    }

                    result.InputFilePath = result.EncodingPackage.InputFileLocation;
                    result.OutputFilePath = publishDialog.OutputLocation;
                    result.Success = true;

                    return result;
                }
            }
        }
        catch (EncodingException ex)
        {
            // Encoding failures are logged. The error dialog has no owner, and the partly filled
            // result returns with Success false.
            Loggers.Video.LogInformation(ex, "Video editing failed for {VideoFilePath}", inputFilePath);
            using (OpenErrorDialog dialog = new OpenErrorDialog("imported"))
            {
                dialog.ShowDialog();
                return result;
            }
        }
        catch (EncodingPackageException ex)
        {
            Loggers.Video.LogInformation(ex, "Video editing failed for {VideoFilePath}", inputFilePath);
            using (OpenErrorDialog dialog = new OpenErrorDialog("imported"))
            {
                dialog.ShowDialog();
                return result;
            }
        }
    }

    /// <summary>
    /// Records a webcam take in the webcam dialog into file. True when the dialog closed with OK
    /// on a recorded take: file is then the take and encodingPackage its default encoding.
    /// </summary>
    public static bool RecordWebcam(ref string file, out IEncodingPackage encodingPackage, IWin32Window owner = null)
    {
        encodingPackage = null;
        // The dialog starts with the caller's file name. The file is replaced only when a take was
        // recorded.
        using (var dialog = new WebCamDialog { RecordingFileName = file })
        {
            if (dialog.ShowDialog(owner) != DialogResult.OK || dialog.RecordedVideo == null)
            {
                return false;
            }

            file = dialog.RecordedVideo;
        }

        // Building the package happens outside any try block, so its exceptions reach the caller.
        encodingPackage = EncodingPackage.CreateDefaultEncodingPackage(file);
        return true;
    }

    /// <summary>
    /// Edit fills these fields step by step. An early return can leave some of them set while
    /// Success stays false.
    /// </summary>
    public class EditVideoResult
    {
        public string SourceFilePath { get; set; }
        public string InputFilePath { get; set; }
        public string OutputFilePath { get; set; }

        public IEncodingPackage EncodingPackage { get; set; }
        public ExportVideoFormat VideoEncodingFormat { get; set; }
        public bool Success { get; set; }
    }
}
