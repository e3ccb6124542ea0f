/*
 * XML-serializable block of text made of an optional block style, an array of spans and a style
 * for the end of the block. Block(IBlock) copies another block and drops its empty spans. ReadXml
 * and WriteXml convert the block to and from a Style element followed by Span elements. The
 * end-of-block style is written as a trailing empty Span. On reading, it is recognised either in
 * that form or as a separate EndBlockSpanStyle element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.Enums;

namespace Zaldaren.Text.Xml
{
    [Serializable]
    public class Block : BlockBase, IXmlSerializable
    {
        public BlockStyle style;

        public Span[] spans;

        #region End block span style

        /// <summary>
        /// Style for the end of the block. EndBlockSpanStyle exposes it only when the block has no
        /// spans.
        /// </summary>
        public SpanStyle endBlockSpanStyle;

        private const string SpanTag = "Span";
        private const string StyleTag = "Style";

        private const string EndBlockSpanStyleTag = "EndBlockSpanStyle";

        #endregion

        #region Construction

        public Block()
        {
        }

        public Block(IBlock that)
        {
            // Zero-length spans are dropped, so a copied block carries no empty span that would
            // later be read back as the end block style.
            spans = that.Spans
                .Where(x => x.Length > 0)
                .Select(x => new Span(x))
                .ToArray();
            // Only the explicitly set properties of the source style are copied.
            style = new BlockStyle(that.Style.ExplicitProperties);
            endBlockSpanStyle = new SpanStyle(that.EndBlockSpanStyle);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A null array reads as empty, so callers never see null.
        /// </summary>
        public override IEnumerable<ISpan> Spans => spans ?? Enumerable.Empty<ISpan>();

        public override IBlockStyle Style => style ?? BlockStyles.EmptyStyle;

        /// <summary>
        /// Returns None whenever any span exists, so the stored endBlockSpanStyle only comes
        /// through for blocks without spans.
        /// </summary>
        public override ISpanStyle EndBlockSpanStyle
        {
            get
            {
                if (Spans.LastOrDefault() != null)
                {
                    return SpanStyles.None;
                }
                return endBlockSpanStyle ?? SpanStyles.None;
            }
        }

        #endregion

        #region XmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty Block element leaves style and end style null and spans empty.
            if (reader.IsEmptyElement)
            {
                spans = new Span[0];
                reader.Read();
                return;
            }
            // Moves past the Block start tag to its first child.
            reader.Read();

            // Should be the style, but might be missing for the default style
            if (reader.IsStartElement(StyleTag))
            {
                // If there is no Style element, style stays null and Style reports
                // BlockStyles.EmptyStyle.
                style = new BlockStyle();
                style.ReadXml(reader);
            }

            var spanList = new List<Span>();
            // Each span's ReadXml advances the reader, so the loop stops at the first element that
            // is not a Span.
            while (reader.IsStartElement(SpanTag))
            {
                var span = new Span();
                span.ReadXml(reader);
                spanList.Add(span);
            }

            // Support case where the end block span style is in the spans list
            var endBlockSpan = spanList.LastOrDefault();
            // For example, spans "ab" and "" become the single span "ab", and the empty span's
            // style becomes endBlockSpanStyle.
            if (endBlockSpan != null && endBlockSpan.Length == 0)
            {
                endBlockSpanStyle = new SpanStyle(endBlockSpan.Style);
                spanList.RemoveAt(spanList.Count - 1);
            }

            spans = spanList.ToArray();

            // Support case where the end block span style exists as a separate element
            if (reader.IsStartElement(EndBlockSpanStyleTag))
            {
                endBlockSpanStyle = new SpanStyle();
                endBlockSpanStyle.ReadXml(reader);
            }

            // Consumes the Block end tag. XmlReader throws here if another element is still
            // unread.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // The empty default style is omitted; ReadXml then leaves style null, which reads back
            // as the same empty style.
            if (style != null && !Equals(style, BlockStyles.EmptyStyle))
            {
                writer.WriteStartElement(StyleTag);
                style.WriteXml(writer);
                writer.WriteEndElement();
            }
            foreach (var span in spans)
            {
                writer.WriteStartElement(SpanTag);
                span.WriteXml(writer);
                writer.WriteEndElement();
            }

            // Support variable text blocks which can have no spans
            if (Spans.LastOrDefault() == null && !EndBlockSpanStyle.Equals(SpanStyles.None))
            {
                writer.WriteStartElement(SpanTag);
                var empty = new Span(string.Empty, endBlockSpanStyle);
                empty.WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
