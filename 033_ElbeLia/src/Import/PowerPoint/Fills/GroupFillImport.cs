using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// Used to represent the around-the-container state where the fill effect expects to be set by a parent group container
/// The import system handles parent containers, not the actual fill so this is a NoOp but included for completeness
/// </summary>
internal sealed class GroupFillImport : FillImport
{
    public override FillType FillType => FillType.Default;

    public GroupFillImport()
    {
    }

    /// <summary>
    /// A group fill has no colours, so replacing a placeholder and blending both return this same
    /// instance.
    /// </summary>
    public override bool HasColorPlaceholder => false;
    public override FillImport ReplaceColorPlaceholder(ColorImport replaceColorImport) => this;
    public override FillImport BlendAsTop(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport) => this;
}
