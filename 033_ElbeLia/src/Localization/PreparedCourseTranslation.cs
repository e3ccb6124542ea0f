/*
 * Holds what a prepared course translation needs: the translation context, the prepared text
 * translation, the media units and an optional bulk media request. Media results start empty and
 * are attached later through SetMediaResults. IncludesMedia depends only on whether a media
 * request was supplied, and Dispose releases only the text part.
 */
using Zaldaren.Globalization;
using Zaldaren.Globalization.Translation;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;

namespace ElbeLia.Localization
{
    /// <summary>
    /// Result of preparing a course translation. Owns the prepared text
    /// translation and disposes it together with this instance.
    /// </summary>
    public sealed class PreparedCourseTranslation : IDisposable
    {
        public TranslationContext TranslationContext { get; }
        public PreparedTextTranslation Text { get; }
        public IList<ITranslationMediaUnit> MediaUnits { get; }
        public BulkMediaTranslationParameters MediaRequest { get; }
        /// <summary>
        /// A null media request means the translation covers text only.
        /// </summary>
        public bool IncludesMedia => MediaRequest != null;
        /// <summary>
        /// Starts as an empty array, so readers get an empty list instead of null until
        /// SetMediaResults runs.
        /// </summary>
        public IReadOnlyList<MediaTranslationResult> MediaResults { get; private set; } = Array.Empty<MediaTranslationResult>();

        public PreparedCourseTranslation(
            TranslationContext translationContext,
            PreparedTextTranslation text,
            IList<ITranslationMediaUnit> mediaUnits,
            BulkMediaTranslationParameters mediaRequest)
        {
            TranslationContext = translationContext;
            Text = text;
            MediaUnits = mediaUnits;
            MediaRequest = mediaRequest;
        }

        public void Dispose()
        {
            // Only the prepared text is disposed; the null-conditional call tolerates an instance
            // built without text.
            Text?.Dispose();
        }

        internal void SetMediaResults(IReadOnlyList<MediaTranslationResult> mediaResults)
        {
            MediaResults = mediaResults;
        }
    }
}
