/*
 * Element and attribute names for the XML document-state form: Document, Block, Span, Style and
 * Content elements, with span text in a Text attribute.
 */
using System;
namespace Zaldaren.Text.Xml
{
    public static class DocumentStateConstants
    {
        public const string BlockElementName = "Block";
        public const string ContentElementName = "Content";
        public const string DocumentElementName = "Document";
        public const string SpanElementName = "Span";
        public const string SpanTextAttributeName = "Text";
        public const string StyleElementName = "Style";
    }
}
