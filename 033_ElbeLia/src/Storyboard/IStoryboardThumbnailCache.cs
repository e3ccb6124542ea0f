using System;

namespace ElbeLia.Storyboard;

/// <summary>
/// The storyboard's cache of slide thumbnails, keyed by the slide's guid.
/// </summary>
public interface IStoryboardThumbnailCache : IDisposable
{
    void Add<T>(string key, T value);

    /// <summary>
    /// Returns the default of T where the key is not cached (or has expired).
    /// </summary>
    T Get<T>(string key);

    /// <summary>
    /// Drops every cached thumbnail.
    /// </summary>
    void Flush();
}
