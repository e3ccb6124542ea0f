/*
 * Adapts a SmartArt text body from the Office drawing namespace to TextBodylike. It mirrors the
 * presentation adapter, so both kinds of body go through the same paragraph and list-style
 * reading.
 */
using DAUXt = DocumentFormat.OpenXml.Drawing;
using DAUZod = DocumentFormat.OpenXml.Office.Drawing;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Text
{
    internal class SmartArtTextBodylike : TextBodylike
    {
        /// <summary>
        /// Set only by the constructor, which throws on null, so the accessors below need not check
        /// it.
        /// </summary>
        private DAUZod.TextBody SmartArtTextBody { get; }

        public override DocumentFormat.OpenXml.OpenXmlElement TextBodyElement => SmartArtTextBody;

        public override DAUXt.BodyProperties BodyProperties => SmartArtTextBody?.BodyProperties;

        /// <summary>
        /// Null when the body has no list style or the list style lacks this level; all nine level
        /// accessors follow this rule.
        /// </summary>
        public override DAUXt.Level1ParagraphProperties Level1ParagraphProperties => SmartArtTextBody.ListStyle?.Level1ParagraphProperties;

        public override DAUXt.Level2ParagraphProperties Level2ParagraphProperties => SmartArtTextBody.ListStyle?.Level2ParagraphProperties;

        public override DAUXt.Level3ParagraphProperties Level3ParagraphProperties => SmartArtTextBody.ListStyle?.Level3ParagraphProperties;

        public override DAUXt.Level4ParagraphProperties Level4ParagraphProperties => SmartArtTextBody.ListStyle?.Level4ParagraphProperties;

        public override DAUXt.Level5ParagraphProperties Level5ParagraphProperties => SmartArtTextBody.ListStyle?.Level5ParagraphProperties;

        public override DAUXt.Level6ParagraphProperties Level6ParagraphProperties => SmartArtTextBody.ListStyle?.Level6ParagraphProperties;

        public override DAUXt.Level7ParagraphProperties Level7ParagraphProperties => SmartArtTextBody.ListStyle?.Level7ParagraphProperties;

        public override DAUXt.Level8ParagraphProperties Level8ParagraphProperties => SmartArtTextBody.ListStyle?.Level8ParagraphProperties;

        public override DAUXt.Level9ParagraphProperties Level9ParagraphProperties => SmartArtTextBody.ListStyle?.Level9ParagraphProperties;

        /// <summary>
        /// Only direct paragraph children are returned, enumerated lazily.
        /// </summary>
        public override IEnumerable<DAUXt.Paragraph> Paragraphs => SmartArtTextBody.Elements<DAUXt.Paragraph>();

        public SmartArtTextBodylike(DAUZod.TextBody textBody)
        {
            SmartArtTextBody = textBody ?? throw new ArgumentNullException(nameof(textBody));
        }
    }

}
