using System;
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// One publish run as a target carries it out and reports it: the languages and how they are
    /// laid out, where the output went, and how the run ended.
    /// </summary>
    public class PublishArgs : EventArgs
    {
        public IList<ILanguage> Languages { get; set; }

        public LanguageOutputType LanguageOutputType { get; set; }

        public string OutputFolder { get; set; }

        public IList<string> Files { get; set; } = new List<string>();

        public IList<IPublishAction> Actions { get; set; } = new List<IPublishAction>();

        public bool Success { get; set; }

        public bool Aborted { get; set; }

        public bool Cancelled { get; set; }

        public string SuccessDescription { get; set; }

        public Exception FailureException { get; set; }

        public bool IsReviewPublish { get; set; }
    }
}
