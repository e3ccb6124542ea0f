using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
///     Represents a shape filled with the slide's background (useBgFill).
/// </summary>
internal sealed class SlideFillImport : FillImport
{
    /// <inheritdoc />
    public override FillType FillType => FillType.Slide;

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
