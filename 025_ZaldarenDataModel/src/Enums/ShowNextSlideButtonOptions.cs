using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the 'Show Next Slide' button options.
	/// </summary>
	[LocalizableDescription("ElbeLia.Shapes.ShowNextSlideButtonOptionsInfo, ElbeLia.Story")]
	public enum ShowNextSlideButtonOptions
	{
		/// <summary>
		/// Never
		/// </summary>
		[XmlEnum("never")]
		Never = 0,
		/// <summary>
		/// Always
		/// </summary>
		[XmlEnum("always")]
		Always = 1,
		/// <summary>
		/// When complete
		/// </summary>
		[XmlEnum("complete")]
		WhenComplete = 2
	}
}
