/*
 * Carries a hyperlink's text and optional trigger across the clipboard as XML. The two-argument
 * constructor is used when copying, and the string constructor hands XML to the base class. The
 * text becomes an attribute of a hyperlinkClipboardData element, and any trigger is nested one
 * level down inside a trigger element.
 */
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Document;

namespace Zaldaren.Design
{
	public sealed class HyperlinkClipboardData : XSerializableClipboardData, IHyperlinkClipboardData
	{
		public const string LocalName = "hyperlinkClipboardData";
		/// <summary>
		/// The format is derived from HyperlinkBase, so HyperlinkBase.CopyToClipboard and readers
		/// of this data use the same name.
		/// </summary>
		public readonly static DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(HyperlinkBase), "xml");
		public string Text { get; private set; }
		public ITriggerBase Trigger { get; private set; }

		public HyperlinkClipboardData(string text, ITriggerBase trigger)
		{
			Text = text;
			Trigger = trigger;
		}
		
		public HyperlinkClipboardData(string xml) : base(xml)
		{
		}

        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            XElement xelement = new XElement(LocalName, new XAttribute(SerializationConstants.Text, Text));
            if (Trigger != null)
            {
                xelement.Add(new XElement(SerializationConstants.Trigger, Trigger.CreateXElement(writer, name)));
            }
            return xelement;
        }

        public override void ReadXElement(XElement element, IXContext context)
        {
            Text = (string)element.Attribute(SerializationConstants.Text);
            XElement triggerElement = element.Element(SerializationConstants.Trigger);
            if (triggerElement != null)
            {
                // Assumes the trigger element's first node is the trigger's own element, matching
                // how CreateXElement nests it; a non-element first node makes the cast fail.
                Trigger = context.CreateTrigger((XElement)triggerElement.FirstNode);
            }
        }

        static class SerializationConstants
		{
			public const string Text = "text";
			public const string Trigger = "trigger";
		}
	}
}
