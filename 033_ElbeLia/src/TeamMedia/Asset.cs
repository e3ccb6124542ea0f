/*
 * Serializable record holding one media asset's identity, location, quality, state and checksum as
 * settable properties.
 */
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public record Asset
    {
        public string Id { get; set; }

        public Uri Url { get; set; }

        public QualityPreset QualityPreset { get; set; }

        public AssetState State { get; set; }

        public string Md5Checksum { get; set; }
    }
}
