/*
 * Turns documents and content into indented XML strings without a declaration, and turns such
 * strings back into objects. Each root type uses one XmlSerializer, created on first use and
 * reused afterwards. Saving wraps the interface value in a Document or Content before serializing.
 * Loading returns the deserialized object, or null when the input is RTF or cannot be read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Diagnostics;

namespace Zaldaren.Text.Xml
{
    public static class Serializer
    {

        #region Private properties

        /// <summary>
        /// Each field is filled by its property on first access and reused afterwards.
        /// </summary>
        private static XmlSerializer documentSerializer;
        private static XmlSerializer contentSerializer;

        private static XmlSerializer DocumentSerializer
        {
            get
            {

                return documentSerializer ??
                  (documentSerializer = new XmlSerializer(typeof(Document)));

            }
        }

        private static XmlSerializer ContentSerializer
        {
            get
            {

                return contentSerializer ??
                  (contentSerializer = new XmlSerializer(typeof(Content)));

            }
        }

        #endregion

        #region Serialize / deserialize methods

        public static string SaveContent(IContent content)
        {

            using (StringWriter writer = new StringWriter())
            {

                XmlWriter xmlWriter =
                  XmlWriter.Create(writer, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true });

                ContentSerializer.Serialize(xmlWriter, new Content(content), null);

                return writer.ToString();

            }

        }

        public static IContent LoadContent(string xml)
        {

            using (StringReader reader = new StringReader(xml))
            {

                try
                {
                    // XmlSerializer reports malformed or unexpected XML as an
                    // InvalidOperationException, which becomes null here; other exceptions
                    // propagate.
                    return (IContent)ContentSerializer.Deserialize(reader);
                }
                catch (InvalidOperationException)
                {
                    // This can happen when the input is in fact a legacy RTF file.
                }

                return null;

            }

        }

        public static string SaveDocument(IDocument document)
        {

            // Uses the invariant culture as the writer's format provider, unlike SaveContent.
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {

                XmlWriter xmlWriter =
                  XmlWriter.Create(writer, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true });

                DocumentSerializer.Serialize(xmlWriter, new Document(document), null);

                return writer.ToString();

            }

        }

        public static IDocument LoadDocument(string xml)
        {
            // RTF input is turned away before parsing, so it yields null without an analytics
            // event.
            if (DocumentStateHelper.IsRtf(xml))
            {
                // This is a legacy RTF file.
                return null;
            }

            using (StringReader reader = new StringReader(xml))
            {

                try
                {
                    // Any failure is tracked as "document-deserialization-exception" and then
                    // becomes null, the same result callers get for RTF.
                    return (IDocument)DocumentSerializer.Deserialize(reader);
                }
                catch (Exception ex)
                {
                    // Send an unhandled exception event so that XML-generating bugs show up on analytics
                    Instances.Analytics.Track("document-deserialization-exception", ex.ExtractEventData());
                }

                return null;

            }

        }

        #endregion

    }
}
