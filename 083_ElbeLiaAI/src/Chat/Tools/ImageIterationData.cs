/*
 * Carries one generated image's bytes, generation data, download URL and initial iteration id as
 * fixed values. It also holds three mutable fields: an iteration counter starting at 0, an
 * optional edit source, and a picture asset Guid that only code inside the assembly can set.
 */
using System;
using Zaldaren.Design.Ai;
using ElbeLia.AI.Chat.Tools.Args.Images;

namespace ElbeLia.AI.Chat.Tools;

internal sealed class ImageIterationData(
    byte[] imageBytes,
    AiImageGenerationData generationData,
    string downloadUrl,
    string initialIterationId,
    EditImageSource? editImageSource = null)
{
    public byte[] ImageBytes { get; } = imageBytes;
    public AiImageGenerationData GenerationData { get; } = generationData;
    public string DownloadUrl { get; } = downloadUrl;
    public string InitialIterationId { get; } = initialIterationId;
    public int Iteration { get; set; } = 0;
    public EditImageSource? EditImageSource { get; set; } = editImageSource;

    public Guid? SyncedPictureAssetGuid { get; internal set; }
}
