using System.Collections.Generic;
using System.Linq;
using Zaldaren.Doubles.IO;
using Zaldaren.Enums;
using Zaldaren.Translation;
using System;

namespace Zaldaren.Design;

/// <summary>
/// Extension helpers that map a captioned media object to the asset, caption track or variant that
/// matches the course language the project is showing.
/// </summary>
public static class ClosedCaptionedMediaExtensions
{
    /// <summary>
    /// Gets the translation group asset for a closed captioned media object.
    /// This is the primary media asset that manages variants.
    /// </summary>
    /// <typeparam name="T">The type of closed captioned media.</typeparam>
    /// <param name="media">The closed captioned media.</param>
    /// <returns>The translation group asset (primary media asset), or the media's asset if there's no translation group.</returns>
    public static IAsset? GetTranslationGroupAsset<T>(this IClosedCaptionedMedia<T> media)
        where T : IClosedCaptionedMedia<T>
    {
        var asset = media?.CaptionableMediaAsset?.Asset;
        if (asset is not IMediaAsset mediaAsset)
        {
            // This returns the same value that failed the test, which is either null or an asset
            // that is not a media asset.
            return media?.CaptionableMediaAsset?.Asset;
        }

        // If this is a primary asset with variants, return it
        if (mediaAsset.Variants.HasVariants)
        {
            return mediaAsset;
        }

        // Otherwise, find the primary asset that owns this variant
        // Check the consumers of this asset to find one whose asset includes it as a variant
        foreach (var consumer in mediaAsset.Consumers.OfType<IClosedCaptionedVideo>())
        {
            // Only consumers that are closed captioned videos are checked, so a variant used by
            // another kind of consumer falls through to the variant itself.
            if (consumer.CaptionableMediaAsset?.Asset is IMediaAsset primaryAsset &&
                primaryAsset.Variants.HasVariants &&
                primaryAsset.Variants.GetAssetGuids().Contains(mediaAsset.Guid))
            {
                return primaryAsset;
            }
        }

        // This is reached both for a standalone asset and for a variant whose owner was not found,
        // so callers cannot tell the two cases apart.
        return mediaAsset;
    }

    /// <summary>
    /// Gets the closed captions asset for CC authoring based on globally selected display language.
    /// If primary language is selected AND closed captions exist on the base asset → returns base asset with found=true.
    /// If primary language is selected AND no closed captions on base asset → returns base asset with found=false.
    /// Otherwise → searches asset variants to find CC matching the selected language.
    /// </summary>
    /// <typeparam name="T">The type of closed captioned media.</typeparam>
    /// <param name="media">The closed captioned media.</param>
    /// <returns>A tuple of (matched asset, found boolean) where asset is the caption source and found indicates
    /// if the requested language was actually found or a fallback was used.</returns>
    public static (IAsset? asset, bool found) GetClosedCaptionsAssetForDisplayLanguage<T>(
        this IClosedCaptionedMedia<T> media)
        where T : IClosedCaptionedMedia<T>
    {
        if (media == null)
        {
            return (null, false);
        }

        // Single-language projects, projects not yet loaded and the primary display language all
        // use the captions on the media itself.
        if (ProjectProvider.Current is not IProject project ||
            !project.IsMultiLanguageProject ||
            project.Languages.IsDisplayingPrimaryLanguage())
        {
            // Default: return base asset (found only if closed captions exist on it)
            return (media.ClosedCaptionsAsset, media.ClosedCaptionsAsset != null);
        }

        // Use the globally selected language
        var displayLanguage = project.Languages.DisplayLanguage;
        return media.GetClosedCaptionsAssetForLanguage(displayLanguage);
    }

    /// <summary>
    /// Gets the closed captions asset for a specific language.
    /// If primary language is specified AND closed captions exist on the base asset → returns base asset with found=true.
    /// If primary language is specified AND no closed captions on base asset → returns base asset with found=false.
    /// Otherwise → searches asset variants to find CC matching the specified language.
    /// </summary>
    /// <typeparam name="T">The type of closed captioned media.</typeparam>
    /// <param name="media">The closed captioned media.</param>
    /// <param name="language">The language to match closed captions to.</param>
    /// <returns>A tuple of (matched asset, found boolean) where asset is the caption source and found indicates
    /// if the requested language was actually found or a fallback was used.</returns>
    public static (IAsset? asset, bool found) GetClosedCaptionsAssetForLanguage<T>(
        this IClosedCaptionedMedia<T> media,
        ILanguage language)
        where T : IClosedCaptionedMedia<T>
    {
        if (media == null)
        {
            return (null, false);
        }

        // With no project, a single-language project or a null language there is nothing to match
        // against, so the captions on the media itself are the fallback.
        if (ProjectProvider.Current is not IProject project ||
            !project.IsMultiLanguageProject ||
            language == null)
        {
            // Default: return base asset (found only if closed captions exist on it)
            return (media.ClosedCaptionsAsset, media.ClosedCaptionsAsset != null);
        }

        // Check if primary language is requested FIRST
        if (project.Languages.PrimaryLanguage.Equals(language))
        {
            // For primary language, return base asset
            // Found is true only if closed captions actually exist
            return (media.ClosedCaptionsAsset, media.ClosedCaptionsAsset != null);
        }

        // For secondary languages, try to find in variants
        // First check if this is a primary asset with variants
        if (media.CaptionableMediaAsset?.Asset is IMediaAsset primaryAsset &&
            primaryAsset.Variants.HasVariantForLanguage(language))
        {
            // The variant is looked up again after HasVariantForLanguage, and a result that is not
            // a media asset falls through to the base captions.
            if (primaryAsset.Variants.GetAssetForLanguage(language) is IMediaAsset variantAsset)
            {
                // Found comes from the variant's HasClosedCaptions and not from a null check, so a
                // variant may report false while still returning an asset.
                return (variantAsset.ClosedCaptionsAsset, variantAsset.HasClosedCaptions);
            }
        }

        // Base asset for non-primary languages - target variant not found
        return (media.ClosedCaptionsAsset, media.ClosedCaptionsAsset != null);
    }

    /// <summary>
    /// Gets a CaptionableMediaAsset based on globally selected display language.
    /// If primary language is selected, returns media.CaptionableMediaAsset unchanged.
    /// Otherwise, searches asset variants to find asset matching the selected language.
    /// </summary>
    /// <typeparam name="T">The type of closed captioned media.</typeparam>
    /// <param name="media">The closed captioned media.</param>
    /// <returns>The captionable media asset, potentially a different variant based on language.</returns>
    public static CaptionableMediaAsset? GetCaptionableMediaAssetForDisplayLanguage<T>(
        this IClosedCaptionedMedia<T> media)
        where T : IClosedCaptionedMedia<T>
    {
        if (media?.CaptionableMediaAsset == null)
        {
            return null;
        }

        if (ProjectProvider.Current is not IProject project ||
            !project.IsMultiLanguageProject ||
            project.Languages.IsDisplayingPrimaryLanguage())
        {
            // Default: return the media object as-is
            return media.CaptionableMediaAsset;
        }

        // Use the globally selected language
        var displayLanguage = project.Languages.DisplayLanguage;

        // Check if this is a primary asset with variants
        if (media.CaptionableMediaAsset?.Asset is IMediaAsset primaryAsset &&
            primaryAsset.Variants.HasVariantForLanguage(displayLanguage))
        {
            if (primaryAsset.Variants.GetAssetForLanguage(displayLanguage) is IMediaAsset variantAsset)
            {
                // A new wrapper is built on each call, so callers comparing results should not
                // rely on reference equality.
                return new CaptionableMediaAsset(variantAsset);
            }
        }

        // No variant found for this language, return the original media object
        return media.CaptionableMediaAsset;
    }

    /// <summary>
    /// Determines whether this primary asset has a variant for the specified language.
    /// </summary>
    /// <param name="primaryAsset">The primary media asset.</param>
    /// <param name="language">The language to check.</param>
    /// <param name="primaryLanguage">The current primary project language.</param>
    /// <returns>True if a variant exists for the specified language; otherwise, false.</returns>
    public static bool HasLocalizedVariantForLanguage(this IMediaAsset? primaryAsset, ILanguage? language, ILanguage? primaryLanguage)
    {
        // Comparing the nullable Equals result to true makes a null primary language yield false,
        // so a variant is never reported without a known primary language.
        return primaryAsset != null &&
               !primaryLanguage?.Equals(language) == true &&
               primaryAsset.Variants.HasVariantForLanguage(language);
    }
}

/// <summary>
/// Provides services for working with closed captions files, including discovering,
/// creating, and validating closed captions assets.
/// </summary>
public sealed class ClosedCaptionsFileService
{
    private readonly IProject project;
    private readonly IPath path;
    private readonly IFileSystem fileSystem;

    /// <summary>
    /// Array of asset types that are supported as closed captions files.
    /// </summary>
    public static readonly AssetType[] ClosedCaptionAssetTypes =
    {
        AssetType.Srt,
        AssetType.Vtt,
        AssetType.TeleText
    };

    /// <summary>
    /// Initializes a new instance of the ClosedCaptionsFileService.
    /// </summary>
    /// <param name="project">The project context.</param>
    /// <param name="path">The path abstraction.</param>
    /// <param name="fileSystem">The file system abstraction.</param>
    public ClosedCaptionsFileService(IProject project, IPath path, IFileSystem fileSystem)
    {
        this.project = project;
        this.path = path;
        this.fileSystem = fileSystem;
    }

    /// <summary>
    /// Gets the matching closed captions asset for the given media file path.
    /// </summary>
    /// <param name="mediaPath">The media file path.</param>
    /// <returns>The matching or newly created closed captions asset, or null if no match is found.</returns>
    public IAsset? GetMatchingClosedCaptionsFileAsset(string mediaPath)
    {
        var matchingFileName = FindMatchingClosedCaptionsFileName(mediaPath);
        if (matchingFileName == null)
        {
            return null;
        }

        // An asset already registered for this file name is reused, and only a missing one is
        // created.
        return project.Assets.FindAssetByFileName(matchingFileName) ?? CreateClosedCaptionsAsset(matchingFileName);
    }

    /// <summary>
    /// Creates a new closed captions asset from the specified file.
    /// </summary>
    /// <param name="closedCaptionsFilePath">The path to the closed captions file.</param>
    /// <param name="customNameFunc">Optional function to customize the asset display name.</param>
    /// <returns>The newly created closed captions asset.</returns>
    public IAsset CreateClosedCaptionsAsset(string closedCaptionsFilePath, Func<string, string>? customNameFunc = null)
    {
        // This must run before CreateAsset so that an asset with the same file name but an empty
        // working filename does not block or shadow the new one.
        CleanupOrphanedAsset(closedCaptionsFilePath);

        // The final false is passed to CreateAsset unchanged, and its meaning is set by the asset
        // collection.
        return project.Assets.CreateAsset(closedCaptionsFilePath, mutableAsset =>
        {
            mutableAsset.AssetType = AssetTypeCalculator.CalculateFromFileName(closedCaptionsFilePath);

            if (customNameFunc != null)
            {
                mutableAsset.DisplayName = customNameFunc(closedCaptionsFilePath);
            }
        }, false);
    }

    /// <summary>
    /// Removes an orphaned asset (with empty working filename) if one exists.
    /// </summary>
    private void CleanupOrphanedAsset(string closedCaptionsFilePath)
    {
        var existingAsset = project.Assets.FindAssetByFileName(closedCaptionsFilePath);
        if (existingAsset != null && string.IsNullOrEmpty(existingAsset.WorkingFilename))
        {
            project.Assets.Remove(existingAsset);
        }
    }

    /// <summary>
    /// Determines if the file path specifies a valid closed captions file.
    /// </summary>
    /// <param name="closedCaptionsFilePath">The file path to validate.</param>
    /// <returns>True if the file is a valid closed captions file; otherwise, false.</returns>
    public bool IsValidClosedCaptionsFile(string closedCaptionsFilePath)
    {
        var fileAssetType = AssetTypeCalculator.CalculateFromFileName(closedCaptionsFilePath);
        // A file whose extension maps to no caption type fails this check, whatever its contents.
        return ClosedCaptionAssetTypes.Any(assetType => assetType == fileAssetType);
    }

    /// <summary>
    /// Searches for a matching closed captions file for the given media path.
    /// </summary>
    /// <param name="mediaPath">The media file path.</param>
    /// <returns>The full path to the closed captions file, or null if not found.</returns>
    private string? FindMatchingClosedCaptionsFileName(string mediaPath)
    {
        var directory = path.GetDirectoryName(mediaPath);
        // A path with no directory part, such as a root path, cannot have a caption file beside
        // it.
        if (directory == null)
        {
            return null;
        }

        var fileNameWithoutExtension = path.GetFileNameWithoutExtension(mediaPath);
        // Extensions are tried in the order of ClosedCaptionAssetTypes, so for intro.mp4 a SubRip
        // file beside it wins over a WebVTT file with the same base name.
        var extensions = ClosedCaptionAssetTypes.Select(assetType => assetType.GetDescriptionAttribute());

        foreach (var extension in extensions)
        {
            var closedCaptionsPath = path.Combine(directory, fileNameWithoutExtension + extension);
            if (fileSystem.FileExists(closedCaptionsPath))
            {
                return closedCaptionsPath;
            }
        }

        return null;
    }
}
