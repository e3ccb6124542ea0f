/*
 * Warns when a 360-degree media marker lacks custom alt text, using the same short name and issue
 * code as the shape checker. Markers without media clear the suppression and yield nothing.
 * Otherwise the effective alt text comes from GetEffectiveMarkerMediaAltText on the video, or on
 * the image if there is no video. A blank result still passes while the AI service reports
 * generation pending for a non-empty asset Guid.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.Ai.AltText.Services;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ProjectVisitor;
using Serilog;
using System;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class ThreeSixtyMediaMarkerMissingCustomAltTextChecker : IAccessibilityChecker
{
    private readonly ILogger logger;
    private readonly IAiAltTextGenerationService aiAltTextGenerationService;

    public string ShortName => "missing-custom-alt-text";

    public ThreeSixtyMediaMarkerMissingCustomAltTextChecker(ILogger logger, IAiAltTextGenerationService aiAltTextGenerationService)
    {
        this.logger = logger;
        this.aiAltTextGenerationService = aiAltTextGenerationService;
    }

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IThreeSixtyDegreeMediaMarker marker)
        {
            return null;
        }

        if (!marker.HasVideo && !marker.HasImage)
        {
            // Clearing the suppression means the issue is not hidden if media is added to the
            // marker later.
            marker.IssueData.UnsuppressIssue(IssueCode.A11yIssueMissingCustomAltText);
            logger.Verbose("Marker {marker} has no media", marker);
            return null;
        }

        string? effectiveAltText = marker.HasVideo
            ? GetEffectiveMarkerMediaAltText(marker.VideoAsset)
            : GetEffectiveMarkerMediaAltText(marker.ImageAsset);

        // Whitespace-only text counts as missing, the same as null or empty.
        bool hasCustomAltText = !string.IsNullOrWhiteSpace(effectiveAltText);

        if (!hasCustomAltText)
        {
            // The asset is chosen by the same video-first rule as the alt text, and
            // null-conditional access yields null when the marker asset or its asset is absent.
            Guid? assetId = marker.HasVideo ? marker.VideoAsset?.Asset?.Guid : marker.ImageAsset?.Asset?.Guid;
            // Both a null and an empty Guid skip the service lookup, so such markers stay
            // reported.
            if (assetId.HasValue && assetId != Guid.Empty && aiAltTextGenerationService.IsAssetAltTextGenerationPending(assetId.GetValueOrDefault()))
            {
                hasCustomAltText = true;
            }
        }

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Warning,
            Zaldaren.Design.Properties.Resources.A11yIssueMissingCustomAltTextDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueMissingCustomAltTextExplanation,
            IssueCode.A11yIssueMissingCustomAltText,
            hasCustomAltText,
            item);
    }

    /// <summary>
    /// Resolves alt text by priority: the marker asset's own non-blank text first, then the
    /// underlying asset's alt text when HasAltText is true.
    /// </summary>
    private static string? GetEffectiveMarkerMediaAltText<T>(IMarkerAsset<T>? markerAsset)
        where T : IAsset
    {
        if (markerAsset is null)
        {
            return null;
        }

        if (!string.IsNullOrWhiteSpace(markerAsset.AltText))
        {
            return markerAsset.AltText;
        }

        if (markerAsset.Asset is { HasAltText: true })
        {
            return markerAsset.Asset.AltText;
        }

        // Here the marker text is null or whitespace, so the caller treats it as missing.
        return markerAsset.AltText;
    }
}
