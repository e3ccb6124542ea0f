using Enums = Zaldaren.Enums;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using System;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    /// <summary>
    /// Represents the appearance of an object, shape, or UI element.
    /// </summary>
    /// <remarks>
    /// This model encapsulates visual properties such as fill and line types,
    /// color settings, transparency, and line styles. Each property is designed
    /// to map to its corresponding power point drawing object through proper
    /// serialization. Only the <see cref="FillType"/> and <see cref="LineType"/> properties are required when setting the appearance of a shape, all other properties are optional.
    /// </remarks>
    internal sealed class AppearanceModel
    {

        [Description("The type of fill")]
        public FillType? FillType { get; init; }

        [Description("The type of line")]
        public LineType? LineType { get; init; }

        [Description("The solid fill color if the FillType is Solid")]
        public ThemeColorModel? SolidFill { get; init; }

        [Description("The solid line color if the LineType is Solid")]
        public ThemeColorModel? SolidLine { get; init; }

        [Description("The gradient fill if the FillType is Gradient")]
        public GradientFillModel? GradientFill { get; init; }

        [Description("The solid fill transparency if the FillType is Solid. Value is a number between 0 and 100 that represents a percentage, with 0 being completely opaque and 100 being completely transparent.")]
        public float? SolidFillTransparency { get; init; }

        [Description("The solid line transparency if the LineType is Solid. Value is a number between 0 and 100 that represents a percentage, with 0 being completely opaque and 100 being completely transparent.")]
        public float? SolidLineTransparency { get; init; }

        [Description("The line style")]
        public LineStyleModel? LineStyle { get; init; }

        public AppearanceModel()
        {

        }

        /// <summary>
        /// Reads the stored appearance, filling only the colour and gradient fields that match the
        /// current fill and line types.
        /// </summary>
        public AppearanceModel(IAppearance appearance, DrawingTheme drawingTheme)
        {
            FillType = appearance.FillType;
            LineType = appearance.LineType;
            // A solid fill with no colour gives a null SolidFill rather than failing.
            SolidFill = appearance.FillType == Enums.FillType.Solid ? GetThemeColor(appearance.SolidFill?.Color, drawingTheme) : null;
            SolidLine = appearance.LineType == Enums.LineType.Solid ? GetThemeColor(appearance.SolidLine?.Color, drawingTheme) : null;
            // Other fill types leave GradientFill null, so an unused gradient is never sent.
            GradientFill = appearance.FillType == Enums.FillType.Gradient ? new GradientFillModel(appearance.GradientFill, drawingTheme) : null;

            if (appearance.FillType == Enums.FillType.Solid && appearance.SolidFill != null)
            {
                // Alpha is stored on a 0 to 100000 scale and turned into a whole transparency
                // percentage, e.g. A = 75000 gives 100 - 75 = 25.
                SolidFillTransparency = (float)Math.Round(100 - appearance.SolidFill.Color.A / 100000.0f * 100f);
            }

            if (appearance.LineType == Enums.LineType.Solid && appearance.SolidLine != null)
            {
                // Same conversion as the fill: A = 100000 gives 0, fully opaque.
                SolidLineTransparency = (float)Math.Round(100 - appearance.SolidLine.Color.A / 100000.0f * 100f);
            }

            // Line style is always filled, whatever the line type.
            LineStyle = new LineStyleModel(appearance.LineStyle);

        }

        private ThemeColorModel? GetThemeColor(Zaldaren.Design.ThemeColor? themeColor, DrawingTheme drawingTheme)
        {
            return themeColor.HasValue ? new ThemeColorModel(themeColor.Value, drawingTheme) : null;
        }
    }
}
