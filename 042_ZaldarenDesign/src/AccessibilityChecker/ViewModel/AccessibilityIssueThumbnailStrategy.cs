/*
 * Decides what thumbnail to show for an issue. Audio content, whether on the shape itself or in a
 * 360-degree marker with audio, gets a stock speech-bubble image immediately. Otherwise a shape
 * that can render itself, or the slide when the issue has no shape, yields an asynchronous
 * begin/end request with a maximum size of 500. Shapes that cannot render yield null, meaning no
 * thumbnail.
 */
namespace Zaldaren.Design.AccessibilityChecker.ViewModel
{
    using Zaldaren;
    using Zaldaren.Design;
    using Zaldaren.Design.ErrorList.Issues;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
    using Zaldaren.Model;
    using Zaldaren.Resources;
    using Zaldaren.Wpf;
    using System;
    using System.Linq;

    internal sealed class AccessibilityIssueThumbnailStrategy : IAccessibilityIssueThumbnailStrategy
    {
        /// <summary>
        /// Passed as maxSize to BeginGetThumbnail.
        /// </summary>
        private const int DefaultMaxSize = 500;

        public AccessibilityIssueThumbnailRequest CreateRequest(IPotentialIssue issue)
        {
            // Sound is checked first, so audio shapes get the icon even when ShapeHasThumbnail
            // would reject them.
            if (TryCreateSoundRequest(issue, out var soundRequest))
            {
                return soundRequest;
            }

            // A shape that fails the check gives null instead of falling back to the slide. Only a
            // missing shape uses the slide.
            if (!ShapeHasThumbnail(issue.Shape) && issue.Shape is not null)
            {
                return null;
            }

            // The slide is used only if it implements IThumbnailFactory, otherwise there is no
            // request.
            if ((issue.Shape ?? (object)issue.Slide) is not IThumbnailFactory thumbnailFactory)
            {
                return null;
            }

            return CreateRequest(thumbnailFactory, DefaultMaxSize);
        }

        internal static bool TryCreateSoundRequest(IPotentialIssue issue, out AccessibilityIssueThumbnailRequest request)
        {
            if (GetMediaAsset(issue.Shape) is not IAudioAsset)
            {
                request = null;
                return false;
            }

            request = new AccessibilityIssueThumbnailRequest(StockResources.GetSharedImage(StockImages.SpeechBubbleAnimatedSolid256xLg).ToBitmapImage());
            return true;
        }

        internal static bool ShapeHasThumbnail(IShape shape)
        {
            // Non-visual shapes and interactions have nothing to draw.
            if (shape is null || shape.IsNonVisual || shape is IInteraction)
            {
                return false;
            }

            // A shape with children qualifies only if it is a group.
            if (shape is not IGroup && shape.Children.Any())
            {
                return false;
            }

            // A 360-degree marker with neither video nor image has no visual content to render.
            if (shape is IThreeSixtyDegreeMediaMarker threeSixtyMarker && !threeSixtyMarker.HasVideo && !threeSixtyMarker.HasImage)
            {
                return false;
            }

            return shape is IThumbnailFactory;
        }

        internal static AccessibilityIssueThumbnailRequest CreateRequest(IThumbnailFactory thumbnailFactory, int maxSize)
        {
            // One id is made per request and reused on every call of the begin delegate.
            var requestId = Guid.NewGuid();
            return new AccessibilityIssueThumbnailRequest(
                callback => thumbnailFactory.BeginGetThumbnail(callback, maxSize, requestId),
                thumbnailFactory.EndGetThumbnail);
        }

        /// <summary>
        /// Routes through the shared ThumbnailFactory instance, passing the source again as the
        /// state object. EndInvoke's result is cast to IThumbnail.
        /// </summary>
        internal static AccessibilityIssueThumbnailRequest CreateRequest(IThumbnailSource thumbnailSource, int maxSize)
        {
            var requestId = Guid.NewGuid();
            return new AccessibilityIssueThumbnailRequest(
                callback => ThumbnailFactory.Instance.GetThumbnailAsync(thumbnailSource, callback, thumbnailSource, maxSize, requestId),
                asyncResult => (IThumbnail)ThumbnailFactory.Instance.EndInvoke(asyncResult));
        }

        private static IMediaAsset GetMediaAsset(IShape shape)
        {
            // For a 360-degree marker, audio takes precedence over video. A marker with neither
            // falls through to the shape's own asset.
            if (shape is IThreeSixtyDegreeMediaMarker threeSixtyMarker)
            {
                if (threeSixtyMarker.HasAudio)
                {
                    return threeSixtyMarker.AudioAsset.Asset;
                }

                if (threeSixtyMarker.HasVideo)
                {
                    return threeSixtyMarker.VideoAsset.Asset;
                }
            }

            // A null shape, or an asset that is not an IMediaAsset, gives null.
            return (shape?.Asset) as IMediaAsset;
        }
    }
}
