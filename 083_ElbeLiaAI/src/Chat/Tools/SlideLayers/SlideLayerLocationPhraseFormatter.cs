/*
 * Builds a localized phrase naming where a result applies: the base layer of the root slide, or a
 * named slide layer.
 */
namespace ElbeLia.AI.Chat.Tools.SlideLayers;

using System;
using System.Globalization;
using Zaldaren.Design;
using Properties;

internal static class SlideLayerLocationPhraseFormatter
{
    public static string Format(CultureInfo culture, ISlideBase layer, ISlide rootSlide)
    {
        // If either argument is null, it falls back to the layer's display name, or to an empty
        // string when the layer itself is null.
        if (layer is null || rootSlide is null)
            return layer?.DisplayName ?? string.Empty;

        // A layer whose key matches the root slide's key, ignoring case, is the base layer, so the
        // root slide's name fills the base-layer format.
        if (string.Equals(layer.UniqueKey, rootSlide.UniqueKey, StringComparison.OrdinalIgnoreCase))
            return string.Format(culture, Resources.SlideLayerResultLocationRootBaseFormat, rootSlide.DisplayName);

        return string.Format(culture, Resources.SlideLayerResultLocationNamedLayerFormat, layer.DisplayName);
    }
}
