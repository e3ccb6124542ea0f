/*
 * Turns a system color element into a fixed base color. When Val is missing, it uses ButtonText.
 */
using System;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Colors;

internal sealed class SystemColorImport : ColorImport
{
    public SystemColorImport(SystemColor systemColor)
        : base(systemColor)
    {
        if (systemColor == null)
        {
            throw new ArgumentNullException(nameof(systemColor));
        }

        SystemColorValues value = systemColor.Val.Nullable() ?? SystemColorValues.ButtonText;
        BaseColor = OpenXmlTypes.ColorFromSystemColor(value);
    }
}
