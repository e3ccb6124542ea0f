/*
 * Carries a list of zoom/pan timeline contexts through the clipboard as XML, under a data format
 * specific to this type and its version. Contexts come either from a caller's list or from parsing
 * XML. The XML constructor marks the object as owning its contexts, so Dispose releases only
 * contexts built from XML. CreateXElement and ReadXElement are the two sides of one shape: a root
 * element with an optional "contexts" child that holds one element per context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Timeline.Model
{
    public sealed class ContextClipboardData : XSerializableClipboardData, IDisposable
    {
        public const string LocalName = "contextClipboardData";

        public static readonly DataFormats.Format XmlDataFormat =
            ClipboardEx.GetVersionSpecificDataFormat(typeof (ContextClipboardData), "xml");

        private static class SerializationConstants
        {
            public const string Contexts = "contexts";
        }

        /// <summary>
        /// True only for the XML constructor; contexts passed in by a caller still belong to that
        /// caller and are left alone.
        /// </summary>
        private readonly bool shouldDisposeContexts;

        public List<IZoomPanTimeLayerContext> Contexts { get; private set; }

        public ContextClipboardData(List<IZoomPanTimeLayerContext> contexts)
        {
            Contexts = contexts;
        }

        public ContextClipboardData(string xml)
            : base(xml)
        {
            this.shouldDisposeContexts = true;
        }

        public void Dispose()
        {
            if (!this.shouldDisposeContexts)
            {
                return;
            }

            // Contexts that do not implement IDisposable are skipped; the others are each disposed
            // once per Dispose call.
            foreach (var context in Contexts)
            {
                var d = context as IDisposable;
                d?.Dispose();
            }
        }

        #region Overrides of XSerializableClipboardData

        /// <summary>
        /// The root always takes LocalName; the name argument is passed on to each context's own
        /// CreateXElement instead.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            var xel = new XElement(LocalName);

            // With an empty list no "contexts" child is written, and ReadXElement then returns
            // early, leaving an empty list.
            if (Contexts.Any())
            {
                var xcontexts = new XElement(SerializationConstants.Contexts);
                foreach (var context in Contexts)
                {
                    xcontexts.Add(context.CreateXElement(writer, name));
                }

                xel.Add(xcontexts);
            }

            return xel;
        }

        public override void ReadXElement(XElement element, IXContext context)
        {
            // Creates a list only when none exists, so reading adds to an existing list rather
            // than replacing it.
            if (Contexts == null)
            {
                Contexts = new List<IZoomPanTimeLayerContext>();
            }

            var elcontexts = element.Element(SerializationConstants.Contexts);
            if (elcontexts == null)
            {
                return;
            }

            // Each child element of "contexts" is turned into a context by the supplied IXContext,
            // in document order.
            this.Contexts.AddRange(elcontexts.Elements().Select(context.Create<IZoomPanTimeLayerContext>));
        }

        #endregion
    }
}
