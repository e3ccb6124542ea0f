/*
 * Represents a web video known only by its embed code, pixel size and optional embed address. The
 * factory builds it only after checking the parsed embed code. The remaining members return
 * constants or the shared resource title, and ToString reuses that title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;

namespace Zaldaren.Design
{
    internal sealed class OnlineVideo : IOnlineVideo
    {
        private readonly string embedCode;
        /// <summary>
        /// Set once from the width and height given to the constructor; the factory only passes
        /// values above zero.
        /// </summary>
        private readonly Size dimensions;

        public VideoSourceType SourceType => VideoSourceType.Online;
        public string EmbedCode => embedCode;
        public string Title => Resources.Properties.Resources.WebVideo;
        public string Description => string.Empty;
        public IList<string> Keywords => null;
        public Size Dimensions => dimensions;
        public TimeSpan Duration => TimeSpan.Zero;
        public int FrameRate => -1;
        public bool Restricted => false;
        public string RestrictedReason => string.Empty;
        public Uri EmbedUri {get;}

        public OnlineVideo(string embedCode, int width, int height)
        {
            this.embedCode = embedCode;
            this.dimensions = new Size(width, height);
        }

        public OnlineVideo(string embedCode, int width, int height, string embedUriString) : this(embedCode, width, height)
        {
            // A null string or one that is not a valid relative or absolute URI leaves EmbedUri
            // null rather than throwing, so readers of EmbedUri must allow for null.
            EmbedUri = Uri.TryCreate(embedUriString, UriKind.RelativeOrAbsolute, out Uri embedUriResult)
                       ? embedUriResult
                       : null;
        }

        public override string ToString()
        {
            return Title;
        }

        public IOnlineVideoThumbnail GetThumbnail(Size preferredSize)
        {
            return null;
        }
    }
}
