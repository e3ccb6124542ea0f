/*
 * Serializable body for review item requests. It holds a title and two upload descriptors, for the
 * package and the thumbnail, each holding a storage key and an MD5 checksum.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using JetBrains.Annotations;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    internal class ReviewItemRequestBody
    {
        private readonly JObject package;
        private readonly JObject thumbnail;

        /// <summary>
        /// The "title" property ignores null values, so a null title is left out of the JSON
        /// instead of being written as null.
        /// </summary>
        private readonly string title;

        public ReviewItemRequestBody(
            [NotEmpty] string title,
            [NotEmpty] string packageKey,
            [NotEmpty] string packageMd5Checksum,
            [NotEmpty] string thumbnailKey,
            [NotEmpty] string thumbnailMd5Checksum)
        {
            this.title = title;
            // The package and thumbnail descriptors are built once here and exposed as JObjects,
            // so they serialize exactly as constructed.
            this.package = CreateUploadInfo(packageKey, packageMd5Checksum);
            this.thumbnail = CreateUploadInfo(thumbnailKey, thumbnailMd5Checksum);
        }

        /// <summary>
        ///     Gets the review item title.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title => this.title;

        /// <summary>
        ///     Gets the review item package.
        /// </summary>
        [JsonProperty("package")]
        public JObject Package => this.package;

        /// <summary>
        ///     Gets the review item thumbnail.
        /// </summary>
        [JsonProperty("thumbnail")]
        public JObject Thumbnail => this.thumbnail;

        /// <summary>
        /// For example, key "k1" and checksum "abc" give {"key":"k1","md5_checksum":"abc"}.
        /// </summary>
        private static JObject CreateUploadInfo([NotEmpty] string key, [NotEmpty] string md5Checksum)
        {
            return new JObject
                       {
                           ["key"] = key,
                           ["md5_checksum"] = md5Checksum
                       };
        }
    }
}
