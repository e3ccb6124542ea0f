/*
 * Clipboard payload for one guide, written as a guideClipboardData element that wraps a guide
 * element holding the guide's own XML. Reading creates the guide through the context from the
 * first node inside guide, and the string constructor passes the XML to the base class.
 */
using System.Windows.Forms;
using System.Xml.Linq;

using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design
{
	public sealed class GuideClipboardData : XSerializableClipboardData, IGuideClipboardData
	{
		private static class SerializationConstants
		{
			public const string Guide = "guide";
		}

		public const string LocalName = "guideClipboardData";

		/// <summary>
		/// Data format specific to this type and version, used for the XML clipboard content.
		/// </summary>
		public static readonly DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(GuideClipboardData), "xml");

		public IGuide Guide
		{
			get;

			private set;
		}

		public GuideClipboardData(IGuide guide)
		{
			this.Guide = guide;
		}

		public GuideClipboardData(string xml)
			: base(xml)
		{
		}

		public override XElement CreateXElement(IXWriter writer, XName name = null)
		{
			return new XElement(LocalName,
				new XElement(SerializationConstants.Guide, Guide.CreateXElement(writer, name))
			);
		}

		public override void ReadXElement(XElement element, IXContext context)
		{
			Guide = context.Create<IGuide>((XElement)element.Element(SerializationConstants.Guide).FirstNode);
		}
	}
}
