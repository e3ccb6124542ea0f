/*
 * Maps each dial rotation indicator paint mode to its localized display text from the design
 * resources. Only WhenSelected and Always have text.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls.Dials
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public static class DialRotationIndicatorPaintModeInfo
    {
        public static string GetDescription(this DialRotationIndicatorPaintMode paintMode)
        {
            switch (paintMode)
            {
                case DialRotationIndicatorPaintMode.WhenSelected:
                    return Resources.DialRotationIndicatorPaintModeWhenSelected;
                case DialRotationIndicatorPaintMode.Always:
                    return Resources.DialRotationIndicatorPaintModeAlways;
                default:
                    // Any other value, including an undefined integer cast to the enum, throws
                    // instead of returning an empty description.
                    throw new ArgumentOutOfRangeException(nameof(paintMode));
            }
        }
    }
}
