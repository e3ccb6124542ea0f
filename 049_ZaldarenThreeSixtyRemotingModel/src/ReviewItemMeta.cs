using System;
using System.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Internal;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides models for 360 articles and mero courses available to the logged in user.
    /// </summary>
    [Serializable]
    public sealed class ReviewItemMeta : SerializableBase, IReviewItemMeta
    {
        /// <inheritdoc/>
        public Product Product { get; private set; }

        /// <inheritdoc/>
        public string Id { get; private set; }

        /// <inheritdoc/>
        public string ProjectId { get; private set; }

        /// <inheritdoc/>
        public string Title { get; private set; }

        /// <inheritdoc/>
        public Uri Url { get; private set; }

        /// <inheritdoc/>
        public DateTimeOffset UpdatedAt { get; private set; }

        /// <inheritdoc/>
        public ApiAsset Thumbnail { get; private set; }
        
        /// <inheritdoc/> 
        public Platform Platform { get; private set; }

        /// <inheritdoc/>
        IApiAsset IReviewItemMeta.Thumbnail => Thumbnail;

        /// <summary>
        /// Explicit implementations expose the concrete serializable types publicly while still
        /// satisfying the interface types.
        /// </summary>
        IPlatform IReviewItemMeta.Platform => Platform;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReviewItemMeta"/> class.
        /// </summary>
        /// <param name="reviewItemMeta">Review item metadata.</param>
        public ReviewItemMeta(IReviewItemMeta reviewItemMeta)
        {
            // Thumbnail and Platform are rewrapped below; a null source for either depends on how
            // those constructors handle null.
            Product = reviewItemMeta.Product;
            Id = reviewItemMeta.Id;
            ProjectId = reviewItemMeta.ProjectId;
            Title = reviewItemMeta.Title;
            Url = reviewItemMeta.Url;
            // Unlike PublishedAt in PackageMeta, no UTC offset check is made here.
            UpdatedAt = reviewItemMeta.UpdatedAt;
            Thumbnail = new ApiAsset(reviewItemMeta.Thumbnail);
            Platform = new Platform(reviewItemMeta.Platform);
        }
        
        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ReviewItemMeta(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }
    }
}
