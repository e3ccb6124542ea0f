using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the resize modes.
	/// </summary>
	[LocalizableDescription("Zaldaren.Design.ResizeModeInfo, Zaldaren.Design")]
	public enum ResizeMode
	{
		/// <summary>
		/// Scale resize mode.
		/// </summary>
		[XmlEnum("scale")]
		Scale = 0,

		/// <summary>
		/// Crop resize mode.
		/// </summary>
		[XmlEnum("crop")]
		Crop = 1,

		/// <summary>
		/// Fill resize mode.
		/// </summary>
		[XmlEnum("fill")]
		Fill = 2
	}
}
