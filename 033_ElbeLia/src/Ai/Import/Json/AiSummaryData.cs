/*
 * Holds one summary block: its Type is one of the three names below, and it has content lines.
 */
namespace ElbeLia.Ai.Import.Json
{
	internal sealed class AiSummaryData
	{
		public const string ParagraphTypeName = "paragraph";
		public const string ListTypeName = "list";
		public const string CustomTextTypeName = "customText";

		public string Type
		{ get; set; }

		public string[] Content
		{ get; set; }
	}
}
