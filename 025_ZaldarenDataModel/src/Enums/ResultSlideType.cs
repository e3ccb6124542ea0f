using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the result slide type.
	/// </summary>
	public enum ResultSlideType
	{
		/// <summary>
		/// Graded result slide type.
		/// </summary>
		[XmlEnum("graded")]
		Graded = 0,

		/// <summary>
		/// Survey result slide type.
		/// </summary>
		[XmlEnum("survey")]
		Survey = 1,

		/// <summary>
		/// Blank result slide type.
		/// </summary>
		[XmlEnum("blank")]
		Blank = 2,
	}
}
