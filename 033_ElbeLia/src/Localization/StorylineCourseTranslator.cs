/*
 * Translates the open course into the target languages in the settings, and reports the outcome to
 * analytics and a results dialog. TranslateAsync does everything in one pass. It generates AI
 * captions if asked, prepares the project and gathers the text and media units. It then calls the
 * services, with a single backfill retry for text, polls the media task, and writes the languages
 * back to the project. The split path runs PrepareInSlicesAsync on the main thread in dispatcher
 * slices, re-gathering when the course changes, and then FetchAsync, which calls the services
 * without touching the course. Every path reads the injected settings and changes the shared
 * project: its primary culture, localization id, rendering engine, languages and glossary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.BackgroundJobs;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Diagnostics;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Globalization.Translation;
using static Zaldaren.Instances;
using Zaldaren.Threading;
using Zaldaren.Toast;
using Zaldaren.Translation;
using Zaldaren;
using Autofac;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using ThreeSixtyModel = Zaldaren.ThreeSixty.Model;
using MediaTranslationResult = Zaldaren.ThreeSixty.Model.MediaTranslationResult;
using StorylineStrings = ElbeLia.Properties.Resources;

namespace ElbeLia.Localization
{
    public sealed partial class StorylineCourseTranslator
    {
        #region Fields

        /// <summary>
        /// Values for the analytics type; BuildTranslationEventData stores whatever oneClickType it
        /// is given under the translation-one-click-type key.
        /// </summary>
        public const string AnalyticsTypeOneClickUpdate = "update";
        public const string AnalyticsTypeOneClickCourse = "course";

        /// <summary>
        /// Values for the analytics result. TrackResults itself only ever picks complete, expired
        /// or insufficient-credits, and only when the event data has no result yet.
        /// </summary>
        public const string AnalyticsResultComplete = "complete";
        public const string AnalyticsResultExpired = "expired";
        public const string AnalyticsResultInsufficientCredits = "insufficient-credits";
        public const string AnalyticsResultCancelled = "cancelled";
        public const string AnalyticsResultException = "exception";

        /// <summary>
        /// The most times RetryWhileCourseChangesAsync reads the course. With 3, a first and a
        /// second failure each log and retry, and a third failure throws
        /// CourseChangedWhileGatheringException.
        /// </summary>
        internal const int MaxGatherAttempts = 3;

        /// <summary>
        /// The course being translated; preparation and FinalizeLanguages write its culture,
        /// localization id, rendering engine, languages and translation data.
        /// </summary>
        private readonly IProject project;
        private readonly ITranslationItemProcessor translationItemProcessor;
        private readonly ITranslationUnitProvider translationUnitProvider;
        private readonly ThreeSixtyModel.ITranslator translator;
        private readonly IProductInformationBase productInfo;
        private readonly IBackfillSourceContentUploader backfillSourceContentUploader;
        /// <summary>
        /// Supplies the source, the targets with their formality, UpdateOnly, IncludeMedia,
        /// GenerateAiCaptions and the glossary; every stage reads it, and none of them changes it.
        /// </summary>
        private readonly CourseTranslationSettings settings;
        /// <summary>
        /// Used to get back onto the main thread before code that reads or changes the open course.
        /// </summary>
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly IAiCaptionGeneratorManager aiCaptionGeneratorManager;
        private readonly IBackgroundJobManager backgroundJobManager;
        private readonly ITranslationActivity translationActivity;
        private readonly IBulkOperationManager bulkOperationManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the dependencies; nothing is checked for null here, so a missing dependency
        /// fails at its first use.
        /// </summary>
        public StorylineCourseTranslator(
            IProject project,
            CourseTranslationSettings settings,
            IBackgroundJobManager backgroundJobManager,
            ITranslationActivity translationActivity,
            IAiCaptionGeneratorManager aiCaptionGeneratorManager,
            IBulkOperationManager bulkOperationManager,

            ITranslationItemProcessor translationItemProcessor,
            ITranslationUnitProvider translationUnitProvider,
            ThreeSixtyModel.ITranslator translator,
            IProductInformationBase productInfo,
            IBackfillSourceContentUploader backfillSourceContentUploader,
            JoinableTaskFactory joinableTaskFactory)
        {
            this.project = project;
            this.backgroundJobManager = backgroundJobManager;
            this.translationActivity = translationActivity;
            this.aiCaptionGeneratorManager = aiCaptionGeneratorManager;
            this.bulkOperationManager = bulkOperationManager;

            this.translationItemProcessor = translationItemProcessor;
            this.translationUnitProvider = translationUnitProvider;
            this.translator = translator;
            this.productInfo = productInfo;
            this.backfillSourceContentUploader = backfillSourceContentUploader;
            this.settings = settings;
            this.joinableTaskFactory = joinableTaskFactory;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the stages in a fixed order: captions, project preparation, context, caption
        /// consolidation, then text and media inside one batch operation, language finalization and
        /// a second consolidation. The result holds the text results and the media results, or
        /// empty lists and the error when the text was denied.
        /// </summary>
        public async Task<TranslationResults> TranslateAsync(ThreadedWaitDialogProgressData? progressData = null,
            IProgress<ThreadedWaitDialogProgressData>? progress = null,
            CancellationToken token = default)
        {
            // Returns at once unless settings.GenerateAiCaptions is set; the caption generator
            // gets the same progress objects, so its progress shows in the same dialog.
            await GenerateAiCaptionsIfRequestedAsync(progressData, progress, token).ConfigureAwait(false);

            // Progress is only reported when both progressData and progress are given. Each update
            // makes a modified copy with a with-expression and reassigns the local, so later
            // reports build on the newest copy.
            if (progressData is not null && progress is not null)
            {
                // The text is formatted with the number of targets; for example, three target
                // languages fill the placeholder with 3.
                progressData = progressData with { ProgressText = string.Format(StorylineStrings.TranslatingCourses, settings.Targets.Count()) };
                progress.Report(progressData);
            }

            // This may switch to the main thread to change the rendering engine, and it returns to
            // the thread pool afterwards.
            await PrepareProjectForTranslationAsync().ConfigureAwait(false);

            List<MediaTranslationResult>? mediaResults = null;

            // Checked only after preparation, so a cancelled token still lets the caption and
            // preparation steps run to their end.
            token.ThrowIfCancellationRequested();

            // The context captures the provider key, project title, file name, UpdateOnly, product
            // version and enabled features as they are after preparation; every text and media
            // call below uses it.
            var translationContext = CreateTranslationContext();
            // Runs before the units are gathered and again after finalization, because the
            // project's multi-language state is checked on each call.
            ConsolidateCaptionsIfMultiLanguage();

            List<BulkTranslationResult> textResults;

            // The batch operation spans gathering, translating and FinalizeLanguages, and it is
            // disposed before the second caption consolidation.
            using (new BatchOperation("AiTranslation", ProjectProvider.Current))
            {
                // Text units are gathered once for all target languages; their count becomes the
                // base of the progress total.
                var translationUnits = translationItemProcessor
                                       .ProcessItems(TranslationTarget.Ai, translationUnitProvider, settings.Targets.Select(target => target.Language))
                                       .ToList();

                List<ITranslationMediaUnit>? translationMediaUnits = null;
                List<(ILanguage Language, Formality Formality)>? mediaTargets = null;

                // With 40 text units and 2 media units, the total below becomes 40 + 2 * 3 = 46
                // steps, and media progress starts at step 40.
                var totalSteps = translationUnits.Count;

                if (settings.IncludeMedia)
                {
                    // Media units are first gathered for all targets. If any exist, the targets
                    // are narrowed to the languages that video dubbing supports for the project's
                    // primary language, and the units are gathered again for just those languages.
                    translationMediaUnits = translationItemProcessor.ProcessMedia(TranslationTarget.Ai, translationUnitProvider,
                        settings.Targets.Select(target => target.Language)).ToList();

                    if (translationMediaUnits.Any())
                    {
                        var supportedLanguages = VideoDubbingSupportedLanguages.GetSupportedLanguagesForSource(project.Languages.PrimaryLanguage);
                        mediaTargets = settings.Targets.Where(t => supportedLanguages.Contains(t.Language)).Select(t => (t.Language, t.Formality)).ToList();
                        translationMediaUnits = translationItemProcessor.ProcessMedia(TranslationTarget.Ai,
                                translationUnitProvider, mediaTargets.Select(target => target.Language)).ToList();
                    }

                    if (progressData is not null && progress is not null)
                    {
                        // Three progress steps are reserved for each media unit on top of one step
                        // per text unit.
                        progressData = progressData with { TotalSteps = totalSteps + (translationMediaUnits.Count * 3) };
                        progress.Report(progressData);
                    }
                }
                else
                {
                    // With media turned off, the media results are set to an empty list at once;
                    // the media branch below reaches the same result because translationMediaUnits
                    // stays null.
                    mediaResults = new List<MediaTranslationResult>();
                }

                // With no text units, the services are not called for text;
                // CreateAllAppliedTextResults makes one applied result per target, so the later
                // summaries still have a result for every language.
                if (translationUnits.Any())
                {
                    // The delegate creates a new CourseTranslator from whichever context it
                    // receives, so the backfill retry sends the context that carries the new
                    // source content id.
                    var textResult = await TranslateWithBackfillRecoveryAsync(translationContext,
                        attemptTranslationContext => new CourseTranslator(attemptTranslationContext, translator, productInfo)
                            .TranslateAsync(project.LocalizationProjectId, settings.Source, settings.Targets.Select(t => (t.Language, t.Formality)),
                                settings.GlossaryMeta?.GroupId, translationUnits, settings.UpdateOnly, translationUnitProvider.DoNotTranslate,
                                progressData, progress, token),
                        progressData,
                        progress,
                        token).ConfigureAwait(false);

                    // Returning here disposes the batch operation through the using block but
                    // skips FinalizeLanguages and the second consolidation, so the project
                    // languages stay unchanged.
                    if (textResult.HasError)
                    {
                        // The text translation was denied, so it is returned without translating the media.
                        return new TranslationResults(new List<BulkTranslationResult>(), new List<MediaTranslationResult>(), textResult.Error);
                    }

                    textResults = textResult.Ok;
                }
                else
                {
                    textResults = CreateAllAppliedTextResults();
                }

                // Cancellation between the text and media stages throws here, after the text
                // results may already have been applied to the course.
                token.ThrowIfCancellationRequested();

                // A null list (media off) or an empty list goes straight to the else branch, which
                // sets the media results to an empty list.
                if (translationMediaUnits?.Any() ?? false)
                {
                    var mediaTranslator = new MediaTranslator(translationContext, translator);

                    if (progressData is not null && progress is not null)
                    {
                        // The step counter jumps to the end of the text steps so the media stage
                        // fills the remaining steps.
                        progressData = progressData with { CurrentStep = totalSteps };
                        progress.Report(progressData);
                    }

                    if (mediaTargets?.Any() == true)
                    {
                        // We start the media translation and then wait in the background until it completes or the
                        // user wants to run it in the background, after which we show a popup saying it's done.
                        var mediaTranslationActivity = translationActivity.BeginTranslation();
                        // The continuation runs on the default scheduler with
                        // CancellationToken.None and no options, so it runs whether the media task
                        // completes, faults or is cancelled. It writes the captured mediaResults
                        // local. If the wait loop below ends before the task finishes,
                        // TranslateAsync returns whatever mediaResults holds then, which is null
                        // unless the continuation has already run.
                        var mediaTranslationTask = mediaTranslator.TranslateMediaAsync(project.LocalizationProjectId,
                                settings.Source, mediaTargets, settings.GlossaryMeta?.GroupId, translationMediaUnits,
                                updateOnly: settings.UpdateOnly,
                                progressData, progress, token)
                            .ContinueWith(task =>
                            {
                                // Disposed first, so the translation activity ends even on the
                                // early return for a cancelled task.
                                mediaTranslationActivity.Dispose();

                                // A cancelled media task leaves mediaResults null and shows no toast.
                                if (task.IsCanceled)
                                {
                                    return;
                                }

                                // A faulted media task gives an empty result list, so mediaResults
                                // is left null and the failure toast is shown when the user moved
                                // the work to the background.
                                if (task.IsFaulted)
                                {
                                    Loggers.Translation.LogError(task.Exception, "Media translation failed");
                                }
                                
                                // Result is read only for a successfully completed task, so reading
                                // it here never throws.
                                var mediaTranslationResults = task.Status == TaskStatus.RanToCompletion ? task.Result : new List<MediaTranslationResult>();
                                
                                // A completed task that returned no results also leaves
                                // mediaResults null, so IsOutcomeKnown later treats the outcome as
                                // unknown.
                                mediaResults = mediaTranslationResults.Count > 0 ? mediaTranslationResults : null;

                                // A toast is shown only when the user moved the work to the
                                // background; otherwise the results reach the dialog through
                                // TranslateAsync's return value.
                                if (progressData is { RunningInBackground: true })
                                {
                                    // The toaster is resolved from the container at the moment the
                                    // continuation runs, not when the translator is created.
                                    var toasterService = ContainerFactoryBase.Container.Resolve<IToasterService>();
                                    var allTranscriptItems = mediaTranslationResults.SelectMany(r => r.TargetTranslations).ToList();
                                    // The transcript items are grouped by SourcePath, and all
                                    // three counts are taken over these groups.
                                    var translatableLanguages = allTranscriptItems.GroupBy(r => r.SourcePath).ToList();
                                    var totalLanguageCount = translatableLanguages.Count;
                                    // A group counts as applied when at least one item is
                                    // translatable and all its items are applied. It counts as
                                    // skipped when none is translatable, and every other group
                                    // counts as failed. Five groups with 3 applied and 1 skipped
                                    // give failed = 5 - 3 - 1 = 1.
                                    var appliedLanguageCount = translatableLanguages.Count(group =>
                                        group.Any(item => item.IsTranslatable) &&
                                        group.All(item => item.Applied));
                                    var skippedLanguageCount = translatableLanguages.Count(group =>
                                        group.All(item => !item.IsTranslatable));
                                    var failedCount = totalLanguageCount - appliedLanguageCount - skippedLanguageCount;

                                    // Cancelled tasks returned earlier, so the else branch is a
                                    // faulted task. Its result list was replaced by an empty one,
                                    // so the count shown in the failure toast is 0.
                                    if (task.Status == TaskStatus.RanToCompletion)
                                    {
                                        if (totalLanguageCount == 0)
                                        {
                                            // Nothing was translated, the user just cancelled the generation
                                            toasterService.Pop(ToastType.Warning, StorylineStrings.TranslatingMediaWasCancelled, 5000);
                                        }
                                        else
                                        {
                                            toasterService.Pop(ToastType.Success, string.Format(StorylineStrings.TranslatingMediaIsDone, appliedLanguageCount, skippedLanguageCount, failedCount), 5000);
                                        }
                                    }
                                    else
                                    {
                                        toasterService.Pop(ToastType.Warning, string.Format(StorylineStrings.TranslatingMediaFailed, totalLanguageCount), 5000);
                                    }
                                }
                            }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default);

                        // Polls every 500 ms. Each pass sets CheckIfRunInBackground and reports
                        // progress so the dialog can offer the background option, and the loop
                        // breaks once RunningInBackground is set. With no progress objects, the
                        // loop only ends when the task completes or the token is cancelled.
                        try
                        {
                            while (!mediaTranslationTask.IsCompleted)
                            {
                                if (progressData is not null && progress is not null)
                                {
                                    progressData.CheckIfRunInBackground = true;
                                    progress.Report(progressData);

                                    if (progressData.RunningInBackground)
                                    {
                                        break;
                                    }
                                }

                                // A cancelled token makes the delay throw
                                // OperationCanceledException; the catch below absorbs it, and
                                // execution goes on to FinalizeLanguages.
                                await Task.Delay(500, token).ConfigureAwait(false);
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // ok, it was cancelled
                        }
                    }
                    else
                    {
                        // Only those languages that were cancelled or don't support media translations, nothing to do
                        mediaResults = new List<MediaTranslationResult>();
                    }
                }
                else
                {
                    // No media to translate, nothing to do
                    mediaResults = new List<MediaTranslationResult>();
                }

                // Receives either the service results or the results made by
                // CreateAllAppliedTextResults, and writes the translated languages into the
                // project.
                FinalizeLanguages(textResults);
            }

            ConsolidateCaptionsIfMultiLanguage();

            // mediaResults can be an empty list, a filled list or null, depending on the media
            // branch taken and whether the continuation has run.
            return new TranslationResults(textResults, mediaResults);
        }

        /// <summary>
        /// Builds the translation job from the current course while splitting the pauses caused by reading the
        /// course into slices, so dispatcher jobs run between slices and the UI stays responsive.
        /// 
        /// The given <paramref name="runWhileCourseIsBlockedAsync"/> is used to block editing while a single-language
        /// project is switched to the HTML5 rendering engine.
        ///
        /// If the course changes between slices, the gather fails and the course is gathered again.
        /// </summary>
        internal async Task<PreparedCourseTranslation> PrepareInSlicesAsync(
            Func<Func<Task>, CancellationToken, Task> runWhileCourseIsBlockedAsync,
            CancellationToken token)
        {
            // Each stage is entered on the main thread because it reads or changes the open course
            // between dispatcher slices.
            await joinableTaskFactory.SwitchToMainThreadAsync(token);

            await GenerateAiCaptionsInSlicesIfRequestedAsync(token).ConfigureAwait(true);

            // GenerateAiCaptionsInSlicesIfRequestedAsync ends with a ConfigureAwait(false) await,
            // so this switch is needed before preparation touches the course.
            await joinableTaskFactory.SwitchToMainThreadAsync(token);

            await PrepareProjectForTranslationInSlicesAsync(runWhileCourseIsBlockedAsync, token).ConfigureAwait(true);

            // Makes sure CreateTranslationContext and the gather below read the project on the
            // main thread.
            await joinableTaskFactory.SwitchToMainThreadAsync(token);

            var translationContext = CreateTranslationContext();
            // The context and target list are built once and reused by every gather attempt; only
            // consolidation and the gather itself are repeated.
            var targetLanguages = settings.Targets.Select(target => target.Language).ToList();

            // Consolidation is inside the retried delegate, so a course change during either step
            // causes both to run again, up to MaxGatherAttempts times.
            return await RetryWhileCourseChangesAsync(async () =>
            {
                await ConsolidateCaptionsInSlicesAsync(token).ConfigureAwait(true);
                return await GatherInSlicesAsync(translationContext, targetLanguages, token).ConfigureAwait(true);
            }, token).ConfigureAwait(true);
        }

        /// <summary>
        /// One gather of the course in slices: the caption files are staged, the text units are read and
        /// written into the text job, and the media units and their request are collected.
        /// </summary>
        private async Task<PreparedCourseTranslation> GatherInSlicesAsync(TranslationContext translationContext,
            IReadOnlyList<ILanguage> targetLanguages,
            CancellationToken token)
        {
            // One slicer is shared by all steps of this gather, so its time slices span staging,
            // unit reading and request building; it is disposed when the gather ends.
            using var workSlicer = new DispatcherWorkSlicer(() => Disposable.Empty);

            // The caption files are staged before the units are read.
            await StageCaptionFilesAsync(workSlicer, token).ConfigureAwait(true);

            var translationUnits = await GetTranslationUnitsInSlicesAsync(targetLanguages, workSlicer, token).ConfigureAwait(true);

            PreparedTextTranslation? preparedText = null;
            // With no text units, preparedText stays null, and FetchAsync then skips the text
            // stage.
            if (translationUnits.Count > 0)
            {
                preparedText = await new CourseTranslator(translationContext, translator, productInfo)
                    .PrepareTextTranslationInSlicesAsync(translationUnits, translationUnitProvider.DoNotTranslate, workSlicer, token, targetLanguages)
                    .ConfigureAwait(true);
            }

            // Media units are gathered for all targets here; GetMediaTargets later narrows the
            // languages to those that video dubbing supports.
            var mediaUnits = settings.IncludeMedia
                ? translationItemProcessor.ProcessMedia(TranslationTarget.Ai, translationUnitProvider, targetLanguages).ToList()
                : new List<ITranslationMediaUnit>();

            // If building the media request throws, including the InvalidOperationException that
            // triggers a re-gather, the prepared text job is disposed before the exception moves
            // on.
            try
            {
                return await CreatePreparedTranslationInSlicesAsync(translationContext, preparedText, mediaUnits, workSlicer, token).ConfigureAwait(true);
            }
            catch
            {
                preparedText?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Only an InvalidOperationException raised while the token is not cancelled counts as a
        /// course change. Other exceptions, and any exception once cancellation is requested,
        /// propagate on the first attempt.
        /// </summary>
        private static async Task<T> RetryWhileCourseChangesAsync<T>(Func<Task<T>> readCourseInSlicesAsync,
            CancellationToken token)
        {
            var attempt = 1;

            while (true)
            {
                try
                {
                    return await readCourseInSlicesAsync().ConfigureAwait(true);
                }
                catch (InvalidOperationException exception) when (!token.IsCancellationRequested)
                {
                    // Attempt 3 of 3 wraps the last exception instead of retrying, so callers see
                    // CourseChangedWhileGatheringException rather than InvalidOperationException.
                    if (attempt == MaxGatherAttempts)
                    {
                        throw new CourseChangedWhileGatheringException(exception);
                    }

                    // The logged number is the attempt that just failed; the next pass runs with
                    // attempt + 1.
                    Loggers.Translation.LogInformation("The course changed while it was being gathered for translation, gathering again (attempt {Attempt})", attempt);
                }

                attempt++;
            }
        }

        /// <summary>
        /// Calls the translation services for a prepared translation. This call does not read nor modify the open
        /// course, so it can run while the course is editable.
        /// 
        /// Progress is reported through the given run: the text stage completes first, then the media stage.
        /// </summary>
        public async Task<TranslationRequestError> FetchAsync(PreparedCourseTranslation preparedTranslation,
            ITranslationProgressRun progressRun,
            Func<CancellationToken, Task<Result<string>>> uploadSourceContentWhileBlockedAsync,
            CancellationToken token)
        {
            // A denied text request returns before CompleteText and before any media call, so the
            // media stage never starts.
            if (preparedTranslation.Text is not null)
            {
                var denial = await FetchTextWithBackfillRecoveryAsync(preparedTranslation, uploadSourceContentWhileBlockedAsync, token)
                    .ConfigureAwait(false);

                if (denial != TranslationRequestError.None)
                {
                    return denial;
                }
            }

            // Called even when no text was prepared, so the progress run always leaves the text
            // stage before media.
            progressRun.CompleteText();

            token.ThrowIfCancellationRequested();

            // MediaRequest is null when no target supports media or when the request had no source
            // files.
            if (preparedTranslation.MediaRequest is null)
            {
                return TranslationRequestError.None;
            }

            progressRun.StartMedia();

            // No progress data or reporter is passed here; the stages are tracked only through
            // progressRun.
            var mediaResults = await new MediaTranslator(preparedTranslation.TranslationContext, translator)
                .FetchMediaTranslationsAsync(preparedTranslation.MediaRequest, null, null, token).ConfigureAwait(false);

            // The media results are stored on the prepared translation rather than returned, so
            // the return value only reflects the text stage.
            preparedTranslation.SetMediaResults(mediaResults);

            progressRun.CompleteMedia();

            return TranslationRequestError.None;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Runs the given text translation attempt. If a course update is denied because it can't be backfilled,
        /// the full current source content is uploaded and the attempt is repeated with the new source content id.
        /// </summary>
        internal async Task<Result<List<BulkTranslationResult>, TranslationRequestError>> TranslateWithBackfillRecoveryAsync(
            TranslationContext translationContext,
            Func<TranslationContext, Task<Result<List<BulkTranslationResult>, TranslationRequestError>>> attemptAsync,
            ThreadedWaitDialogProgressData? progressData,
            IProgress<ThreadedWaitDialogProgressData>? progress,
            CancellationToken token)
        {
            // The first attempt always uses the given context.
            var outcome = await attemptAsync(translationContext).ConfigureAwait(false);

            // Recovery is tried only for an update-only run that was denied with
            // BackfillSourceContentRequired; success and every other error are returned unchanged.
            if (!settings.UpdateOnly || outcome.Error != TranslationRequestError.BackfillSourceContentRequired)
            {
                return outcome;
            }

            Loggers.Translation.LogInformation(
                "Course update needs the full source content to size the Universal Credits backfill, source language {SourceLanguageTag}",
                settings.Source.Name);

            // Null progress objects are replaced with fresh ones, so the uploader always receives
            // non-null arguments even when TranslateAsync was called without progress.
            var backfillSourceUploadResult = await backfillSourceContentUploader
                .UploadCurrentContentAsync(settings.Source.Name, progressData ?? new ThreadedWaitDialogProgressData(),
                    progress ?? new Progress<ThreadedWaitDialogProgressData>(), token).ConfigureAwait(false);

            if (backfillSourceUploadResult.HasError)
            {
                // When the upload fails, the original backfill denial is returned, not the upload
                // error.
                return outcome;
            }

            // Only one retry is made; its result is returned whether it succeeds or fails again.
            var backfillOutcome = await attemptAsync(translationContext.WithSourceContentId(backfillSourceUploadResult.Ok)).ConfigureAwait(false);

            if (backfillOutcome.HasError == false)
            {
                Loggers.Translation.LogInformation(
                    "Course update recovered after uploading the full source content for {SourceLanguageTag}",
                    settings.Source.Name);
            }
            return backfillOutcome;
        }

        /// <summary>
        /// Processes the result of the bulk translation update
        /// </summary>
        /// <param name="project">The storyline project</param>
        /// <param name="targetCount">The number of targeted languages used for translation</param>
        public static void ProcessResults(
            TranslationResults bulkTranslationResults,
            IProject project,
            int targetCount,
            Dictionary<string, object> eventData,
            System.Windows.Forms.Form parent,
            bool updateOnly,
            JoinableTaskFactory joinableTaskFactory,
            GlossaryMeta? glossaryMeta,
            Action? noGlossariesAction = null,
            Action? retryAction = null)
        {
            // The summary is built from the results and the number of targets, and both the dialog
            // and the analytics read it.
            var summary = TranslationResultSummary.Create(bulkTranslationResults, targetCount);

            // The token source is disposed when this method returns, which is after
            // ShowResultsDialog returns.
            using var getLayoutIssuesCancellationTokenSource = new CancellationTokenSource();

            // Layout issue tracking is passed as a factory, so TrackResults runs only if and when
            // the dialog calls it, and it uses this method's token source.
            ShowResultsDialog(bulkTranslationResults, summary,
                getLayoutIssuesTask: () => TrackResults(bulkTranslationResults, summary, project, eventData, joinableTaskFactory, getLayoutIssuesCancellationTokenSource.Token),
                getLayoutIssuesCancellationTokenSource: getLayoutIssuesCancellationTokenSource,
                parent: parent,
                updateOnly: updateOnly,
                joinableTaskFactory: joinableTaskFactory,
                glossaryMeta: glossaryMeta,
                noGlossariesAction: noGlossariesAction,
                retryAction: retryAction);
        }

        internal static JoinableTask<int> TrackResults(
            TranslationResults bulkTranslationResults,
            TranslationResultSummary summary,
            IProject project,
            Dictionary<string, object> eventData,
            JoinableTaskFactory joinableTaskFactory,
            CancellationToken token)
        {
            // A null list of text results is treated as empty, so the font fallback and layout
            // issue filters produce empty arrays.
            var textTranslationResults = bulkTranslationResults.TextTranslationResults ?? new List<BulkTranslationResult>();

            return joinableTaskFactory.RunAsync(async () =>
            {
                // Switches to the thread pool before counting the layout issues.
                await TaskScheduler.Default;

                var layoutIssuesByLangByType = project.GetLayoutIssuesCountByLangByType(token);

                // Adds up every issue count over all languages and issue types; for example, two
                // languages with {2, 1} and {3} give 6.
                var layoutIssueTotalCount = layoutIssuesByLangByType.Sum(layoutIssueData => layoutIssueData.Issues.Values.Sum());

                // The analytics run as a separate job that is forgotten, so the returned task
                // completes with the count without waiting for the event to be tracked.
                joinableTaskFactory.RunAsync(async () =>
                {
                    // Yielding first makes the rest of this job run after RunAsync returns, so the
                    // outer job can hand back its count straight away.
                    await Task.Yield();

                    // These Add calls throw if the caller's event data already has the key; only
                    // the result and end-time keys are checked for first.
                    eventData.Add("translation-one-click-success-langauges", ToLanguageTagJsonArray(summary.SuccessLanguageCodes));
                    eventData.Add("translation-one-click-expired-langauges", ToLanguageTagJsonArray(summary.ExpiredLanguageCodes));
                    eventData.Add("translation-one-click-failed-langauges", ToLanguageTagJsonArray(summary.FailedNotExpiredLanguageCodes));
                    eventData.Add("translation-one-click-insufficient-credits-languages", ToLanguageTagJsonArray(summary.InsufficientCreditsLanguageCodes));
                    eventData.Add("translation-one-click-layout-issue-count", layoutIssueTotalCount);
                    eventData.Add("translation-request-id", summary.TranslationRequestId);

                    if (!eventData.ContainsKey("translation-one-click-result"))
                    {
                        // Insufficient credits takes precedence over expired, which takes
                        // precedence over complete; a run with both expired and
                        // insufficient-credit languages is recorded as insufficient-credits.
                        var result = summary.InsufficientCreditsLanguageCodes.Any() ? AnalyticsResultInsufficientCredits :
                            summary.ExpiredLanguageCodes.Any() ? AnalyticsResultExpired : AnalyticsResultComplete;
                        eventData.Add("translation-one-click-result", result);
                    }

                    if (!eventData.ContainsKey("translation-one-click-end-time"))
                    {
                        // Local time is recorded, and only when the caller has not already set an
                        // end time.
                        eventData.Add("translation-one-click-end-time", DateTime.Now);
                    }

                    // For each language code, the first result that has font fallback data
                    // supplies the counts, with the language lowercased; the null-forgiving
                    // operator holds because of the Where filter above.
                    var fontFallbackAnalyticsData = textTranslationResults
                        .Where(result => result.FontFallbackAnalytics != null)
                        .GroupBy(result => result.LanguageCode)
                        .Select(group =>
                        {
                            var fallbackAnalytics = group.First().FontFallbackAnalytics;

                            return new FontFallbackAnalyticsData
                            {
                                Language = group.Key.ToLowerInvariant(),
                                TotalSegmentsTranslated = fallbackAnalytics!.TotalSegmentsTranslated,
                                SegmentsNeedingFontFallback = fallbackAnalytics.SegmentsNeedingFontFallback
                            };
                        })
                        .ToList();

                    eventData.Add("translation-one-click-font-fallback-json", JsonConvert.SerializeObject(fontFallbackAnalyticsData));
                    // Layout issues are kept only for languages whose code exactly matches the
                    // LanguageCode of a text result, with the case taken into account.
                    eventData.Add("layout-issue-json", JsonConvert.SerializeObject(layoutIssuesByLangByType.Where(data => textTranslationResults.Any(result => result.LanguageCode == data.Language))));

                    Analytics.Track("translation-one-click", eventData);

                    try
                    {
                        // Runs after the event is tracked; cancellation through the dialog's token
                        // is swallowed.
                        await project.ProjectFile.LayoutIssuesAnalyticsTracker!.GetIssuesAsync(project, token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        // intentionally ignored
                    }
                }).Forget();

                // The count goes back to the dialog as soon as it is known, while the analytics
                // continue separately.
                return layoutIssueTotalCount;
            });
        }

        internal static void ShowResultsDialog(
            TranslationResults bulkTranslationResults,
            TranslationResultSummary summary,
            Func<JoinableTask<int>> getLayoutIssuesTask,
            CancellationTokenSource getLayoutIssuesCancellationTokenSource,
            System.Windows.Forms.Form parent,
            bool updateOnly,
            JoinableTaskFactory joinableTaskFactory,
            GlossaryMeta? glossaryMeta,
            Action? noGlossariesAction,
            Action? retryAction)
        {
            // Null text results count as none, so the glossary count below becomes 0.
            var textTranslationResults = bulkTranslationResults.TextTranslationResults ?? new List<BulkTranslationResult>();

            var glossaryName = glossaryMeta?.Name;
            // Counts results rather than distinct glossaries: two languages that used the same
            // glossary give 2.
            var numberOfGlossariesUsed = textTranslationResults.Count(r => r.GlossaryId != null);

            // The language count comes from the summary's text successes and failures rather than
            // from the caller's target count, and both helpers below use it.
            var languageCount = summary.TextSuccessCount + summary.TextFailCount;
            var hasPossiblyBilledFailure = HasPossiblyBilledFailure(bulkTranslationResults, languageCount);
                
            // In update-only mode, the success count is also passed in the update position;
            // otherwise that argument is null.
            var resultsDialog = new TranslationResultWpfDialog(joinableTaskFactory,
                summary.TextSuccessCount,
                summary.TextFailCount,
                summary.TextRetryCount,
                false,
                summary.InsufficientCreditsCount,
                hasPossiblyBilledFailure,
                IsOutcomeKnown(bulkTranslationResults, languageCount),
                getLayoutIssuesTask,
                getLayoutIssuesCancellationTokenSource,
                updateOnly ? summary.TextSuccessCount : null,
                retryAction,
                noGlossariesAction,
                glossaryName,
                numberOfGlossariesUsed);

            // Shown against the handle of the Windows Forms parent.
            resultsDialog.ShowDialog(parent.Handle);
        }
        
        public static Dictionary<string, object> BuildTranslationEventData(string oneClickType,
            CourseTranslationSettings settings,
            IProject project)
        {
            // The targets are materialized so both the list of target languages and the overwrite
            // filter read the same sequence.
            var targetLanguages = settings.Targets.ToList();
            // Overwrite targets are the targets whose language the project already has; the filter
            // runs when the dictionary entry is built.
            var overwriteTargets = targetLanguages.Where(t => project.Languages.Contains(t.Language));
            // The execution time is recorded in local time, and the language lists are stored as
            // lowercased JSON array strings.
            var eventData = new Dictionary<string, object>
            {
                { "translation-one-click-executed", DateTime.Now },
                { "translation-one-click-source-language", settings.Source.Name },
                { "translation-one-click-target-languages", ToLanguageTagJsonArray(targetLanguages.Select(t => t.Language.Name)) },
                { "translation-one-click-overwrite-targets", ToLanguageTagJsonArray(overwriteTargets.Select(t => t.Language.Name)) },
                { "translation-one-click-type", oneClickType },
                { "translation-one-click-has-first-level-animations", project.HasFirstLevelAnimations },
                { "project-id", project.Guid }
            };
            
            return eventData;
        }
        
        // When the outcome is known, a failed language that did not end in an error or insufficient credits may
        // still have been billed. When the outcome is not known, a billed failure can't be ruled out.
        internal static bool HasPossiblyBilledFailure(TranslationResults bulkTranslationResults, int targetCount)
        {
            // Null text results count as none, so a known outcome with no results yields false.
            var textTranslationResults = bulkTranslationResults.TextTranslationResults ?? new List<BulkTranslationResult>();

            if (IsOutcomeKnown(bulkTranslationResults, targetCount))
            {
                // With a known outcome, one result that was not a text success and whose status is
                // neither error nor insufficient credits makes this true. A result that is
                // translated but has zero applied units counts, while a denied one with status
                // error does not.
                return textTranslationResults.Any(result =>
                    !IsTextSuccess(result) &&
                    result.ProgressStatus != "error" &&
                    result.ProgressStatus != "insufficient credits");
            }
                
            return true;
        }

        // The outcome is known when an empty media result list came back and every target has a text result.
        internal static bool IsOutcomeKnown(TranslationResults bulkTranslationResults, int targetCount)
        {
            var mediaTranslationResults = bulkTranslationResults.MediaTranslationResults;
            if (mediaTranslationResults is { Count: 0 })
            {
                // For example, with 3 targets and an empty media list, 3 text results make the
                // outcome known and 2 do not; a null media list never does.
                return (bulkTranslationResults.TextTranslationResults?.Count ?? 0) >= targetCount;
            }
            return false;
        }

        private static bool IsTextSuccess(BulkTranslationResult result)
        {
            // Both conditions are required: a translated result with zero applied units is not a
            // success.
            return result.Translated && result.AppliedCount > 0;
        }
        
        private static string ToLanguageTagJsonArray(IEnumerable<string>? languageTags)
        {
            // A null sequence gives "[]", because the null-conditional chain leaves the hole
            // empty. Blank tags are dropped and the rest lowercased and quoted, so "en-US", "" and
            // "FR" become ["en-us","fr"]. Tags are not escaped for JSON.
            return $"[{languageTags?.Where(tag => !string.IsNullOrWhiteSpace(tag)).Select(tag => $"\"{tag.ToLowerInvariant()}\"").JoinNonEmpty(",")}]";
        }

        #endregion

         #region Private Methods

         /// <summary>
         /// Generates AI captions for the uncaptioned media if the translation requests it.
         /// </summary>
         private async Task GenerateAiCaptionsIfRequestedAsync(ThreadedWaitDialogProgressData? progressData,
            IProgress<ThreadedWaitDialogProgressData>? progress,
            CancellationToken token)
        {
            // Returns at once unless settings.GenerateAiCaptions is set.
            if (!settings.GenerateAiCaptions)
            {
                return;
            }
            
            var captionCountProvider = new ProjectCaptionCountProvider(project);

            // The uncaptioned assets are collected in one pass over the whole project, without
            // yielding to the dispatcher.
            var uncaptionedAssets = captionCountProvider.UncaptionedPrimaryMediaAssets().ToArray();

            await GenerateAiCaptionsAsync(uncaptionedAssets, progressData, progress, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Generates AI captions (when requested) while collecting the uncaptioned media in slices, so dispatcher
        /// jobs run between the shapes.
        /// </summary>
        private async Task GenerateAiCaptionsInSlicesIfRequestedAsync(CancellationToken token)
        {
            if (!settings.GenerateAiCaptions)
            {
                return;
            }

            var captionCountProvider = new ProjectCaptionCountProvider(project);

            // The collection runs inside RetryWhileCourseChangesAsync, so a course change between
            // shapes restarts it. Each attempt starts with a fresh seen-guid set and asset list,
            // so an asset shared by several shapes is listed once per attempt.
            var uncaptionedAssets = await RetryWhileCourseChangesAsync(async () =>
            {
                using var workSlicer = new DispatcherWorkSlicer(() => Disposable.Empty);
                var seenAssetGuids = new HashSet<Guid>();
                var assets = new List<IMediaAsset>();

                foreach (var shape in project.GetAllShapes())
                {
                    assets.AddRange(captionCountProvider.UncaptionedPrimaryMediaAssets(shape, seenAssetGuids));
                    // Yields after each shape, so the dispatcher runs between shapes when the
                    // slice is due.
                    await workSlicer.YieldIfDueAsync(token).ConfigureAwait(true);
                }

                return assets.ToArray();
            }, token).ConfigureAwait(true);

            // No progress objects are passed on this path. The ConfigureAwait(false) here is why
            // PrepareInSlicesAsync switches back to the main thread afterwards.
            await GenerateAiCaptionsAsync(uncaptionedAssets, null, null, token).ConfigureAwait(false);
        }

        private Task GenerateAiCaptionsAsync(IMediaAsset[] uncaptionedAssets,
            ThreadedWaitDialogProgressData? progressData,
            IProgress<ThreadedWaitDialogProgressData>? progress,
            CancellationToken token)
        {
            // The update-only setting chooses only the analytics source; the generation reports
            // through the given progress, not through a toast.
            var aiCaptionGenerationSource = settings.UpdateOnly
                ? AiCaptionGenerationSource.UpdateTranslation
                : AiCaptionGenerationSource.CourseTranslation;

            // Captions are generated for every asset in the given array with the toaster turned
            // off, labelled with the translating-course text.
            return aiCaptionGeneratorManager.BulkGenerateAiCaptionsAsync(uncaptionedAssets,
                showToaster: false,
                generationSource: aiCaptionGenerationSource,
                StorylineStrings.TranslatingCourse,
                progress,
                progressData,
                token);
        }

        /// <summary>
        /// Preparation also switches single-language projects to the HTML5 rendering engine, which needs to update the
        /// open course, so it runs on the UI thread, slices split the pauses.
        /// </summary>
        /// <param name="runWhileCourseIsBlockedAsync">Runs the rendering engine change while editing is blocked.</param>
        private async Task PrepareProjectForTranslationInSlicesAsync(Func<Func<Task>, CancellationToken, Task> runWhileCourseIsBlockedAsync, CancellationToken token)
        {
            // A project with at most one language counts as not yet translated. Its primary
            // culture is set to the source language, and it is given a fresh localization project
            // id each time this runs.
            if (project.Languages.Count <= 1)
            {
                project.Languages.SetPrimaryCulture(settings.Source.Name);
                project.LocalizationProjectId = Guid.NewGuid().ToString();

                // Make sure that we enable HTML5 if the project is translated - that's the only rendering engine we support
                if (project.RenderingEngineType != RenderingEngineType.DomOnly)
                {
                    // The rendering engine change runs inside the caller's blocking wrapper. The
                    // inner delegate switches to the main thread itself, since the wrapper might
                    // invoke it elsewhere, and changes the engine in slices.
                    await runWhileCourseIsBlockedAsync(async () =>
                    {
                        await joinableTaskFactory.SwitchToMainThreadAsync();

                        using var workSlicer = new DispatcherWorkSlicer(() => Disposable.Empty);
                        await project.ChangeRenderingEngineTypeInSlicesAsync(RenderingEngineType.DomOnly, workSlicer).ConfigureAwait(true);
                    }, token).ConfigureAwait(true);
                }
            }

            // Runs for every project, whether or not it had more than one language.
            RecentlyUsedLanguages.AddLanguages(settings.Targets.Select(t => t.Language));
        }

        /// <summary>
        /// Preparation also switches single-language projects to the HTML5 rendering engine, which needs to update the
        /// open course, so that change runs on the UI thread.
        /// </summary>
        private async Task PrepareProjectForTranslationAsync()
        {
            // Same rule as the sliced variant: at most one language means the primary culture is
            // set to the source and a new localization project id is given.
            if (project.Languages.Count <= 1)
            {
                project.Languages.SetPrimaryCulture(settings.Source.Name);
                project.LocalizationProjectId = Guid.NewGuid().ToString();

                // Make sure that we enable HTML5 if the project is translated - that's the only rendering engine we support
                if (project.RenderingEngineType != RenderingEngineType.DomOnly)
                {
                    // The rendering engine is changed on the main thread, then the await on
                    // TaskScheduler.Default moves the rest back to the thread pool.
                    await joinableTaskFactory.SwitchToMainThreadAsync();
                    project.RenderingEngineType = RenderingEngineType.DomOnly;
                    await TaskScheduler.Default;
                }
            }

            RecentlyUsedLanguages.AddLanguages(settings.Targets.Select(t => t.Language));
        }
        
        private TranslationContext CreateTranslationContext()
        {
            // The feature list joins the names of the available features that have an associated
            // flag with commas, for example "A,B"; with none, it is an empty string.
            return new TranslationContext(translationUnitProvider.UniqueKey, project.Title, Path.GetFileName(project.ProjectFile.FileName),
                settings.UpdateOnly,
                productInfo.InformationalVersion, 
                string.Join(",",
                    Features.AllFeatures.Where(feature => feature.AssociatedFlag != null && feature.IsAvailable()).Select(feature => feature.FeatureName)));
        }

        private void ConsolidateCaptionsIfMultiLanguage()
        {
            if (!project.IsMultiLanguageProject)
            {
                return;
            }

            // Video captions are consolidated first, then audio; single-language projects return
            // earlier without changes.
            ClosedCaptionsConsolidator.ConsolidateForProject<IClosedCaptionedVideo>(project);
            ClosedCaptionsConsolidator.ConsolidateForProject<IClosedCaptionedAudio>(project);
        }

        private async Task ConsolidateCaptionsInSlicesAsync(CancellationToken token)
        {
            if (!project.IsMultiLanguageProject)
            {
                return;
            }

            // This slicer is separate from the gather's, so consolidation and gathering each start
            // their own time slices.
            using var workSlicer = new DispatcherWorkSlicer(() => Disposable.Empty);

            await ClosedCaptionsConsolidator.ConsolidateForProjectInSlicesAsync<IClosedCaptionedVideo>(project, workSlicer, token).ConfigureAwait(true);
            await ClosedCaptionsConsolidator.ConsolidateForProjectInSlicesAsync<IClosedCaptionedAudio>(project, workSlicer, token).ConfigureAwait(true);
        }

        private List<BulkTranslationResult> CreateAllAppliedTextResults()
        {
            // One result per target, built with true and the language name and marked applied with
            // an AppliedCount of 1, so IsTextSuccess treats it as a success when Translated is
            // set.
            return settings.Targets
                .Select(target => new BulkTranslationResult(true, target.Language.Name)
                {
                    Applied = true,
                    AppliedCount = 1
                })
                .ToList();
        }

        private void FinalizeLanguages(List<BulkTranslationResult> textResults)
        {
            // If no languages actually get translated, make sure to clear out the project translation ids
            if (textResults.Any(r => r.Translated) == false && project.Languages.Count <= 1)
            {
                project.LocalizationProjectId = Guid.Empty.ToString();
            }
            else if (settings.GlossaryMeta is not null)
            {
                project.GlossaryMeta = settings.GlossaryMeta;
            }

            // The languages are only finalized when not updating a localization project
            if (settings.UpdateOnly)
            {
                return;
            }

            foreach (var result in textResults.Where(result => result.Translated))
            {
                // The culture name is used only to match the formality of the target, comparing
                // names without regard to case.
                var resultCultureInfo = CultureInfoFactory.GetCultureInfo(result.LanguageCode);
                // Each translated language code is added to the project if it is missing.
                var language = project.Languages.GetOrAdd(result.LanguageCode);

                SetLanguageSpecificProjectTranslationData(language.Name, result.TranslationMemoryReportId, false);

                // A translated language with no matching target gets the default Formality.
                language.Formality = settings.Targets.FirstOrDefault(t => t.Language.Name.Equals(resultCultureInfo.Name, StringComparison.OrdinalIgnoreCase))?.Formality ?? default;
            }

            if (project.IsMultiLanguageProject)
            {
                // Runs after the languages are added, so a project that just became multi-language
                // gets its variables too.
                project.Variables.EnsureMultiLanguageVariablesExists();
            }
        }

        private async Task StageCaptionFilesAsync(IWorkSlicer workSlicer, CancellationToken token)
        {
            // The set removes duplicates among caption assets shared by several media assets or
            // shapes, and may pick up null entries, which are removed below.
            var captionAssets = new HashSet<IAsset>();

            foreach (var mediaAsset in project.Assets.OfType<IMediaAsset>())
            {
                captionAssets.Add(mediaAsset.GetClosedCaptionsForAsset());

                foreach (var consumer in mediaAsset.Consumers)
                {
                    switch (consumer)
                    {
                        case IClosedCaptionedVideo closedCaptionedVideo:
                            captionAssets.Add(closedCaptionedVideo.GetShapeSpecificClosedCaptionsAsset());
                            break;
                        case IClosedCaptionedAudio closedCaptionedAudio:
                            captionAssets.Add(closedCaptionedAudio.GetShapeSpecificClosedCaptionsAsset());
                            break;
                    }

                    // Yields after each consumer and again after each media asset, so large assets
                    // with many shapes still give way to the dispatcher.
                    await workSlicer.YieldIfDueAsync(token).ConfigureAwait(true);
                }

                await workSlicer.YieldIfDueAsync(token).ConfigureAwait(true);
            }

            // Null is removed so that an empty set returns early and the loop below never reads a
            // null asset.
            captionAssets.Remove(null);

            if (captionAssets.Count == 0)
            {
                return;
            }

            // Resolving the working file names stages the caption files off the UI thread while the slice is paused.
            using (workSlicer.PauseSlice())
            {
                await Task.Run(() =>
                {
                    foreach (var captionAsset in captionAssets)
                    {
                        token.ThrowIfCancellationRequested();

                        // Reading the property is done only for its side effect; the value is
                        // thrown away.
                        _ = captionAsset.WorkingFilename;
                    }
                }, token).WithCancellation(token).ConfigureAwait(true);
            }
        }

        private async Task<List<ITranslationTextUnit>> GetTranslationUnitsInSlicesAsync(
            IReadOnlyList<ILanguage> targetLanguages,
            IWorkSlicer workSlicer,
            CancellationToken token)
        {
            // The target languages are copied once and reused for every item check.
            var languages = targetLanguages.ToList();
            var translationUnits = new List<ITranslationTextUnit>();

            foreach (var translationItem in translationUnitProvider.GetTranslationTextItemsForTarget(TranslationTarget.Ai))
            {
                // Only items that the processor accepts for these languages are kept.
                if (translationItemProcessor.ShouldProcessItem(translationItem, languages))
                {
                    translationUnits.Add(translationItem);
                }

                // Yields after every item, whether it was kept or not.
                await workSlicer.YieldIfDueAsync(token).ConfigureAwait(true);
            }

            return translationUnits;
        }

        private PreparedCourseTranslation CreatePreparedTranslation(TranslationContext translationContext,
            PreparedTextTranslation? preparedText,
            IList<ITranslationMediaUnit> mediaUnits)
        {
            // Builds the media request all at once; the sliced variant below does the same with
            // the slicer.
            var mediaTargets = GetMediaTargets(mediaUnits);

            ThreeSixtyModel.BulkMediaTranslationParameters? mediaRequest = null;

            if (mediaTargets.Count > 0)
            {
                mediaRequest = new MediaTranslator(translationContext, translator)
                    .CreateMediaRequest(settings.Source, mediaTargets, settings.GlossaryMeta?.GroupId, mediaUnits, settings.UpdateOnly);
            }

            return CreatePreparedTranslation(translationContext, preparedText, mediaUnits, mediaRequest);
        }

        /// <summary>
        /// Like <see cref="CreatePreparedTranslation(TranslationContext,PreparedTextTranslation?,IList{ITranslationMediaUnit})"/>,
        /// but builds the media request in slices.
        /// </summary>
        private async Task<PreparedCourseTranslation> CreatePreparedTranslationInSlicesAsync(TranslationContext translationContext,
            PreparedTextTranslation? preparedText,
            IList<ITranslationMediaUnit> mediaUnits,
            IWorkSlicer workSlicer,
            CancellationToken token)
        {
            var mediaTargets = GetMediaTargets(mediaUnits);

            ThreeSixtyModel.BulkMediaTranslationParameters? mediaRequest = null;

            if (mediaTargets.Count > 0)
            {
                mediaRequest = await new MediaTranslator(translationContext, translator)
                    .CreateMediaRequestInSlicesAsync(settings.Source, mediaTargets, settings.GlossaryMeta?.GroupId,
                        mediaUnits, settings.UpdateOnly, workSlicer, token).ConfigureAwait(true);
            }

            return CreatePreparedTranslation(translationContext, preparedText, mediaUnits, mediaRequest);
        }

        /// <summary>
        /// An empty list means no media request. Otherwise the targets are those whose language is
        /// in the video dubbing list for the project's primary language, in the order given in the
        /// settings.
        /// </summary>
        private List<(ILanguage Language, Formality Formality)> GetMediaTargets(IList<ITranslationMediaUnit> mediaUnits)
        {
            if (!settings.IncludeMedia || mediaUnits.Count == 0)
            {
                return new List<(ILanguage, Formality)>();
            }

            var supportedLanguages = VideoDubbingSupportedLanguages.GetSupportedLanguagesForSource(project.Languages.PrimaryLanguage);

            return settings.Targets
                .Where(t => supportedLanguages.Contains(t.Language))
                .Select(t => (t.Language, t.Formality))
                .ToList();
        }

        /// <summary>
        /// A request with no source files is dropped, because a null request gives false in the
        /// comparison; FetchAsync then skips media.
        /// </summary>
        private static PreparedCourseTranslation CreatePreparedTranslation(TranslationContext translationContext,
            PreparedTextTranslation? preparedText,
            IList<ITranslationMediaUnit> mediaUnits,
            ThreeSixtyModel.BulkMediaTranslationParameters? mediaRequest)
        {
            return new PreparedCourseTranslation(translationContext, preparedText, mediaUnits,
                mediaRequest?.SourceFiles.Count > 0 ? mediaRequest : null);
        }

        /// <summary>
        /// Fetches the prepared text translations. If a course update is denied because it can't be backfilled,
        /// the full source content is uploaded through <paramref name="uploadSourceContentWhileBlockedAsync"/> and
        /// the text is fetched again with the new source content id.
        /// </summary>
        private async Task<TranslationRequestError> FetchTextWithBackfillRecoveryAsync(PreparedCourseTranslation preparedTranslation,
            Func<CancellationToken, Task<Result<string>>> uploadSourceContentWhileBlockedAsync,
            CancellationToken token)
        {
            // The first fetch always uses the prepared context.
            var denial = await FetchTextAsync(preparedTranslation.TranslationContext).ConfigureAwait(false);

            // Recovery is only tried for an update-only run denied with
            // BackfillSourceContentRequired; any other result, including None, is returned
            // unchanged.
            if (!settings.UpdateOnly || denial != TranslationRequestError.BackfillSourceContentRequired)
            {
                return denial;
            }

            Loggers.Translation.LogInformation(
                "Course update needs the full source content to size the Universal Credits backfill, source language {SourceLanguageTag}",
                settings.Source.Name);

            // The upload comes from the caller, which chooses how the course is held while the
            // source content is read.
            var backfillSourceUploadResult = await uploadSourceContentWhileBlockedAsync(token).ConfigureAwait(false);
            if (backfillSourceUploadResult.HasError)
            {
                // When the upload fails, the original backfill denial is returned, not the upload
                // error.
                return denial;
            }

            var outcome = await FetchTextAsync(
                preparedTranslation.TranslationContext.WithSourceContentId(backfillSourceUploadResult.Ok)).ConfigureAwait(false);

            if (outcome == TranslationRequestError.None)
            {
                Loggers.Translation.LogInformation(
                    "Course update recovered after uploading the full source content for {SourceLanguageTag}",
                    settings.Source.Name);
            }

            return outcome;

            // The local function captures the prepared text, the settings and the token; each call
            // creates a new CourseTranslator for the given context.
            Task<TranslationRequestError> FetchTextAsync(TranslationContext translationContext)
            {
                return new CourseTranslator(translationContext, translator, productInfo)
                    .FetchTextTranslationsAsync(preparedTranslation.Text,
                        settings.Source,
                        settings.Targets.Select(t => (t.Language, t.Formality)),
                        settings.GlossaryMeta?.GroupId,
                        token);
            }
        }

        #endregion

        #region Project Translation Methods

        /// <summary>
        /// Each call overwrites the single target language code on the project, so when fr and then
        /// de are finalized, de is the one kept; the report id is stored per language code, without
        /// appending.
        /// </summary>
        private void SetLanguageSpecificProjectTranslationData(string languageCode, string? translationMemoryReportId, bool append)
        {
            project.IsTranslated = true;
            project.TranslationTargetLanguageCode = languageCode;
            project.TranslationMethod = TranslationMethod.AITranslateCourse;
            project.TranslationVersion = "HTML";
            project.SetTranslationMemoryReportId(languageCode, translationMemoryReportId, append);
        }

        #endregion Project Translation Methods
    }
}
