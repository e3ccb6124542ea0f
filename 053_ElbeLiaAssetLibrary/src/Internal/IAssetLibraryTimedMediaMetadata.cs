using System;

namespace ElbeLia.AssetLibrary.Internal
{
    /// <summary>
    /// The metadata of an item that plays for a time (audio, video).
    /// </summary>
    internal interface IAssetLibraryTimedMediaMetadata
    {
        TimeSpan Duration { get; }
    }
}
