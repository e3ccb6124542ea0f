/*
 * Turns raw embed code into an IOnlineVideo. It returns null instead of throwing when the parsed
 * components are empty or lack a positive width and height; only a null embedCode throws.
 */
using System;
using Zaldaren.Model;

namespace Zaldaren.Design
{
    public static class OnlineVideoFactory
    {
        public static IOnlineVideo Create(string embedCode, bool webObject = false)
        {
            if (embedCode == null)
            {
                throw new ArgumentNullException(nameof(embedCode));
            }

            EmbedCodeComponents embedCodeComponents = EmbedCodeComponents.FromEmbedCode(embedCode);
            return IsValidOnlineVideo(embedCodeComponents) ?
                new OnlineVideo(embedCode, embedCodeComponents.Width, embedCodeComponents.Height, embedCodeComponents.Url) :
                null;
        }
        private static bool IsValidOnlineVideo(EmbedCodeComponents embedCodeComponents)
        {
            if (embedCodeComponents.IsEmpty)
            {
                return false;
            }

            // Both sides must be above zero: a size of 640 by 0 gives false, so Create returns
            // null.
            return embedCodeComponents.Height > 0 && embedCodeComponents.Width > 0;
        }
    }
}
