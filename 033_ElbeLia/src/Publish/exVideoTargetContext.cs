/*
 * Publishes a project to MP4. The base publish writes an HTML5 player into a temporary folder. An
 * external capture process then records that page into a temporary video. Audio and metadata are
 * muxed in, and the result, with an optional WebVTT captions file, is moved into the user's chosen
 * folder. PerformPostProcessing chooses between a single encode and one encode per language, and
 * during each Encode call the captureProcess field holds the running capture so Cancel and
 * CancelCapture can kill it. All encodes share one Encoding progress section, each language taking
 * an equal slice of the total slide time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
// ReSharper disable StringLiteralTypo, IdentifierTypo, CommentTypo
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.Configuration;
using Zaldaren.Design.Publish.MP4;
using Zaldaren.Design.Publish.MP4.Audio;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Player;
using Zaldaren.Progress;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Translation;
using Serilog;
using Zaldaren;

namespace ElbeLia.Publish
{
    public sealed class exVideoTargetContext : TargetContext
    {
        /// <summary>
        /// Raised just before the capture process is launched, once per Encode call that gets past
        /// the debug HTML5 branch.
        /// </summary>
        internal event EventHandler CaptureStarting;
        /// <summary>
        /// Forwards each progress report from the capture process unchanged; the pair holds the
        /// captured time within the current step and a text value that is also passed on to the
        /// progress reporter.
        /// </summary>
        internal event EventHandler<EventArgs<TimeSpan, string>> CaptureProgressReported;
        /// <summary>
        /// Raised from a finally block after the launch and wait, so it fires even when the launch
        /// fails or the wait throws.
        /// </summary>
        internal event EventHandler CaptureCompleted;
        /// <summary>
        /// The Encoding section runs from 0 to this value; capture progress is capped below it to
        /// leave room for the later steps.
        /// </summary>
        private const int PostProcessingProgressCompleteValue = 100;
        /// <summary>
        /// Slice of the 0 to 100 scale held back from video capture progress in every encode.
        /// </summary>
        private const int VideoEncodingOverrunProgressBuffer = 5; 
        /// <summary>
        /// Further slice held back only when the project has audio blocks, for building the audio
        /// track.
        /// </summary>
        private const int AudioTrackBuildingProgressPortion = 10;
        /// <summary>
        /// Publish data from the most recent Encode call; with several languages it ends up holding
        /// the last language encoded, and it is set before capture, so it is set even if that
        /// encode later fails.
        /// </summary>
        internal ProjectPublishData LastProjectPublishData { get; private set; }

        public override InProductContentId? InProductContentId => Zaldaren.InProductContentId.PublishToVideo;

        public override bool SupportsPublishFormats => false;

        public override bool ExposesPlayerOptions => false;

        /// <summary>
        /// Path of the player page for the single-language case, or null when that file does not
        /// exist; under DebugHTML5Only it looks in the user's output folder instead of the
        /// temporary folder.
        /// </summary>
        private string Html5Path
        {
            get
            {
                var path = Path.Combine(PublishTargets.DebugHTML5Only ? this.GetFolderName(UserSelectedOutputFolder) : this.GetFolderName(Folder), StockResources.GetString("PublishContent") + ".html");
                if (!File.Exists(path))
                    return null;
                return path;
            }
        }

        /// <summary>
        /// Same lookup as Html5Path, but inside a subfolder named after the language when one is
        /// given; a null language gives the same path as Html5Path.
        /// </summary>
        private string GetHtml5PathForLanguage(ILanguage language)
        {
            var path = PublishTargets.DebugHTML5Only ? this.GetFolderName(UserSelectedOutputFolder) : this.GetFolderName(Folder);
            
            if (language != null)
                path = Path.Combine(path, language.Name);

            path = Path.Combine(path, StockResources.GetString("PublishContent") + ".html");
            if (!File.Exists(path))
                return null;

            return path;
        }

        /// <summary>
        /// The folder picked in the publish UI; final MP4 and captions files are written under it.
        /// </summary>
        private string UserSelectedOutputFolder => UI.Folder;

        Mp4CaptureProcess captureProcess;
        string folder;

        /// <summary>
        /// The getter creates a temporary folder on first use and caches it in the field, so player
        /// pages and intermediate videos go there; the setter hands its value to the base class,
        /// while the getter keeps returning the cached field.
        /// </summary>
        public override string Folder
        {
            get
            {
                if (!string.IsNullOrEmpty(folder))
                    return folder;

                return folder = PathHelper.GetTempFolder().FullName;
            }
            set => base.Folder = value;
        }
        
        /// <summary>
        /// Final video path for single-language output, named from the project title; Encode moves
        /// the muxed file here.
        /// </summary>
        private string OutputFile => Path.Combine(this.GetFolderName(UserSelectedOutputFolder), Project.GetFileNameFromTitle() + ".mp4");
        /// <summary>
        /// Captions path next to OutputFile with the WebVTT default extension, the same name
        /// PublishClosedCaptionsFile produces by changing the video's extension.
        /// </summary>
        private string OutputClosedCaptionsFile => Path.Combine(this.GetFolderName(UserSelectedOutputFolder), Project.GetFileNameFromTitle() + new WebVttClosedCaptionsFormat().DefaultFileExtension);

        /// <summary>
        /// Per-language output goes to a subfolder named after the language, holding a title-named
        /// .mp4.
        /// </summary>
        private string GetOutputFileForLanguage(ILanguage language) => Path.Combine(this.GetFolderName(UserSelectedOutputFolder), language.Name, Project.GetFileNameFromTitle() + ".mp4");

        private string GetClosedCaptionsFileForLanguage(ILanguage language) => Path.Combine(this.GetFolderName(UserSelectedOutputFolder), language.Name, Project.GetFileNameFromTitle() + new WebVttClosedCaptionsFormat().DefaultFileExtension);

        public exVideoTargetContext()
        {
            // The HTML5 player and its launch page, written for the MP4 capture.
            Parts = PlayerParts.Html5 | PlayerParts.HtmlPlayer | PlayerParts.MP4;
        }
        
        /// <summary>
        /// After the base cancel, kills any capture still running so the blocking wait in Encode
        /// returns.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            captureProcess?.Kill();
            this.Logger.Information("Publish to MP4 cancelled by user");
        }
        
        /// <summary>
        /// Cancels through OnCancel rather than the base Cancel, then kills the capture; outside
        /// Encode captureProcess is null, so only the cancel and the log happen.
        /// </summary>
        internal void CancelCapture()
        {
            OnCancel(this, EventArgs.Empty);
            captureProcess?.Kill();
            this.Logger.Warning("Publish to MP4 capture cancelled");
        }
        
        /// <summary>
        /// Opens the result with the shell's default handler: the player page in debug mode, the
        /// first listed file when languages go to separate folders, otherwise the single MP4. The
        /// returned Process is disposed at once while the opened program keeps running.
        /// </summary>
        public override void View(IList<string> files, ILanguage language = null)
        {
            var info = new ProcessStartInfo { UseShellExecute = true };

            if (PublishTargets.DebugHTML5Only)
                info.FileName = Html5Path;
            else if (Features.Localization.IsAvailable() && UI.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
                info.FileName = files.FirstOrDefault();
            else
                info.FileName = OutputFile;

            using (Process.Start(info))
            { }
        }
        
        /// <summary>
        /// Replaces the file list with the outputs this target writes: each language's MP4 plus its
        /// captions file when that file exists on disk, or the single MP4 plus its captions. In
        /// DebugHTML5Only mode the arguments are returned untouched.
        /// </summary>
        public override PublishArgs GetPublishArgs(PublishArgs args)
        {
            if (!PublishTargets.DebugHTML5Only)
            {
                // Clearing first means only the files added below are listed.
                args.Files.Clear();

                if (args.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
                {
                    args.OutputFolder = GetFolderName(UserSelectedOutputFolder);
                    
                    foreach (var language in args.Languages)
                    {
                        args.Files.Add(this.GetOutputFileForLanguage(language));
                        var closedCaptionsFile = this.GetClosedCaptionsFileForLanguage(language);
                        if (File.Exists(closedCaptionsFile))
                            args.Files.Add(closedCaptionsFile);
                    }
                }
                else
                {
                    args.Files.Add(OutputFile);
                    if (File.Exists(OutputClosedCaptionsFile))
                        args.Files.Add(OutputClosedCaptionsFile);
                }
            }

            return args;
        }

        /// <summary>
        /// The default folder passed in is replaced by the user's output folder, so actions point
        /// where the MP4 lands rather than at the temporary folder.
        /// </summary>
        protected override void UpdateActions(IList<Zaldaren.Windows.Forms.Publishing.IPublishAction> actions, string title, string defaultFolder) =>
            base.UpdateActions(actions, title, this.GetFolderName(UserSelectedOutputFolder));

        protected override IPlayerPublishSettings CreatePublishSettingsOverride() =>
            new VideoTargetPublishSettings(PlayerContentProvider);
        
        /// <summary>
        /// Runs one capture and post-processing pass. It builds publish data from the player files
        /// in folder, records html5Path into a temporary MP4, muxes audio and metadata, and moves
        /// the result to outputFile. encodeStep is zero-based and encodeStepCount is the number of
        /// passes, which places this pass within the shared progress. It returns false on cancel,
        /// also marking args, or on any exception, which is logged and shown; otherwise it returns
        /// true.
        /// </summary>
        bool Encode(IProgressProvider<PublishProgressSectionId> progressProvider, bwContent content, PublishArgs args, string folder, string html5Path, string outputFile, int encodeStep = 0, int encodeStepCount = 1)
        {
            try
            {
                var projectPublishData = ProjectPublishDataBuilder.GetProjectPublishData(folder, content, Project);
                LastProjectPublishData = projectPublishData;

                // A unique name inside the step's working folder, so passes for different
                // languages never share a temporary video.
                var tempVideoFile = Path.Combine(folder, GetTempFileName(".mp4"));
                this.Logger.Information(
                    "Prepared project publish data for MP4 encode step {EncodeStep}/{EncodeStepCount} Project {ProjectTitle} TempVideo {TempVideoFile} TotalSlideDurationMs {TotalSlideDurationMs}",
                    encodeStep + 1,
                    encodeStepCount,
                    Project.Title,
                    tempVideoFile,
                    projectPublishData.TotalSlideDurationMs);

                // Debug mode replaces the output folder's contents with a copy of the working
                // folder, deletes the working folder and skips capture entirely.
                if (PublishTargets.DebugHTML5Only)
                {
                    this.Logger.Information("Debug HTML5 only mode active; copying temp folder {TempFolder} to output {OutputFolder} and skipping MP4 encoding", folder, this.GetFolderName(UserSelectedOutputFolder));
                    var outputFolder = this.GetFolderName(UserSelectedOutputFolder);
                    DirectoryUtils.TryEmptyDirectory(outputFolder);
                    DirectoryUtils.Copy(folder, outputFolder);
                    DirectoryUtils.TryDeleteDirectory(folder);
                    return true;
                }

                // A PublishTargets.ProjectSize value takes precedence over the project's own size.
                var outputVideoSize = CalculateVideoSize(PublishTargets.ProjectSize ?? Project.Size);

                this.Logger.Information(
                    "Calculated video size {Width}x{Height} for project size override {ProjectWidth}x{ProjectHeight}",
                    outputVideoSize.Width,
                    outputVideoSize.Height,
                    Project.Size.Width,
                    Project.Size.Height);
                
                this.Logger.Information(
                    "Launching MP4 capture process Step {EncodeStep}/{EncodeStepCount} Html5Path {Html5Path} Quality {VideoQuality} FrameSize {FrameWidth}x{FrameHeight}",
                    encodeStep + 1,
                    encodeStepCount,
                    html5Path,
                    PublishTargets.MediaQuality.VideoQuality,
                    outputVideoSize.Width,
                    outputVideoSize.Height);
                
                using (captureProcess = new Mp4CaptureProcess(html5Path, tempVideoFile, outputVideoSize, PublishTargets.MediaQuality.VideoQuality))
                {
                    var hasAudio = projectPublishData.AudioBlocks.Any();

                    // Caps capture progress: 100 - 5 - 10 = 85 with audio, 100 - 5 = 95 without,
                    // leaving the rest for muxing and completion.
                    var maxProgressValue = PostProcessingProgressCompleteValue - VideoEncodingOverrunProgressBuffer - (hasAudio ? AudioTrackBuildingProgressPortion : 0);

                    // The total duration spans all passes: a 60 000 ms project published in 3
                    // languages gives 180 s.
                    var progressReporter = new VideoEncodingProgressReporter(progressProvider,
                        TimeSpan.FromMilliseconds(projectPublishData.TotalSlideDurationMs * encodeStepCount),
                        maxProgressValue, content);

                    this.Logger.Information(
                        "Initialized progress reporter HasAudio {HasAudio} AudioBlockCount {AudioBlockCount} MaxProgressValue {MaxProgressValue}",
                        hasAudio,
                        projectPublishData.AudioBlocks.Count,
                        maxProgressValue);
                    // Each report adds the time of earlier passes: in pass index 1 of that example
                    // a capture time of 20 s is reported as 80 s overall, with the raw 20 s passed
                    // alongside.
                    captureProcess.ProgressReported += (sender, eventArgs) =>
                    {
                        CaptureProgressReported?.Invoke(this, eventArgs);
                        progressReporter.UpdateEncodingProgress(eventArgs.Item1 + TimeSpan.FromMilliseconds(projectPublishData.TotalSlideDurationMs * encodeStep),
                            eventArgs.Item1, eventArgs.Item2);
                    };

                    progressProvider.SetDescription(Resources.PreparingToEncodeVideo);
                    // Resets the Encoding section to 0 of 100 before launch.
                    progressProvider.UpdateProgress(PublishProgressSectionId.Encoding, 0, PostProcessingProgressCompleteValue);

                    CaptureStarting?.Invoke(this, EventArgs.Empty);
                    try
                    {
                        // A failed launch throws so the outer catch logs it, shows the error and
                        // returns false.
                        if (!captureProcess.Launch())
                            throw new InvalidOperationException("Unable to launch MP4 capture process.");

                        this.Logger.Information(
                            "Capture process launched successfully for step {EncodeStep}/{EncodeStepCount}",
                            encodeStep + 1,
                            encodeStepCount);
                        this.Logger.Information("Waiting for capture process to finish step {EncodeStep}/{EncodeStepCount}", encodeStep + 1, encodeStepCount);
                        // Blocks until the capture exits or is killed by Cancel or CancelCapture.
                        captureProcess.WaitForExit();
                    }
                    finally
                    {
                        CaptureCompleted?.Invoke(this, EventArgs.Empty);
                    }

                    this.Logger.Information(
                        "Capture process exited with code {ExitCode} for step {EncodeStep}/{EncodeStepCount}",
                        captureProcess.ExitCode,
                        encodeStep + 1,
                        encodeStepCount);
                    // Cancelled is read after the wait, so a cancel during capture skips all
                    // post-processing.
                    if (!Cancelled)
                    {
                        // Exit code -1 throws here; exit code 1 shows a warning and
                        // post-processing continues.
                        CheckProcessExitCode();

                        this.Logger.Information("Post-processing started HasAudio {HasAudio} TempVideo {TempVideoFile}", hasAudio, tempVideoFile);
                        var audioTrackProgressDescription = hasAudio ? Resources.AddingAudioTrack : Resources.AddingVideoMetadata;
                        progressProvider.SetDescription(audioTrackProgressDescription);

                        // The capture's timings file beside the temp video supplies the actual
                        // timings, which replace the planned ones before the muxer places audio.
                        var timingsFile = MediaFileHelpers.GetMediaTimingsFilePath(tempVideoFile);
                        projectPublishData.UpdateCapturedTiming(timingsFile);

                        this.Logger.Information("Updated captured timings using timings file for temp video {TempVideoFile}", tempVideoFile);

                        using (var muxer = new AudioMuxer())
                        {
                            this.Logger.Information(
                                "Muxing audio data HasAudio {HasAudio} AudioBlockCount {AudioBlockCount}",
                                hasAudio,
                                projectPublishData.AudioBlocks.Count);
                            // The muxer takes the publish data, media quality, title and
                            // description and returns the path of the file it produced; when that
                            // file does not exist, only a warning is logged and the method carries
                            // on.
                            var finalFile = muxer.MuxAudioData(projectPublishData, PublishTargets.MediaQuality, tempVideoFile, Project.Title, Project.Description);
                            if (File.Exists(finalFile))
                            {
                                // Any existing file at the output path is replaced, and the
                                // directory is created first because a per-language subfolder need
                                // not exist yet.
                                PathHelper.ThrowIfPathIsTooLong(outputFile);
                                FileHelper.TryDelete(outputFile);
                                Directory.CreateDirectory(Path.GetDirectoryName(outputFile));
                                File.Move(finalFile, outputFile);
                                // Captions are built against the temp video path and named after
                                // outputFile, after the move has put the video in place.
                                PublishClosedCaptionsFile(projectPublishData, tempVideoFile, outputFile);
                                this.Logger.Information(
                                    "Final MP4 written to {OutputFile} HasAudio {HasAudio}", outputFile, hasAudio);
                            }
                            else
                                this.Logger.Warning("Muxing produced no video file for temp video {TempVideoFile}", tempVideoFile);
                        }
                    }
                    else
                    {
                        this.Logger.Warning(
                            "Encoding cancelled before post-processing step {EncodeStep}/{EncodeStepCount}",
                            encodeStep + 1,
                            encodeStepCount);
                        // Marks the whole publish as cancelled and returns false so
                        // PerformPostProcessing stops before later languages.
                        args.Success = false;
                        args.Cancelled = true;
                        return false;
                    }

                    // Only the last pass completes the section, so the bar does not jump to full
                    // between languages.
                    if (encodeStep == encodeStepCount - 1)
                    {
                        progressProvider.SetSectionComplete(PublishProgressSectionId.Encoding);
                        this.Logger.Information(
                            "Encoding section complete for final step {EncodeStep}/{EncodeStepCount}",
                            encodeStep + 1,
                            encodeStepCount);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Every exception, including those from a failed launch and from
                // CheckProcessExitCode, ends here: it is logged, shown in a message box and
                // reported as false.
                this.Logger.Error(ex, "Unexpected error publishing to MP4");
                MessageBoxEx.ShowError(Resources.UnexpectedErrorPublishingToMp4);
                return false;
            }
            finally
            {
                this.Logger.Information(
                    "Encode cleanup started for step {EncodeStep}/{EncodeStepCount} TempVideoFileRemoved {Removed}",
                    encodeStep + 1,
                    encodeStepCount,
                    this.captureProcess == null);
                // The using block has already disposed the process; clearing the field means a
                // later Cancel or CancelCapture finds nothing to kill.
                captureProcess = null;
            }
        }

        /// <summary>
        /// Per-language encoding applies when languages go to separate folders and there is more
        /// than one language, or the only one is not the primary language. Each language then uses
        /// its own content, its own working subfolder and player page, and its own output
        /// subfolder. Reading Languages[0] requires at least one language whenever the count is not
        /// above one.
        /// </summary>
        protected override bool PerformPostProcessing(IProgressProvider<PublishProgressSectionId> progressProvider, bwContent content, PublishArgs args)
        {
            var folder = this.GetFolderName(Folder);

            if (args.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders
                && (args.Languages.Count > 1 || !args.Languages[0].Equals(Project.Languages.PrimaryLanguage)))
            {
                var encodeStep = 0;
                var encodeStepCount = args.Languages.Count;
                this.Logger.Information(
                    "Starting multi-culture MP4 encode for {CultureCount} cultures PrimaryLanguage {PrimaryLanguage}",
                    encodeStepCount,
                    Project.Languages.PrimaryLanguage.Name);

                foreach (var language in args.Languages)
                {
                    var languageContent = args.GetContentForLanguage(language);
                    this.Logger.Information(
                        "Beginning culture encode {CultureName} step {EncodeStep}/{EncodeStepCount}",
                        language.Name,
                        encodeStep + 1,
                        encodeStepCount);

                    // encodeStep++ passes 0, 1, 2 and so on and leaves the one-based number in
                    // encodeStep for the warning below; the first failed or cancelled language
                    // stops the loop.
                    if (!this.Encode(progressProvider, languageContent, args, Path.Combine(folder, language.Name), GetHtml5PathForLanguage(language), GetOutputFileForLanguage(language), encodeStep++, encodeStepCount))
                    {
                        this.Logger.Warning(
                            "Culture encode failed or cancelled {CultureName} step {EncodeStep}/{EncodeStepCount}",
                            language.Name,
                            encodeStep,
                            encodeStepCount);
                        return false;
                    }
                }

                this.Logger.Information("All culture encodes complete CultureCount {CultureCount}", encodeStepCount);
                return true;
            }

            this.Logger.Information("Performing single-culture MP4 encode TargetFolder {Folder} HtmlPathExists {HtmlPathExists}", folder, Html5Path != null);
            // A single pass with the default step 0 of 1, so this pass also completes the Encoding
            // section.
            return this.Encode(progressProvider, content, args, folder, Html5Path, OutputFile);
        }

        /// <summary>
        /// Writes a WebVTT file next to the output video when the publish data has captions;
        /// nothing is written if there are none or the builder returns a blank path.
        /// </summary>
        private void PublishClosedCaptionsFile(ProjectPublishData projectPublishData, string tempVideoFilePath, string outputFile)
        {
            if (!projectPublishData.HasCaptions)
            {
                this.Logger.Information(
                    "No captions present for temp video {TempVideoFile}; skipping captions publish",
                    tempVideoFilePath);
                return;
            }

            var captionsFormat = new WebVttClosedCaptionsFormat();
            var consolidatedCaptionsBuilder = new ConsolidatedCaptionsBuilder(
                captionsFormat,
                new StreamWriterFactory(),
                new StreamReaderFactory(),
                Zaldaren.Configuration.Instances.ProductInformation);
            var consolidatedCaptionsFile = consolidatedCaptionsBuilder.Build(projectPublishData, tempVideoFilePath);
            if (string.IsNullOrWhiteSpace(consolidatedCaptionsFile))
                return;

            // Title.mp4 becomes Title with the WebVTT default extension, matching
            // OutputClosedCaptionsFile in the single-language case.
            var outputCaptionsFile = Path.ChangeExtension(outputFile, captionsFormat.DefaultFileExtension);
            PathHelper.ThrowIfPathIsTooLong(outputCaptionsFile);
            // An older captions file is removed before the move so the new one can take its name.
            FileHelper.TryDelete(outputCaptionsFile);
            FileHelper.TryMove(consolidatedCaptionsFile, outputCaptionsFile);
            this.Logger.Information(
                "Published captions file {CaptionsFile} Format {CaptionsFormat}",
                outputCaptionsFile,
                captionsFormat.DefaultFileExtension);
        }

        /// <summary>
        /// Builds the name from a unique key made from a fresh Guid, plus the given extension such
        /// as .mp4.
        /// </summary>
        private string GetTempFileName(string extension) => CommonUtils.GetUniqueKey(Guid.NewGuid()) + extension;
        
        /// <summary>
        /// Reads the exit code of the capture that just finished, so it must run before
        /// captureProcess is cleared: -1 is fatal, 1 means a duration or size limit was hit and the
        /// user is warned, and any other code passes.
        /// </summary>
        private void CheckProcessExitCode()
        {
            if (captureProcess.ExitCode == -1)
            {
                this.Logger.Error("MP4 capture process failed with exit code {ExitCode}", captureProcess.ExitCode);
                throw new InvalidOperationException("MP4 publishing capture process failed with exit code: " + captureProcess.ExitCode);
            }

            if (captureProcess.ExitCode == 1)
            {
                this.Logger.Warning("MP4 capture process reached max duration or size ExitCode {ExitCode}", captureProcess.ExitCode);
                MessageBoxEx.ShowWarning(Resources.MaxVideoSizeOrDurationReached);
            }
        }

        /// <summary>
        /// Rounds each odd dimension up by one and keeps even ones: 1023 x 767 becomes 1024 x 768,
        /// while 1280 x 720 stays the same.
        /// </summary>
        private static Size CalculateVideoSize(Size projectSize)
        {
            var width = projectSize.Width;
            var height = projectSize.Height;

            if (projectSize.Width % 2 != 0)
                width += 1;

            if (projectSize.Height % 2 != 0)
                height += 1;

            return new Size(width, height);
        }
    }
}
