using System;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// Represents a captionable media (video or audio) asset from the media library.
/// </summary>
public class CaptionableMediaAsset
{
    /// <summary>
    /// Gets the underlying asset.
    /// </summary>
    public IAsset Asset { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="CaptionableMediaAsset"/> class.
    /// </summary>
    /// <param name="asset">The underlying asset.</param>
    public CaptionableMediaAsset(IAsset asset)
    {
        Asset = asset;
    }

    /// <summary>
    /// Gets the full path to a temporary file containing the media.
    /// </summary>
    public virtual string GetTempFilePath()
    {
        return Asset.WorkingFilename;
    }

    /// <summary>
    /// Gets the full path to a temporary file containing the media for the specified language.
    /// </summary>
    public virtual string GetTempFilePath(ILanguage language)
    {
        // Falls back to the base asset when there is no language, the asset is not a media asset,
        // or it has no usable variant for the language.
        if (language is not null)
        {
            if (Asset is IMediaAsset mediaAsset)
            {
                if (mediaAsset.Variants.HasVariantForLanguage(language))
                {
                    var assetVariant = mediaAsset.Variants.GetAssetForLanguage(language);
                    if (assetVariant is not null)
                    {
                        return assetVariant.WorkingFilename;
                    }
                }
            }
        }

        // The virtual overload is called, so a subclass override of the language-free path takes
        // effect here.
        return GetTempFilePath();
    }

    /// <summary>
    /// Display name of the audio asset when it is not embedded in a slide.
    /// </summary>
    public string DisplayName => Asset.DisplayName;

    /// <summary>
    /// Name of the file that was originally imported.
    /// </summary>
    public string OriginalFilename => Asset.OriginalFilename;

    /// <summary>
    /// Type of asset.
    /// </summary>
    public AssetType AssetType => Asset?.AssetType ?? AssetType.Unknown;
}
