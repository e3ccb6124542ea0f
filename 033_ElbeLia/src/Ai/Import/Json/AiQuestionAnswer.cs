/*
 * Holds one answer option, its correctness and its explanation.
 */
namespace ElbeLia.Ai.Import.Json
{
	internal sealed class AiQuestionAnswer
	{
		public string Value
		{ get; set; }

		public bool Correct
		{ get; set; }

		public string Explanation
		{ get; set; }
	}
}
