using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Translation;

namespace Zaldaren.Globalization.HumanTranslationReview
{
    /// <summary>
    /// The change requests that a translation review returned for one language, in the order the
    /// review gave them (a caption track's cue edits folded into one request), and their application
    /// to the project's translation units.
    /// </summary>
    public class ChangeRequests
    {
        public List<ChangeRequest> Items { get; set; } = new List<ChangeRequest>();

        /// <summary>
        /// Runs each request's command on the units its path names (same context and id, and same
        /// property where the request names one), in the request's language. A request made on the
        /// output of a later exporter than exporterVersion, or without a command, path or locale, is
        /// skipped. Returns the ids of the applied requests and the translations they set.
        /// </summary>
        public Task<(List<string> projectChangeRequestIds, List<TranslationArgs> translationArgs)> ApplyAsync(
            IEnumerable<ITranslationTextUnit> translationItems, Version exporterVersion)
        {
            var units = translationItems.Where(unit => unit?.Path != null).ToList();
            var appliedIds = new List<string>();
            var translationArgs = new List<TranslationArgs>();

            foreach (var request in Items)
            {
                if (request.Command == null || request.Path == null || string.IsNullOrEmpty(request.Locale) ||
                    (request.ExporterVersion != null && exporterVersion != null && request.ExporterVersion > exporterVersion))
                {
                    continue;
                }

                var language = new Language(request.Locale);
                var matches = units.Where(unit => IsFor(request.Path, unit.Path)).ToList();
                foreach (var unit in matches)
                {
                    request.Command.Execute(unit, language, request.Path.PropertyName, translationArgs);
                }

                if (matches.Count > 0)
                {
                    appliedIds.AddRange(request.Ids.Where(id => !string.IsNullOrEmpty(id)));
                }
            }

            return Task.FromResult((appliedIds, translationArgs));
        }

        private static bool IsFor(TranslationsPath requestPath, TranslationsPath unitPath) =>
            requestPath.JumpToContextId == unitPath.JumpToContextId &&
            requestPath.Id == unitPath.Id &&
            (string.IsNullOrEmpty(requestPath.PropertyName) || requestPath.PropertyName == unitPath.PropertyName);
    }

    /// <summary>
    /// One change a reviewer proposed: where it applies, who proposed it and when, and the command
    /// that makes it.
    /// </summary>
    public class ChangeRequest
    {
        /// <summary>The review's ids of the requests this one stands for.</summary>
        public HashSet<string> Ids { get; set; } = new HashSet<string>();

        public TranslationsPath Path { get; set; }

        public string Source { get; set; }

        public string Locale { get; set; }

        public DateTime? ProposedAt { get; set; }

        public string ProposedBy { get; set; }

        /// <summary>The version of the exporter that wrote the text the request was made on, if known.</summary>
        public Version ExporterVersion { get; set; }

        public ReviewRequest Command { get; set; }

        /// <summary>For a request folded from several (a caption track's cues), the paths of those requests.</summary>
        public List<TranslationsPath> AggregatedPaths { get; set; }
    }
}
