using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.Colors;

/// <summary>
/// The twelve colours of a theme's colour scheme (a:clrScheme), by theme slot. A slot the scheme
/// leaves out is missing from the dictionary.
/// </summary>
internal sealed class ColorSchemeImport
{
    public IReadOnlyDictionary<ThemeColorType, ColorImport> Colors { get; }

    public ColorSchemeImport(ColorScheme colorScheme)
    {
        if (colorScheme == null)
        {
            throw new ArgumentNullException(nameof(colorScheme));
        }

        var colors = new Dictionary<ThemeColorType, ColorImport>();
        void Add(ThemeColorType type, OpenXmlElement slot)
        {
            if (ColorImport.FromAnyChild(slot) is { } colorImport)
            {
                colors[type] = colorImport;
            }
        }

        Add(ThemeColorType.Dark1, colorScheme.Dark1Color);
        Add(ThemeColorType.Light1, colorScheme.Light1Color);
        Add(ThemeColorType.Dark2, colorScheme.Dark2Color);
        Add(ThemeColorType.Light2, colorScheme.Light2Color);
        Add(ThemeColorType.Accent1, colorScheme.Accent1Color);
        Add(ThemeColorType.Accent2, colorScheme.Accent2Color);
        Add(ThemeColorType.Accent3, colorScheme.Accent3Color);
        Add(ThemeColorType.Accent4, colorScheme.Accent4Color);
        Add(ThemeColorType.Accent5, colorScheme.Accent5Color);
        Add(ThemeColorType.Accent6, colorScheme.Accent6Color);
        Add(ThemeColorType.Hyperlink, colorScheme.Hyperlink);
        Add(ThemeColorType.FollowedHyperlink, colorScheme.FollowedHyperlinkColor);
        Colors = colors;
    }
}
