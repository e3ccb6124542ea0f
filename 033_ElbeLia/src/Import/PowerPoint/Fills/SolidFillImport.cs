using System;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using SolidFill = DocumentFormat.OpenXml.Drawing.SolidFill;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// A fill of one colour.
/// </summary>
internal sealed class SolidFillImport : FillImport
{
    /// <summary>
    /// A solidFill without a colour child is drawn in the fallback colour.
    /// </summary>
    public static SolidFillImport FromSolidFill(SolidFill solidFill)
    {
        if (solidFill == null)
        {
            throw new ArgumentNullException(nameof(solidFill));
        }
        return new SolidFillImport(ColorImport.FromAnyChild(solidFill) ?? new FallbackColorImport());
    }

    public SolidFillImport(ColorImport colorImport)
    {
        ColorImport = colorImport ?? throw new ArgumentNullException(nameof(colorImport));
    }

    public ColorImport ColorImport { get; }

    public override FillType FillType => FillType.Solid;
    public override bool HasColorPlaceholder => ColorImport.IsColorPlaceholder;

    public override FillImport ReplaceColorPlaceholder(ColorImport replaceColorImport) =>
        HasColorPlaceholder ? new SolidFillImport(ColorImport.ReplacePlaceholder(replaceColorImport)) : this;

    public override FillImport BlendAsTop(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport) =>
        bottomColorImport is null ? this : new SolidFillImport(ColorImport.BlendAsTop(colorMapImport, slideBase, bottomColorImport));
}
