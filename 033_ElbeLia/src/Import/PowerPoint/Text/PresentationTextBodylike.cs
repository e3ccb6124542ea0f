/*
 * Adapts a presentation text body to the TextBodylike view. Shared import code can then read its
 * body properties, its nine list-style levels and its paragraphs without knowing the concrete
 * element type.
 */
using DAUXt = DocumentFormat.OpenXml.Drawing;
using DAUXtP = DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Text
{
    internal class PresentationTextBodylike : TextBodylike
    {
        /// <summary>
        /// Never null once constructed, since the constructor throws ArgumentNullException, so the
        /// accessors below don't check it.
        /// </summary>
        private DAUXtP.TextBody PresentationTextBody { get; }

        public override DocumentFormat.OpenXml.OpenXmlElement TextBodyElement => PresentationTextBody;

        public override DAUXt.BodyProperties BodyProperties => PresentationTextBody?.BodyProperties;

        /// <summary>
        /// This and each of the other eight level accessors return null when the body has no list
        /// style or the list style lacks that level.
        /// </summary>
        public override DAUXt.Level1ParagraphProperties Level1ParagraphProperties => PresentationTextBody.ListStyle?.Level1ParagraphProperties;

        public override DAUXt.Level2ParagraphProperties Level2ParagraphProperties => PresentationTextBody.ListStyle?.Level2ParagraphProperties;

        public override DAUXt.Level3ParagraphProperties Level3ParagraphProperties => PresentationTextBody.ListStyle?.Level3ParagraphProperties;

        public override DAUXt.Level4ParagraphProperties Level4ParagraphProperties => PresentationTextBody.ListStyle?.Level4ParagraphProperties;

        public override DAUXt.Level5ParagraphProperties Level5ParagraphProperties => PresentationTextBody.ListStyle?.Level5ParagraphProperties;

        public override DAUXt.Level6ParagraphProperties Level6ParagraphProperties => PresentationTextBody.ListStyle?.Level6ParagraphProperties;

        public override DAUXt.Level7ParagraphProperties Level7ParagraphProperties => PresentationTextBody.ListStyle?.Level7ParagraphProperties;

        public override DAUXt.Level8ParagraphProperties Level8ParagraphProperties => PresentationTextBody.ListStyle?.Level8ParagraphProperties;

        public override DAUXt.Level9ParagraphProperties Level9ParagraphProperties => PresentationTextBody.ListStyle?.Level9ParagraphProperties;

        /// <summary>
        /// Only direct paragraph children are returned, lazily and in document order.
        /// </summary>
        public override IEnumerable<DAUXt.Paragraph> Paragraphs => PresentationTextBody.Elements<DAUXt.Paragraph>();

        public PresentationTextBodylike(DAUXtP.TextBody textBody)
        {
            PresentationTextBody = textBody ?? throw new ArgumentNullException(nameof(textBody));
        }
    }
}
