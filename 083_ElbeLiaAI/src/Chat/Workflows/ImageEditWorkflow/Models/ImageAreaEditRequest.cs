/*
 * Carries one area edit: kind, image and preview data URIs, words, area percent, optional whole
 * image and transparency flag.
 */
namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

internal sealed record ImageAreaEditRequest(
    ImageAreaEditKind Kind,
    string ImageDataUri,
    string PreviewDataUri,
    string Words,
    int AreaPercent
)
{
    public string? WholeDataUri { get; init; }

    public bool HasTransparency { get; init; }
}
