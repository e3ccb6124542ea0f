/*
 * Represents a color given as a theme scheme slot. It resolves through the slide's color map, or
 * the default map when none is given. Placeholder colors stay unresolved until ReplacePlaceholder
 * merges a real color into them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Drawing;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using SchemeColorValues = ElbeLia.Import.PowerPoint.OpenXml.SchemeColorValues;

namespace ElbeLia.Import.PowerPoint.Colors;

internal sealed class SchemeColorImport : ColorImport
{
    private SchemeColorValues SchemeColorValue { get; }

    public SchemeColorImport(SchemeColor schemeColor)
        : base(schemeColor)
    {
        if (schemeColor == null)
        {
            throw new ArgumentNullException(nameof(schemeColor));
        }

        // When Val is missing, the enum's default (zero) member is used.
        SchemeColorValue = (SchemeColorValues?)schemeColor.Val.Nullable() ?? default;
    }

    public SchemeColorImport(SchemeColorValues schemeColorValue, List<IThemeColorElement> effects = null)
        : base(Color.Empty, effects)
    {
        SchemeColorValue = schemeColorValue;
    }

    public ThemeColorType ThemeColorType(ColorMapImport colorMapImport)
    {
        return colorMapImport?.TypeFromValue(SchemeColorValue) ?? ColorMapImport.DefaultTypeFromValue(SchemeColorValue);
    }

    protected override ThemeColor? ToBaseThemeColor(ColorMapImport colorMapImport)
    {
        // A placeholder has no theme slot of its own, so it resolves to null.
        if (SchemeColorValue == SchemeColorValues.PhColor)
        {
            // Can't convert into the actual color until we reduce color phColors
            return null;
        }

        return ThemeColor.FromTheme(ThemeColorType(colorMapImport));
    }

    public override ColorImport ReplacePlaceholder(ColorImport replacement)
    {
        if (!IsColorPlaceholder)
        {
            // Target is not a color placeholder, so can't be replaced
            return this;
        }

        // This color's effects come first and the replacement's follow, so both sets are applied.
        List<IThemeColorElement> effects =
            [
                ..Effects,
                ..replacement.Effects,
            ];

        // A scheme replacement keeps its theme slot. Any other replacement contributes its base
        // color.
        return replacement is SchemeColorImport schemeColorImport
            ? new SchemeColorImport(schemeColorImport.SchemeColorValue, effects)
            : new ColorImport(replacement.BaseColor, effects);
    }
}
