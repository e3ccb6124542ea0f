/*
 * Serializable states an asset can report, from Unknown through Ready.
 */
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public enum AssetState
    {
        Unknown,
        Uploading,
        Processing,
        Ready
    }
}
