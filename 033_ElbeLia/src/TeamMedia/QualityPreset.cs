/*
 * Serializable quality variants of a medium: raw, transcoded or thumbnail.
 */
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public enum QualityPreset
    {
        Unknown,
        Raw,
        Transcoded,
        Thumbnail
    }
}
