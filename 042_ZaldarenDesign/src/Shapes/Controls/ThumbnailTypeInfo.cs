/*
 * Maps each thumbnail type to its display text from the resources.
 */
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design.Shapes.Controls;

internal static class ThumbnailTypeInfo
{
    public static string GetDescription(this ThumbnailType thumbnailType)
    {
        switch (thumbnailType)
        {
            case ThumbnailType.Internal:
                return Properties.Resources.ThumbnailTypeInternal;
            case ThumbnailType.Custom:
                return Properties.Resources.ThumbnailTypeCustom;
            default:
                // Any value other than Internal or Custom is rejected with an exception.
                throw new ArgumentOutOfRangeException(nameof(thumbnailType));
        }
    }
}
