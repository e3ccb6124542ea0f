/*
 * Translates course text and media through an ITranslator service. For text, the units are first
 * written to a temporary HTML file, either all at once (PrepareTextTranslation) or unit by unit
 * across work slices (PrepareTextTranslationInSlicesAsync). That file is then sent in one bulk
 * request whose results are stored on the PreparedTextTranslation (FetchTextTranslationsAsync).
 * Each returned language file is then applied back onto the units (ApplyTextTranslationsAsync),
 * and the public text TranslateAsync runs these three steps in that order. Media goes through a
 * single bulk request whose per-language results are written straight onto the media units. In
 * both paths a target language equal to the source is never sent and comes back as an untranslated
 * reject appended to the results.
 */
namespace Zaldaren.Globalization.Translation
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Threading.Tasks;

    using Zaldaren.Collections.Concurrent;
    using Zaldaren.Configuration;
    using Zaldaren.Globalization.Internal;
    using Zaldaren.Globalization.Translation;
    using Zaldaren.IO;
    using Zaldaren.Text;
    using Zaldaren.Threading;
    using Zaldaren.Translation;
    using Zaldaren.ThreeSixty.Model;

    using HtmlAgilityPack;

    using static Zaldaren.Globalization.Internal.HtmlTranslationNodes;
    using static Zaldaren.Globalization.Internal.TranslationFingerprint;
    using static Zaldaren.Globalization.Internal.TranslationNodeProperties;

    using Instances = Zaldaren.Instances;
    using Range = Zaldaren.Text.Range;

    /// <summary>
    /// Implements ITranslationLoader and passes itself as the loader argument to
    /// HtmlTranslationBuilder.Apply. Its three dependencies are set once by the constructor and
    /// only read afterwards.
    /// </summary>
    public sealed class CourseTranslator : ITranslationLoader
    {
        /// <summary>
        /// Sent as LanguageMapVersion in every bulk text and media request built here, including
        /// the static player-strings request.
        /// </summary>
        public const int LanguageMapVersion = 1;
        /// <summary>
        /// Passed into every text and media request made by an instance;
        /// TranslatePlayerStringsAsync builds its own context instead.
        /// </summary>
        private readonly TranslationContext translationContext;
        private readonly ITranslator translator;
        private readonly IProductInformationBase productInfo;

        public CourseTranslator(
            TranslationContext translationContext,
            ITranslator translator,
            IProductInformationBase productInfo)
        {
            this.translationContext = translationContext;
            this.translator = translator;
            this.productInfo = productInfo;
        }

        /// <summary>
        /// Runs the before-apply notification so that a failing hook cannot abort applying. Any
        /// exception is tagged with the project id and reported without awaiting, and execution
        /// then continues.
        /// </summary>
        private static void BeforeApplyingTranslations(
            string projectId,
            IList<ITranslationTextUnit> translationUnits)
        {
            try
            {
                TranslationItemProcessor.NotifyBeforeApplyingTranslations(translationUnits);
            }
            catch (Exception e)
            {
                e.Data.Add("projectId", projectId);
                Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
            }
        }

        /// <summary>
        /// Runs after every translation task has finished. It queues retriable work and then
        /// notifies for the units that succeeded, and any exception is reported silently, as in
        /// BeforeApplyingTranslations.
        /// </summary>
        private static void AfterApplyingTranslations(
            string projectId,
            IList<TranslationArgs> args)
        {
            try
            {
                // Each retriable arg is added to the RetriableTranslations list of its own bulk
                // result, so a caller holding that result can see what to retry. Args with no bulk
                // result are not queued.
                foreach (var retry in args.Where(t => t.CanRetry && t.BulkTranslationResult != null))
                {
                    retry.BulkTranslationResult.RetriableTranslations.Add(retry);
                }

                // Only args that have not failed are passed on. OfType also drops any
                // TranslatableUnit that is not an ITranslationUnit, as well as nulls.
                TranslationItemProcessor.NotifyAfterApplyingTranslations(
                    args.Where(t => !t.HasFailed).Select(t => t.TranslatableUnit).OfType<ITranslationUnit>());
            }
            catch (Exception e)
            {
                e.Data.Add("projectId", projectId);
                Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
            }
        }

        /// <summary>
        /// Runs the whole text flow: prepare the HTML file, fetch translations, then apply them. A
        /// request error is returned as the error side of the Result, and nothing is applied in
        /// that case.
        /// </summary>
        public async Task<Result<List<BulkTranslationResult>, TranslationRequestError>> TranslateAsync(
            string projectId,
            ILanguage sourceLanguage,
            IEnumerable<(ILanguage language, Formality formality)> targets,
            string glossaryGroupId,
            IList<ITranslationTextUnit> translationUnits,
            bool updateOnly = false,
            Func<string, IEnumerable<Range>> doNotTranslate = null,
            ThreadedWaitDialogProgressData progressData = null,
            IProgress<ThreadedWaitDialogProgressData> progress = null,
            CancellationToken cancellationToken = default)
            
        {
            // Cancellation is checked before the first progress report is made.
            cancellationToken.ThrowIfCancellationRequested();

            if (progressData != null && progress != null)
            {
                // The with expression creates a new progress value each time, so the caller's
                // progressData instance is not changed. Progress is only reported when both
                // progressData and progress are supplied.
                progressData = progressData with
                {
                    ProgressText = Properties.Resources.GatheringText
                };

                progress.Report(progressData);
            }

            // Returning here, before PrepareTextTranslation, means an empty input never creates a
            // temporary file.
            if (!translationUnits.Any())
            {
                return new List<BulkTranslationResult>();
            }

            // The using declaration disposes the prepared translation when the method exits. That
            // happens after apply on success, and also on an early error return or an exception.
            using var preparedTranslation = PrepareTextTranslation(translationUnits, doNotTranslate, progressData, progress, cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();

            // The progress text depends on whether only changes are being translated.
            if (progressData != null && progress != null)
            {
                progressData = progressData with
                {
                    ProgressText = updateOnly ?
                    Properties.Resources.TranslatingChanges :
                    Properties.Resources.TranslatingText
                };
                progress.Report(progressData);
            }

            var fetchError = await this.FetchTextTranslationsAsync(
                preparedTranslation,
                sourceLanguage,
                targets,
                glossaryGroupId,
                cancellationToken).ConfigureAwait(false);
            // A fetch error ends the flow here without applying anything, but the prepared
            // translation is still disposed.
            if (fetchError != TranslationRequestError.None)
            {
                return fetchError;
            }

            return await this.ApplyTextTranslationsAsync(
                preparedTranslation,
                projectId,
                sourceLanguage,
                updateOnly: updateOnly,
                progressData: progressData,
                progress: progress,
                cancellationToken: cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes all units to a new temporary .html file in one call. Save returns the id-to-unit
        /// lookup that Apply later uses to map translated segments back to their units. Source
        /// checksums are captured now, at send time, and handed to Apply and to FindCurrentUnit
        /// later. Target fingerprints are read only when targetLanguages is given; otherwise they
        /// are null.
        /// </summary>
        public PreparedTextTranslation PrepareTextTranslation(
            IList<ITranslationTextUnit> translationUnits,
            Func<string, IEnumerable<Range>> doNotTranslate = null,
            ThreadedWaitDialogProgressData progressData = null,
            IProgress<ThreadedWaitDialogProgressData> progress = null,
            CancellationToken cancellationToken = default,
            System.Collections.Generic.IReadOnlyList<ILanguage> targetLanguages = null)
        {
            // The file reference is created before the try block so the catch can dispose it if
            // anything fails. On success it is handed to the returned PreparedTextTranslation.
            var sourceHtmlFile = TempFileReference.ForLater(PathHelper.GetTempFileName(".html"));

            try
            {
                var translationUnitLookup = HtmlTranslationBuilder.Save(
                    TranslationTarget.Ai,
                    sourceHtmlFile.Path,
                    translationUnits,
                    productInfo.InformationalVersion,
                    cancellationToken,
                    doNotTranslate,
                    progressData,
                    progress);

                // ToDictionary throws ArgumentException if the same unit instance appears twice in
                // translationUnits.
                var sourceCheckSums = translationUnits.ToDictionary(
                    unit => unit,
                    unit => unit.SourceCheckSum);
                var targetFingerprints = targetLanguages == null
                    ? null
                    : translationUnits.ToDictionary(
                        unit => unit,
                        unit => TargetTextFingerprints.Read(unit, targetLanguages));

                return new PreparedTextTranslation(
                    translationUnits,
                    sourceHtmlFile,
                    translationUnitLookup,
                    sourceCheckSums,
                    targetLanguages,
                    targetFingerprints);
            }
            catch
            {
                sourceHtmlFile.Dispose();
                // The rethrow keeps the original exception once the temporary file reference has
                // been released.
                throw;
            }
        }

        /// <summary>
        /// Builds the same kind of prepared translation as PrepareTextTranslation, but in memory
        /// and one unit at a time, yielding to the work slicer between units. Unlike
        /// PrepareTextTranslation, it returns null when the enumeration yields no units. The
        /// dictionaries are filled by indexer, so a unit that repeats overwrites its earlier
        /// entries instead of throwing. ConfigureAwait(true) keeps the continuations on the
        /// captured context.
        /// </summary>
        public async Task<PreparedTextTranslation> PrepareTextTranslationInSlicesAsync(
            IEnumerable<ITranslationTextUnit> translationUnits,
            Func<string, IEnumerable<Range>> doNotTranslate,
            IWorkSlicer workSlicer,
            CancellationToken cancellationToken,
            System.Collections.Generic.IReadOnlyList<ILanguage> targetLanguages = null)
        {
            // The document is created up front and filled with each unit; it is only written to
            // disk after gathering has finished.
            var document = HtmlTranslationBuilder.CreateDocument(productInfo.InformationalVersion);
            var translationUnitLookup = new Dictionary<string, ITranslationTextUnit>();
            var sourceCheckSums = new Dictionary<ITranslationTextUnit, string>();
            var targetFingerprints = targetLanguages == null
                ? null
                : new Dictionary<ITranslationTextUnit, IReadOnlyDictionary<string, string>>();
            var gatheredUnits = new List<ITranslationTextUnit>();

            foreach (var translationUnit in translationUnits)
            {
                cancellationToken.ThrowIfCancellationRequested();
                gatheredUnits.Add(translationUnit);
                sourceCheckSums[translationUnit] = translationUnit.SourceCheckSum;
                if (targetFingerprints != null)
                {
                    // Fingerprints are read per unit with the slicer as well, so large units do
                    // not hold one slice for too long.
                    targetFingerprints[translationUnit] = await TargetTextFingerprints.ReadInSlicesAsync(
                        translationUnit,
                        targetLanguages,
                        workSlicer,
                        cancellationToken).ConfigureAwait(true);
                }

                // GetTranslationUnitId receives the lookup built so far before the new id is added
                // to it.
                var id = HtmlTranslationBuilder.GetTranslationUnitId(
                    TranslationTarget.Ai,
                    translationUnit,
                    translationUnitLookup);
                translationUnitLookup[id] = translationUnit;
                HtmlTranslationBuilder.AddTranslationUnit(document, id, translationUnit, doNotTranslate);
                // Yields after every unit, including the last one, before the document is saved.
                await workSlicer.YieldIfDueAsync(cancellationToken).ConfigureAwait(true);
            }

            if (gatheredUnits.Count == 0)
            {
                return null;
            }

            // The temporary file is only created once at least one unit has been gathered, so an
            // empty input leaves no file behind.
            var sourceHtmlFile = TempFileReference.ForLater(PathHelper.GetTempFileName(".html"));

            try
            {
                // The save runs on the thread pool inside the PauseSlice scope, and that scope
                // ends once the save task has completed.
                using (workSlicer.PauseSlice())
                {
                    await Task.Run(
                        () => HtmlTranslationBuilder.SaveDocument(document, sourceHtmlFile.Path),
                        cancellationToken).ConfigureAwait(true);
                }

                return new PreparedTextTranslation(
                    gatheredUnits,
                    sourceHtmlFile,
                    translationUnitLookup,
                    sourceCheckSums,
                    targetLanguages,
                    targetFingerprints);
            }
            catch
            {
                sourceHtmlFile.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Sends the prepared source file in one bulk request. On success it stores the result list
        /// through SetResults, which ApplyTextTranslationsAsync later reads back as Results, so
        /// this must run before applying. It returns None on success.
        /// </summary>
        public async Task<TranslationRequestError> FetchTextTranslationsAsync(
            PreparedTextTranslation preparedTranslation,
            ILanguage sourceLanguage,
            IEnumerable<(ILanguage language, Formality formality)> targets,
            string glossaryGroupId,
            CancellationToken cancellationToken = default)
        {
            var result = await this.TranslateAsync(
                sourceLanguage,
                targets,
                glossaryGroupId,
                preparedTranslation.SourceFilePath,
                cancellationToken).ConfigureAwait(false);
            if (result.HasError)
            {
                return result.Error;
            }

            preparedTranslation.SetResults(result.Ok);
            return TranslationRequestError.None;
        }

        /// <summary>
        /// Finds, among currentTranslationUnits, those whose Id was gathered in the prepared
        /// translation, and captures their present checksum and target fingerprints. The returned
        /// lookup is keyed by Id and can hold several current units for one Id.
        /// ApplyTextTranslationsAsync and Apply use it to target units as they are now rather than
        /// as they were sent.
        /// </summary>
        public static async Task<ILookup<string, CurrentTranslationUnit>> GetCurrentTranslationUnitsInSlicesAsync(
            PreparedTextTranslation preparedTranslation,
            IEnumerable<ITranslationTextUnit> currentTranslationUnits,
            IWorkSlicer workSlicer,
            CancellationToken cancellationToken)
        {
            // Null or empty ids are left out of the set, and a current unit with a null Id is
            // skipped by the check below, so units without ids never match.
            var gatheredIds = new HashSet<string>(preparedTranslation.TranslationUnits
                .Select(unit => unit.Id)
                .Where(id => !string.IsNullOrEmpty(id)));
            var currentUnits = new List<CurrentTranslationUnit>();

            foreach (var unit in currentTranslationUnits)
            {
                if (unit.Id != null && gatheredIds.Contains(unit.Id))
                {
                    // With no target languages the fingerprints stay null instead of being read.
                    var targetFingerprints = preparedTranslation.TargetLanguages.Count == 0
                        ? null
                        : await TargetTextFingerprints.ReadInSlicesAsync(
                            unit,
                            preparedTranslation.TargetLanguages,
                            workSlicer,
                            cancellationToken).ConfigureAwait(true);
                    currentUnits.Add(new CurrentTranslationUnit(
                        unit,
                        unit.SourceCheckSum,
                        targetFingerprints));
                }

                // Yields for every current unit, whether or not it matched.
                await workSlicer.YieldIfDueAsync(cancellationToken).ConfigureAwait(true);
            }

            return currentUnits.ToLookup(current => current.Unit.Id);
        }

        /// <summary>
        /// Applies each successful bulk result onto the units and returns the same list from
        /// preparedTranslation.Results, with AppliedCount set on the results that were applied.
        /// Apply adds TranslationArgs to translationTasks. Once all languages are done, those tasks
        /// are awaited together, followed by the after-apply notification. A failure for one
        /// language is reported and the loop moves on to the next language.
        /// </summary>
        public async Task<List<BulkTranslationResult>> ApplyTextTranslationsAsync(
            PreparedTextTranslation preparedTranslation,
            string projectId,
            ILanguage sourceLanguage,
            bool updateOnly = false,
            ThreadedWaitDialogProgressData progressData = null,
            IProgress<ThreadedWaitDialogProgressData> progress = null,
            CancellationToken cancellationToken = default,
            ILookup<string, CurrentTranslationUnit> currentTranslationUnits = null)
        {
            var bulkTranslationResults = preparedTranslation.Results;
            // The segment count is read from the source file once and shared by every language.
            var segmentCount = HtmlTranslationBuilder.SegmentCountFromFile(preparedTranslation.SourceFilePath);
            var translationTasks = new ConcurrentList<TranslationArgs>();

            // When current units are supplied, each prepared unit is replaced by its current
            // counterpart, found with the checksum captured at prepare time, or kept as it is if
            // none is found. Distinct removes duplicates when several prepared units resolve to
            // the same current unit. These are the units passed to the before-apply notification.
            var itemsUpdated = currentTranslationUnits == null
                ? preparedTranslation.TranslationUnits
                : preparedTranslation.TranslationUnits.Select(unit =>
                    HtmlTranslationBuilder.FindCurrentUnit(
                        unit,
                        preparedTranslation.SourceCheckSums[unit],
                        currentTranslationUnits)?.Unit ?? unit).Distinct().ToList();

            BeforeApplyingTranslations(projectId, itemsUpdated);
            foreach (var bulkTranslationResult in bulkTranslationResults)
            {
                var translatedLanguage = new Language(bulkTranslationResult.LanguageCode);

                // Rejected targets and results without an existing output file are skipped, so
                // they keep their default AppliedCount.
                if (bulkTranslationResult.Translated && !string.IsNullOrEmpty(bulkTranslationResult.OutputPath) &&
                    File.Exists(bulkTranslationResult.OutputPath))
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    if (progressData != null && progress != null)
                    {
                        // IsCancelable is set to false while course text is being updated. The
                        // token is still checked once per language, just before this point.
                        progressData = progressData with
                        {
                            ProgressText = Properties.Resources.UpdatingCourseText,
                            IsCancelable = false
                        };
                        progress.Report(progressData);
                    }

                    try
                    {
                        bulkTranslationResult.AppliedCount =
                            HtmlTranslationBuilder.Apply(
                                bulkTranslationResult,
                                projectId,
                                bulkTranslationResult.OutputPath,
                                sourceLanguage,
                                translatedLanguage,
                                this,
                                preparedTranslation.TranslationUnitLookup,
                                preparedTranslation.SourceCheckSums,
                                updateOnly,
                                segmentCount,
                                translationTasks,
                                cancellationToken,
                                currentTranslationUnits,
                                preparedTranslation.TargetFingerprints);

                        // Progress only advances per language when the
                        // LocalizationVideoTranslation feature is available.
                        if (Features.LocalizationVideoTranslation.IsAvailable() && progressData != null && progress != null)
                        {
                            progressData.Step();
                            progress.Report(progressData);
                        }
                    }
                    catch (Exception e)
                    {
                        // The exception is tagged with the project and both language names,
                        // reported, and then swallowed.
                        e.Data.Add("projectId", projectId);
                        e.Data.Add("sourceLanguage", sourceLanguage.Name);
                        e.Data.Add("targetLanguage", translatedLanguage.Name);
                        Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
                    }
                }
            }

            // Task.WhenAll throws if any collected task faults, and in that case
            // AfterApplyingTranslations is not reached.
            await Task.WhenAll(translationTasks.Select(args => args.Task)).ConfigureAwait(false);
            AfterApplyingTranslations(projectId, translationTasks);
            return bulkTranslationResults;
        }

        /// <summary>
        /// Sends every media unit in one bulk request and writes each returned transcript and
        /// per-language result onto the matching unit. Empty input returns an empty list before the
        /// cancellation check. Cancellation while applying is swallowed, so the results are
        /// returned even if they were only partly applied.
        /// </summary>
        public async Task<List<MediaTranslationResult>> TranslateMediaAsync(
            string projectId,
            ILanguage sourceLanguage,
            IEnumerable<(ILanguage language, Formality formality)> targets,
            string glossaryGroupId,
            IList<ITranslationMediaUnit> translationMediaUnits,
            bool updateOnly = false,
            ThreadedWaitDialogProgressData progressData = null,
            IProgress<ThreadedWaitDialogProgressData> progress = null,
            CancellationToken cancellationToken = default)
        {
            if (!translationMediaUnits.Any())
            {
                return new List<MediaTranslationResult>();
            }

            cancellationToken.ThrowIfCancellationRequested();

            if (progressData != null && progress != null)
            {
                progressData = progressData with
                {
                    ProgressText = Properties.Resources.TranslatingMedia,
                    IsRunnableInBackground = false
                };
                progress.Report(progressData);
            }

            // A null response from the private request becomes an empty list.
            var results = (await this.TranslateMediaAsync(
                sourceLanguage,
                targets,
                glossaryGroupId,
                translationMediaUnits,
                updateOnly,
                progressData,
                progress,
                cancellationToken).ConfigureAwait(false))?
                .ToList() ?? new List<MediaTranslationResult>();

            try
            {
                // An OperationCanceledException from this check or from the loop ends applying
                // quietly. Other exceptions are reported without project data and are not
                // rethrown.
                cancellationToken.ThrowIfCancellationRequested();

                foreach (var mediaTranslationResult in results)
                {
                    // Results are matched to units by comparing SourceFile with the result Id, and
                    // the first matching unit wins. Results with no matching unit are skipped.
                    var unit = translationMediaUnits.FirstOrDefault(unit => unit.SourceFile == mediaTranslationResult.Id);
                    if (unit == null)
                    {
                        continue;
                    }

                    // The source transcript is stored even when the media turns out to be
                    // untranslatable.
                    unit.SetSourceMediaTranscript(mediaTranslationResult.SourceTranscript);
                    if (!mediaTranslationResult.IsTranslatable)
                    {
                        unit.SetTargetMediaIsNotTranslatable();
                        continue;
                    }

                    foreach (var translationResult in mediaTranslationResult.TargetTranslations)
                    {
                        var translatedLanguage = new Language(translationResult.LanguageCode);

                        // A language is handled either when it is marked not translatable or when
                        // a translated output file exists. Any other language result is left
                        // untouched.
                        if (!translationResult.IsTranslatable ||
                            (translationResult.Translated && !string.IsNullOrEmpty(translationResult.OutputPath) &&
                             File.Exists(translationResult.OutputPath)))
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            try
                            {
                                if (!translationResult.IsTranslatable)
                                {
                                    unit.SetTargetMediaIsNotTranslatable();
                                }
                                else
                                {
                                    unit.SetTargetMediaForLanguage(translatedLanguage, translationResult);
                                }

                                // Every applied language counts as exactly one applied item.
                                translationResult.Applied = true;
                                translationResult.AppliedCount = 1;
                            }
                            catch (OperationCanceledException)
                            {
                            }
                            catch (Exception e)
                            {
                                e.Data.Add("projectId", projectId);
                                e.Data.Add("sourceLanguage", sourceLanguage.Name);
                                e.Data.Add("targetLanguage", translatedLanguage.Name);
                                Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                // Exceptions outside the per-language handling are reported without project or
                // language data.
                Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
            }

            return results;
        }

        /// <summary>
        /// Sends one bulk document request for every target whose language name differs from the
        /// source. Targets that match are turned into rejects, BulkTranslationResult(false, name,
        /// null, null), and added after the service results. For example, with source en-US and
        /// targets en-US and de-DE, only de-DE is sent, and the list holds the de-DE results
        /// followed by one en-US reject.
        /// </summary>
        private async Task<Result<List<BulkTranslationResult>, TranslationRequestError>> TranslateAsync(
            ILanguage sourceLanguage,
            IEnumerable<(ILanguage language, Formality formality)> targets,
            string glossaryGroupId,
            string sourceFilePath,
            CancellationToken cancellationToken)
        {
            var rejects = new List<BulkTranslationResult>();
            var targetLanguages = new List<ApiTargetLanguage>();
            foreach (var target in targets)
            {
                // object.Equals compares the two names as strings and does not throw when either
                // name is null.
                if (object.Equals(target.language.Name, sourceLanguage.Name))
                {
                    rejects.Add(new BulkTranslationResult(false, target.language.Name, null, null));
                    continue;
                }

                targetLanguages.Add(new ApiTargetLanguage(target.language.Name, target.formality));
            }

            var bulkParameters = new BulkTranslationParameters()
            {
                InputFileName = sourceFilePath,
                SourceLanguageCode = sourceLanguage.Name,
                GlossaryGroupId = glossaryGroupId,
                LanguageMapVersion = LanguageMapVersion,
                TargetLanguages = targetLanguages,
                TranslationContext = translationContext
            };

            var response = await translator.TryTranslateDocumentInBulkAsync(bulkParameters, cancellationToken).ConfigureAwait(false);

            if (response.HasError)
            {
                // On an error the rejects are dropped and only the error is returned.
                return response;
            }

            // A null success value yields only the rejects.
            return response.Ok == null ? rejects : response.Ok.Concat(rejects).ToList();
        }

        /// <summary>
        /// Builds the media request: source-language targets become rejects, each carrying one
        /// untranslated transcript result for that language. Each source file gets its own target
        /// list, without the source language and, when updateOnly is set, limited to the languages
        /// the unit says still need translating. Files left with no target language are dropped
        /// from the request. For example, with updateOnly set and targets fr and de, a unit needing
        /// only de is sent with [de], and a unit needing neither is omitted.
        /// </summary>
        private async Task<List<MediaTranslationResult>> TranslateMediaAsync(
            ILanguage sourceLanguage,
            IEnumerable<(ILanguage language, Formality formality)> targets,
            string glossaryGroupId,
            IList<ITranslationMediaUnit> translationUnits,
            bool updateOnly,
            ThreadedWaitDialogProgressData progressData,
            IProgress<ThreadedWaitDialogProgressData> progress,
            CancellationToken cancellationToken)
        {
            var rejects = new List<MediaTranslationResult>();
            // The targets are materialized once because they are enumerated again for every source
            // file.
            var targetLanguages = targets.ToList();
            var apiTargetLanguages = new List<ApiTargetLanguage>();
            foreach (var target in targetLanguages)
            {
                if (object.Equals(target.language.Name, sourceLanguage.Name))
                {
                    rejects.Add(new MediaTranslationResult(
                        null,
                        false,
                        null,
                        new List<MediaTranslationTranscriptResult>(1)
                        {
                            new(false, null, target.language.Name, null, null, null, null, null)
                        }));
                    continue;
                }

                apiTargetLanguages.Add(new ApiTargetLanguage(target.language.Name, target.formality));
            }

            // The top-level TargetLanguages lists every non-source target, while each source file
            // carries its own filtered list.
            var bulkParameters = new BulkMediaTranslationParameters()
            {
                SourceFiles = translationUnits.Select(unit => new BulkMediaTranslationSource()
                {
                    SourceFile = unit.SourceFile,
                    DisplayName = unit.DisplayName,
                    TargetLanguages = targetLanguages
                        .Where(lang => !object.Equals(lang.language.Name, sourceLanguage.Name) &&
                            (!updateOnly || unit.ShouldMediaBeTranslatedForLanguage(lang.language)))
                        .Select(target => new ApiTargetLanguage(target.language.Name, target.formality)).ToList(),
                }).Where(sourceFile => sourceFile.TargetLanguages.Count > 0).ToList(),
                SourceLanguageCode = sourceLanguage.Name,
                GlossaryGroupId = glossaryGroupId,
                LanguageMapVersion = LanguageMapVersion,
                TargetLanguages = apiTargetLanguages,
                TranslationContext = translationContext
            };

            var results = await this.translator.TranslateMediaInBulkAsync(bulkParameters, progressData, progress, cancellationToken).ConfigureAwait(false);

            // A null response yields only the rejects, and otherwise the rejects follow the
            // service results.
            return results == null ? rejects : results.Concat(rejects).ToList();
        }

        void ITranslationLoader.AddError(string value)
        {
        }

        /// <summary>
        /// Translates a player strings file with the given translator rather than an instance's. It
        /// forces Formality.Undefined, sends no glossary, and uses a fixed player-strings context.
        /// Unlike the instance methods, it does not filter out the source language and cannot be
        /// cancelled.
        /// </summary>
        public static async Task<Result<List<BulkTranslationResult>, TranslationRequestError>> TranslatePlayerStringsAsync(
            ITranslator translator,
            string playerStringsFile,
            CultureInfo sourceCultureInfo,
            IEnumerable<(ILanguage language, Formality formality)> targets)
        {
            var bulkParameters = new BulkTranslationParameters()
            {
                InputFileName = playerStringsFile,
                SourceLanguageCode = sourceCultureInfo.Name,
                GlossaryGroupId = null,
                LanguageMapVersion = LanguageMapVersion,
                TargetLanguages = targets.Select(t => new ApiTargetLanguage(t.language.Name, Formality.Undefined)).ToList(),
                TranslationContext = new TranslationContext(
                    "player strings",
                    "player strings",
                    "player strings",
                    false,
                    string.Empty,
                    string.Empty)
            };

            return await translator.TryTranslateDocumentInBulkAsync(bulkParameters, CancellationToken.None).ConfigureAwait(false);
        }
    }
}
