using System.Xml.Serialization;
using Zaldaren.DataModel.Attributes;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the result buttons.
	/// </summary>
	public enum ResultButtons
	{
		/// <summary>
		/// Review Quiz button.
		/// </summary>
		[XmlEnum("rvwQuiz")]
		[Zaldaren.DataModel.Attributes.ResultButtons(KnownPlayerString.ReviewQuiz)]
		ReviewQuiz = 0,

		/// <summary>
		/// Review Survey button.
		/// </summary>
		[XmlEnum("rvwSurvey")]
		[Zaldaren.DataModel.Attributes.ResultButtons(KnownPlayerString.ReviewSurvey)]
		ReviewSurvey = 1,

		/// <summary>
		/// Print Results button.
		/// </summary>
		[XmlEnum("prntRslts")]
		[Zaldaren.DataModel.Attributes.ResultButtons(KnownPlayerString.PrintResults)]
		PrintResults = 2,

		/// <summary>
		/// Retry Quiz button.
		/// </summary>
		[XmlEnum("retryQuiz")]
		[Zaldaren.DataModel.Attributes.ResultButtons(KnownPlayerString.RetryQuiz)]
		RetryQuiz = 3
	}
}
