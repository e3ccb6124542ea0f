using Zaldaren.Design;
using Zaldaren.Drawing.Theme;
using System;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    /// <summary>
    /// One stop of a gradient fill as the assistant reads and writes it; null fields are unset.
    /// </summary>
    internal sealed class GradientStopModel
    {
        [Description("The position of the stop along the gradient, from 0 to 100000")]
        public int? Position { get; init; }

        [Description("The color of the stop")]
        public ThemeColorModel? Color { get; init; }

        [Description("The transparency of the stop's color in percent, from 0 (opaque) to 100 (clear)")]
        public float? Transparency { get; init; }

        public GradientStopModel()
        {

        }

        public GradientStopModel(IGradientStop stop, DrawingTheme drawingTheme)
        {
            Position = stop.Position;
            Color = new ThemeColorModel(stop.Color, drawingTheme);
            Transparency = (float)Math.Round(100 - stop.Color.A / 100000.0f * 100f);
        }
    }
}
