using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the resize fill anchor options.
	/// </summary>
	[LocalizableDescription("Zaldaren.Design.ResizeFillAnchorInfo, Zaldaren.Design")]
	public enum ResizeFillAnchor
	{
		/// <summary>
		/// Top left anchor.
		/// </summary>
		[XmlEnum("tl")]
		TopLeft = 0,

		/// <summary>
		/// Top right anchor.
		/// </summary>
		[XmlEnum("tr")]
		TopRight = 1,

		/// <summary>
		/// Top center anchor.
		/// </summary>
		[XmlEnum("tc")]
		TopCenter = 2,

		/// <summary>
		/// Bottom left anchor.
		/// </summary>
		[XmlEnum("bl")]
		BottomLeft = 3,

		/// <summary>
		/// Bottom right anchor.
		/// </summary>
		[XmlEnum("br")]
		BottomRight = 4,

		/// <summary>
		/// Bottom center anchor.
		/// </summary>
		[XmlEnum("bc")]
		BottomCenter = 5,

		/// <summary>
		/// Middle left anchor.
		/// </summary>
		[XmlEnum("ml")]
		MiddleLeft = 6,

		/// <summary>
		/// Middle right anchor.
		/// </summary>
		[XmlEnum("mr")]
		MiddleRight = 7,

		/// <summary>
		/// Middle center anchor.
		/// </summary>
		[XmlEnum("mc")]
		MiddleCenter = 8
	}
}
