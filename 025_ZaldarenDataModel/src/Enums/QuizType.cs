using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the quiz type.
	/// </summary>
	[LocalizableDescription("ElbeLia.Quiz.QuizTypeInfo, ElbeLia.Story")]
	public enum QuizType
	{
		/// <summary>
		/// Graded quiz type.
		/// </summary>
		[XmlEnum("graded")]
		Graded,

		/// <summary>
		/// Survey quiz type.
		/// </summary>
		[XmlEnum("survey")]
		Survey
	}
}
