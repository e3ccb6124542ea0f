/*
 * Adds an editor command that finds, for each non-primary language of the open project, the
 * captions whose review-output translation has no text, re-translates them with the AI translator,
 * re-applies matching review change requests, and reports the outcome in a dialog, an analytics
 * event and an HTML file. OnExecute runs ProcessAllLanguagesAsync under a wait dialog, which
 * handles languages one at a time through FixReviewCorruptedCaptionsAsync. That method chains
 * BuildTranslationsAndFindCorruptedCaptionPathsAsync, TranslateAffectedCaptionsAsync, the review
 * service call and CreateUpdatedUnitsSummary. Captions are matched across all these steps by the
 * (JumpToContextId, Id) pair of their path. Each language that finishes lands in exactly one of
 * three buckets (fixed, needing no fix, or failed), which ShowCombinedResults and
 * WriteCombinedResultsToHtmlFile turn into the report. Cancellation instead aborts the whole run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Globalization;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Autofac;
using Serilog;
using Zaldaren.Design.Publish.ThreeSixty.Model;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Globalization.Translation;
using static Zaldaren.Instances;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.Localization
{
    /// <summary>
    /// Command that repairs empty caption translations for the current project. All collaborators
    /// are resolved once in the constructor, and every run reads the project again from
    /// ProjectProvider.Current.
    /// </summary>
    public sealed class FixReviewCorruptedCaptionsCommand : BaseCommand
    {
        private readonly IReview review;
        private readonly ITranslationsJsonBuilder translationsJsonBuilder;
        private readonly ITranslationUnitProvider translationUnitProvider;
        private readonly ITranslator translator;
        private readonly IProductInformationBase productInfo;
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly ILogger logger;

        /// <summary>
        /// Localization project ids that make the command available in OnUpdate even when the
        /// feature flag is off. Contains uses the default ordinal, case-sensitive string
        /// comparison, so an id that differs only in letter case does not match.
        /// </summary>
        public readonly HashSet<string> possiblyCorruptedLocalizationIds = new()
        {
            "a1de0f2a-cca5-47ec-aba7-e40a245fb6c7",
            "db8b8810-cf32-447b-85f7-2b74141e8a24",
            "cdd552a6-3f0e-413c-bb90-2ca7835180bd",
            "611becdd-246e-4a5e-bd13-39d83c44a112",
            "930496e0-85c2-45cd-acaa-b36b871e9813",
            "e73128d2-be2f-43c7-a92a-3ceaf20c093c",
            "3bdec3db-b3c3-4839-88e4-b7eab4c1538d",
            "5346eb1e-e6fa-4a97-8f50-1cfcf301318f",
            "084e20a5-ace0-4134-9701-63d837355b48",
            "5b7bcca2-f269-4599-a10e-bd6f2b98eba2",
            "036a557d-6633-48fb-9dfe-a790bbc0b593",
            "0fba768d-3880-4b1a-bc5c-09b8c5ed87a4",
            "6bc624de-4976-4831-a1f9-ba0247477413",
            "cf8e85c9-47b1-4abd-b027-1d5aebfe5cff",
            "0494773e-833a-43bf-a0f0-56d2b2399ecc",
            "805ce8af-982f-4936-b558-abffaa8596d7",
            "accc48f7-13b4-4fda-a095-9ad385f42720",
            "0f251580-cde8-458f-9b33-6ad5060e7cb6",
            "44f7849a-e628-4bbb-b891-f7d96dd770b5",
            "2b59161a-a447-4f64-b598-9b3694ab50eb",
            "c8ab0145-b5e2-4912-83c7-8899d67fea0d",
            "576f7b33-5a03-4b79-a84e-00624d4c8613",
            "40492a63-c58d-4ce1-9a60-96e8c4a57a61",
            "ef9488b7-72b8-430d-8f5e-1d4d47a357f0",
            "408379ab-bdd9-4c38-885d-f8a6ff3dd5f0",
            "d06327de-1513-47d9-bff9-755f283c3f27",
            "9736da76-1d93-4a14-9f51-7259d4c343de",
            "db0c2b1f-b697-4095-aa31-96f668f503f3",
            "35040c98-b118-4cb4-8c22-761e675e8f59",
            "04bd9fad-f883-42f6-8d53-885bf6020d06",
            "0c1b9c0e-1c31-4f6b-a7e5-1b1eedfc3475",
            "bcb202aa-5e58-440d-9336-5a50f1253d3e",
            "9ce1d606-ffd7-4e3b-8bd8-be8d4cbf1ec1",
            "c7039ef5-691c-47a5-a618-c6305c6957ec",
            "775ba785-cc3a-4066-9dad-e6d75b25bc62",
            "e21855fc-7497-4e17-bf7f-08b672d7e5b3",
            "13900d16-820c-40d8-80ff-a0d303e02ed0",
            "c5686ef4-9a72-47f2-9945-11d7339ce77f",
            "bc4ed102-e127-4609-8706-7bb47d332249",
            "f2b0a4a8-7809-42b6-a2cb-0ebad0ad0e04",
            "5f8290e4-fb37-405d-8f11-120d817a0291",
            "35db531c-2db0-44c5-8b00-6058a770fde9",
            "57717e4f-c837-46a2-b688-681d56d4f67b",
            "84542a9e-4cab-472d-a03e-062d192d6bff",
            "1bbb132f-c7ce-408f-aa85-f9bf16d385c7",
            "2204ef70-72cd-4970-a8cc-d7ba46f760b4",
            "fff36c64-eb27-45b5-98bd-400b2915d664",
            "a0ad4570-9372-450c-838f-0b5ea155a828",
            "2c7207ea-5a50-4645-9b94-93e6e261c61e",
            "e8887414-023a-42b9-ac0f-f4df8285ce5b",
            "28a47a51-111f-4222-ba5a-3971e52fb026",
            "c1533818-f4a7-4a7a-a1fd-403e6e29b46c",
            "97071891-b73d-469e-9910-c85ddb9b39af",
            "981ffbee-a86a-41fb-a23a-1fd0f4e74aa8",
            "2db367a2-dab1-4286-99bc-b79513b1a05b",
            "5284688e-bfb1-42bf-8eb5-4a7fc2df46c3",
            "e53f3412-2743-47ea-a153-a7db24a232b1",
            "4f01114a-7ab7-4752-bb5f-480ef055be9d",
            "59fada17-a98f-4203-99d7-0885bce1c14a",
            "858392a0-14d0-4acf-ae8d-13fbfc5caa85",
            "a4320bb1-10ec-41b1-9d38-1a026ecc239a",
            "6ea1e55d-51d7-4c79-a143-61e6a181da2d",
            "2ed654e3-ed4f-4276-a607-e97fd9a92f7e",
            "354d14a4-32e4-49ae-9071-e5539cdb26b9",
            "da6a1c80-ff1a-4d6d-870d-549964507986",
            "477f8132-b83d-4cdd-9b94-81ba3d7eb7f0",
            "029e123d-4832-428e-8a18-639d5174e7a1",
            "3a4fb97d-5d6d-4d74-bef2-b7a18847efd5",
            "a3b7bf9e-8fd5-4a75-8045-c9379a39b631",
            "bb46b2e5-91d4-4a59-aab0-4d567fc4633c",
            "e940cf63-5bd9-4b3a-acfa-20f8a59e20f5",
            "3b21a2b1-84e7-4a8d-994c-b0b8ee2cda49",
            "dd141a0d-780c-419b-bfc3-7e944e16d7e5",
            "5348b676-2b79-479d-be0a-e5db0e584a6f",
            "a0e6b418-58d2-498b-a9da-125fed3ef3cb",
            "51101c57-a148-4964-ac27-29f4151753f2",
            "31eb3bc3-ddad-4557-a2d0-66c34f43c122",
            "7b56e082-8409-4008-9d6c-f8a906b8d17b",
            "c73af094-1b11-4ff6-adc8-d41ff31f1822",
            "c2c094bd-19e4-4669-9bb6-f9ee02d60e3c",
            "03bb344d-45d0-47b6-9636-cdb9c45e0402",
            "548ce484-5e09-49a5-8323-dd87fa4860c5",
            "46eff37a-fe5f-4b66-a714-545913b0ff3f",
            "ae69ef43-150b-449d-b4ff-a8badcf50262",
            "55b7caed-b18c-4d96-a944-a96ea49c5b4e",
            "e11c686b-8f0c-45b3-a6c6-45deed28d109",
            "ac741bba-341b-4186-8479-4f6f3d04e4ea",
            "f01a1c9a-f71a-4ee1-a5e4-9bf2109a8082",
            "343cba31-b66b-44cf-9c45-6b6a6fd74cdb",
            "73c9afcd-ba2e-4131-8f0c-8a662f16432f",
            "e36a30c9-0c64-4344-902c-09c4cf82455b",
            "5408bfc1-4b1a-4f51-9ee9-bd233fb41f4a",
            "0955eee9-1553-4d5b-a7c6-31b31835d14f",
            "576724f9-07ed-4aca-b5d6-0dfea6cddb6c",
            "33864925-0958-427d-be40-d8061dd664a1",
            "ab3282da-8eb8-409c-b41d-6ecc5f79b787",
            "9a43bced-a877-4871-8946-ee1b67b623c3",
            "fb4845b5-ec67-41ea-8d7a-c4eff1072d53",
            "31f7d3b7-ea64-48f5-ac2e-d24b8894ad51",
            "461cb08a-20c9-4c6b-9c14-826377fb3c69",
            "e993f315-c3e1-4d59-88ae-b8021e58f8a4",
            "2c338080-a7e3-45ab-9b44-2f934a61ec4f",
            "47cd766b-77f2-4645-ad55-c8e8f88feff1",
            "93fef0f5-7bfb-4b59-88d6-4582112e1331",
            "d9b3aa9f-d8f8-431a-88fb-0cb3bb8a7037",
            "85f77778-826b-463b-97ba-e1dc33de7369",
            "76e23d4d-4404-45d1-8dcf-85d4fe003642",
            "949ab8fc-8bf8-46cd-b6f3-29e159436fb2",
            "9acbac9a-4f35-4626-8da3-d9c97629bd1c",
            "bf623614-35e5-489c-8344-429d19ca51b0",
            "a1d6150c-58b7-49b4-96f4-cfb188f507aa",
            "f656e6ac-7dc9-432c-b31e-8de7ac0d6ebd",
            "e794b5a6-1d76-4baf-b7c5-e88f40e494eb",
            "2228ad35-f62d-4124-9b84-14e98a5317ce",
            "6fbbe903-beef-4c94-af9c-9aec373d4607",
            "0a88e378-2b6c-4251-b50a-f9625e59def2",
            "9965afc4-a503-4718-99ee-83ccd12b6a6d"
        };

        /// <summary>
        /// Sets the toolbar image and the project-change event, then resolves every service from
        /// the shared container up front, so a missing registration fails when the command is
        /// constructed rather than in the middle of a run.
        /// </summary>
        public FixReviewCorruptedCaptionsCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Download);
            Events = ProjectEvent.CurrentProjectChanged;

            review = ContainerFactoryBase.Container.Resolve<IReview>();
            translationsJsonBuilder = ContainerFactoryBase.Container.Resolve<ITranslationsJsonBuilder>();
            translationUnitProvider = ContainerFactoryBase.Container.Resolve<ITranslationUnitProvider>();
            translator = ContainerFactoryBase.Container.Resolve<ITranslator>();
            productInfo = ContainerFactoryBase.Container.Resolve<IProductInformationBase>();
            joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
            // The logger is scoped to this type, so warnings written by
            // TranslateAffectedCaptionsAsync carry this command as their source context.
            logger = ContainerFactoryBase.Container.Resolve<ILogger>().ForContext<FixReviewCorruptedCaptionsCommand>();
        }

        public override string Text => "Fix Empty Captions";

        public override string ToolTipTitle => "Searches for empty captions, fixes them and generates a report";

        protected override void OnUpdate()
        {
            var project = ProjectProvider.Current;
            var projectMetadata = project;

            // Only show for fixture projects (Feature flag OR fixture with corrupted captions) that have target languages
            var isFixtureProject = FeatureExtensions.IsAvailable(Features.LocalizationFixReviewCorruptedCaptions) ||
                                   (projectMetadata?.LocalizationProjectId != null && possiblyCorruptedLocalizationIds.Contains(projectMetadata.LocalizationProjectId));
            // Counts as true only if some language differs from the primary one. The comparison
            // with true turns a null project or null language list into false instead of a null
            // bool.
            var hasTargetLanguages = project?.Languages?.Any(lang => !Equals(lang, ((IProjectBase)project).Languages.PrimaryLanguage)) == true;

            // Visibility and enablement use the same condition, so the command is either shown and
            // usable or hidden entirely.
            Visible = isFixtureProject && hasTargetLanguages;
            Enabled = isFixtureProject && hasTargetLanguages;
        }

        /// <summary>
        /// Checks that there is a project with at least one target language, runs the per-language
        /// work behind a progress dialog, then shows the combined results. Errors that escape the
        /// run are reported silently and shown in an error box.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            var project = ProjectProvider.Current;
            if (project == null)
            {
                MessageBoxEx.Show("No project is currently loaded.", "Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Get all target languages (excluding primary language)
            var targetLanguages = ((IProjectBase)project).Languages?.Where(lang =>
                !Equals(lang, ((IProjectBase)project).Languages.PrimaryLanguage)).ToList();

            // The null check covers a project whose Languages is null, because the
            // null-conditional Where above yields null in that case.
            if (targetLanguages == null || !targetLanguages.Any())
            {
                MessageBoxEx.Show("No target languages found in this project.", "Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // Blocks the UI thread until ProcessAllLanguagesAsync completes while the wait
                // dialog is shown over the main form. Failures for a single language are caught
                // inside that method, so what reaches the catch blocks here is cancellation or an
                // error thrown outside the per-language try.
                var (allResults, failedLanguages, languagesNotNeedingFix) = joinableTaskFactory.Run(
                    (progress, cancellationToken) => ProcessAllLanguagesAsync(targetLanguages, project, progress, cancellationToken),
                    BaseCommand.MainForm.Handle,
                    "Fixing Empty Captions",
                    "Starting to fix empty captions...",
                    TimeSpan.FromMilliseconds(500));

                // Runs only after every language has been processed, so the dialog, analytics
                // event and HTML file all describe the complete run.
                ShowCombinedResults(allResults, failedLanguages, languagesNotNeedingFix);
            }
            catch (OperationCanceledException)
            {
                MessageBoxEx.Show("Operation was canceled.", "Fix Empty Captions",
                               MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ErrorReporter.SendSilentlyAsync(ex).Forget(nameof(OnExecute));
                MessageBoxEx.Show($"Failed to process languages: {ex.Message}", "Error",
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Processes the target languages one after another and sorts each into allResults
        /// (captions fixed), languagesNotNeedingFix (nothing empty was found) or failedLanguages
        /// (an exception other than cancellation, stored with its message). For example, with fr
        /// and de, where fr fixes 2 captions and de throws, the result is ({fr: 2 rows}, [(de,
        /// message)], []).
        /// </summary>
        private async Task<(Dictionary<ILanguage, List<(string displayName, string location, string contextId)>> AllResults,
                           List<(ILanguage language, string error)> FailedLanguages,
                           List<ILanguage> LanguagesNotNeedingFix)> ProcessAllLanguagesAsync(
            List<ILanguage> targetLanguages, IProject project, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken)
        {
            var allResults = new Dictionary<ILanguage, List<(string displayName, string location, string contextId)>>();
            var failedLanguages = new List<(ILanguage language, string error)>();
            var languagesNotNeedingFix = new List<ILanguage>();

            for (int i = 0; i < targetLanguages.Count; i++)
            {
                var language = targetLanguages[i];
                // Builds the dialog line from the position in the list. With 3 languages, the
                // second one shows "German (Germany) (2 of 3)..." when the display name is German
                // (Germany).
                var languageProgressText = $"{language.CultureInfo.DisplayName} ({i + 1} of {targetLanguages.Count})...";

                // The report marks the dialog as not cancelable, so cancellation only comes from
                // the token passed in by the task factory.
                progress?.Report(new ThreadedWaitDialogProgressData
                {
                    WaitMessage = "Fixing Empty Captions",
                    ProgressText = languageProgressText,
                    CurrentStep = i + 1,
                    TotalSteps = targetLanguages.Count,
                    IsCancelable = false
                });

                try
                {
                    // Cancellation is checked before each language starts, so a request made while
                    // a language is running takes effect at the next language or at the next
                    // awaited call that observes the token.
                    cancellationToken.ThrowIfCancellationRequested();

                    var updatedUnits = await FixReviewCorruptedCaptionsAsync(language, project, cancellationToken).ConfigureAwait(false);

                    // An empty list means FixReviewCorruptedCaptionsAsync found no empty captions
                    // for the language, which is why it counts as needing no fix rather than as
                    // fixed.
                    if (updatedUnits.Any())
                    {
                        allResults[language] = updatedUnits;
                    }
                    else
                    {
                        // No corrupted captions found for this language - that's a success!
                        languagesNotNeedingFix.Add(language);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Rethrown so cancellation ends the whole loop instead of being recorded as a
                    // failed language like other errors.
                    throw; // Re-throw to stop the entire operation
                }
                catch (Exception langEx)
                {
                    // Each failure is reported without blocking and recorded, and the loop moves
                    // on, so one bad language does not stop the rest.
                    ErrorReporter.SendSilentlyAsync(langEx).Forget(nameof(ProcessAllLanguagesAsync));
                    failedLanguages.Add((language, langEx.Message));
                }
            }

            return (allResults, failedLanguages, languagesNotNeedingFix);
        }

        /// <summary>
        /// Sends an analytics event summarizing the run and then tells the user the outcome. When
        /// any bucket is non-empty it writes the HTML report, shows a summary box, and afterwards
        /// tries to open the report.
        /// </summary>
        private void ShowCombinedResults(
            Dictionary<ILanguage, List<(string displayName, string location, string contextId)>> allResults,
            List<(ILanguage language, string error)> failedLanguages,
            List<ILanguage> languagesNotNeedingFix)
        {
            // Total number of fixed rows across languages. For example, fr with 3 rows and de with
            // 2 rows gives 5 fixed captions across 2 languages.
            var totalFixed = allResults.Values.Sum(results => results.Count);
            var languagesWithFixes = allResults.Count;
            var failedCount = failedLanguages.Count;
            var languagesNotNeedingFixCount = languagesNotNeedingFix.Count;

            // Track analytics
            var project = ProjectProvider.Current;
            // Analytics are skipped when no project is current, but the user-facing results
            // further down are still shown.
            if (project != null)
            {
                // Serializes a map from culture name to the context ids of the fixed rows into one
                // JSON string, for example {"fr-FR":["id1","id2"]}. Only languages in allResults
                // appear in it.
                var unitsDictionary = JsonConvert.SerializeObject(allResults.ToDictionary(
                    result => result.Key.CultureInfo.Name,
                    result => result.Value.Select(unit => unit.contextId).ToArray()
                ));

                // The total target count is the sum of the three buckets, because every language
                // that completes is placed in exactly one of them.
                Zaldaren.Instances.Analytics.Track("fix-empty-captions-completed", new Dictionary<string, object>
                {
                    { "translation-items-count", totalFixed },
                    { "successful-languages-count", languagesWithFixes },
                    { "failed-languages-count", failedCount },
                    { "languages-not-needing-fix-count", languagesNotNeedingFixCount },
                    { "total-target-languages-count", languagesWithFixes + failedCount + languagesNotNeedingFixCount },
                    { "project-id", project.Guid },
                    { "localization-project-id", project.LocalizationProjectId },
                    { "languages-processed", string.Join(",", allResults.Keys.Select(lang => lang.CultureInfo.Name)) },
                    { "failed-languages", string.Join(",", failedLanguages.Select(f => f.language.CultureInfo.Name)) },
                    { "languages-not-needing-fix", string.Join(",", languagesNotNeedingFix.Select(lang => lang.CultureInfo.Name)) },
                    { "translation-units-processed", unitsDictionary }
                });
            }

            // The report is written whenever any language finished in any bucket, including a run
            // where every language failed or needed no fix.
            if (totalFixed > 0 || failedCount > 0 || languagesNotNeedingFixCount > 0)
            {
                // The file is written before the message box is shown, so an error from writing it
                // leaves ShowCombinedResults before any dialog appears and reaches the generic
                // error handler in OnExecute.
                var htmlFilePath = WriteCombinedResultsToHtmlFile(allResults, failedLanguages, languagesNotNeedingFix);

                var message = new StringBuilder();
                if (totalFixed > 0)
                {
                    message.AppendLine($"Successfully fixed {totalFixed} empty caption(s) across {languagesWithFixes} language(s).");
                }

                if (languagesNotNeedingFixCount > 0)
                {
                    message.AppendLine($"No empty captions found in {languagesNotNeedingFixCount} language(s) - no fixing needed.");
                }

                if (failedCount > 0)
                {
                    message.AppendLine($"Failed to process {failedCount} language(s).");
                }

                message.AppendLine();
                // The message box is modal, so the report is opened only after the user dismisses
                // it, as this sentence tells them.
                message.AppendLine("Detailed results have been saved to a file that will open when you close this dialog.");

                MessageBoxEx.Show(message.ToString(), "Fix Empty Captions - Results",
                               MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Open the file in the user's default browser
                try
                {
                    // Hands the HTML path to Process.Start so the system's default handler for the
                    // file can open it.
                    Process.Start(htmlFilePath);
                }
                catch
                {
                    // If opening the file throws, the command tries to open the containing folder
                    // instead. A failure there is swallowed as well, so the command never shows a
                    // second error after the results dialog.
                    try
                    {
                        // Fallback: Open the containing folder
                        CommonUtils.OpenFolder(Path.GetDirectoryName(htmlFilePath));
                    }
                    catch
                    {
                        // Ignore if we can't open anything
                    }
                }
            }
            else
            {
                // Shown when all three buckets are empty. No file is written in this case.
                MessageBoxEx.Show("No empty captions found in any target language.", "Fix Empty Captions - Results",
                               MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Fixes one language in four steps. It finds caption paths with empty text, matches them
        /// to review translation units, AI-translates those units and marks the project dirty, then
        /// applies only the review change requests that target the same paths. It returns one
        /// summary row per matching unit, or an empty list when nothing was empty, and any
        /// exception marks the language as failed in the caller.
        /// </summary>
        private async Task<List<(string displayName, string location, string contextId)>> FixReviewCorruptedCaptionsAsync(
            ILanguage language, IProject project, CancellationToken cancellationToken)
        {
            // Step 1: Build translations
            var corruptedCaptionPaths = await BuildTranslationsAndFindCorruptedCaptionPathsAsync(language, project, cancellationToken).ConfigureAwait(false);

            // An empty set ends the language early, so no translation, review call or project
            // change happens for it.
            if (!corruptedCaptionPaths.Any())
            {
                return new List<(string displayName, string location, string contextId)>();
            }

            // Find the translation units that correspond to these corrupted captions
            var translationItems = ((ITranslationItemsProvider)project).GetTranslationTextItemsForTarget(TranslationTarget.Review, language).ToList();
            // Matches units by the same (JumpToContextId, Id) pair used to collect the empty
            // captions, restricted to caption-type paths.
            var affectedUnits = translationItems.Where(unit =>
                unit.Path?.PlayerObjectType == PlayerObjectType.Captions &&
                corruptedCaptionPaths.Contains((unit.Path.JumpToContextId, unit.Path.Id))).ToList();

            // The counts must match exactly. For example, 3 empty paths but only 2 matching
            // caption units, or one path matched by two units, throws here, and the language is
            // recorded as failed before anything is translated.
            if (affectedUnits.Count != corruptedCaptionPaths.Count)
            {
                // This is a sanity check error that should be logged
                throw new InvalidOperationException("Mismatch between corrupted caption paths and affected translation units")
                    {
                        Data =
                        {
                            {"CorruptedCaptionPathsCount", corruptedCaptionPaths.Count},
                            {"AffectedUnitsCount", affectedUnits.Count},
                            { "LanguageCulture", language.CultureInfo.Name },
                            { "LanguageDisplayName", language.CultureInfo.DisplayName }
                        }
                    };
            }

            // Step 2: Translate affected captions using AI
            if (affectedUnits.Any())
            {
                // Translates only the matched units. The project is marked dirty only after this
                // returns, because a translation failure throws out of the method first.
                await TranslateAffectedCaptionsAsync(affectedUnits, language, cancellationToken).ConfigureAwait(false);

                // Mark the project as dirty so translation units can be saved
                project.MakeDirty(false);
            }
            else
            {
                // This is a sanity error. To fix the corrupted caption paths we need affected translation units
                throw new Exception("Failed to find translation units for the captions");
            }

            // Step 3: Get validations from review service
            Result<ChangeRequests> validationsResult;
            try
            {
                // Fetches change requests for this language from the review service with a fixed
                // start date and a false flag. An Error in the result is thrown so the catch below
                // handles it the same way as an exception from the call itself.
                validationsResult = await review.GetChangeRequestsAsync(project.LocalizationProjectId,
                                            language.CultureInfo.Name, new DateTime(2025, 06, 01), false, cancellationToken).ConfigureAwait(false);

                // Check if the operation was actually successful (no error)
                if (validationsResult.Error != null)
                {
                    throw validationsResult.Error;
                }
            }
            catch (Exception ex)
            {
                // Every failure in the fetch, including an Error thrown from the result and a
                // cancellation raised inside the call, is wrapped with the language and project
                // id. A cancellation here is therefore recorded as a failed language instead of
                // stopping the run.
                throw new InvalidOperationException("Could not fetch validations from review service")
                {
                    Data =
                    {
                        {"LanguageCulture", language.CultureInfo.Name},
                        {"LanguageDisplayName", language.CultureInfo.DisplayName},
                        {"ProjectLocalizationId", project.LocalizationProjectId},
                        {"OriginalErrorType", ex.GetType().Name},
                        {"OriginalErrorMessage", ex.Message}
                    }
                };
            }

            // Now we can safely access the Ok value
            var validations = validationsResult.Ok;

            // Check if there are actually any validations to apply
            if (validations?.Items != null && validations.Items.Any())
            {
                // Step 4: Filter validations to only include those for our corrupted captions and apply them
                var filteredValidations = new ChangeRequests
                {
                    Items = validations.Items.Where(change =>
                        corruptedCaptionPaths.Contains((change.Path.JumpToContextId, change.Path.Id))).ToList()
                };

                // Only apply if there are filtered validations
                if (filteredValidations.Items.Any())
                {
                    // Applies the filtered review changes to the same translationItems list that
                    // the AI translation worked on, and it runs after that translation.
                    await filteredValidations.ApplyAsync(translationItems, new Version(1, 0)).ConfigureAwait(false);
                }
            }

            // Create units for return
            return CreateUpdatedUnitsSummary(translationItems, corruptedCaptionPaths);
        }


        /// <summary>
        /// Builds the review translations JSON for one language on a thread-pool thread, then
        /// returns the paths of captions whose target text is empty. A null result or null Children
        /// gives an empty set, and the caller then treats the language as needing no fix.
        /// </summary>
        private async Task<HashSet<(string jumpToContextId, string id)>> BuildTranslationsAndFindCorruptedCaptionPathsAsync(ILanguage language, IProject project, CancellationToken cancellationToken)
        {
            // Task.Run moves the synchronous build off the calling thread, and the token passed to
            // it also cancels the work if it has not started yet.
            var translations = await Task.Run(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();

                // A fresh GUID-named folder under the temp directory gives each language its own
                // scratch output, so runs do not collide.
                var tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                Directory.CreateDirectory(tempPath);

                try
                {
                    // Starts from an empty settings document and sets only the language pair that
                    // the translations build needs.
                    var publishSetting = PublishSetting.FromXml("<root></root>", string.Empty);
                    publishSetting.Language = language;
                    publishSetting.PrimaryLanguage = project.Languages.PrimaryLanguage;
                    var playerPublishSettings = new PlayerPublishSettings(publishSetting, string.Empty, project.Title);

                    // The base parts with no publish type are chosen because only the translations JSON
                    // is wanted here, with translation files included.
                    var settings = new PlayerWriterSettings(new List<string>(), playerPublishSettings.ContentName)
                    {
                        Parts = PlayerParts.Base,
                        PublishType = PlayerWriterType.None,
                        IncludeTranslationFiles = true,
                        PublishSettingsOverride = playerPublishSettings
                    };

                    // The writer reads its content from the project through ContentProvider, which
                    // must be set before Build is called.
                    var writer = PlayerWriter.Create(tempPath, settings, null);
                    writer.ContentProvider = project;

                    // Use the same build method as review output to get all text content including captions
                    return translationsJsonBuilder.Build(writer, project);
                }
                finally
                {
                    // Deletes the scratch folder whether the build succeeded or threw. A failed
                    // delete is ignored so that it cannot hide the result or the original
                    // exception.
                    if (Directory.Exists(tempPath))
                    {
                        try { Directory.Delete(tempPath, true); } catch { }
                    }
                }
            }, cancellationToken).ConfigureAwait(false);

            if (translations?.Children == null)
            {
                return new HashSet<(string jumpToContextId, string id)>();
            }

            return FindCorruptedCaptionPaths(translations);
        }

        /// <summary>
        /// Keeps caption items whose target is a JObject with no extractable text. Items of another
        /// generic type are skipped by OfType, and duplicate paths collapse in the HashSet.
        /// </summary>
        private HashSet<(string jumpToContextId, string id)> FindCorruptedCaptionPaths(Translations translations)
        {
            return translations.Children
                               .Where(item => item.Path.PlayerObjectType == PlayerObjectType.Captions)
                               .OfType<TranslationsItem<JObject>>()
                               .Where(captionItem => string.IsNullOrEmpty(GetTextFromJObject(captionItem.Target)))
                               .Select(captionItem => (captionItem.Path.JumpToContextId, captionItem.Path.Id))
                               .ToHashSet();
        }

        /// <summary>
        /// Extracts readable caption text from a caption JSON object. Block span texts, or a
        /// block's own text when it has no spans, are joined with single spaces. The caller only
        /// checks for null or empty, so every outcome other than real text counts as an empty
        /// caption.
        /// </summary>
        private static string GetTextFromJObject(JObject jObject)
        {
            // A missing target is treated as having no text, so a caption without a translation is
            // also reported as corrupted.
            if (jObject == null)
            {
                return null;
            }

            // Any parsing exception is wrapped below with a fixed message, and it fails the whole
            // language in ProcessAllLanguagesAsync.
            try
            {
                // Handle the standard caption format: blocks.0.spans.0.text
                if (jObject["blocks"] is JArray { } blocks && blocks.Any())
                {
                    var allTexts = new List<string>();

                    // Process all blocks
                    foreach (var block in blocks)
                    {
                        // Look for spans in this block
                        if (block["spans"] is JArray spans && spans.Any())
                        {
                            // Empty span texts are dropped, but whitespace-only texts are kept and
                            // removed by the final Trim. For example, spans "Hi" and "" in one
                            // block plus a block with text "there" give "Hi there", while a single
                            // span " " gives null.
                            allTexts.AddRange(spans.Select(span => span["text"]?.ToString()).Where(text => !string.IsNullOrEmpty(text)));
                        }
                        else
                        {
                            // Try direct text property in block
                            var blockText = block["text"]?.ToString();
                            if (!string.IsNullOrEmpty(blockText))
                            {
                                allTexts.Add(blockText);
                            }
                        }
                    }

                    // Joins all the pieces collected from the blocks; if none remain after
                    // trimming, the method returns null rather than an empty string.
                    var combinedText = string.Join(" ", allTexts).Trim();
                    return string.IsNullOrEmpty(combinedText) ? null : combinedText;
                }

                // Fallback: if no blocks structure, check if the JObject itself is empty or contains no meaningful content
                var jsonString = jObject.ToString(Newtonsoft.Json.Formatting.None);
                // Without a non-empty blocks array, the compact JSON "{}" gives null and anything
                // else, such as {"blocks":[]}, gives string.Empty. Both values make the caller
                // treat the caption as empty.
                return jsonString is "{}" or "null"
                    ? null
                    : string.Empty; // Return empty string to indicate it had structure but no extractable text
            }
            catch (Exception e)
            {
                throw new Exception("Failed to parse captions", e);
            }
        }

        /// <summary>
        /// AI-translates the given units into a single language through a CourseTranslator. It
        /// throws unless at least one bulk result reports a translation with a non-zero applied
        /// count, and every failure is logged and then rethrown to fail the language.
        /// </summary>
        private async Task TranslateAffectedCaptionsAsync(
            IList<ITranslationTextUnit> affectedUnits,
            ILanguage language,
            CancellationToken cancellationToken)
        {
            try
            {
                var project = ProjectProvider.Current;
                // The translation context carries the provider key, the project title and file
                // name, the product version, and a comma-joined list of the names of the flagged
                // features that are currently available.
                var courseTranslator = new CourseTranslator(
                    new TranslationContext(translationUnitProvider.UniqueKey, project.Title, Path.GetFileName(((IProjectBase)project).ProjectFile.FileName),
                        false, productInfo.InformationalVersion,
                        string.Join(",", Features.AllFeatures.Where(feature => feature.AssociatedFlag != null && feature.IsAvailable()).Select(feature => feature.FeatureName))),
                translator, productInfo);

                // Build list of target languages (just this one language)
                var targetLanguages = new List<(ILanguage Language, Formality Formality)>(1)
                {
                    (language, language.Formality)
                };

                // Call TranslateAsync with language-filtered units
                var results = await courseTranslator.TranslateAsync(
                    project.LocalizationProjectId.ToString(),
                    project.Languages.PrimaryLanguage,
                    targetLanguages,
                    project.GlossaryMeta?.GroupId,
                    affectedUnits,
                    updateOnly: false,
                    translationUnitProvider.DoNotTranslate,
                    null,
                    null,
                    cancellationToken).ConfigureAwait(false);

                // Check results; a request error gives none
                var result = (results.Ok ?? new List<BulkTranslationResult>()).Where(r => r.Translated && r.AppliedCount > 0);
                // A null Ok becomes an empty list, so a request error and a run that applied
                // nothing both fail here.
                if (!result.Any())
                {
                    logger.Warning("AI translation of empty captions was not successful for {LanguageDisplayName}", language.CultureInfo.DisplayName);
                    throw new Exception("AI translation of empty captions was not successful")
                        { Data = { ["LanguageName"] = language.Name } };
                }
            }
            catch (Exception e)
            {
                // Logs a warning and rethrows unchanged. The not-successful case above is
                // therefore logged twice, first without the exception and then with it.
                logger.Warning(e, "Failed to translate empty captions using AI for {LanguageDisplayName}", language.CultureInfo.DisplayName);
                throw;
            }
        }

        /// <summary>
        /// Builds the report rows from every unit whose path matches an empty-caption path, not
        /// only the caption-type units that were translated. Missing names and ids are replaced
        /// with bracketed placeholders.
        /// </summary>
        private List<(string displayName, string location, string contextId)> CreateUpdatedUnitsSummary(
            IEnumerable<ITranslationTextUnit> translationUnits,
            HashSet<(string jumpToContextId, string id)> originalCorruptedPaths)
        {
            return translationUnits.Where(unit =>
                                                   unit.Path != null &&
                                                   originalCorruptedPaths.Contains((unit.Path.JumpToContextId,
                                                       unit.Path.Id)))
                                               .Select(unit => (
                                                   displayName: unit.DisplayName ?? "[Unknown]",
                                                   location: unit.ParentDisplayName ?? "[Unknown]",
                                                   contextId: unit.Id?.ToString() ?? "[Unknown ID]"
                                               ))
                                               .ToList();
        }

        /// <summary>
        /// Writes a self-contained HTML report of the three buckets into the user's Downloads
        /// folder and returns its path. Text that comes from the project or languages is
        /// HTML-encoded, while the counts are inserted as numbers.
        /// </summary>
        private string WriteCombinedResultsToHtmlFile(
            Dictionary<ILanguage, List<(string displayName, string location, string contextId)>> allResults,
            List<(ILanguage language, string error)> failedLanguages,
            List<ILanguage> languagesNotNeedingFix)
        {
            var project = ProjectProvider.Current;
            var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // A missing project or file name reaches the null-coalescing fallback, because
            // GetFileNameWithoutExtension returns null for a null path.
            var projectName = Path.GetFileNameWithoutExtension(project?.ProjectFile?.FileName) ?? "Unknown Project";

            // Create a safe project name for the filename
            var invalidChars = Path.GetInvalidFileNameChars();
            // Splits on invalid file name characters, drops empty pieces and rejoins with
            // underscores. For example, "My:Course?v2" becomes "My_Course_v2", and a name made
            // only of invalid characters becomes empty and falls through to the placeholder below.
            var safeProjectName = string.Join("_", projectName.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries));
            if (string.IsNullOrWhiteSpace(safeProjectName))
            {
                safeProjectName = "UnknownProject";
            }
            else if (safeProjectName.Length > 50)
            {
                // Names longer than 50 characters are cut to 50, and any underscores left at the
                // cut are trimmed.
                safeProjectName = safeProjectName.Substring(0, 50).TrimEnd('_');
            }

            // The second-level timestamp in the name keeps reports from separate runs from
            // overwriting each other, unless two runs finish within the same second.
            var fileName = $"FixEmptyCaptions_{safeProjectName}_{DateTime.Now:yyyyMMdd_HHmmss}.html";
            // The path is built from the Downloads folder name under the user profile, and
            // File.WriteAllText at the end throws if that folder does not exist.
            var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", fileName);

            var html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html>");
            html.AppendLine("<head>");
            html.AppendLine("<title>Fix Empty Captions Results - " + WebUtility.HtmlEncode(projectName) + "</title>");
            html.AppendLine("<style>");
            html.AppendLine("body { font-family: Arial, sans-serif; margin: 20px; }");
            html.AppendLine("table { border-collapse: collapse; width: 100%; margin: 10px 0; }");
            html.AppendLine("th, td { border: 1px solid #ddd; padding: 8px; text-align: left; }");
            html.AppendLine("th { background-color: #f2f2f2; }");
            html.AppendLine(".language-section { margin: 20px 0; }");
            html.AppendLine(".error { color: #d32f2f; }");
            html.AppendLine(".success { color: #388e3c; }");
            html.AppendLine("</style>");
            html.AppendLine("</head>");
            html.AppendLine("<body>");
            html.AppendLine("<h1>Fix Empty Captions Results - " + WebUtility.HtmlEncode(projectName) + "</h1>");

            var totalFixed = allResults.Values.Sum(results => results.Count);
            var languagesWithFixes = allResults.Count;
            var failedCount = failedLanguages.Count;
            var languagesNotNeedingFixCount = languagesNotNeedingFix.Count;

            html.AppendLine("<p><strong>Project:</strong> " + WebUtility.HtmlEncode(projectName) + "</p>");
            html.AppendLine("<p><strong>Date:</strong> " + timestamp + "</p>");
            html.AppendLine($"<p><strong>Total Fixed Captions:</strong> <span class='success'>{totalFixed}</span></p>");
            html.AppendLine($"<p><strong>Languages with Fixes:</strong> <span class='success'>{languagesWithFixes}</span></p>");

            if (languagesNotNeedingFixCount > 0)
            {
                html.AppendLine($"<p><strong>Languages Not Needing Fix:</strong> <span class='success'>{languagesNotNeedingFixCount}</span></p>");
            }

            if (failedCount > 0)
            {
                html.AppendLine($"<p><strong>Failed Languages:</strong> <span class='error'>{failedCount}</span></p>");
            }

            html.AppendLine("<h2>Summary</h2>");
            if (totalFixed > 0)
            {
                html.AppendLine($"<p class='success'>Successfully fixed <strong>{totalFixed}</strong> empty caption(s) across <strong>{languagesWithFixes}</strong> language(s).</p>");
            }
            if (languagesNotNeedingFixCount > 0)
            {
                html.AppendLine($"<p class='success'>No empty captions found in <strong>{languagesNotNeedingFixCount}</strong> language(s) - no fixing needed.</p>");
            }
            if (failedCount > 0)
            {
                html.AppendLine($"<p class='error'>Failed to process <strong>{failedCount}</strong> language(s) due to errors.</p>");
            }

            // Success Results Section
            if (allResults.Any())
            {
                html.AppendLine("<h2>Fixed Captions by Language</h2>");
                foreach (var result in allResults)
                {
                    var language = result.Key;
                    var fixedUnits = result.Value;

                    html.AppendLine("<div class='language-section'>");
                    // Each language heading shows the encoded display name and culture name,
                    // followed by the number of rows fixed for that language.
                    html.AppendLine($"<h3 class='success'>{WebUtility.HtmlEncode(language.CultureInfo.DisplayName)} ({WebUtility.HtmlEncode(language.CultureInfo.Name)}) - {fixedUnits.Count} captions fixed</h3>");

                    if (fixedUnits.Any())
                    {
                        html.AppendLine("<table>");
                        html.AppendLine("<tr><th>#</th><th>Caption Name</th><th>Parent Location</th><th>Translation Unit ID</th></tr>");

                        for (int i = 0; i < fixedUnits.Count; i++)
                        {
                            var unit = fixedUnits[i];
                            // Empty values get readable placeholders, and all other values are
                            // encoded before they are inserted into table cells.
                            var displayName = string.IsNullOrEmpty(unit.displayName) ? "[Unnamed Caption]" : WebUtility.HtmlEncode(unit.displayName);
                            var location = string.IsNullOrEmpty(unit.location) ? "[Unknown Location]" : WebUtility.HtmlEncode(unit.location);
                            var contextId = string.IsNullOrEmpty(unit.contextId) ? "[Unknown ID]" : WebUtility.HtmlEncode(unit.contextId);

                            html.AppendLine($"<tr><td>{i + 1}</td><td>{displayName}</td><td>{location}</td><td>{contextId}</td></tr>");
                        }

                        html.AppendLine("</table>");
                    }

                    html.AppendLine("</div>");
                }
            }

            // Languages Not Needing Fix Section
            if (languagesNotNeedingFix.Any())
            {
                html.AppendLine("<h2 class='success'>Languages Not Needing Fix</h2>");
                html.AppendLine("<p>The following languages were processed successfully but had no empty captions that needed fixing:</p>");

                foreach (var language in languagesNotNeedingFix)
                {
                    html.AppendLine("<div class='language-section'>");
                    html.AppendLine($"<h3 class='success'>{WebUtility.HtmlEncode(language.CultureInfo.DisplayName)} ({WebUtility.HtmlEncode(language.CultureInfo.Name)}) - All captions are properly filled</h3>");
                    html.AppendLine("<p class='success'>No action was required for this language as all captions already contain content.</p>");
                    html.AppendLine("</div>");
                }
            }

            // Failed Languages Section
            if (failedLanguages.Any())
            {
                html.AppendLine("<h2 class='error'>Failed Languages</h2>");
                foreach (var failedLang in failedLanguages)
                {
                    var language = failedLang.language;
                    var error = failedLang.error;

                    html.AppendLine("<div class='language-section'>");
                    html.AppendLine($"<h3 class='error'>{WebUtility.HtmlEncode(language.CultureInfo.DisplayName)} ({WebUtility.HtmlEncode(language.CultureInfo.Name)}) - Processing Failed</h3>");
                    // The exception message stored for the failed language is encoded, because it
                    // can contain characters that have meaning in HTML.
                    html.AppendLine($"<p class='error'><strong>Error:</strong> {WebUtility.HtmlEncode(error)}</p>");
                    html.AppendLine("</div>");
                }
            }

            html.AppendLine("<hr>");
            html.AppendLine("<p><em>This file was generated automatically by the 'Fix Review Empty Captions' debug command in Zaldaren Storyline 360.</em></p>");
            html.AppendLine("<p><strong>Note:</strong> If you are still experiencing issues with empty captions, please contact support at <a href='https://support.example/contact'>https://support.example/contact</a></p>");

            html.AppendLine("</body>");
            html.AppendLine("</html>");

            // Overwrites any existing file with the same name and writes the content as UTF-8.
            File.WriteAllText(filePath, html.ToString(), Encoding.UTF8);
            return filePath;
        }
    }
}
