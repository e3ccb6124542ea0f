/*
 * Abstract read-only view over a text body element. It lets import code reach body properties,
 * list-style paragraph properties for levels 1 to 9, and paragraphs in the same way for each
 * concrete body type.
 */
using System.Collections.Generic;
using DAUXt = DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Text
{
    internal abstract class TextBodylike
    {
        /// <summary>
        /// The wrapped element itself, for code that needs the raw OpenXml node.
        /// </summary>
        public abstract DocumentFormat.OpenXml.OpenXmlElement TextBodyElement { get; }

        public abstract DAUXt.BodyProperties BodyProperties { get; }

        public abstract DAUXt.Level1ParagraphProperties Level1ParagraphProperties { get; }

        public abstract DAUXt.Level2ParagraphProperties Level2ParagraphProperties { get; }

        public abstract DAUXt.Level3ParagraphProperties Level3ParagraphProperties { get; }

        public abstract DAUXt.Level4ParagraphProperties Level4ParagraphProperties { get; }

        public abstract DAUXt.Level5ParagraphProperties Level5ParagraphProperties { get; }

        public abstract DAUXt.Level6ParagraphProperties Level6ParagraphProperties { get; }

        public abstract DAUXt.Level7ParagraphProperties Level7ParagraphProperties { get; }

        public abstract DAUXt.Level8ParagraphProperties Level8ParagraphProperties { get; }

        public abstract DAUXt.Level9ParagraphProperties Level9ParagraphProperties { get; }

        /// <summary>
        /// The body's paragraphs in document order.
        /// </summary>
        public abstract IEnumerable<DAUXt.Paragraph> Paragraphs { get; }
    }
}
