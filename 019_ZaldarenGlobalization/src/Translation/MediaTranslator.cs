using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Globalization.Translation;

public sealed class MediaTranslator
{
    private readonly TranslationContext translationContext;
    private readonly ITranslator translator;

    public MediaTranslator(TranslationContext translationContext, ITranslator translator)
    {
        this.translationContext = translationContext;
        this.translator = translator;
    }

    public Task<MediaVideoSupportedLanguages?> GetVideoLanguagePairsAsync(CancellationToken cancellationToken = default) => translator.GetVideoLanguagePairsAsync(cancellationToken);

    /// <summary>
    /// Requests translation for a collection of media items (video or audio) for the specified target languages using the
    /// provided project and source language information.
    /// </summary>
    /// <param name="projectId">The unique identifier for the project associated with the media translation request.</param>
    /// <param name="sourceLanguage">The source language of the media content to be translated.</param>
    /// <param name="targets">A collection of tuples specifying each target language and formality level to which the media should be translated.</param>
    /// <param name="glossaryGroupId">The identifier of the glossary group to use for translation. Can be null if no glossary is required.</param>
    /// <param name="translationMediaUnits">The list of media units containing source file references and related metadata to be translated.</param>
    /// <param name="updateOnly">True to only update. False to translate all.</param>
    /// <param name="progressData">The progress data.</param>
    /// <param name="progress">The progress.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the translation operation.</param>
    /// <returns>A list of translation results, one for each requested source file and target language combination.</returns>
    /// <exception cref="OperationCanceledException">Cancellation has been requested.</exception>
    public async Task<List<MediaTranslationResult>> TranslateMediaAsync(
        string projectId,
        ILanguage sourceLanguage,
        IEnumerable<(ILanguage Language, Formality Formality)> targets,
        string glossaryGroupId,
        IList<ITranslationMediaUnit> translationMediaUnits,
        bool updateOnly = false,
        ThreadedWaitDialogProgressData? progressData = null,
        IProgress<ThreadedWaitDialogProgressData>? progress = null,
        CancellationToken cancellationToken = default)
    {
        // An empty unit list returns an empty list without checking cancellation or calling the
        // translator.
        if (!translationMediaUnits.Any())
        {
            return new List<MediaTranslationResult>();
        }

        cancellationToken.ThrowIfCancellationRequested();

        BulkMediaTranslationParameters mediaRequest = CreateMediaRequest(sourceLanguage, targets, glossaryGroupId, translationMediaUnits, updateOnly);

        List<MediaTranslationResult> results = await FetchMediaTranslationsAsync(mediaRequest, progressData, progress, cancellationToken).ConfigureAwait(false);

        ApplyMediaTranslations(projectId, sourceLanguage, translationMediaUnits, results, cancellationToken);

        return results;
    }

    /// <summary>
    /// Builds the full (non-sliced) media translation request on the calling thread.
    /// </summary>
    public BulkMediaTranslationParameters CreateMediaRequest(
        ILanguage sourceLanguage,
        IEnumerable<(ILanguage Language, Formality Formality)> targets,
        string glossaryGroupId,
        IList<ITranslationMediaUnit> translationMediaUnits,
        bool updateOnly)
    {
        List<(ILanguage Language, Formality Formality)> targetLanguages = targets.ToList();

        // Units whose target list is empty are dropped from the request, but the request-level
        // TargetLanguages below still lists every requested target.
        List<BulkMediaTranslationSource> sourceFiles = translationMediaUnits
            .Select(unit => (unit, targets: GetTargetLanguages(unit, targetLanguages, updateOnly)))
            .Where(entry => entry.targets.Count > 0)
            .Select(entry => CreateMediaSource(entry.unit, entry.unit.SourceFile, entry.targets))
            .ToList();

        return BuildMediaRequest(sourceLanguage, targetLanguages, glossaryGroupId, sourceFiles);
    }

    /// <summary>
    /// Builds the media translation request with script-check slices between items.
    /// </summary>
    public async Task<BulkMediaTranslationParameters> CreateMediaRequestInSlicesAsync(
        ILanguage sourceLanguage,
        IEnumerable<(ILanguage Language, Formality Formality)> targets,
        string glossaryGroupId,
        IList<ITranslationMediaUnit> translationMediaUnits,
        bool updateOnly,
        IWorkSlicer workSlicer,
        CancellationToken cancellationToken)
    {
        List<(ILanguage Language, Formality Formality)> targetLanguages = targets.ToList();
        List<BulkMediaTranslationSource> sourceFiles = new();

        foreach (ITranslationMediaUnit unit in translationMediaUnits)
        {
            List<ApiTargetLanguage> unitTargetLanguages = GetTargetLanguages(unit, targetLanguages, updateOnly);

            if (unitTargetLanguages.Count > 0)
            {
                string sourceFile;
                using (workSlicer.PauseSlice())
                {
                    // The source file is read off the calling thread with the slice paused, so the
                    // time spent reading it does not count toward the slice budget.
                    sourceFile = await Task.Run(() => unit.SourceFile, cancellationToken).WithCancellation(cancellationToken).ConfigureAwait(true);
                }

                sourceFiles.Add(CreateMediaSource(unit, sourceFile, unitTargetLanguages));
            }

            // Yields after every unit, including those with no target languages, so a long list of
            // skipped units still gives the caller's thread a chance to run.
            await workSlicer.YieldIfDueAsync(cancellationToken).ConfigureAwait(true);
        }

        return BuildMediaRequest(sourceLanguage, targetLanguages, glossaryGroupId, sourceFiles);
    }

    private static List<ApiTargetLanguage> GetTargetLanguages(
        ITranslationMediaUnit unit,
        IList<(ILanguage Language, Formality Formality)> targetLanguages,
        bool updateOnly)
    {
        // With updateOnly false every target is kept; with it true only the languages the unit
        // reports as needing media translation remain.
        return targetLanguages
            .Where(lang => !updateOnly || unit.ShouldMediaBeTranslatedForLanguage(lang.Language))
            .Select(target => new ApiTargetLanguage(target.Language.Name, target.Formality))
            .ToList();
    }

    private static BulkMediaTranslationSource CreateMediaSource(
        ITranslationMediaUnit unit,
        string sourceFile,
        List<ApiTargetLanguage> targetLanguages)
    {
        return new BulkMediaTranslationSource
        {
            SourceFile = sourceFile,
            DisplayName = unit.DisplayName,
            TargetLanguages = targetLanguages
        };
    }

    private BulkMediaTranslationParameters BuildMediaRequest(
        ILanguage sourceLanguage,
        IList<(ILanguage Language, Formality Formality)> targetLanguages,
        string glossaryGroupId,
        List<BulkMediaTranslationSource> sourceFiles)
    {
        return new BulkMediaTranslationParameters
        {
            SourceFiles = sourceFiles,
            SourceLanguageCode = sourceLanguage.Name,
            GlossaryGroupId = glossaryGroupId,
            LanguageMapVersion = 1,
            TargetLanguages = targetLanguages
                .Select(target => new ApiTargetLanguage(target.Language.Name, target.Formality))
                .ToList(),
            TranslationContext = translationContext
        };
    }

    public async Task<List<MediaTranslationResult>> FetchMediaTranslationsAsync(BulkMediaTranslationParameters mediaRequest, ThreadedWaitDialogProgressData? progressData = null, IProgress<ThreadedWaitDialogProgressData>? progress = null, CancellationToken cancellationToken = default)
    {
        // A null reply from the translator becomes an empty list, so callers never receive null.
        List<MediaTranslationResult>? bulkMediaTranslationResults = (await translator.TranslateMediaInBulkAsync(mediaRequest, progressData, progress, cancellationToken).ConfigureAwait(false))?.ToList();
        return bulkMediaTranslationResults ?? new List<MediaTranslationResult>();
    }

    /// <summary>
    /// Applies the translation results to the media units in the specified project.
    /// </summary>
    /// <param name="projectId">The unique identifier of the project to which the translated media will be applied.</param>
    /// <param name="sourceLanguage">The source language of the original media content being translated.</param>
    /// <param name="translationMediaUnits">A list of media units representing the original media items to be translated and updated with the results.</param>
    /// <param name="bulkMediaTranslationResults">A collection of media translation results containing translated media for one or more media units.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
    /// <exception cref="OperationCanceledException">If the operation is canceled from the cancellationToken.</exception>
    /// <exception cref="Exception">If an error occurs during the operation.</exception>
    public void ApplyMediaTranslations(
        string projectId,
        ILanguage sourceLanguage,
        IList<ITranslationMediaUnit> translationMediaUnits,
        IEnumerable<MediaTranslationResult> bulkMediaTranslationResults,
        CancellationToken cancellationToken = default)
    {
        // Failures while applying are reported and swallowed, so callers still get the results
        // list, with Applied showing which targets were set.
        try
        {
            cancellationToken.ThrowIfCancellationRequested();

            foreach (MediaTranslationResult bulkMediaTranslationResult in bulkMediaTranslationResults)
            {
                // Results are matched to units by comparing the unit's source file with the result
                // Id, and only the first matching unit receives the result; results with no match
                // are skipped.
                ITranslationMediaUnit? mediaUnit = translationMediaUnits.FirstOrDefault(unit => unit.SourceFile == bulkMediaTranslationResult.Id);
                if (mediaUnit != null)
                {
                    // The source transcript is stored before the translatable check, so even a
                    // result that cannot be translated still records its transcript.
                    mediaUnit.SetSourceMediaTranscript(bulkMediaTranslationResult.SourceTranscript);

                    if (!bulkMediaTranslationResult.IsTranslatable)
                    {
                        mediaUnit.SetTargetMediaIsNotTranslatable();
                        continue;
                    }

                    foreach (MediaTranslationTranscriptResult mediaTranslationTranscriptResult in bulkMediaTranslationResult.TargetTranslations)
                    {
                        Language targetLanguage = new (mediaTranslationTranscriptResult.LanguageCode);

                        // A target is applied only when it is marked not translatable, or when it
                        // was translated and its output file exists on disk; anything else is left
                        // with Applied unset.
                        if (!mediaTranslationTranscriptResult.IsTranslatable || mediaTranslationTranscriptResult is { Translated: true, OutputPath: not null } && File.Exists(mediaTranslationTranscriptResult.OutputPath))
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            try
                            {
                                if (mediaTranslationTranscriptResult.IsTranslatable)
                                {
                                    mediaUnit.SetTargetMediaForLanguage(
                                        language: targetLanguage,
                                        mediaTranslationTranscript: mediaTranslationTranscriptResult);
                                }
                                else
                                {
                                    mediaUnit.SetTargetMediaIsNotTranslatable();
                                }

                                // Applied and AppliedCount are set only after the unit accepted
                                // the result, so a failure in the setter leaves the result marked
                                // as not applied.
                                mediaTranslationTranscriptResult.Applied = true;
                                mediaTranslationTranscriptResult.AppliedCount = 1;
                            }
                            catch (OperationCanceledException)
                            {
                            }
                            catch (Exception ex)
                            {
                                // Data.Add throws if the key already exists, so an exception that
                                // already carries these keys escapes to the outer handler and
                                // stops the remaining results.
                                ex.Data.Add(nameof(projectId), projectId);
                                ex.Data.Add(nameof(sourceLanguage), sourceLanguage.Name);
                                ex.Data.Add(nameof(targetLanguage), targetLanguage.Name);
                                Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
                            }
                        }
                    }
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Swallow cancellation exceptions to allow operation to be canceled gracefully without affecting other operations.
        }
        catch (Exception ex)
        {
            // Swallow other exceptions to prevent them from affecting other operations
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
        }
    }

    /// <summary>
    /// Retranslates previously processed media by applying a new target language, glossary group, and transcript segments to the specified media unit.
    /// </summary>
    /// <param name="projectId">The unique identifier of the project associated with the media to retranslate.</param>
    /// <param name="sourceLanguage">The source language of the media content to be translated.</param>
    /// <param name="target">The target language to which the media should be translated.</param>
    /// <param name="glossaryGroupId">The identifier of the glossary group to use during translation.</param>
    /// <param name="translationRequestId">The unique identifier of the prior translation request being retranslated.</param>
    /// <param name="primaryUnit">The primary media unit to be retranslated and updated with the new translation.</param>
    /// <param name="segments">The list of transcript segments to be used as context for retranslation, typically including both source and prior translations.</param>
    /// <param name="progressData">Optional data used to report retranslation progress forUI or status updates. Can be null if progress is not required.</param>
    /// <param name="progress">An optional progress reporter used to communicate retranslation progress. Can be null if progress reporting is not needed.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the retranslation operation.</param>
    /// <returns>A collection of media translation results representing the outcome of the retranslation for each applicable media unit.</returns>
    public async Task<List<MediaTranslationResult>> RetranslateMediaAsync(
        string projectId,
        ILanguage sourceLanguage,
        (ILanguage Language, Formality Formality) target,
        string glossaryGroupId,
        string translationRequestId,
        ITranslationMediaUnit primaryUnit,
        List<MediaTranslationTranscriptSegment> segments,
        ThreadedWaitDialogProgressData? progressData = null,
        IProgress<ThreadedWaitDialogProgressData>? progress = null,
        CancellationToken cancellationToken = default)
    {
        // A blank request id returns an empty list before any call is made, because there is no
        // earlier request to retranslate.
        if (string.IsNullOrWhiteSpace(translationRequestId))
        {
            return new List<MediaTranslationResult>();
        }

        cancellationToken.ThrowIfCancellationRequested();

        List<MediaTranslationResult> bulkMediaTranslationResults =
            (await RetranslateMediaAsync(
                sourceLanguage: sourceLanguage,
                target: target,
                translationRequestId: translationRequestId,
                sourceFile: primaryUnit.SourceFile,
                displayName: primaryUnit.DisplayName,
                transcript: segments,
                progressData: progressData,
                progress: progress,
                cancellationToken: cancellationToken).ConfigureAwait(false))?.ToList()
            ?? new List<MediaTranslationResult>();

        try
        {
            cancellationToken.ThrowIfCancellationRequested();

            foreach (MediaTranslationResult bulkMediaTranslationResult in bulkMediaTranslationResults)
            {
                // Unlike the bulk path, no source transcript is set here, only the target media.
                if (!bulkMediaTranslationResult.IsTranslatable)
                {
                    primaryUnit.SetTargetMediaIsNotTranslatable();
                    continue;
                }

                foreach (MediaTranslationTranscriptResult mediaTranslationTranscriptResult in bulkMediaTranslationResult.TargetTranslations)
                {
                    Language targetLanguage = new (mediaTranslationTranscriptResult.LanguageCode);

                    if (!mediaTranslationTranscriptResult.IsTranslatable || mediaTranslationTranscriptResult is { Translated: true, OutputPath: not null } && File.Exists(mediaTranslationTranscriptResult.OutputPath))
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        try
                        {
                            if (mediaTranslationTranscriptResult.IsTranslatable)
                            {
                                primaryUnit.SetTargetMediaForLanguage(
                                    language: targetLanguage,
                                    mediaTranslationTranscript: mediaTranslationTranscriptResult);
                            }
                            else
                            {
                                primaryUnit.SetTargetMediaIsNotTranslatable();
                            }

                            mediaTranslationTranscriptResult.Applied = true;
                            mediaTranslationTranscriptResult.AppliedCount = 1;
                        }
                        catch (OperationCanceledException)
                        {
                        }
                        catch (Exception ex)
                        {
                            ex.Data.Add(nameof(projectId), projectId);
                            ex.Data.Add(nameof(targetLanguage), targetLanguage.Name);
                            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
                        }
                    }
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Swallow cancellation exceptions to allow operation to be canceled gracefully without affecting other operations.
        }
        catch (Exception ex)
        {
            // Swallow other exceptions to prevent them from affecting other operations
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
        }

        // Results are returned even when applying them failed; check Applied on each target to see
        // which were used.
        return bulkMediaTranslationResults;
    }

    /// <summary>
    /// Builds a request for a single file and a single target, where that one target is both the
    /// file's target list and the request's target language.
    /// </summary>
    private async Task<List<MediaTranslationResult>> RetranslateMediaAsync(
        ILanguage sourceLanguage,
        (ILanguage Language, Formality Formality) target,
        string translationRequestId,
        string sourceFile,
        string displayName,
        List<MediaTranslationTranscriptSegment> transcript,
        ThreadedWaitDialogProgressData? progressData,
        IProgress<ThreadedWaitDialogProgressData>? progress,
        CancellationToken cancellationToken)
    {
        ApiTargetLanguage targetLanguage = new (target.Language.Name, target.Formality);

        BulkMediaRetranslationParameters mediaRequest = new ()
        {
            SourceLanguageCode = sourceLanguage.Name,
            TargetLanguage     = targetLanguage,
            TranslationRequestId = translationRequestId,
            Transcript         = transcript,
            SourceFile         = new BulkMediaTranslationSource
            {
                SourceFile      = sourceFile,
                DisplayName     = displayName,
                TargetLanguages = new List<ApiTargetLanguage>(1) { targetLanguage }
            },
        };

        return await translator.RetranslateMediaInBulkAsync(mediaRequest, progressData, progress, cancellationToken).ConfigureAwait(false);
    }
}
