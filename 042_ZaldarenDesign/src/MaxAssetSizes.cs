using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design;

/// <summary>
/// The largest size at which each picture asset is shown in the project, collected before a
/// publish so an asset used several times is written once at the size of its largest use.
/// </summary>
public sealed class MaxAssetSizes
{
    private readonly Dictionary<Guid, SizeF> sizes = new Dictionary<Guid, SizeF>();

    public void Clear()
    {
        sizes.Clear();
    }

    /// <summary>
    /// Records each shape's size under the asset it shows; shapes without an asset are skipped.
    /// </summary>
    public void AddShapes(IEnumerable<IShape> shapes)
    {
        foreach (var shape in shapes)
        {
            if (shape is not Shape { AssetGuid: var assetGuid } || assetGuid == Guid.Empty)
            {
                continue;
            }

            var size = shape.Location.Size;
            size = new SizeF(Math.Abs(size.Width), Math.Abs(size.Height));
            sizes[assetGuid] = sizes.TryGetValue(assetGuid, out var known)
                ? new SizeF(Math.Max(known.Width, size.Width), Math.Max(known.Height, size.Height))
                : size;
        }
    }

    /// <summary>
    /// The target size, grown to the largest recorded use of the asset.
    /// </summary>
    public Size MaxAssetSize(Guid assetGuid, SizeF targetSize)
    {
        if (sizes.TryGetValue(assetGuid, out var known))
        {
            targetSize = new SizeF(Math.Max(known.Width, targetSize.Width), Math.Max(known.Height, targetSize.Height));
        }

        return Size.Ceiling(targetSize);
    }
}
