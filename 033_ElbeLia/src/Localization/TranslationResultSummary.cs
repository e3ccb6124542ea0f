/*
 * Condenses text and media translation results into counts and language-code lists for a result
 * message. Create classifies each text result by its Translated, Expired, InsufficientCredits and
 * count fields, and CountFailedMedia counts media source paths that were neither fully applied nor
 * untranslatable.
 */
using Zaldaren.ThreeSixty.Model;
namespace ElbeLia.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Zaldaren.Translation;

    internal sealed record TranslationResultSummary(
        int TextSuccessCount,
        int TextFailCount,
        int TextRetryCount,
        int MediaFailCount,
        IReadOnlyList<string> SuccessLanguageCodes,
        IReadOnlyList<string> ExpiredLanguageCodes,
        IReadOnlyList<string> InsufficientCreditsLanguageCodes,
        IReadOnlyList<string> FailedNotExpiredLanguageCodes,
        string TranslationRequestId)
    {
        public int InsufficientCreditsCount => this.InsufficientCreditsLanguageCodes.Count;
        public bool HasFailures =>
            this.TextFailCount > 0 ||
            this.TextRetryCount > 0 ||
            this.MediaFailCount > 0;

        public static TranslationResultSummary Create(
            TranslationResults translationResults,
            int targetCount)
        {
            // A missing text result list counts as empty, so all targets count as failures.
            var textResults = translationResults.TextTranslationResults
                ?? new List<BulkTranslationResult>();

            var successLanguageCodes = textResults
                .Where(result => result.Translated && result.AppliedCount > 0)
                .Select(result => result.LanguageCode)
                .ToList();

            // The fail count is the number of targets minus the successes, so targets with no
            // result also count: 5 targets with 3 successes gives 2. The retry count covers
            // results that were translated but still had some failed items. The request id comes
            // from the first result with a non-empty id, or is null.
            return new TranslationResultSummary(
                successLanguageCodes.Count,
                targetCount - successLanguageCodes.Count,
                textResults.Count(result => result.Translated && result.FailedCount > 0),
                CountFailedMedia(translationResults.MediaTranslationResults),
                successLanguageCodes,
                textResults
                    .Where(result => result.Expired && !result.Translated)
                    .Select(result => result.LanguageCode)
                    .ToList(),
                textResults
                    .Where(result => result.InsufficientCredits)
                    .Select(result => result.LanguageCode)
                    .ToList(),
                textResults
                    .Where(result =>
                        !result.Expired &&
                        !result.InsufficientCredits &&
                        !result.Translated)
                    .Select(result => result.LanguageCode)
                    .ToList(),
                textResults
                    .FirstOrDefault(result => !string.IsNullOrEmpty(result.TranslationRequestId))
                    ?.TranslationRequestId);
        }

        private static int CountFailedMedia(
            IEnumerable<MediaTranslationResult> mediaTranslationResults)
        {
            // Target translations from every media result are flattened and grouped by source
            // path, so each path counts once.
            var transcriptResults = (mediaTranslationResults ?? Array.Empty<MediaTranslationResult>())
                .SelectMany(result => result.TargetTranslations)
                .GroupBy(result => result.SourcePath)
                .ToList();
            // A path counts as applied only if it has a translatable item and every item was
            // applied. A path with no translatable items is excluded. These two sets never
            // overlap, so the subtraction never counts a path twice: 4 paths, 2 applied and 1
            // untranslatable gives 1 failure.
            var appliedCount = transcriptResults.Count(
                group => group.Any(item => item.IsTranslatable) && group.All(item => item.Applied));
            var notTranslatableCount = transcriptResults.Count(
                group => group.All(item => !item.IsTranslatable));

            return transcriptResults.Count - appliedCount - notTranslatableCount;
        }
    }
}
