/*
 * Builds prefill data for AI image generation from an asset. It keeps the asset's stored
 * generation settings and takes a description from the stored one, or else from typed alt text. It
 * returns null without an asset, and returns the stored data unchanged, which may be null, when it
 * finds no description.
 */
using Zaldaren.Design;
using Zaldaren.Design.Ai;

namespace ElbeLia.Ai.Images;

/// <summary>
/// Prefills AI image generation data from an existing image asset.
/// </summary>
internal sealed class AiImagePrefillHelper : IAiImagePrefillHelper
{
    public AiImageGenerationData? GetPrefillDataFromAsset(IAsset? asset)
    {
        if (asset == null)
            return null;

        var gen = asset.GenerationData as AiImageGenerationData;

        var altText = asset.AltText;
        // Alt text equal to the display name counts as untyped and is ignored.
        var altTextIsTyped = altText != asset.DisplayName ? altText : null;
        var persistedDescription = gen != null && !string.IsNullOrWhiteSpace(gen.Description) ? gen.Description : null;
        var description = !string.IsNullOrWhiteSpace(persistedDescription) ? persistedDescription : altTextIsTyped;
        description = description?.Trim();

        if (string.IsNullOrWhiteSpace(description))
            return gen;

        return gen != null
            ? new AiImageGenerationData(description, gen.StyleId, gen.CustomStyle, gen.FormatId, gen.ModelId)
            : new AiImageGenerationData(description, string.Empty, string.Empty, string.Empty, string.Empty);
    }
}
