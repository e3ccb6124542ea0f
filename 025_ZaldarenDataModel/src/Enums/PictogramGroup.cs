using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the pictogram group.
	/// </summary>
	[LocalizableDescription("Zaldaren.Design.UI.PictogramGroupInfo, Zaldaren.Design")]
	public enum PictogramGroup
	{
		/// <summary>
		/// Without XmlEnum names, XmlSerializer would write these member names, so renaming one
		/// changes saved text.
		/// </summary>
		Navigation,
		Help,
		Office,
		Numbers,
		Media,
		Tools,
		Feedback,
		Social,
		Industry,
		Charts
	}
}
