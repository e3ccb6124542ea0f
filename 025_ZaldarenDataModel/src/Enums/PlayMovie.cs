using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the play movie options.
	/// </summary>
	[LocalizableDescription("Zaldaren.Design.Shapes.Controls.PlayMovieInfo, Zaldaren.Design")]
	public enum PlayMovie
	{
		/// <summary>
		/// Custom option.
		/// </summary>
		[XmlEnum("cust")]
		Custom = 0,
		/// <summary>
		/// Automatically option.
		/// </summary>
		[XmlEnum("auto")]
		Automatically = 1,

		/// <summary>
		/// When clicked option.
		/// </summary>
		[XmlEnum("clk")]
		WhenClicked = 2,

		/// <summary>
		/// From trigger option.
		/// </summary>
		[XmlEnum("trig")]
		FromTrigger = 3,

		/// <summary>
		/// Across slides option.
		/// </summary>
		[XmlEnum("slds")]
		AcrossSlides = 4
	}
}
