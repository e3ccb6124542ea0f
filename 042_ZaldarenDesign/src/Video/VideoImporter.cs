using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;
using Zaldaren.Design.Video.Analytics;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Resources.Properties;
using Zaldaren.Video;
using Zaldaren.Video.Design;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Video
{
    /// <summary>
    /// Static helper that turns a video file into a library asset, re-encoding to MP4 first when
    /// the file is not widely playable or is a large MP4 at or above the threshold.
    /// </summary>
    internal sealed class VideoImporter
    {
        /// <summary>
        /// Returns the current project.
        /// </summary>
        private static IProject Project => ProjectFile.Current?.Project;

        /// <summary>
        /// Returns the Main form.
        /// </summary>
        private static Zaldaren.Design.UI.MainForm MainForm => MainFormBase.Current as Zaldaren.Design.UI.MainForm;

        /// <summary>
        /// Large MP4 imports can be re-encoded before becoming assets.
        /// </summary>
        private const long LargeMp4ReencodeThresholdBytes = 2L * 1000 * 1000 * 1000;

        /// <summary>
        /// Adds a video asset to the library from the given file.
        /// </summary>
        /// <param name="file">The filename of the video to add.</param>
        /// <returns>The inserted video asset, null on failure.</returns>
        public static IVideoAsset AddVariantVideoFromFile(string file)
        {
            // Passes no encoding package and no custom name, so nothing is trimmed and the display
            // name comes from the file name.
            return AddVideoAssetCore(null, file, null, VideoImportSource.Insert);
        }

        /// <summary>
        /// Adds a video asset to the library from the given file.
        /// </summary>
        /// <param name="inputPackage">The input video encoding package, may be null.</param>
        /// <param name="file">The filename of the video to add.</param>
        /// <param name="customName">An optional custom name for the video, will be used instead of the display name generated from the file name.</param>
        /// <param name="importSource">Identifies the origin of the import for analytics and the asset's origin.</param>
        /// <param name="warnIfInvalid">Whether to surface a warning dialog if import fails. Defaults to true.</param>
        /// <returns>The inserted video asset, null on failure.</returns>
        public static IVideoAsset AddVideoAssetCore(IEncodingPackage inputPackage, string file, string customName = null,
            VideoImportSource importSource = VideoImportSource.Insert, bool warnIfInvalid = true)
        {
            // See if an asset with this filename already exists
            var existingAsset = Project.Assets.FindVideoAssetByFileName(file, Project.Size);
            // A file already in the library is returned as is, so importing the same path twice
            // never makes a second asset or re-encodes.
            if (existingAsset != null)
                return existingAsset;

            // Owner and project size are left at their defaults, so dialogs attach to the main
            // form and the project size caps the output.
            var importResult = Import(file, inputPackage, importSource: importSource, forVideoEditor: false);

            // A cancelled import returns null without the warning dialog, since the user chose to
            // stop.
            if (importResult.Cancelled)
                return null;

            IVideoAsset newVideoAsset = null;

            if (importResult.Success)
            {
                // CreateVideoAsset can still return null, which falls through to the warning
                // below.
                newVideoAsset = Project.Assets.CreateVideoAsset(importResult.Video, mutableVideoAsset =>
                {
                    // A blank or whitespace custom name is ignored and the display name from the
                    // file name is kept.
                    if (!string.IsNullOrWhiteSpace(customName))
                        mutableVideoAsset.CalculateDisplayName(customName);

                    // Record how this asset came to be.
                    mutableVideoAsset.Origin = importSource.ToAssetOrigin();
                });
            }

            if (newVideoAsset != null)
                return newVideoAsset;

            // Callers that show their own failure message pass false so the user sees only one
            // message.
            if (warnIfInvalid)
                ShowInvalidVideoWarning();

            return null;
        }

        /// <summary>
        /// Shows the standard "this video cannot be inserted" dialog.
        /// </summary>
        public static void ShowInvalidVideoWarning()
        {
            MessageBoxEx.ShowInformation(Zaldaren.Resources.Properties.Resources.InsertVideoFailedText);
        }

        /// <summary>
        /// This method is called on the DoWork event handler when a encoding is being done.
        /// </summary>
        /// <param name="sender">The BackgroundWorker that engages the DoWork method.</param>
        /// <param name="e">The event arguments containing a CancelDialog object.</param>
        internal static void Encode(object sender, DoWorkEventArgs e)
        {
            // A null argument makes the worker return at once without encoding anything.
            var arg = (EncodeArgs)e.Argument;
            if (arg == null) return;
            // The dialog is stored on the arguments so that progress events, which only carry
            // EncodeArgs, can reach it.
            arg.CancelDialog = sender as CancelDialog;
            using (var encOp = new EncodingOperation())
            {
                encOp.EncodingProgress += EncodingOperationProgress;
                encOp.Encode(arg);
            }
        }

        /// <summary>
        /// Called when an encoding action makes progress
        /// </summary>
        /// <param name="sender">EncodingOperation</param>
        /// <param name="e">EncodingProgressEventArgs</param>
        private static void EncodingOperationProgress(object sender, EncodingProgressEventArgs e)
        {
            var args = e.Argument as EncodeArgs;
            // Progress events whose argument is not EncodeArgs are ignored.
            args?.CancelDialog.SetProgress(e.PercentComplete);
        }

        /// <summary>
        /// Describes the output of the encoding phase used during import.
        /// </summary>
        private sealed class ImportEncodingResult
        {
            /// <summary>
            /// Gets or sets whether or not the encoding was cancelled.
            /// </summary>
            public bool Cancelled { get; set; }

            /// <summary>
            /// Gets or sets whether or not the encoding was successful.
            /// </summary>
            public bool Success { get; set; }

            /// <summary>
            /// Gets the outputted encoded file.
            /// </summary>
            public string OutputFilePath { get; init; }
        }

        /// <summary>
        /// Encodes the input video as part of the import process.
        /// </summary>
        private static ImportEncodingResult EncodeForImport(IWin32Window owner, ExportVideoFormat encodingFormat, string inputFilePath, float startMilliseconds, System.Drawing.Size maxSize, MediaContainer mediaInfoContainer)
        {
            // Prepare the output result.
            var result = new ImportEncodingResult
            {
                OutputFilePath = Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.GetTempFileName(FileHelper.GetFileExtensionFromOutputFormat(encodingFormat))
            };

            // Setup the encoding
            var encodeArgs = new EncodeArgs(inputFilePath, result.OutputFilePath, encodingFormat, startMilliseconds, maxSize, mediaInfoContainer);

            // Use a cancel dialog to encode the video.
            if (!CancelDialog.ShowCancelDialog(owner, "", Zaldaren.Design.Properties.Resources.CancelInsertMedia, true, Encode, encodeArgs))
            {
                // ShowCancelDialog returning false is treated as a user cancel, so the encoding is
                // told to stop as well.
                encodeArgs.EncodingOperation.Cancel();
                result.Cancelled = true;
                return result;
            }

            // Make sure encoding errors were not experienced.
            if (encodeArgs.CancelDialog.Error != null)
            {
                // Marked as cancelled rather than failed so Import passes the cancel on and
                // AddVideoAssetCore skips its generic warning; this path shows its own message
                // instead.
                result.Cancelled = true;
                // The error is reported in the background without awaiting, so the message box
                // does not wait for the report.
                ErrorReporter.SendSilentlyAsync(encodeArgs.CancelDialog.Error).Forget();
                MessageBoxEx.Show(MainForm, Zaldaren.Resources.Properties.Resources.InsertVideoEncodingFailedText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return result;
            }

            // The video import was successful
            result.Success = true;

            return result;
        }

        /// <summary>
        /// Performs all the necessary steps to import a video.
        /// </summary>
        /// <param name="file">The input video path.</param>
        /// <param name="encodingPackage">An optional encoding package that was used to encode the video.</param>
        /// <param name="owner">The owning form to link with for internal modals.</param>
        /// <param name="projectWidth">The width of the project the video belongs to.</param>
        /// <param name="projectHeight">The height of the project the video belongs to.</param>
        /// <param name="importSource">Identifies the origin of the import (insert dialog vs timeline drop) for analytics purposes.</param>
        /// <param name="forVideoEditor">Whether the import is for the video editor.</param>
        /// <returns>The import result.</returns>
        public static VideoImportResult Import(string file, IEncodingPackage encodingPackage = null, IWin32Window owner = null,
            int projectWidth = 0, int projectHeight = 0, VideoImportSource importSource = VideoImportSource.Insert, bool forVideoEditor = false)
        {
            // The wait cursor is set here and is not reset in this method.
            Cursor.Current = Cursors.WaitCursor;

            // Find the asset type associated with this video to understand how to import it.
            var assetType = AssetTypeCalculator.ExtractAssetType(file);

            // Get media information about the video.
            var mediaContainer = MediaInfoReader.ReadMediaInfo(file);

            // Identify reported file size.
            var fileInfo = File.Exists(file) ? new FileInfo(file) : null;

            // Determines how the video can be used within the application.
            var supported = new VideoSupportCalculator(assetType, mediaContainer, fileInfo);

            // Publish-dialog imports are not tracked.
            if (importSource != VideoImportSource.PublishDialog)
                VideoImportAnalytics.TrackImport(importSource, supported);

            // Prepare the video import result.
            var importResult = new VideoImportResult
            {
                Video = new VideoImportAsset
                {
                    AssetType = assetType,
                    EncodingPackage = encodingPackage,
                    InputFilePath = file,
                    OutputFilePath = file
                }
            };

            // Reject invalid videos.
            if (mediaContainer.Duration == TimeSpan.Zero || !mediaContainer.HasVideo)
            {
                // A zero duration or no video stream rejects the file before any encoding, for
                // example an audio-only file.
                importResult.Success = false;
                return importResult;
            }

            // Do not promote Large Media files automatically.
            // The user must make this choice themselves.
            if (assetType == AssetType.LargeMedia)
            {
                // Large media is accepted as is, with no re-encode and no size cap, and the output
                // path stays the input path.
                importResult.Success = true;
                return importResult;
            }

            // Lock in the dialog owner
            owner ??= MainForm;

            // Time the encoding process should trim to.
            var trimMilliseconds = encodingPackage?.HiddenTrimMilliseconds ?? 0;

            // The project's maximum dimensions.
            var maxSize = new System.Drawing.Size(projectWidth, projectHeight);
            // Zero width and height mean the caller gave no size, so the current project size is
            // used when a project is open.
            if (maxSize.IsEmpty && Project != null)
                maxSize = Project.Size;

            // Re-encode anything that won't play back on iPhone 4S and up, as well as large MP4 files
            // at or above the re-encode threshold when that feature is available.
            if (!supported.IsWidelySupportedMp4
                || (assetType == AssetType.LargeMp4
                    && supported.ByteCount >= LargeMp4ReencodeThresholdBytes
                    && Features.ReencodeLargeMp4Imports.IsAvailable()))
            {
                // The output is always MP4, trimmed from the package's hidden trim start and
                // limited to maxSize.
                var encodeResult = EncodeForImport(owner, ExportVideoFormat.H264MP4, importResult.Video.InputFilePath, trimMilliseconds, maxSize, mediaContainer);
                if (!encodeResult.Success)
                {
                    // Carries the cancel flag up so callers can tell a user cancel from an
                    // encoding failure.
                    importResult.Cancelled = encodeResult.Cancelled;
                    return importResult;
                }

                // After re-encoding the asset is always a LargeMp4 whatever type it started as,
                // and it points at the temp output file.
                importResult.Video.AssetType = AssetType.LargeMp4;
                importResult.Video.CompressedOnInsert = true;
                importResult.Video.OutputFilePath = encodeResult.OutputFilePath;
            }

            // Indicate the import was a success.
            importResult.Success = true;

            return importResult;
        }
    }
}
