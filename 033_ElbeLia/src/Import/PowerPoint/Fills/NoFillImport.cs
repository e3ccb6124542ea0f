using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
///     Represents the absence of fill.
/// </summary>
internal sealed class NoFillImport : FillImport
{
    /// <inheritdoc />
    public override FillType FillType => FillType.None;

    /// <inheritdoc />
    public override bool HasColorPlaceholder => false;

    /// <inheritdoc />
    public override FillImport ReplaceColorPlaceholder(ColorImport replaceColorImport) => this;

    /// <inheritdoc />
    public override FillImport BlendAsTop(
        ColorMapImport colorMapImport,
        ISlideBase slideBase,
        ColorImport? bottomColorImport) =>
        this;
}
