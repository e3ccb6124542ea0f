using System;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// Represents a video asset from the slide or the library that can be captioned.
/// </summary>
public class CaptionableVideoAsset : CaptionableMediaAsset
{
    private readonly Func<ILanguage, IAsset> variantVideoFunc;

    /// <summary>
    /// Initializes a new instance of the <see cref="CaptionableVideoAsset"/> class with a simple variant function.
    /// </summary>
    /// <param name="asset">The video asset.</param>
    /// <param name="variantFunc">Function to get the variant asset.</param>
    public CaptionableVideoAsset(IAsset asset, Func<IAsset> variantFunc) : this(asset, _ => variantFunc())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CaptionableVideoAsset"/> class with a language-aware variant function.
    /// </summary>
    /// <param name="asset">The video asset.</param>
    /// <param name="variantFunc">Function to get the variant asset for a specific language.</param>
    public CaptionableVideoAsset(IAsset asset, Func<ILanguage, IAsset> variantFunc) : base(asset)
    {
        variantVideoFunc = variantFunc;
    }

    /// <inheritdoc/>
    public override string GetTempFilePath()
    {
        return GetTempFilePath((ILanguage) null!);
    }

    /// <inheritdoc/>
    public override string GetTempFilePath(ILanguage language)
    {
        // A null result from the function falls back to the base asset's working file rather than
        // a temp copy.
        var asset = variantVideoFunc(language);
        if (asset is not null)
        {
            return asset.SaveAssetToTempFile();
        }

        // Calls base directly; calling the override would loop back into this method with a null
        // language.
        return base.GetTempFilePath();
    }
}
