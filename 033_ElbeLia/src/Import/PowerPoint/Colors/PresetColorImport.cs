using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Colors;

/// <summary>
/// A named colour (prstClr); a missing name reads as black.
/// </summary>
internal sealed class PresetColorImport : ColorImport
{
    public PresetColorImport(PresetColor presetColor)
        : base(presetColor)
    {
        BaseColor = OpenXmlTypes.ColorFromPresetColor(presetColor.Val.Nullable() ?? DocumentFormat.OpenXml.Drawing.PresetColorValues.Black);
    }
}
