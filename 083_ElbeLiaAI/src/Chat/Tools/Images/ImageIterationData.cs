/*
 * Holds one stored image iteration: its bytes, generation data, download URL and the id of the
 * chain's first iteration. The iteration number, edit source and synced asset guid can still
 * change later; GenerateImageTool leaves the edit source null.
 */
using Zaldaren.Design.Ai;
using ElbeLia.AI.Chat.Tools.Images.Args;
using System;

namespace ElbeLia.AI.Chat.Tools.Images;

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
    public int Iteration { get; set; }
    public EditImageSource? EditImageSource { get; set; } = editImageSource;
    public Guid? SyncedPictureAssetGuid { get; internal set; }
}
