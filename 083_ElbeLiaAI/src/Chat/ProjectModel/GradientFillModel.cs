/*
 * Copies a gradient fill into a model holding its type, angle and stops. Each stop becomes a
 * GradientStopModel resolved against the same drawing theme.
 */
using Zaldaren.DataModel.Design.Appearance.Gradient;
using Zaldaren.Design;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using System;
using System.ComponentModel;
using System.Linq;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class GradientFillModel
    {
        [Description("The type of gradient. Allowed values: Linear, Radial")]
        public GradientType? Type { get; init; }

        [Description("The angle of the gradient in degrees. Only applies to Linear gradients.")]
        public float? Angle { get; init; }

        [Description("The gradient stops")]
        public GradientStopModel[]? Stops { get; init; }

        public GradientFillModel()
        {

        }

        public GradientFillModel(IGradient gradient, DrawingTheme drawingTheme)
        {
            // Only Linear and Radial pass through unchanged; any other gradient type is reported
            // as Linear. The angle is copied as it is, even for radial gradients.
            var gradientType = gradient.Type switch
            {
                GradientType.Linear => GradientType.Linear,
                GradientType.Radial => GradientType.Radial,
                _ => GradientType.Linear
            };

            Type = gradientType;
            Angle = gradient.Angle;
            // A null stop list leaves Stops null rather than an empty array.
            if (gradient.Stops != null)
            {
                Stops = gradient.Stops.Select(s => new GradientStopModel(s, drawingTheme)).ToArray();
            }

        }

    }
}
