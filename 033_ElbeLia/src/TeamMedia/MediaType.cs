/*
 * Serializable media kinds: image, vector, video, or Unknown.
 */
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public enum MediaType
    {
        Unknown,
        Image,
        Vector,
        Video
    }
}
