/*
 * Helper extensions for assets: a warning forwarder, a copy of user-facing metadata from one asset
 * to a mutable one, and a key for the asset's created version.
 */
using System;
using Zaldaren.Collections;
using Zaldaren.Model;

namespace Zaldaren.Design;

public static class AssetExtensions
{
    /// <summary>
    /// Tells the user that the file an image asset was to be made from (its source path) holds no
    /// image the program can read (as Assets.WarnUnsupportedImage does).
    /// </summary>
    public static void WarnUnsupportedImage(this IAssets assets, string source) => Assets.WarnUnsupportedImage(source);

    /// <summary>
    /// Copies dates, file origin, notes and generation data unconditionally. DisplayName is copied
    /// only when the source's name differs from its file name, and alt text only when the source
    /// has some; otherwise the target keeps its own values. Closed-caption data is copied only
    /// between media assets, when the source's caption GUID is not empty.
    /// </summary>
    public static void CopyPropertiesFrom(this IMutableAsset targetAsset, IAsset sourceAsset)
    {
        targetAsset.DateAdded = sourceAsset.DateAdded;
        targetAsset.DateImported = sourceAsset.DateImported;
        targetAsset.DateEdited = sourceAsset.DateEdited;
        targetAsset.OriginalFilename = sourceAsset.OriginalFilename;
        targetAsset.Source = sourceAsset.Source;

        if (sourceAsset.DisplayName != sourceAsset.DisplayFileName)
        {
            targetAsset.DisplayName = sourceAsset.DisplayName;
        }

        if (sourceAsset.HasAltText) 
        {
            targetAsset.AltText = sourceAsset.AltText;
        }

        targetAsset.MediaDescription = sourceAsset.MediaDescription;
        targetAsset.Note = sourceAsset.Note;
        targetAsset.GenerationData = sourceAsset.GenerationData;

        if (targetAsset is IMutableMediaAsset targetMedia &&
            sourceAsset is IMediaAsset sourceMedia &&
            sourceMedia.ClosedCaptionsAssetGuid != Guid.Empty)
        {
            targetMedia.ClosedCaptionsAssetGuid = sourceMedia.ClosedCaptionsAssetGuid;

            // A null caption asset object leaves the target's caption asset as it was, although
            // the GUID and flag are still copied.
            if (sourceMedia.ClosedCaptionsAsset is { } cc)
            {
                targetMedia.ClosedCaptionsAsset = cc;
            }
            targetMedia.HasClosedCaptions = sourceMedia.HasClosedCaptions;
        }

        if (targetAsset is IMutableVideoAsset targetVideo &&
            sourceAsset is IVideoAsset sourceVideo)
        {
            targetVideo.Origin = sourceVideo.Origin;
        }
    }

    public static string GetCreatedVersionKey(this IAsset asset)
    {
        // Uses the GUID's default text form, giving a key such as "<guid>.CreatedVersion" for each
        // asset.
        return $"{asset.Guid}.CreatedVersion";
    }
}
