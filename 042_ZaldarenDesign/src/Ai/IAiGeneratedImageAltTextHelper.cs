/*
 * Tries to start alt text generation for an AI generated image asset from its bytes.
 */
namespace Zaldaren.Design.Ai;

public interface IAiGeneratedImageAltTextHelper
{
    void TryStartAssetAltTextForAiGeneratedImage(IAsset asset, byte[] imageBytes);
}
