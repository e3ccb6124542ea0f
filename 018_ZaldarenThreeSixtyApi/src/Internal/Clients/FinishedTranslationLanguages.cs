using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    // Derives the target languages a translation job has finished translating, and reports each newly
    // finished one to a progress sink. Text reports every settled target of a request; media only reports
    // a target once every registered request has finished it.
    internal sealed class FinishedTranslationLanguages
    {
        /// <summary>
        /// May be null, in which case nothing is ever tracked or reported.
        /// </summary>
        private readonly IProgress<string[]> finishedLanguages;
        /// <summary>
        /// Number of media requests expected before any media language can be reported; 0 reports
        /// from the first one.
        /// </summary>
        private readonly int mediaRequestCount;
        /// <summary>
        /// Keyed by request id, so a later status for the same request replaces the earlier one
        /// instead of adding to it.
        /// </summary>
        private readonly Dictionary<string, MediaTranslationRequest> latestMediaRequests = new Dictionary<string, MediaTranslationRequest>();
        /// <summary>
        /// Languages already handed out, compared without case, so "fr-FR" and "fr-fr" count once.
        /// </summary>
        private readonly HashSet<string> reported = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly object reportLock = new object();

        public FinishedTranslationLanguages(IProgress<string[]> finishedLanguages, int mediaRequestCount = 0)
        {
            this.finishedLanguages = finishedLanguages;
            this.mediaRequestCount = mediaRequestCount;
        }

        // Counts every target the request has moved past — including the ones that errored rather than completed.
        public static IEnumerable<string> OfText(TranslationRequest request)
        {
            return request?.TranslationProgresses?
                .Where(progress => progress?.TargetLanguage != null && IsSettled(progress.Status))
                .Select(progress => progress.TargetLanguage.LanguageTag) ?? Array.Empty<string>();
        }

        // A target only counts once every request has finished it. Until all expected requests have been
        // registered, nothing is reported.
        public static IEnumerable<string> OfMedia(IReadOnlyCollection<MediaTranslationRequest> requests, int requestCount)
        {
            // For example, with 3 expected requests and only 2 seen so far, nothing counts yet.
            if (requests.Count < requestCount)
            {
                return Array.Empty<string>();
            }

            // Targets without a language tag are skipped, and each language is checked once
            // however many requests name it.
            return requests.SelectMany(request => request.MediaTranslationTargets ?? new List<MediaTranslationTarget>())
                .Select(target => target.TargetLanguageTag)
                .Where(language => !string.IsNullOrEmpty(language))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Where(language => requests.All(request => IsMediaFinishedFor(request, language)))
                .ToList();
        }

        public void ReportText(TranslationRequest request)
        {
            Report(OfText(request));
        }

        public void ReportMedia(string requestId, MediaTranslationRequest request)
        {
            if (finishedLanguages is null || request is null)
            {
                return;
            }

            lock (reportLock)
            {
                // Stored and evaluated under the same lock so concurrent updates cannot evaluate
                // against a half-updated set.
                latestMediaRequests[requestId] = request;
                Report(OfMedia(latestMediaRequests.Values, mediaRequestCount));
            }
        }

        /// <summary>
        /// Reports the whole set seen so far, and only when it grew; repeats of known languages
        /// send nothing.
        /// </summary>
        private void Report(IEnumerable<string> finished)
        {
            if (finishedLanguages is null)
            {
                return;
            }

            lock (reportLock)
            {
                var count = reported.Count;
                reported.UnionWith(finished);

                // IProgress delivers asynchronously, so hand it a snapshot rather than the live set.
                if (reported.Count > count)
                {
                    finishedLanguages.Report(reported.ToArray());
                }
            }
        }

        // A request without the target, or one that is done as a whole, doesn't hold the target back;
        // otherwise the target itself must have come back complete or errored.
        private static bool IsMediaFinishedFor(MediaTranslationRequest request, string language)
        {
            MediaTranslationTarget target = request.MediaTranslationTargets?
                .FirstOrDefault(candidate => string.Equals(candidate.TargetLanguageTag, language, StringComparison.OrdinalIgnoreCase));

            return target is null
                || IsMediaRequestDone(request)
                || target.Status == "complete"
                || target.Status == "error";
        }

        internal static bool IsMediaRequestDone(MediaTranslationRequest request)
        {
            return request.Status == "complete" || request.Status == "error";
        }

        /// <summary>
        /// "insufficient credits" settles a text target as well, so it is shown rather than waited
        /// on.
        /// </summary>
        private static bool IsSettled(string status)
        {
            return status == "complete" || status == "error" || status == "insufficient credits";
        }
    }
}
