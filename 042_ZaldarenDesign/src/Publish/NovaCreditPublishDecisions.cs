/*
 * Fetches and caches the billing service's answer for each target language of a course's publish,
 * then says whether a language selection would consume credits. LoadAsync goes on only if the
 * project has a localization course or is single-translated. It builds pairs with
 * NovaCreditPublishPairBuilder, calls the service once, stores each answer by target tag and
 * raises Changed. ConsumesCredits only reads that store, so it returns false until a load has
 * stored answers. Stored answers survive later loads, which overwrite matching tags only.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.BillingDecision;
using Zaldaren.Translation;

using Serilog;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Loads the billing service's answer for every language pair of the open course
    /// and keeps it so a publish dialog can find the matching answer when its selection changes.
    /// </summary>
    internal class NovaCreditPublishDecisions
    {
        private const int MaxLanguagePairs = 50;

        private readonly ILocalizationBillingDecisionService billingDecisionService;
        private readonly ILogger logger;
        /// <summary>
        /// Keys compare case-insensitively, so a selected language named en-us finds an answer
        /// stored under en-US.
        /// </summary>
        private readonly Dictionary<string, LocalizationBillingResult> decisionsByTargetTag =
            new Dictionary<string, LocalizationBillingResult>(StringComparer.OrdinalIgnoreCase);

        public NovaCreditPublishDecisions(ILocalizationBillingDecisionService billingDecisionService, ILogger logger)
        {
            this.billingDecisionService = billingDecisionService;
            this.logger = logger;
        }

        /// <summary>
        /// Raised after answers arrive.
        /// </summary>
        public event EventHandler Changed;

        public async Task LoadAsync(IProject project, CancellationToken cancellationToken = default)
        {
            var courseId = project.LocalizationProjectId;
            // A null or empty id, or one equal to the empty Guid's string form, counts as no
            // course.
            var hasCourse = !string.IsNullOrEmpty(courseId) && courseId != Guid.Empty.ToString();
            // A single-translated project still goes on without a course, and its course id is
            // then passed to the service as it stands.
            if (!hasCourse && project.DetectPublishScenario() != Tracking.PublishScenario.SingleTranslated)
            {
                logger.Information("Skipped the publish billing decision because the project has no localization course");
                return;
            }

            var languagePairs = NovaCreditPublishPairBuilder.Build(project);
            if (languagePairs.Count == 0)
            {
                logger.Information("Skipped the publish billing decision because no language pair could be proven translated");
                return;
            }

            // Above 50 pairs the service is not called at all, rather than asked about only some
            // of them.
            if (languagePairs.Count > MaxLanguagePairs)
            {
                logger.Warning(
                    "Skipped the publish billing decision because the course carries {LanguagePairCount} language pairs, more than the {MaxLanguagePairs} the service accepts",
                    languagePairs.Count,
                    MaxLanguagePairs);
                return;
            }

            var getResult = await billingDecisionService.GetPublishDecisionsAsync(
                courseId,
                languagePairs,
                cancellationToken);

            // When nothing was fetched, nothing is stored and Changed is not raised, so answers
            // from an earlier load stay as they were.
            if (!getResult.WasFetched)
            {
                return;
            }

            foreach (var decision in getResult.Decisions)
            {
                // A tag that repeats, in any letter case, keeps the last decision seen.
                decisionsByTargetTag[decision.TargetLanguageTag] = decision.BillingResult;
            }

            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether any of the given languages resolved to consuming a credit.
        /// </summary>
        public bool ConsumesCredits(IList<ILanguage> selectedLanguages)
        {
            // With no answers loaded, every selection reports false.
            if (selectedLanguages == null || selectedLanguages.Count == 0 || decisionsByTargetTag.Count == 0)
            {
                return false;
            }

            foreach (var language in selectedLanguages)
            {
                // A language with no stored answer counts as not consuming, so one Credits
                // answer among the selection is enough for true.
                if (decisionsByTargetTag.TryGetValue(language.Name, out var decision) &&
                    decision == LocalizationBillingResult.Credits)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
