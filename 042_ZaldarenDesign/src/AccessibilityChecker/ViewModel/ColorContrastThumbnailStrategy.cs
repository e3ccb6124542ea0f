/*
 * Chooses how the accessibility checker builds a preview thumbnail for a potential issue, with
 * special handling for color-contrast issues. CreateRequest first tries a sound request, then
 * picks the slide or the shape as the image source, along with a size limit. For sub-slides it
 * wraps the slide in FullSizeThumbnailSource, which renders the slide at full size and scales it
 * down rather than asking for a small thumbnail directly.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing;
using Zaldaren.Model;
using System.Drawing.Drawing2D;
using System;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

internal sealed class ColorContrastThumbnailStrategy : IAccessibilityIssueThumbnailStrategy
{
    /// <summary>
    /// Adapts a full-size renderer into an IThumbnailSource: change events and the version come
    /// from the second source, while the image comes from the full-size source.
    /// </summary>
    private sealed class FullSizeThumbnailSource : IThumbnailSource
    {
        private readonly IFullSizeThumbnailSource fullSizeThumbnailSource;
        private readonly IThumbnailSource thumbnailSource;

        public event EventHandler ThumbnailChanged
        {
            add
            {
                // With a null source, subscribers are silently dropped and ThumbnailVersion stays
                // 0.
                if (thumbnailSource is null)
                    return;
                thumbnailSource.ThumbnailChanged += value;
            }
            remove
            {
                if (thumbnailSource is null)
                    return;
                thumbnailSource.ThumbnailChanged -= value;
            }
        }

        public int ThumbnailVersion => thumbnailSource?.ThumbnailVersion ?? 0;

        public FullSizeThumbnailSource(
            IFullSizeThumbnailSource fullSizeThumbnailSource,
            IThumbnailSource thumbnailSource)
        {
            this.fullSizeThumbnailSource = fullSizeThumbnailSource;
            this.thumbnailSource = thumbnailSource;
        }

        public IThumbnail CreateThumbnail(int maxSize)
        {
            // The GDI lock is held across both rendering and resizing, and the full-size image is
            // disposed on return, after the resized copy exists.
            using var _ = GdiSafeLock.Enter();
            using var image = fullSizeThumbnailSource.CreateFullSizeThumbnail();
            var thumbnailImage = image.Resize(maxSize, InterpolationMode.HighQualityBicubic);
            return new ThumbnailProvider(this, new ImageContainer(thumbnailImage), maxSize);
        }
    }

    private const int DefaultMaxSize = 500;
    private const int SlideMaxSize = 800;

    public AccessibilityIssueThumbnailRequest? CreateRequest(IPotentialIssue issue)
    {
        if (AccessibilityIssueThumbnailStrategy.TryCreateSoundRequest(issue, out var soundRequest))
            return soundRequest;

        var usesSlideThumbnail = UsesSlideThumbnailForPreview(issue);
        // A null shape does not return here, so an issue without a shape falls back to the slide
        // below.
        if (!usesSlideThumbnail && !AccessibilityIssueThumbnailStrategy.ShapeHasThumbnail(issue.Shape) && issue.Shape is not null)
            return null;

        // For example, a color-contrast issue on a slide gets 800, while an issue previewed by its
        // shape gets 500.
        var maxSize = usesSlideThumbnail ? SlideMaxSize : DefaultMaxSize;

        if (UsesFullSizeLayerThumbnail(issue)
            && issue.Slide is { } fullSizeThumbnailSource)
        {
            return AccessibilityIssueThumbnailStrategy.CreateRequest(
                new FullSizeThumbnailSource(fullSizeThumbnailSource, issue.Slide),
                maxSize);
        }

        object? thumbnailSource =
            usesSlideThumbnail
                ? issue.Slide
                : (object?)issue.Shape ?? issue.Slide;

        // Either choice may be null or may not be a factory, and then no thumbnail is offered.
        if (thumbnailSource is not IThumbnailFactory thumbnailFactory)
            return null;

        return AccessibilityIssueThumbnailStrategy.CreateRequest(thumbnailFactory, maxSize);
    }

    public bool UsesSlideThumbnailForPreview(IPotentialIssue issue)
    {
        // True when the shape is null, is not a drawing shape, or is a drawing shape with
        // IsStateShape set.
        return issue.Code == IssueCode.A11yIssueColorContrast
            && issue.Slide is not null
            && issue.Shape is not IDrawingShape { IsStateShape: false };
    }

    public bool UsesSlideThumbnailForHighlight(IPotentialIssue issue)
    {
        // Stricter than the preview rule: any drawing shape, state shape or not, keeps the
        // highlight on the shape.
        return issue.Code == IssueCode.A11yIssueColorContrast
            && issue.Slide is not null
            && issue.Shape is not IDrawingShape;
    }

    public bool UsesFullSizeLayerThumbnail(IPotentialIssue issue)
    {
        return UsesSlideThumbnailForPreview(issue)
            && issue.Slide is ISubSlide;
    }
}
