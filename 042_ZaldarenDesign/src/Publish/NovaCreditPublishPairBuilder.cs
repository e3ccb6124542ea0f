using System.Collections.Generic;

using Zaldaren.ThreeSixty.Model.BillingDecision;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Builds the language pairs an open course's publish could ask the billing service about: one pair
    /// per translated target, its source, and the report ids that target was translated
    /// against — never a target with no translation against it.
    /// </summary>
    internal static class NovaCreditPublishPairBuilder
    {
        public static IReadOnlyList<BillingDecisionLanguagePair> Build(IProject project)
        {
            // Without any report ids no target can be shown translated, so nothing is asked.
            if (project.TranslationMemoryReportIds.Count == 0)
            {
                return System.Array.Empty<BillingDecisionLanguagePair>();
            }

            // A single translated project is sent as one pair whose source and target are both
            // that tag, and only when it has report ids.
            var singleTranslatedTag = project.SingleTranslatedLanguageTag();
            if (singleTranslatedTag != null)
            {
                return project.TranslationMemoryReportIds.TryGetValue(singleTranslatedTag, out var singleReportIds) &&
                    singleReportIds?.Count > 0
                    ? new[]
                    {
                        new BillingDecisionLanguagePair(
                            singleTranslatedTag,
                            singleTranslatedTag,
                            singleReportIds),
                    }
                    : System.Array.Empty<BillingDecisionLanguagePair>();
            }

            // The source is the primary language; without one no pair can be formed.
            var sourceTag = project.Languages?.PrimaryLanguage?.Name;
            if (string.IsNullOrEmpty(sourceTag))
            {
                return System.Array.Empty<BillingDecisionLanguagePair>();
            }

            var pairs = new List<BillingDecisionLanguagePair>();

            foreach (var pair in project.TranslationMemoryReportIds)
            {
                var reportIds = pair.Value;
                // Skips targets with no report ids and targets whose tag the project no longer has
                // as a language, so every pair carries at least one report id.
                if (reportIds == null || reportIds.Count == 0 ||
                    project.Languages.GetLanguage(pair.Key) == null)
                {
                    continue;
                }

                pairs.Add(new BillingDecisionLanguagePair(sourceTag, pair.Key, pair.Value));
            }

            return pairs;
        }
    }
}
