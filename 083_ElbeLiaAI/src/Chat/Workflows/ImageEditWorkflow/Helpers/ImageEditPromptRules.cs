using System;
using System.Text.RegularExpressions;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Helpers;

// Writes an instruction in the form the chosen model reads: the Qwen models take the <imageN>
// tags as they are, and for every other model each tag is written out as "image N".
internal static class ImageEditPromptRules
{
	private const string QwenModelIdPrefix = "qwen-image";
	private const string ImageReferenceFormat = "image {0}";
	private static readonly Regex ImageTag = new(@"<image(\d+)>", RegexOptions.Compiled);
	private static readonly Regex Whitespace = new(@"\s+", RegexOptions.Compiled);

	/// <summary>
	/// Qwen ids are matched by prefix, ignoring case, so any "qwen-image..." variant keeps the
	/// tags; for others "&lt;image2&gt;" becomes "image 2".
	/// </summary>
	public static string WordForModel(string instruction, string modelId)
	{
		if (modelId.StartsWith(QwenModelIdPrefix, StringComparison.OrdinalIgnoreCase))
			return instruction;

		return ImageTag.Replace(instruction, match => string.Format(
			System.Globalization.CultureInfo.InvariantCulture,
			ImageReferenceFormat,
			match.Groups[1].Value));
	}

	/// <summary>
	/// Folds every run of whitespace, line breaks included, into one space, so a rule per line
	/// becomes a single paragraph.
	/// </summary>
	public static string AsParagraph(string instruction)
		=> Whitespace.Replace(instruction, " ").Trim();
}
