/*
 * Builds a ReviewItemUploadProgress for one upload and passes on the shared evented-progress
 * factory. Content size comes before thumbnail size.
 */
using System;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemUploadProgressFactory : IReviewItemUploadProgressFactory
    {
        private readonly IEventedProgressFactory eventedProgressFactory;

        public ReviewItemUploadProgressFactory(IEventedProgressFactory eventedProgressFactory)
        {
            this.eventedProgressFactory = eventedProgressFactory;
        }

        public IReviewItemUploadProgress Create(long contentSize, long thumbnailSize, IProgress<int> totalProgress) => new ReviewItemUploadProgress(contentSize, thumbnailSize, totalProgress, eventedProgressFactory);
    }
}
