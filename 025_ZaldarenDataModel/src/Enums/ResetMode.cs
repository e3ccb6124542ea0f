using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the reset mode.
	/// </summary>
	[LocalizableDescription("Zaldaren.Design.ResetModeInfo, Zaldaren.Design")]
	public enum ResetMode
	{
		/// <summary>
		/// Automatically
		/// </summary>
		[XmlEnum("auto")]
		Automatically = 0,
		/// <summary>
		/// Yes
		/// </summary>
		[XmlEnum("y")]
		Yes = 1,
		/// <summary>
		/// No
		/// </summary>
		[XmlEnum("n")]
		No = 2
	}
}
