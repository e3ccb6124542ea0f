/*
 * Stands for no shadow: Type and Preset are None, IsNone is true, and the inherited parameterless
 * constructor leaves blur, angle and distance at zero.
 */
using System;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    internal sealed class NoShadowImport : ShadowImport
    {
        protected override ShadowType Type => ShadowType.None;

        public override ShadowPreset Preset => ShadowPreset.None;

        public override bool IsNone => true;
    }
}
