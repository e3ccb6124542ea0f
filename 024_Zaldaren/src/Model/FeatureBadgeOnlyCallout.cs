using System;
using System.Drawing;

namespace Zaldaren.Model
{
    /// <summary>
    /// A placeholder implementation of the <see cref="ICallout"/> that does nothing when the
    /// given methods are invoked.
    /// </summary>
    public sealed class FeatureBadgeOnlyCallout : ICallout
    {
        /// <inheritdoc/>
        public FeatureBadgeType BadgeType { get; }

        /// <inheritdoc/>
        public InProductContentId InProductContentFeedbackId { get; }

        /// <inheritdoc/>
        public ICalloutBaseLocationComponent BaseLocationComponent { get; set; }

        /// <inheritdoc/>
        public Point Offset { get; set; }

        /// <inheritdoc/>
        public string Title => string.Empty;

        /// <inheritdoc/>
        public string Content => string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureBadgeOnlyCallout"/> class.
        /// </summary>
        /// <param name="badgeType">An instance of <see cref="FeatureBadgeType"/> by which to select the badge.</param>
        /// <param name="inProductContentFeedbackId">An instance of <see cref="InProductContentId"/> by which to inform the user on feedback submitted.</param>
        public FeatureBadgeOnlyCallout(FeatureBadgeType badgeType, InProductContentId inProductContentFeedbackId)
        {
            // Only the badge type and feedback id carry data. Title and Content are always empty,
            // every window method does nothing, and Offset and BaseLocationComponent are stored
            // but never read here.
            BadgeType = badgeType;
            InProductContentFeedbackId = inProductContentFeedbackId;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // no resources to dispose
        }

        /// <inheritdoc/>
        public void ShowCalloutWindow()
        {
            // a callout window is not required in this instance
            // because the user has dismissed the feature badge item
        }

        /// <inheritdoc/>
        public void DismissCalloutWindow()
        {
            // a callout window is not required in this instance
            // because the user has dismissed the feature badge item
        }

        /// <inheritdoc/>
        public void DismissCalloutWindow(object sender, EventArgs e)
        {
            // a callout window is not required in this instance
            // because the user has dismissed the feature badge item
        }

        /// <inheritdoc/>
        public void UpdateLocation()
        {
            // a callout window is not required in this instance
            // because the user has dismissed the feature badge item
        }
    }
}
