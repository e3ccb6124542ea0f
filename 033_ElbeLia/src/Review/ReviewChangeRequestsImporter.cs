/*
 * Pulls reviewed translation change requests and applies them to the current project's
 * localization items. They come from the review service for one language, from the service for
 * every language with pending changes, or from a JSON file. The public entry points block on the
 * joinable task factory behind a wait dialog. They then run ProcessImportResults to notify open
 * documents and dirty the project, and ShowResults to summarize each language. Each import path
 * suspends potential-issue cache invalidation and applies changes through
 * ValidateAndApplyChangeRequestsAsync, which snapshots target values before and after and silently
 * reports mismatches. Each path then advances the project's per-language LastAppliedChangeRequests
 * watermark, and retryable translations lead to a retry dialog that loops back into the summary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish.ThreeSixty.Model;
using Zaldaren.Diagnostics;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using static Zaldaren.Globalization.Translation.Messages;
using ElbeLia.Commands;
using ElbeLia.Localization;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Review;

/// <summary>
/// Collaborators arrive through the primary constructor and are captured for the instance methods;
/// the static helpers below receive the joinable task factory as an argument instead.
/// </summary>
public class ReviewChangeRequestsImporter(
    IReview review,
    IMessageDispatcher messageDispatcher,
    JoinableTaskFactory joinableTaskFactory,
    IEngagementWindowLauncher engagementWindowLauncher,
    ITranslationSnapshotService translationSnapshotService,
    ITranslationItemProcessor translationItemProcessor,
    IGetPotentialIssues potentialIssuesProvider)
    : IReviewChangeRequestsImporter
{
    /// <summary>
    /// Imports pending change requests for one language from the review service, using the
    /// language's Name as the language code. ImportAsync runs to completion through
    /// joinableTaskFactory.Run with a wait dialog parented to the main form, and its change count
    /// and translation args become a single RequestResult.
    /// </summary>
    public void Import(ILanguage language)
    {
        // With no current project, projectId stays null for failure logging, and the import throws
        // inside ImportAsync and lands in the generic failure handler below.
        var project = Zaldaren.Design.ProjectProvider.Current;

        var projectId = project?.LocalizationProjectId;

        try
        {
            var (projectChangeRequestIds, translationArgs) = joinableTaskFactory.Run(async (progress, token) =>
                await ImportAsync(project, language.Name, progress, new ThreadedWaitDialogProgressData(), token).ConfigureAwait(false),
                MainFormBase.Current.Handle, Resources.ImportingTranslationsFromReview);
            
            var results = new List<RequestResult>() { new (language.Name, projectChangeRequestIds.Count, null, translationArgs) };
            // ProcessImportResults runs before ShowResults so documents and the dirty flag are
            // updated before the summary appears.
            ProcessImportResults(results);
            ShowResults(results, joinableTaskFactory);
        }
        catch (OperationCanceledException)
        {
            // Cancellation shows only a notice; nothing is logged or reported.
            MessageBoxEx.Show(Resources.ReviewTranslationImportCanceled);
        }
        catch (Exception exception)
        {
            HandleExceptionDuringImport(exception, projectId, language.Name);
        }

        // Runs after success, cancellation and failure alike; the engagement action depends on
        // whether the LocalizationPlg feature is available, and the null-conditional call skips it
        // when no launcher was supplied.
        engagementWindowLauncher?.ShowWindow([Features.LocalizationPlg.IsAvailable()
            ? EngagementAction.PlgValidationsImported
            : EngagementAction.ValidationsImported]);
    }

    /// <summary>
    /// Imports every language the review service lists as having pending changes. Per-language
    /// failures come back inside the results rather than as exceptions, so the catch blocks here
    /// see errors from listing locales or from handling the results.
    /// </summary>
    public void ImportAll()
    {
        var project = Zaldaren.Design.ProjectProvider.Current;

        var projectId = project?.LocalizationProjectId;

        try
        {
            // ToList materializes the results so ProcessImportResults, which takes an IList, and
            // ShowResults work on the same collection.
            var results = joinableTaskFactory.Run(async (progress, token) =>
                    await ImportAllAsync(project, progress, new ThreadedWaitDialogProgressData(), token).ConfigureAwait(false),
                    MainFormBase.Current.Handle, Resources.ImportingTranslationsFromReview)
                .ToList();

            ProcessImportResults(results);
            ShowResults(results, joinableTaskFactory);
        }
        catch (OperationCanceledException)
        {
            MessageBoxEx.Show(Resources.ReviewTranslationImportCanceled);
        }
        catch (Exception exception)
        {
            // No single language applies here, so the language code is passed as null.
            HandleExceptionDuringImport(exception, projectId, null);
        }

        engagementWindowLauncher?.ShowWindow([Features.LocalizationPlg.IsAvailable()
            ? EngagementAction.PlgValidationsImported
            : EngagementAction.ValidationsImported]);
    }

    /// <summary>
    /// Logs at critical level, then reports a ChangeRequestImportException tagged ThreeSixtyWeb
    /// without awaiting it, so the failure message box appears immediately.
    /// </summary>
    private static void HandleExceptionDuringImport(Exception exception, string projectId, string languageCode)
    {
        Loggers.Translation.LogCritical("Failed to import translations from Review for Project {ProjectId} with Exception: {Ex}", projectId, exception);

        var transException = new ChangeRequestImportException(exception, projectId, languageCode, null);
        transException.AddTag("ThreeSixtyWeb");
        Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(transException).Forget();

        MessageBoxEx.Show(Resources.ReviewTranslationImportFailed);
    }

    /// <summary>
    /// Applies change requests read from a JSON file instead of the review service. With
    /// suppressResultsDialog set, the summary and the cancellation notice are skipped, but a
    /// failure still shows its message box and the engagement window still launches.
    /// </summary>
    public void ImportFromFile(string jsonFilePath, ILanguage language, bool suppressResultsDialog = false)
    {
        var project = Zaldaren.Design.ProjectProvider.Current;
        var projectId = project?.LocalizationProjectId;

        try
        {
            var (projectChangeRequestIds, translationArgs) = joinableTaskFactory.Run((progress, token) =>
                ImportFromFileAsync(project, jsonFilePath, language.Name, progress, new ThreadedWaitDialogProgressData(), token),
                MainFormBase.Current.Handle, Resources.ImportingTranslationsFromReview);

            var results = new List<RequestResult>() { new(language.Name, projectChangeRequestIds.Count, null, translationArgs) };
            ProcessImportResults(results);
            if (!suppressResultsDialog)
            {
                ShowResults(results, joinableTaskFactory);
            }
        }
        catch (OperationCanceledException)
        {
            if (!suppressResultsDialog)
            {
                MessageBoxEx.Show(Resources.ReviewTranslationImportCanceled);
            }
        }
        catch (Exception exception)
        {
            HandleExceptionDuringImport(exception, projectId, language.Name);
        }

        engagementWindowLauncher?.ShowWindow([Features.LocalizationPlg.IsAvailable()
            ? EngagementAction.PlgValidationsImported
            : EngagementAction.ValidationsImported]);
    }

    /// <summary>
    /// Runs every retryable translation's RetryTask concurrently as joinable tasks and waits for
    /// all of them. The retryable args are materialized with ToList before any task starts, so
    /// status changes from finished retries cannot alter the enumeration. The method always returns
    /// true, so the caller always shows the results again.
    /// </summary>
    private static async Task<bool> RetryFailedTranslationsAsync(IEnumerable<RequestResult> requestResults, 
        JoinableTaskFactory joinableTaskFactory, IProgress<ThreadedWaitDialogProgressData> progress, 
        ThreadedWaitDialogProgressData progressData, CancellationToken token)
    {
        var tasks = new List<Task>();
        foreach (var requestResult in requestResults.Where(result => result.TranslationArgs != null && result.TranslationArgs.Any(arg => arg.CanRetry)))
        {
            foreach (var failedTranslation in requestResult.TranslationArgs.Where(arg => arg.CanRetry).ToList())
            {
                try
                {
                    tasks.Add(joinableTaskFactory.RunAsync(async () =>
                    {
                        await failedTranslation.RetryTask().ConfigureAwait(false);
                        // Status becomes Applied only after the retry task completes without
                        // throwing.
                        failedTranslation.Status = TranslationStatus.Applied;
                    }).Task);
                }
                catch (Exception)
                {
                    // Adds the Failed flag to the existing status rather than replacing it.
                    failedTranslation.Status |= TranslationStatus.Failed;
                }
            }
        }
        
        await Task.WhenAll(tasks).ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// Shows the results text with Retry and Close buttons. Retry runs the retries behind the wait
    /// dialog and then calls ShowResults again with the same results, which reopens this dialog if
    /// any translation can still be retried; any other choice ends the flow.
    /// </summary>
    private static void RetryFailedTranslations(IEnumerable<RequestResult> requestResults, string message, JoinableTaskFactory joinableTaskFactory)
    {
        var result = MessageBoxEx.Show(MainFormBase.Current, message, Resources.ImportResultsNewLine, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error,
            new[] {Resources.RetryImports, Resources.Close});
        if (result == DialogResult.Retry)
        {
            if (joinableTaskFactory.Run(async (progress, token) =>
                    await RetryFailedTranslationsAsync(requestResults, joinableTaskFactory, progress, new ThreadedWaitDialogProgressData(), token).ConfigureAwait(false),
                    MainFormBase.Current.Handle, Resources.ImportingTranslationsFromReview))
            {
                ShowResults(requestResults, joinableTaskFactory);
            }
        }
    }

    /// <summary>
    /// Builds one message from all results and then picks the dialog. For example, a result with
    /// ChangeCount 1 uses the singular bullet, one with 3 uses the plural bullet, and a result
    /// carrying an OperationCanceledException gets the canceled bullet instead of a count.
    /// </summary>
    private static void ShowResults(IEnumerable<RequestResult> results, JoinableTaskFactory joinableTaskFactory)
    {
        var resultsList = results.ToList();

        var message = resultsList.Aggregate(Resources.ImportResultsNewLine, (text, result) =>
        {
            // The language code is turned into its native display name for each bullet line.
            var displayLanguage = CultureInfoFactory
                .GetCultureInfo(result.LanguageCode, true)
                .DisplayNativeName();
            // A result counts as successful only without an exception and with no retryable
            // translation; the Exception check comes first, so failed results, whose
            // TranslationArgs is null, never reach All.
            if (result.Exception is null && result.TranslationArgs.All(arg => !arg.CanRetry))
            {
                // The summary heading is added only while the accumulated text is still blank,
                // which depends on the seed resource and on no earlier result having written a
                // line.
                if (string.IsNullOrWhiteSpace(text))
                {
                    text += Resources.TranslationResultPartSuccessSummary + Environment.NewLine + Environment.NewLine;
                }

                text += result.ChangeCount == 1
                    ? string.Format(Resources.BulletLanguageCountUpdateSingularNewline, displayLanguage, result.ChangeCount)
                    : string.Format(Resources.BulletLanguageCountUpdatesNewline, displayLanguage, result.ChangeCount);
            }
            else
            {
                var template = result.Exception is OperationCanceledException
                    ? Resources.BulletLanguageImportCanceledNewline
                    : Resources.BulletLanguageImportFailedNewline;
                text += string.Format(template, displayLanguage);
            }

            return text;
        });
        
        // Failed results carry null TranslationArgs, so an empty sequence replaces them here. Any
        // retryable translation switches to the retry dialog, which skips the layout issue check.
        if (resultsList.SelectMany(result => result.TranslationArgs ?? Enumerable.Empty<TranslationArgs>()).Any(arg => arg.CanRetry))
        {
            RetryFailedTranslations(resultsList, message, joinableTaskFactory);
        }
        else
        {
            // Layout issues are counted over the whole current project, not per imported language.
            var errorCount = Zaldaren.Design.ProjectProvider.Current.GetLayoutIssueCount();

            if (errorCount > 0)
            {
                string errorMessage = String.Format(
                    errorCount == 1 ? Resources.LayoutIssuesDetectedSingular : Resources.LayoutIssuesDetectedPlural,
                    errorCount);
                // The layout issue sentence is appended to the results text, and the dialog offers
                // only a Close button.
                message += Environment.NewLine + errorMessage;

                var choice = MessageBoxEx.Show(MainFormBase.Current, message, Resources.ImportResultsNewLine, MessageBoxButtons.OK,
                    MessageBoxIcon.None, 
                    new[] { Resources.Close },
                    true);
                // A Yes result opens the error list through RibbonErrorListCommand; any other
                // result just closes the dialog.
                if (choice == DialogResult.Yes)
                {
                    Zaldaren.Design.Commands.Command.GetCommand<RibbonErrorListCommand>().Execute(true);
                }
            }
            else
            {
                // With no layout issues the plain results text is shown.
                MessageBoxEx.Show(message);
            }

        }
    }

    /// <summary>
    /// Lists the locales with pending changes, then imports them one at a time with the same
    /// progress reporter. Each ImportAsync call gets the original progressData, because the with
    /// expression there makes a local copy. Any exception from one language, cancellation included,
    /// is recorded as a RequestResult with ChangeCount 0 and null TranslationArgs, and the loop
    /// continues with the next language.
    /// </summary>
    internal async Task<IEnumerable<RequestResult>> ImportAllAsync(
        IProject project, IProgress<ThreadedWaitDialogProgressData> progress, ThreadedWaitDialogProgressData progressData, CancellationToken token)
    {
        // Suspend cache invalidation during the entire import to prevent main thread blocking
        // and translation state corruption from intermediate cache invalidations during batch import
        using var _ = potentialIssuesProvider.SuspendCacheInvalidation();
        
        var localesWithPendingChanges = await review.LocalesWithPendingChangesAsync(project.LocalizationProjectId,
            project.LastAppliedChangeRequests, token).ConfigureAwait(false);

        var results = new List<RequestResult>();
        // Only the first element of each pair, the language code, is used.
        foreach (var languageCode in localesWithPendingChanges.Select(pair => pair.Item1))
        {
            try
            {
                var (projectChangeRequestIds, translationArgs) =
                    await ImportAsync(project, languageCode, progress, progressData, token).ConfigureAwait(false);
                results.Add(new RequestResult(languageCode, projectChangeRequestIds.Count, null, translationArgs));
            }
            catch (Exception exception)
            {
                results.Add(new RequestResult(languageCode, 0, exception, null));
            }
        }
        return results;
    }

    /// <summary>
    /// Reads and deserializes the file, applies its change requests and advances the watermark as
    /// ImportAsync does. It does not report applied ids back to the review service, track analytics
    /// or refresh layout issues.
    /// </summary>
    private async Task<(List<string> projectChangeRequestIds, List<TranslationArgs> translationArgs)> ImportFromFileAsync(
        IProject project, string jsonFilePath, string languageCode, IProgress<ThreadedWaitDialogProgressData> progress, 
        ThreadedWaitDialogProgressData progressData, CancellationToken token)
    {
        // Suspend cache invalidation for consistency with ImportAllAsync
        using var _ = potentialIssuesProvider.SuspendCacheInvalidation();

        // Cancellation is checked once up front; the later steps here do not take the token.
        token.ThrowIfCancellationRequested();

        // Read and parse the JSON file
        if (!File.Exists(jsonFilePath))
        {
            // A missing file becomes a ChangeRequestImportException without an inner exception;
            // read and parse errors below are wrapped together with their cause.
            throw new ChangeRequestImportException(project.LocalizationProjectId, languageCode, jsonFilePath);
        }

        string jsonContent;
        try
        {
            jsonContent = File.ReadAllText(jsonFilePath);
        }
        catch (Exception fileException)
        { 
            throw new ChangeRequestImportException(fileException, project.LocalizationProjectId, languageCode, jsonFilePath);
        }

        ChangeRequests changeRequests;
        try
        {
            changeRequests = ChangeRequestsDeserializer.Deserialize(jsonContent);
        }
        catch (Exception parseException)
        {
            throw new ChangeRequestImportException(parseException, project.LocalizationProjectId, languageCode, jsonFilePath);
        }


        // When the file holds no change requests, these empty lists are returned, so the caller
        // reports zero changes and the watermark is left untouched.
        var appliedChanges = (projectChangeRequestIds: new List<string>(), translationArgs: new List<TranslationArgs>()); // Default empty result
        if (changeRequests.Items.Any())
        {
            if (progressData != null && progress != null)
            {
                // The with expression copies the progress data with the applying message and marks
                // it not cancelable before the apply step starts.
                progressData = progressData with { WaitMessage = Resources.ApplyingTranslations, IsCancelable = false };
                progress.Report(progressData);
            }

            try
            {
                var language = project.Languages.GetLanguage(languageCode);
                // Any exception while applying or saving the watermark is wrapped as
                // ChangeRequestImportException, so it reaches the generic failure path rather than
                // the cancellation catch.
                appliedChanges = await ValidateAndApplyChangeRequestsAsync(project, changeRequests, language).ConfigureAwait(false);

                // Store the MAX ProposedAt from all ChangeRequests once they are applied
                var maxProposedAt = changeRequests.Items.Max(change => change.ProposedAt);
                // Enumerable.Max over nullable values skips nulls and returns null only when no
                // item has ProposedAt; for example, null, 10:00 and 10:05 give 10:05. The
                // watermark is written only when the language exists in the project, because
                // nothing is applied otherwise.
                if (maxProposedAt.HasValue && language != null)
                {
                    project.LastAppliedChangeRequests[languageCode] = maxProposedAt.Value;
                }

                if (appliedChanges.projectChangeRequestIds.Any())
                {
                    Loggers.Translation.LogInformation(
                        "Applied {ChangeCount} changes from JSON file {JsonFilePath} for language {LanguageCode}",
                        appliedChanges.projectChangeRequestIds.Count, jsonFilePath, languageCode);
                }
            }
            catch (Exception applyException)
            {
                throw new ChangeRequestImportException(applyException, project.LocalizationProjectId, languageCode, jsonFilePath);
            }
        }

        return appliedChanges;
    }

    /// <summary>
    /// Fetches change requests for one language newer than its stored watermark and applies them.
    /// It then advances the watermark, reports the applied ids back to the review service, tracks
    /// analytics and refreshes layout issue analytics. A missing watermark entry leaves
    /// lastAppliedChangeRequest at its default value.
    /// </summary>
    private async Task<(List<string> projectChangeRequestIds, List<TranslationArgs> translationArgs)> ImportAsync(
        IProject project, string languageCode, IProgress<ThreadedWaitDialogProgressData> progress, 
        ThreadedWaitDialogProgressData progressData, CancellationToken token)
    {
        // Suspend cache invalidation during the entire import to prevent main thread blocking
        // and translation state corruption from intermediate cache invalidations during batch import
        using var _ = potentialIssuesProvider.SuspendCacheInvalidation();
        
        token.ThrowIfCancellationRequested();

        project.LastAppliedChangeRequests.TryGetValue(languageCode, out var lastAppliedChangeRequest);

        var result =
            await review.GetChangeRequestsAsync(project.LocalizationProjectId, languageCode, lastAppliedChangeRequest, true, token).ConfigureAwait(false);

        // A canceled service call is rethrown as OperationCanceledException, so Import shows the
        // cancellation notice and ImportAll records the language as canceled; any other service
        // error is rethrown as is.
        if (result.Error is TaskCanceledException)
        {
            throw new OperationCanceledException();
        }
        if (result.Error is not null)
        {
            throw result.Error; // Catch this exception in the caller
        }

        var appliedChanges = (projectChangeRequestIds: new List<string>(), translationArgs: new List<TranslationArgs>()); // Default empty result
        var changeRequests = result.Ok;
        if (changeRequests.Items.Any())
        {
            if (progressData != null && progress != null)
            {
                progressData = progressData with { WaitMessage = Resources.ApplyingTranslations, IsCancelable = false };
                progress.Report(progressData);
            }
                
            var language = project.Languages.GetLanguage(languageCode);

            appliedChanges = await ValidateAndApplyChangeRequestsAsync(project, changeRequests, language).ConfigureAwait(false);

            // store the MAX ProposedAt from all ChangeRequests once they are applied
            var maxProposedAt = changeRequests.Items.Max(change => change.ProposedAt);
            // The watermark is saved before reporting back, and a failed report below does not
            // undo it.
            if (maxProposedAt.HasValue && language != null)
            {
                project.LastAppliedChangeRequests[languageCode] = maxProposedAt.Value;
            }

            try
            {
                // Only non-empty id lists are reported, and a failed report is sent silently
                // without failing the import.
                if (appliedChanges.projectChangeRequestIds.Any())
                { 
					// Mark applied and disregarded items
					await review.ReportChangeRequestsApplied(project.LocalizationProjectId, appliedChanges.projectChangeRequestIds, token).ConfigureAwait(false);
				}
            }
            catch(Exception e)
            {
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
            }

            // The character count sums ImportedValue lengths over every fetched item whose command
            // implements IImportableString with a non-null value, applied or not; for example,
            // values "abc" and "de" give 5.
            Zaldaren.Instances.Analytics.Track("review-translation-import",
                new Dictionary<string, object>
                {
                    ["translation-items-count"] = appliedChanges.projectChangeRequestIds.Count,
                    ["translation-items-char-count"] = changeRequests.Items.Select(item => item.Command).OfType<IImportableString>().Where(item => item.ImportedValue != null).Sum(item => item.ImportedValue.Length),
                    ["language"] = languageCode,
                    ["project-id"] = project.Guid,
                    ["localization-project-id"] = project.LocalizationProjectId                       
                });
            
            
            // Layout issues are recomputed only when this language had change requests.
            await project.ProjectFile.LayoutIssuesAnalyticsTracker.GetIssuesAsync(project, token).ConfigureAwait(false);
        }
        return appliedChanges;
    }
    
    /// <summary>
    /// Captures pre-state, applies change requests, captures post-state, and validates the differences
    /// </summary>
    private async Task<(List<string> projectChangeRequestIds, List<TranslationArgs> translationArgs)> ValidateAndApplyChangeRequestsAsync(
        IProject project, ChangeRequests changeRequests, ILanguage targetLanguage)
    {
        // Without a matching project language, nothing is applied and both lists are empty.
        if (targetLanguage == null)
        {
            return (new List<string>(), new List<TranslationArgs>());
        }

        // Validation is switched off when the pre-apply snapshot fails, since there is nothing to
        // compare against; the changes are still applied.
        var validationEnabled = true;
        Dictionary<string, object> preApplyTargetValues = null;

        // Capture pre-state before applying changes
        try
        {
            preApplyTargetValues = translationSnapshotService.CaptureCurrentTargetValues(project, targetLanguage);
        }
        catch (Exception ex)
        {
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new PreApplyCaptureException(
                ex, targetLanguage.Name, changeRequests.Items.Count)).Forget();
            // Continue with import but skip validation
            validationEnabled = false;
        }

        // Review items for the language are materialized before applying, so ApplyAsync works on a
        // fixed list.
        var items = translationItemProcessor.ReviewItemsForLanguage(targetLanguage, project).ToList();

        // Collects the paths the validation expects to change. Requests without a Path are
        // skipped, and a request with aggregated paths contributes those instead of its own Path;
        // for example, Path A with aggregated B and C adds only B and C. The set drops paths that
        // several requests share.
        var expectedChangedPaths = new HashSet<string>();
        foreach (var request in changeRequests.Items.Where(r => r.Path != null))
        {
            if (request.AggregatedPaths != null && request.AggregatedPaths.Any())
            {
                foreach (var aggregatedPath in request.AggregatedPaths)
                {
                    expectedChangedPaths.Add(aggregatedPath.ToString());
                }
            }
            else
            {
                expectedChangedPaths.Add(request.Path.ToString());
            }
        }

        // ApplyAsync returns the applied request ids together with the translation args whose
        // CanRetry later drives the retry dialog.
        var appliedChanges = await changeRequests.ApplyAsync(items, TranslationsJsonBuilder.ExporterVersion).ConfigureAwait(false);

        if (validationEnabled)
        {
            try
            {
                var postApplyTargetValues = translationSnapshotService.CaptureCurrentTargetValues(project, targetLanguage);
                var validationResult = translationSnapshotService.ValidateTargetValueDifferences(preApplyTargetValues, postApplyTargetValues, expectedChangedPaths);
                    
                // Mismatches are reported silently with the applied ids joined by commas; they
                // never block the import or change its result.
                if (validationResult.TotalFailures > 0)
                {
                    Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new ValidationMismatchException(
                        validationResult, targetLanguage.Name, project.LocalizationProjectId, 
                        string.Join(", ", appliedChanges.projectChangeRequestIds))).Forget();
                }
            }
            catch (Exception ex)
            {
                // If post-read fails, send exception for diagnostics but continue
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new PostApplyCaptureException(
                    ex, targetLanguage.Name, appliedChanges.projectChangeRequestIds.Count)).Forget();
            }
        }
            
        return appliedChanges;
    }

    /// <summary>
    /// Acts only when at least one language had a change. Codes are lowercased on both sides, so a
    /// result code de-DE matches a display language named de-de. ChangesApplied is dispatched once
    /// however many languages changed, and the project file is then marked dirty.
    /// </summary>
    private void ProcessImportResults(IList<RequestResult> results)
    {
        var languageCodes = results.Where(r => r.ChangeCount > 0).Select(l => l.LanguageCode.ToLower()).ToList();

        if (languageCodes.Any())
        {
            // Notify other documents that changes have been applied.
            messageDispatcher.Dispatch(new ChangesApplied());

            var displayLanguage = Zaldaren.Design.ProjectProvider.Current.Languages.DisplayLanguage.Name.ToLower();
            if (languageCodes.Contains(displayLanguage))
            {
                // If the currently showed language is reference update with new changes
                messageDispatcher.Dispatch(new DisplayLanguageUpdated());
            }

            // In case an update not yet has been detected, explicitly mark the project document dirty.
            Zaldaren.Design.ProjectProvider.Current.ProjectFile.MakeDirty(true);
        }
    }
    
    /// <summary>
    /// Represents the result of processing a request, including the language code,
    /// the number of changes applied, an optional exception and a collection of failed translation arguments.
    /// </summary>
    internal readonly record struct RequestResult(string LanguageCode, int ChangeCount, Exception Exception, List<TranslationArgs> TranslationArgs);
}
