/*
 * Holds the outcome of encoding and saving a video: a cache key fixed at construction, plus URLs
 * that stay settable afterwards.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;

namespace Zaldaren.Design.Video.Publish.Encoding
{
    public sealed class EncodeAndSaveResults
    {
        public EncodeAndSaveResults(string cacheKey, string url, string html5Url)
        {
            CacheKey = cacheKey;
            Url = url;
            Html5Url = html5Url;
        }

        public string CacheKey { get; }
        public string Url { get; set; }
        public string Html5Url { get; set; }
        /// <summary>
        /// The constructor does not set this, so it keeps the enum's default value until assigned.
        /// </summary>
        public eVideoType VideoType { get; set; }
    }
}
