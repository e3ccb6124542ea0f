/*
 * Request body for creating a review item. It extends the base title, package and thumbnail fields
 * with a product, a project id and a platform object, which Newtonsoft.Json writes as "product",
 * "project_id" and "platform".
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using Zaldaren.Model;
    using Zaldaren.ThreeSixty.Model;

    using JetBrains.Annotations;

    using Newtonsoft.Json;

    internal sealed class ReviewItemCreateRequestBody : ReviewItemRequestBody
    {
        /// <summary>
        /// Read-only fields, set once in the constructor, back the serialized properties below.
        /// </summary>
        private readonly ReviewPlatformSource platform;
        private readonly Product product;

        private readonly string projectId;

        public ReviewItemCreateRequestBody(
            [NotEmpty] string title,
            [NotEmpty] string packageKey,
            [NotEmpty] string packageMd5Checksum,
            [NotEmpty] string thumbnailKey,
            [NotEmpty] string thumbnailMd5Checksum,
            Product product,
            [NotEmpty] string projectId) : base(title, packageKey, packageMd5Checksum, thumbnailKey, thumbnailMd5Checksum)
        {
            this.product = product;
            this.projectId = projectId;
            // A new ReviewPlatformSource is made for each body and is never supplied by the
            // caller; its serialized shape comes from that type.
            this.platform = new ReviewPlatformSource();
        }

        /// <summary>
        ///     Gets the product.
        /// </summary>
        [JsonProperty("product")]
        public Product Product => this.product;

        /// <summary>
        /// Gets the review project id.
        /// </summary>
        [JsonProperty("project_id")]
        public string ProjectId => this.projectId;

        /// <summary>
        /// Gets the review item platform.
        /// </summary>
        [JsonProperty("platform")]
        public ReviewPlatformSource Platform => this.platform;
    }
}
