/*
 * Records carrying an image edit's inputs into the workflow and its edited images, prompt and save
 * folder back out.
 */
using System.Drawing;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

internal sealed record ImageEditWorkflowRequest(
	string ModelId,
	string PromptExpansion,
	IReadOnlyList<string> ImageDataUris,
	Size ImageSize,
	ImageEditPromptRequest PromptRequest,
	string ResourceId,
	string? RunName = null,
	string? Label = null,
	int Count = 1,
	bool CanBeSaved = false);

internal sealed record ImageEditWorkflowResult(
	IReadOnlyList<byte[]> Images,
	ImageEditPrompt SentPrompt,
	string ModelName,
	string? Folder = null)
{
	/// <summary>
	/// The first image; it needs Images to hold at least one.
	/// </summary>
	public byte[] ImageBytes => Images[0];
}
