using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the options for the result finish action.
	/// </summary>
	public enum ResultFinishAction
	{
		/// <summary>
		/// Close the window.
		/// </summary>
		[XmlEnum("closeWnd")]
		CloseWindow,

		/// <summary>
		/// Open a URL.
		/// </summary>
		[XmlEnum("openUrl")]
		OpenUrl
	}
}
