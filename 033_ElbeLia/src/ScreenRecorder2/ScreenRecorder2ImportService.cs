using System.Drawing;
using System.Windows.Media;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.ScreenRecorder.Model;
using ElbeLia.Properties;
using Zaldaren.Timeline;
using Zaldaren.Undo;
using Zaldaren.Video.Encoder;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.IO;

namespace ElbeLia.ScreenRecorder2;

// Places a finished Screen Recorder 2 recording into the project: it is added to the Media Library
// and optionally placed on a new or the current slide, or just saved to the library.
internal sealed class ScreenRecorder2ImportService : IScreenRecorder2ImportService
{
    private const int SessionFolderDeleteAttempts = 3;

    private static readonly ILogger Logger = Loggers.Capture;
    private static readonly TimeSpan SessionFolderDeleteRetryDelay = TimeSpan.FromMilliseconds(250);
    private static readonly Size MaxPosterSize = new Size(1920, 1080);

    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly IScreenRecorder2ImportPrompt importPrompt;
    private readonly IErrorReporter errorReporter;
    private readonly IStandardAnalytics standardAnalytics;

    public ScreenRecorder2ImportService(
        JoinableTaskFactory joinableTaskFactory,
        IScreenRecorder2ImportPrompt importPrompt,
        IErrorReporter errorReporter,
        IStandardAnalytics standardAnalytics)
    {
        this.joinableTaskFactory = joinableTaskFactory;
        this.importPrompt = importPrompt;
        this.errorReporter = errorReporter;
        this.standardAnalytics = standardAnalytics;
    }

    /// <summary>
    /// Saves the recording to the Media Library and, when the user chose to insert it, places it on a new or the
    /// current slide. A discard saves nothing.
    /// </summary>
    public async Task<ScreenRecorder2ImportDecision> ImportAsync(RecordingCompletedArgs args, Guid hostSessionId)
    {
        // The video must exist before the prompt is shown, so the user is never asked about a
        // missing file.
        if (string.IsNullOrWhiteSpace(args.VideoPath) || !File.Exists(args.VideoPath))
        {
            throw new FileNotFoundException("The recorded video file could not be found.", args.VideoPath);
        }

        await joinableTaskFactory.SwitchToMainThreadAsync();
        var decision = importPrompt.Ask(args);
        // The review is tracked for every decision, discard included, before anything is added.
        TrackReviewed(decision, hostSessionId);

        if (decision.Action != ScreenRecorder2ImportAction.Discard)
        {
            var asset = decision.Action == ScreenRecorder2ImportAction.Insert
                ? Insert(args, decision.Choice)
                : SaveForLater(args, decision.Choice);

            if (asset == null)
            {
                // The file check runs off the UI thread, and the prompt is shown back on the main
                // thread; the prompt is told whether the recorded video still exists so it can
                // describe why nothing was added.
                await TaskScheduler.Default;
                bool importedVideoExists = File.Exists(args.VideoPath);
                await joinableTaskFactory.SwitchToMainThreadAsync();
                await importPrompt.ShowNotAddedAsync(args.VideoPath, importedVideoExists).ConfigureAwait(false);
                return decision;
            }

            string importedVideoPath = asset.WorkingFilename;

            await TaskScheduler.Default;
            // The session folder is deleted only after the log and screenshots were copied out of
            // it; when the copy fails the method returns here and leaves the folder on disk, so
            // nothing is lost.
            if (!await CopySidecarAssetsSafelyAsync(args, importedVideoPath).ConfigureAwait(false))
            {
                return decision;
            }
        }

        await TaskScheduler.Default;
        await DeleteSessionFolderAsync(args.SessionFolderPath, SessionFolderDeleteRetryDelay).ConfigureAwait(false);

        return decision;
    }

    internal async Task DeleteSessionFolderAsync(string sessionFolderPath, TimeSpan retryDelay)
    {
        // Only folders recognised as recording session folders are ever deleted recursively, so an
        // unexpected path in the arguments removes nothing.
        if (!RecordingSessionFolders.IsSessionFolder(sessionFolderPath))
        {
            return;
        }

        int attempt = 1;
        while (Directory.Exists(sessionFolderPath))
        {
            try
            {
                Directory.Delete(sessionFolderPath, recursive: true);
            }
            catch (Exception ex) when ((ex is IOException || ex is UnauthorizedAccessException) && attempt < SessionFolderDeleteAttempts)
            {
                await Task.Delay(retryDelay).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logger.LogWarning(ex, "Deleting the Screen Recorder 2 session folder {SessionFolderPath} failed.", sessionFolderPath);
                await errorReporter.SendSilentlyAsync(ex).ConfigureAwait(false);
                return;
            }

            // The attempt counter rises only after a failed delete is retried; a successful delete
            // ends the loop through the Directory.Exists check.
            attempt++;
        }
    }

    // Inserts a recording that is already in the Media Library. A missing file or a failed insert throws.
    public async Task InsertExistingAsync(IVideoAsset asset)
    {
        var project = ProjectProvider.Current;
        var recordingName = AssetName(asset);

        await TaskScheduler.Default;

        // A recording already in the library carries no RecordingCompletedArgs, so it is probed for dimensions, length and a poster here.
        if (asset.IsMissing)
        {
            throw new FileNotFoundException("The screen recording's video file is missing.", asset.WorkingFilename);
        }

        var (args, poster) = DescribeExisting(asset.WorkingFilename, recordingName);

        await joinableTaskFactory.SwitchToMainThreadAsync();
        // The project may have been closed or switched while the file was probed off the UI
        // thread; the prompt is then skipped and nothing is inserted.
        if (ProjectProvider.Current != project)
        {
            return;
        }

        var choice = importPrompt.AskToInsert(args, poster);
        // A null choice means the user cancelled, which is not an error; only a failed placement
        // throws.
        if (choice is not null && !Place(asset, choice))
        {
            throw new InvalidOperationException("Could not add the screen recording to a slide.");
        }
    }

    // Reads the video's pixel dimensions and duration and renders a poster that fits within MaxPosterSize.
    private static (RecordingCompletedArgs Args, ImageSource? Poster) DescribeExisting(string videoPath, string? recordingName)
    {
        var mediaInfo = MediaInfoReader.ReadMediaInfo(videoPath);
        var videoStream = mediaInfo.VideoStreams.FirstOrDefault();
        var size = videoStream?.Size ?? Size.Empty;
        var args = new RecordingCompletedArgs
        {
            VideoPath = videoPath,
            RecordingName = recordingName,
            Width = size.Width,
            Height = size.Height,
            DurationSeconds = mediaInfo.Duration.TotalSeconds,
        };

        // With no video stream the size is empty and no poster is rendered, so the poster is null.
        using var videoThumbnail = size.IsEmpty ? null : ThumbnailGenerator.GetVideoThumbnail(videoPath, ScreenRecorder2FrameSize.FitWithin(size, MaxPosterSize));
        // The thumbnail is converted before the using scope disposes it.
        return (args, videoThumbnail?.ToBitmapImage());
    }

    // Adds the recording to the Media Library and places it on a slide. Returns the created asset, or null when the
    // recording couldn't be added. When placing fails, the recording is kept in the library instead.
    private IVideoAsset? Insert(RecordingCompletedArgs args, ScreenRecorder2ImportChoice choice)
    {
        var project = ProjectProvider.Current;

        // The asset set is captured before AddRecording so KeepInLibrary can tell a de-duplicated
        // existing asset from a newly added one.
        var existingAssets = ExistingAssets(project?.Assets);
        var asset = AddRecording(args, choice);
        if (asset is null)
        {
            return null;
        }

        PlaceOrKeepInLibrary(
            () => Place(asset, choice),
            () =>
            {
                using var group = project?.UndoManager?.BeginUndoGrouping(Resources.SaveRecordingDialogTitle);
                KeepInLibrary(asset, existingAssets, project?.Assets, group);
            });
        return asset;
    }

    // A failure while placing the recording is logged and reported silently; the recording is then kept in the Media Library.
    internal void PlaceOrKeepInLibrary(Func<bool> place, Action keepInLibrary)
    {
        try
        {
            if (place())
            {
                return;
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Placing the Screen Recorder 2 recording on a slide failed.");
            errorReporter.SendSilentlyAsync(ex).Forget();
        }

        keepInLibrary();
        importPrompt.ShowSavedToMediaLibrary();
    }

    // Places the recording on a new or the current slide inside a single undo grouping. Returns false when nothing was placed
    // so the caller keeps the recording in the library instead.
    private bool Place(IVideoAsset asset, ScreenRecorder2ImportChoice choice)
    {
        // The current slide is read before the undo grouping starts and before any slide is
        // created, so a new slide selected by CreateSlide cannot be mistaken for it.
        var existingSlide = choice.Destination == ScreenRecorder2ImportDestination.CurrentSlide ? ProjectProvider.CurrentSlideBase : null;
        using var group = ProjectProvider.Current?.UndoManager?.BeginUndoGrouping(Resources.InsertRecording);
        return Place(
            asset,
            choice,
            () => existingSlide ?? CreateSlide(choice),
            existingSlide,
            group,
            MovieCommand.AddVideoToSlide);
    }

    internal bool Place(
        IVideoAsset asset,
        ScreenRecorder2ImportChoice choice,
        Func<ISlideBase?> resolveSlide,
        ISlideBase? existingSlide,
        IUndoGroup? undoGroup,
        Func<IVideoAsset, ISlideBase, IShape?> addVideo)
    {
        var placed = false;

        try
        {
            var slide = resolveSlide();
            if (slide is not null)
            {
                // Slide shapes are recorded before the video is added, so rolling back the
                // grouping also removes a partly added video.
                undoGroup?.Add(slide.Shapes);

                var video = addVideo(asset, slide);
                if (video is not null)
                {
                    // The asset's own name wins over the name typed in the prompt, since adding
                    // may have renamed or de-duplicated it.
                    NameForRecording(video, slide, existingSlide, AssetName(asset) ?? choice.RecordingName);
                    placed = true;
                }
            }
        }
        finally
        {
            // Rollback runs on every path that placed nothing, including an exception from
            // resolveSlide or addVideo, which still propagates to the caller.
            if (!placed)
            {
                undoGroup?.Rollback();
            }
        }

        return placed;
    }

    // "Save recording for later": adds the recording to the Media Library without placing it on a slide, in one undo step.
    private static IVideoAsset? SaveForLater(RecordingCompletedArgs args, ScreenRecorder2ImportChoice choice)
    {
        var project = ProjectProvider.Current;

        using var group = project?.UndoManager?.BeginUndoGrouping(Resources.SaveRecordingDialogTitle);
        return SaveForLater(
            project?.Assets,
            group,
            () => AddRecording(args, choice));
    }

    internal static IVideoAsset? SaveForLater(IAssets? assets, IUndoGroup? undoGroup, Func<IVideoAsset?> addRecording)
    {
        var existingAssets = ExistingAssets(assets);
        var asset = addRecording();
        KeepInLibrary(asset, existingAssets, assets, undoGroup);
        return asset;
    }

    // "Existing" is measured against the project BEFORE the recording is added: adding may de-duplicate onto an asset the project
    // already had, which then must not be added a second time.
    private static HashSet<Guid> ExistingAssets(IAssets? assets) =>
        assets?.Select(existing => existing.Guid).ToHashSet() ?? new HashSet<Guid>();

    private static void KeepInLibrary(IVideoAsset? asset, HashSet<Guid> existingAssets, IAssets? assets, IUndoGroup? undoGroup)
    {
        if (asset is not IMutableAsset mutableAsset)
        {
            return;
        }

        // An asset the project already had is recorded as its own history data; a new one is
        // recorded as an add, so undoing removes it from the library again.
        undoGroup?.Add(existingAssets.Contains(asset.Guid) ? asset as IHistoryData : new AddAssetHistoryData(assets, asset));
        // An earlier import date is kept; only an asset never imported gets the current time.
        if (!mutableAsset.IsImported)
        {
            mutableAsset.DateImported = DateTime.Now;
        }

        // Clearing these flags makes a hidden or deleted asset reappear in the Media Library even
        // when no slide uses it.
        mutableAsset.IsHiddenIfNotUsed = false;
        mutableAsset.IsDeleted = false;
    }

    // Adds the recording through the movie-from-file command and returns the first added asset.
    private static IVideoAsset? AddRecording(RecordingCompletedArgs args, ScreenRecorder2ImportChoice choice)
    {
        var assets = MovieCommand.AddVideoAssets(
            new[]
            {
                (args.VideoPath, choice.RecordingName),
            },
            Zaldaren.Design.Video.VideoImportSource.ScreenRecording,
            true,
            false);
        // Only the first asset is used, since exactly one file is passed; a null result means the
        // command added nothing.
        return assets?.FirstOrDefault();
    }

    private static RibbonMovieFromFileCommand MovieCommand =>
        (RibbonMovieFromFileCommand)Zaldaren.Design.Commands.Command.GetCommand("RibbonMovieFromFile");

    private void TrackReviewed(ScreenRecorder2ImportDecision decision, Guid hostSessionId)
    {
        var values = new Dictionary<string, object?>
        {
            ["host_session_id"] = hostSessionId.ToString("D"),
            ["review_outcome"] = ReviewOutcomeValue(decision.Action),
            ["recorded_again"] = decision.RecordAgain,
        };

        if (decision.Action == ScreenRecorder2ImportAction.Insert)
        {
            // The destination is reported only for inserts; save-for-later and discard have no
            // slide destination.
            values["import_destination"] = ImportDestinationValue(decision.Choice.Destination);
        }

        standardAnalytics.Track("Screen Recording Reviewed", values);
    }

    /// <summary>
    /// Any action other than insert or save-for-later, including discard, is reported as
    /// "discarded".
    /// </summary>
    private static string ReviewOutcomeValue(ScreenRecorder2ImportAction action) => action switch
    {
        ScreenRecorder2ImportAction.Insert => "inserted",
        ScreenRecorder2ImportAction.SaveForLater => "saved_for_later",
        _ => "discarded",
    };

    /// <summary>
    /// Any destination other than current slide or new scene is reported as "new_slide".
    /// </summary>
    private static string ImportDestinationValue(ScreenRecorder2ImportDestination destination) => destination switch
    {
        ScreenRecorder2ImportDestination.CurrentSlide => "current_slide",
        ScreenRecorder2ImportDestination.NewScene => "new_scene",
        _ => "new_slide",
    };

    // Copies the interaction log and the screenshots folder beside the imported video. A failure is logged and reported silently.
    internal async Task<bool> CopySidecarAssetsSafelyAsync(RecordingCompletedArgs args, string importedVideoPath)
    {
        try
        {
            CopySidecarAssets(args, importedVideoPath);
            return true;
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
        {
            Logger.LogError(ex, "Copying the Screen Recorder 2 sidecar assets from {SessionFolderPath} beside {ImportedVideoPath} failed.", args.SessionFolderPath, importedVideoPath);
            await errorReporter.SendSilentlyAsync(ex).ConfigureAwait(false);
            return false;
        }
    }

    /// <summary>
    /// Names the inserted video after the recording, and a new destination slide too; the "current slide" destination
    /// has no new slide to name.
    /// </summary>
    internal static void NameForRecording(IShape? video, ISlideBase slide, ISlideBase? existingSlide, string? recordingName)
    {
        if (string.IsNullOrWhiteSpace(recordingName))
        {
            return;
        }

        if (video is not null)
        {
            video.TypeName = recordingName;
        }

        // A slide given as the current-slide destination keeps its name; only a slide created for
        // the recording is renamed.
        if (existingSlide is null)
        {
            slide.SetName(recordingName);
        }
    }

    // The recording's name is the asset display name without its file extension.
    internal static string? AssetName(IAsset? asset)
    {
        var displayName = asset?.DisplayName;
        if (string.IsNullOrWhiteSpace(displayName))
        {
            return null;
        }

        // Example: display name "Demo.MP4" with extension ".mp4" gives "Demo"; a name without the
        // extension is returned unchanged.
        var extension = asset!.AssetFileExtension;
        return !string.IsNullOrEmpty(extension) && displayName.EndsWith(extension, StringComparison.OrdinalIgnoreCase)
            ? displayName[..^extension.Length]
            : displayName;
    }

    // Creates the new scene when one was chosen, then inserts a blank slide into the scene and selects it as the current slide.
    private static ISlide? CreateSlide(ScreenRecorder2ImportChoice choice)
    {
        // A new scene gets the chosen name; otherwise the chosen scene is used, falling back to
        // the current scene.
        var scene = choice.Destination == ScreenRecorder2ImportDestination.NewScene
            ? CreateScene(choice.NewSceneName)
            : choice.Scene ?? ProjectProvider.CurrentScene;
        if (scene is null || ProjectFile.Current is null)
        {
            // The project or scene creation was cancelled — keep the recording in the library instead.
            return null;
        }

        // The new slide goes after the selected slide only when that slide is in the receiving scene.
        var slide = new SlideInsertion(
                new FixedSelection<IScene>(scene),
                new FixedSelection<ISlide?>(InsertAfter(scene, ProjectProvider.CurrentSlide)))
            .Execute(new ProjectFileEvents(ProjectFile.Current), new BlankSlideSource())
            .FirstOrDefault();
        if (slide is not null)
        {
            // The new slide becomes the current slide so the user sees where the recording went.
            ProjectProvider.CurrentSlide = slide;
        }

        return slide;
    }

    // The slide after which the new slide goes: the given slide when it is in the scene about to receive the new slide,
    // otherwise none.
    internal static ISlide? InsertAfter(IScene scene, ISlide? currentSlide) =>
        ReferenceEquals(currentSlide?.Scene, scene) ? currentSlide : null;

    private static IScene? CreateScene(string name)
    {
        var scene = ProjectProvider.Current?.Scenes.New();
        if (scene is not null)
        {
            scene.Name = name;
        }

        return scene;
    }

    // Copies the interaction log and the session's screenshots folder next to the imported video.
    private static void CopySidecarAssets(RecordingCompletedArgs args, string importedVideoPath)
    {
        var destinationFolder = Path.GetDirectoryName(importedVideoPath);
        if (string.IsNullOrEmpty(destinationFolder))
        {
            return;
        }

        if (!string.IsNullOrWhiteSpace(args.InteractionLogPath) && File.Exists(args.InteractionLogPath))
        {
            var logDestination = Path.Combine(destinationFolder, Path.GetFileName(args.InteractionLogPath));
            // Files with the same name beside the video are overwritten, so re-importing into the
            // same folder replaces earlier sidecars.
            File.Copy(args.InteractionLogPath, logDestination, overwrite: true);
        }

        if (!string.IsNullOrWhiteSpace(args.SessionFolderPath) && Directory.Exists(args.SessionFolderPath))
        {
            var sourceScreenshotsFolder = Path.Combine(args.SessionFolderPath, "screenshots");
            if (Directory.Exists(sourceScreenshotsFolder))
            {
                var destinationScreenshotsFolder = Path.Combine(destinationFolder, "screenshots");
                CopyDirectory(sourceScreenshotsFolder, destinationScreenshotsFolder);
            }
        }
    }

    private static void CopyDirectory(string sourceDirectory, string destinationDirectory)
    {
        Directory.CreateDirectory(destinationDirectory);

        // Files are copied before subfolders are recursed into; each level creates its destination
        // folder first and overwrites existing files.
        foreach (var file in Directory.GetFiles(sourceDirectory))
        {
            var destination = Path.Combine(destinationDirectory, Path.GetFileName(file));
            File.Copy(file, destination, overwrite: true);
        }

        foreach (var directory in Directory.GetDirectories(sourceDirectory))
        {
            CopyDirectory(directory, Path.Combine(destinationDirectory, Path.GetFileName(directory)));
        }
    }

    // A fixed selection for one slide insertion pass.
    private sealed class FixedSelection<T> : Zaldaren.Model.ISelection<T>
    {
        public FixedSelection(T current) => Current = current;

        public T Current { get; set; }
    }

    // Yields one new blank slide in the given scene.
    private sealed class BlankSlideSource : Zaldaren.Design.ISlideSource
    {
        public IEnumerable<Zaldaren.Design.ISlide> Create(Zaldaren.Design.IScene scene)
        {
            return [scene.Slides.New()];
        }
    }
}
