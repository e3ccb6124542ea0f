/*
 * An SVG image stage object written under the "svgimage" element. It carries an accessibility type
 * as an XML attribute and optional SVG extensions that hold a math expression.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Drawing.Theme;
using Zaldaren.Bridgewater.Player.Accessibility;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
	public sealed class bwSvgImage : bwStageObject, bwIAccType, bwIAccessibility
	{
		public const string XML_NODE_NAME = "svgimage";

		[XmlAttribute("acctype")]
		public eAccType AccType
		{
			get { return m_eAccType; }
			set { m_eAccType = value; }
		}

		/// <summary>
		/// Null when the element is absent.
		/// </summary>
		[XmlElement("svgExtensions")]
		[JsonProperty(PropertyName = "svgExtensions")]
		public bwSvgExtensions SvgExtensions { get; set; }

		/// <summary>
		/// Defaults to image, which stays in place when the acctype attribute is missing from the
		/// XML.
		/// </summary>
		private eAccType m_eAccType = eAccType.image;

		public bwSvgImage()
		{
		}

		public bwSvgImage(DrawingTheme drawingTheme)
			: base(drawingTheme)
		{
		}
	}

	public class bwSvgExtensions
	{
		public const string XML_NODE_NAME = "svgExtensions";

		[XmlElement("mathExpression")]
		[JsonProperty(PropertyName = "mathExpression")]
		public bwMathExpression MathExpression { get; set; }
	}
}
