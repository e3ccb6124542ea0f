using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Translation;

namespace Zaldaren.Globalization.HumanTranslationReview
{
    /// <summary>
    /// The change requests of a review, as the review service or an exported changes file gives
    /// them, and their application to the project's translation units.
    /// </summary>
    public class ChangeRequests
    {
        public List<ChangeRequest> Items { get; set; } = [];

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
}
