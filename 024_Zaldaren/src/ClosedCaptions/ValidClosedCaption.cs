/*
 * A cue that passed validation, with its parsed default text and, for multi-language sources, its
 * parsed text per language name. FormattedTexts stays null for single-language sources.
 */
namespace Zaldaren.ClosedCaptions
{
    using System.Collections.Generic;

    public sealed class ValidClosedCaption
    {
        public ICaptionCue   CaptionCue   { get; }
        public ClosedCaptionFormattedText FormattedText { get; }
        public IDictionary<string, ClosedCaptionFormattedText> FormattedTexts { get; }

        public ValidClosedCaption(ICaptionCue captionCue, ClosedCaptionFormattedText formattedText, IDictionary<string, ClosedCaptionFormattedText> formattedTexts = null)
        {
            this.CaptionCue   = captionCue;
            this.FormattedText   = formattedText;
            this.FormattedTexts = formattedTexts;
        }
    }
}
