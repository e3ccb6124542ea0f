using System;
using System.Collections.Generic;

namespace Zaldaren.Globalization.HumanTranslationReview
{
    /// <summary>
    /// One change a reviewer proposed on the review page: the translation unit it is for (its
    /// path), the language, who proposed it and when, and the command that makes it. The cue edits
    /// of one caption track are folded into one request, whose AggregatedPaths are the cues' paths.
    /// </summary>
    public class ChangeRequest
    {
        public HashSet<string> Ids { get; set; } = [];

        public TranslationsPath Path { get; set; }

        public string Source { get; set; }

        public string Locale { get; set; }

        public DateTime? ProposedAt { get; set; }

        public string ProposedBy { get; set; }

        /// <summary>The version of the exporter that wrote the output the change was made on; null when not given.</summary>
        public Version ExporterVersion { get; set; }

        public ReviewRequest Command { get; set; }

        public List<TranslationsPath> AggregatedPaths { get; set; }
    }
}
