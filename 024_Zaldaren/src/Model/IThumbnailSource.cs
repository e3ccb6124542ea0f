using System;

namespace Zaldaren.Model;

/// <summary>
/// What a thumbnail is made from; its version grows with each change it reports.
/// </summary>
public interface IThumbnailSource
{
    event EventHandler ThumbnailChanged;

    int ThumbnailVersion { get; }

    IThumbnail CreateThumbnail(int maxSize);
}
