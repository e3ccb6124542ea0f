using System;

namespace Zaldaren.Model;

/// <summary>
/// What a thumbnail is made from: its version goes up and ThumbnailChanged is raised when its
/// look changes.
/// </summary>
public interface IThumbnailSource
{
    int ThumbnailVersion { get; }

    event EventHandler ThumbnailChanged;

    IThumbnail CreateThumbnail(int maxSize);
}
