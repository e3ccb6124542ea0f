using System;
using System.Drawing;

namespace Zaldaren.Model;

/// <summary>
/// A thumbnail image of a slide, shape or asset, made at a preferred size; it is valid while its
/// source has not changed since.
/// </summary>
public interface IThumbnail : IDisposable, ICloneable
{
    Image Image { get; }

    int Width { get; }

    int PreferredSize { get; }

    bool IsValid { get; }

    IThumbnail Clone(int maxSize);
}
