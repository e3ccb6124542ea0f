/*
 * Holds one parsed question, whose Type is expected to be one of the two names below, with answers
 * and feedback text.
 */
namespace ElbeLia.Ai.Import.Json
{
	internal sealed class AiQuestionData
	{
		public const string MultipleChoiceQuestionTypeName = "multiple-choice";
		public const string MultipleResponseQuestionTypeName = "multiple-response";

		public string Type
		{ get; set; }

		public string Question
		{ get; set; }

		public AiQuestionAnswer[] Answers
		{ get; set; }

		public string FeedbackType
		{ get; set; }

		public string FeedbackCorrect
		{ get; set; }

		public string FeedbackIncorrect
		{ get; set; }
	}
}
