using System;
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// What a publish run was asked to do and what came of it: the languages and where the output
    /// goes, then the outcome, the files written and the actions offered on them afterwards.
    /// </summary>
    public class PublishArgs : EventArgs
    {
        private readonly Dictionary<ILanguage, Zaldaren.Bridgewater.Player.bwContent> contents = new Dictionary<ILanguage, Zaldaren.Bridgewater.Player.bwContent>();

        /// <summary>
        /// The player content published for the language (null when none was).
        /// </summary>
        public Zaldaren.Bridgewater.Player.bwContent GetContentForLanguage(ILanguage language) =>
            language != null && contents.TryGetValue(language, out var content) ? content : null;

        public void SetContentForLanguage(ILanguage language, Zaldaren.Bridgewater.Player.bwContent content) => contents[language] = content;

        /// <summary>The folder the output is written to.</summary>
        public string OutputFolder { get; set; }

        /// <summary>The files the run wrote.</summary>
        public IList<string> Files { get; set; } = new List<string>();

        /// <summary>The languages published; null until chosen.</summary>
        public IList<ILanguage> Languages { get; set; }

        public ILanguage PrimaryLanguage { get; set; }

        /// <summary>How the output of several languages is laid out.</summary>
        public LanguageOutputType LanguageOutputType { get; set; }

        public bool IsReviewPublish { get; set; }

        public bool Success { get; set; }

        public bool Aborted { get; set; }

        public bool Cancelled { get; set; }

        /// <summary>Why the run failed, when an exception ended it.</summary>
        public Exception FailureException { get; set; }

        /// <summary>The actions the success page offers on the output.</summary>
        public IList<IPublishAction> Actions { get; } = new List<IPublishAction>();

        public bool ShowSuccess { get; set; }

        public string SuccessDescription { get; set; }

        public string ViewButtonText { get; set; }

        /// <summary>Whether the success page offers the View button on the output.</summary>
        public bool ViewButtonVisible { get; set; } = true;

        /// <summary>
        /// A Review 360 publish of several languages: the existing review stack the item joins;
        /// null creates a new stack.
        /// </summary>
        public Zaldaren.ThreeSixty.Model.ReviewStackItemResponseArgs Stack { get; set; }
    }
}
