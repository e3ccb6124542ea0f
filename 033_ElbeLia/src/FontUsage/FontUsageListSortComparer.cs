/*
 * Orders font usages for the list: by font name first, through FontUsageFontNameSortComparer, and
 * then by location. Usages in scenes come before those on slides, which come before the rest; ties
 * are broken by scene index or name, root slide index or name, layer index or name, object name
 * and source. All name steps use current-culture, case-insensitive comparison. One shared Instance
 * is used, since the private constructor blocks new ones.
 */
using Zaldaren.Design;
using ElbeLia.FontUsage;
using System.Collections.Generic;
using System;

namespace ElbeLia.FontUsage;

internal sealed class FontUsageListSortComparer : IComparer<FontUsage>
{
    public static readonly FontUsageListSortComparer Instance = new();

    private FontUsageListSortComparer()
    {
    }

    /// <summary>
    /// The same reference, including two nulls, compares equal; otherwise null sorts before any
    /// usage.
    /// </summary>
    public int Compare(FontUsage? x, FontUsage? y)
    {
        if (ReferenceEquals(x, y))
        {
            return 0;
        }

        if (x is null)
        {
            return -1;
        }

        if (y is null)
        {
            return 1;
        }

        var fontCompare = FontUsageFontNameSortComparer.Instance.Compare(x.FontName, y.FontName);
        if (fontCompare != 0)
        {
            return fontCompare;
        }

        return CompareLocation(x, y);
    }

    /// <summary>
    /// Public so callers can order by location alone, without the font name step.
    /// </summary>
    public static int CompareLocation(FontUsage x, FontUsage y)
    {
        var locationRank = GetLocationRank(x).CompareTo(GetLocationRank(y));
        if (locationRank != 0)
        {
            return locationRank;
        }

        var sceneIndex = CompareScene(x, y);
        if (sceneIndex != 0)
        {
            return sceneIndex;
        }

        var slideIndex = CompareSlide(x, y);
        if (slideIndex != 0)
        {
            return slideIndex;
        }

        var layerIndex = CompareLayer(x, y);
        if (layerIndex != 0)
        {
            return layerIndex;
        }

        var objectName = StringComparer.CurrentCultureIgnoreCase.Compare(x.ObjectName, y.ObjectName);
        if (objectName != 0)
        {
            return objectName;
        }

        return StringComparer.CurrentCultureIgnoreCase.Compare(x.Source, y.Source);
    }

    /// <summary>
    /// A usage with both a scene and a slide ranks 0, because the scene check comes first.
    /// </summary>
    private static int GetLocationRank(FontUsage usage)
    {
        if (usage.Scene is not null)
        {
            return 0;
        }

        if (usage.Slide is not null)
        {
            return 1;
        }

        return 2;
    }

    /// <summary>
    /// Indices are compared only when both usages have a scene; otherwise, or when the indices are
    /// equal, the scene names decide.
    /// </summary>
    private static int CompareScene(FontUsage x, FontUsage y)
    {
        if (x.Scene is not null && y.Scene is not null)
        {
            var indexCompare = x.Scene.Index.CompareTo(y.Scene.Index);
            if (indexCompare != 0)
            {
                return indexCompare;
            }
        }

        return StringComparer.CurrentCultureIgnoreCase.Compare(x.SceneName, y.SceneName);
    }

    /// <summary>
    /// Sorts by the root slide, so a slide and its layers stay together; layers are then ordered by
    /// CompareLayer.
    /// </summary>
    private static int CompareSlide(FontUsage x, FontUsage y)
    {
        var xRootSlide = x.Slide?.RootSlide;
        var yRootSlide = y.Slide?.RootSlide;

        if (xRootSlide is not null && yRootSlide is not null)
        {
            var indexCompare = xRootSlide.Index.CompareTo(yRootSlide.Index);
            if (indexCompare != 0)
            {
                return indexCompare;
            }
        }

        return StringComparer.CurrentCultureIgnoreCase.Compare(x.SlideName, y.SlideName);
    }

    private static int CompareLayer(FontUsage x, FontUsage y)
    {
        var xIndex = GetLayerIndex(x);
        var yIndex = GetLayerIndex(y);
        var layerIndex = xIndex.CompareTo(yIndex);
        if (layerIndex != 0)
        {
            return layerIndex;
        }

        return StringComparer.CurrentCultureIgnoreCase.Compare(x.LayerName, y.LayerName);
    }

    /// <summary>
    /// A root slide, or a usage with no slide, gets -1, so a base slide sorts before its layers
    /// when their indices are zero or more.
    /// </summary>
    private static int GetLayerIndex(FontUsage usage)
    {
        var rootSlide = usage.Slide?.RootSlide;
        if (usage.Slide is null || rootSlide is null || ReferenceEquals(usage.Slide, rootSlide))
        {
            return -1;
        }

        return usage.Slide.Index;
    }
}
