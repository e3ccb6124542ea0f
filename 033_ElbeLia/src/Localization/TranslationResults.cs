using System.Collections.Generic;
using Zaldaren.Translation;
using ThreeSixtyModel = Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Localization
{
    /// <summary>
    /// What one course translation gave: the text results per language, the media (transcript)
    /// results, and the error of a denied text request, which leaves both lists empty.
    /// </summary>
    public sealed class TranslationResults
    {
        public TranslationResults(List<BulkTranslationResult> textTranslationResults, List<ThreeSixtyModel.MediaTranslationResult> mediaTranslationResults, TranslationRequestError error = default)
        {
            TextTranslationResults = textTranslationResults;
            MediaTranslationResults = mediaTranslationResults;
            Error = error;
        }

        public List<BulkTranslationResult> TextTranslationResults { get; }

        public List<ThreeSixtyModel.MediaTranslationResult> MediaTranslationResults { get; }

        public TranslationRequestError Error { get; }
    }
}
