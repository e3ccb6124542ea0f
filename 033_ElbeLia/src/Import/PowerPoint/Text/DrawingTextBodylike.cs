/*
 * Adapts a DrawingML TextBody to the TextBodylike base, so shared import code can read its body
 * properties, nine levels of list-style paragraph properties and its paragraphs through one
 * interface. Every member reads the wrapped element on each access, and nothing is cached.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Text
{
    class DrawingTextBodylike : TextBodylike
    {
        /// <summary>
        /// Set once in the constructor and never null after it.
        /// </summary>
        TextBody DrawingTextBody { get; }

        public override OpenXmlElement TextBodyElement => DrawingTextBody;
        public override BodyProperties BodyProperties => DrawingTextBody?.BodyProperties;
        /// <summary>
        /// Each level property returns null when the body has no list style or that level is not
        /// defined.
        /// </summary>
        public override Level1ParagraphProperties Level1ParagraphProperties => DrawingTextBody.ListStyle?.Level1ParagraphProperties;
        public override Level2ParagraphProperties Level2ParagraphProperties => DrawingTextBody.ListStyle?.Level2ParagraphProperties;
        public override Level3ParagraphProperties Level3ParagraphProperties => DrawingTextBody.ListStyle?.Level3ParagraphProperties;
        public override Level4ParagraphProperties Level4ParagraphProperties => DrawingTextBody.ListStyle?.Level4ParagraphProperties;
        public override Level5ParagraphProperties Level5ParagraphProperties => DrawingTextBody.ListStyle?.Level5ParagraphProperties;
        public override Level6ParagraphProperties Level6ParagraphProperties => DrawingTextBody.ListStyle?.Level6ParagraphProperties;
        public override Level7ParagraphProperties Level7ParagraphProperties => DrawingTextBody.ListStyle?.Level7ParagraphProperties;
        public override Level8ParagraphProperties Level8ParagraphProperties => DrawingTextBody.ListStyle?.Level8ParagraphProperties;
        public override Level9ParagraphProperties Level9ParagraphProperties => DrawingTextBody.ListStyle?.Level9ParagraphProperties;
        /// <summary>
        /// Only direct Paragraph children are enumerated, and lazily.
        /// </summary>
        public override IEnumerable<Paragraph> Paragraphs => DrawingTextBody?.Elements<Paragraph>();
        /// <summary>
        /// A null body is rejected here, so the members can dereference it.
        /// </summary>
        public DrawingTextBodylike(TextBody textBody)
        {
            DrawingTextBody = textBody ?? throw new ArgumentNullException(nameof(textBody));
        }
    }
}
