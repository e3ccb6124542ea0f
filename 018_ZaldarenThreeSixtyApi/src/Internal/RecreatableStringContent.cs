/*
 * String content that can produce a fresh, equal copy of itself, as
 * HttpRequestMessageExtensions.Recreate requires.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System.Net.Http;
    using System.Text;

    internal sealed class RecreatableStringContent : StringContent, IRecreatableContent
    {
        /// <summary>
        /// The constructor arguments are kept so Recreate can build a new, unsent content object
        /// with the same text, encoding and media type.
        /// </summary>
        private readonly string content;

        private readonly Encoding encoding;

        private readonly string mediaType;

        public RecreatableStringContent(string content, Encoding encoding, string mediaType)
            : base(content, encoding, mediaType)
        {
            this.content = content;
            this.encoding = encoding;
            this.mediaType = mediaType;
        }

        public HttpContent Recreate()
        {
            return new RecreatableStringContent(this.content, this.encoding, this.mediaType);
        }
    }
}
