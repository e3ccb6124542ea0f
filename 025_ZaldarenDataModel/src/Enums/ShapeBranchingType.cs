using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the shape branching type.
	/// </summary>
	[LocalizableDescription("Zaldaren.Design.ShapeBranchingTypeInfo, Zaldaren.Design")]
	public enum ShapeBranchingType
	{
		/// <summary>
		/// Previous slide.
		/// </summary>
		[XmlEnum("prevSld")]
		PreviousSlide = 0,

		/// <summary>
		/// Next slide.
		/// </summary>
		[XmlEnum("nextSld")]
		NextSlide = 1,

		/// <summary>
		/// Specific slide.
		/// </summary>
		[XmlEnum("sld")]
		Slide = 2,

		/// <summary>
		/// Repeat slide.
		/// </summary>
		[XmlEnum("repSld")]
		RepeatSlide = 3,

		/// <summary>
		/// New slide.
		/// </summary>
		[XmlEnum("newSld")]
		NewSlide = 4,

		/// <summary>
		/// Previous scene.
		/// </summary>
		[XmlEnum("prevScn")]
		PreviousScene = 5,

		/// <summary>
		/// Next scene.
		/// </summary>
		[XmlEnum("nextScn")]
		NextScene = 6,

		/// <summary>
		/// Specific scene.
		/// </summary>
		[XmlEnum("scn")]
		Scene = 7,

		/// <summary>
		/// Repeat scene.
		/// </summary>
		[XmlEnum("repScn")]
		RepeatScene = 8,

		/// <summary>
		/// Unassigned.
		/// </summary>
		[XmlEnum("unassgnd")]
		Unassigned = 9,

		/// <summary>
		/// Finish the project.
		/// </summary>
		[XmlEnum("fin")]
		Finish = 10
	}
}
