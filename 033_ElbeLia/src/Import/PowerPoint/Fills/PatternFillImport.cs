using System;
using System.Xml.Serialization;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using PatternFill = DocumentFormat.OpenXml.Drawing.PatternFill;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// A two-colour preset pattern (a:pattFill). The pattern is found by its file token (pct5,
/// dkDnDiag ...); a token the program has no pattern for gives the default pattern.
/// </summary>
internal sealed class PatternFillImport : FillImport
{
    public PatternFillImport(PatternFill patternFill)
    {
        if (patternFill == null)
        {
            throw new ArgumentNullException(nameof(patternFill));
        }

        BackgroundColor = ColorImport.FromAnyChild(patternFill.BackgroundColor) ?? new FallbackColorImport();
        ForegroundColor = ColorImport.FromAnyChild(patternFill.ForegroundColor) ?? new FallbackColorImport();
        PatternType = PatternTypeFromToken(patternFill.Preset?.InnerText);
    }

    private PatternFillImport(PatternType patternType, ColorImport backgroundColor, ColorImport foregroundColor)
    {
        PatternType = patternType;
        BackgroundColor = backgroundColor;
        ForegroundColor = foregroundColor;
    }

    public PatternType PatternType { get; }
    public ColorImport BackgroundColor { get; }
    public ColorImport ForegroundColor { get; }

    public override FillType FillType => FillType.Pattern;
    public override bool HasColorPlaceholder => BackgroundColor.IsColorPlaceholder || ForegroundColor.IsColorPlaceholder;

    public override FillImport ReplaceColorPlaceholder(ColorImport replaceColorImport) =>
        HasColorPlaceholder
            ? new PatternFillImport(PatternType, BackgroundColor.ReplacePlaceholder(replaceColorImport), ForegroundColor.ReplacePlaceholder(replaceColorImport))
            : this;

    public override FillImport BlendAsTop(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport) =>
        bottomColorImport is null
            ? this
            : new PatternFillImport(PatternType, BackgroundColor.BlendAsTop(colorMapImport, slideBase, bottomColorImport), ForegroundColor.BlendAsTop(colorMapImport, slideBase, bottomColorImport));

    private static PatternType PatternTypeFromToken(string token)
    {
        if (string.IsNullOrEmpty(token))
        {
            return PatternType.Default;
        }
        try
        {
            return EnumHelper.FromString<PatternType, XmlEnumAttribute>(token);
        }
        catch (ArgumentException)
        {
            return PatternType.Default;
        }
    }
}
