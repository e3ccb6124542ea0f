using Zaldaren.Design;
using Zaldaren.Design.Ai;

namespace ElbeLia.Ai.Images;

/// <summary>
/// Prefills AI image generation data from an existing image asset.
/// </summary>
internal interface IAiImagePrefillHelper
{
    AiImageGenerationData? GetPrefillDataFromAsset(IAsset? asset);
}
