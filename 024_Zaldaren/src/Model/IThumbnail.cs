using System;
using System.Drawing;

namespace Zaldaren.Model;

/// <summary>
/// A thumbnail image of a slide, shape or state, made by its source at a preferred size.
/// </summary>
public interface IThumbnail : ICloneable, IDisposable
{
    IThumbnailSource Source { get; }

    int PreferredSize { get; }

    /// <summary>
    /// False once the source has changed since the thumbnail was made.
    /// </summary>
    bool IsValid { get; }

    Image Image { get; }

    int Width { get; }

    IThumbnail Clone(int maxSize);
}
