using System;
using System.Collections.Generic;

namespace Zaldaren.Globalization.HumanTranslationReview
{
    /// <summary>
    /// The change requests that a translation review returned for one language, in the order the
    /// review gave them (a caption track's cue edits folded into one request).
    /// </summary>
    public class ChangeRequests
    {
        public List<ChangeRequest> Items { get; set; } = new List<ChangeRequest>();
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
