using Zaldaren.Design;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    /// <summary>
    /// A shape's rounded corners as the assistant reads and writes them: radii in pixels, or in percent
    /// when <see cref="UsePercentages"/> is set (the shape stores percentages as fractions); null fields
    /// are unset. <see cref="All"/> wins over the single corners.
    /// </summary>
    internal sealed class RoundedCornersModel
    {
        [Description("True when the corner radii are percentages of the shape's shorter side, false when they are pixels")]
        public bool UsePercentages { get; init; }

        [Description("The radius of all four corners; when set, the single corner radii are ignored")]
        public float? All { get; init; }

        [Description("The radius of the top left corner")]
        public float? TopLeft { get; init; }

        [Description("The radius of the top right corner")]
        public float? TopRight { get; init; }

        [Description("The radius of the bottom left corner")]
        public float? BottomLeft { get; init; }

        [Description("The radius of the bottom right corner")]
        public float? BottomRight { get; init; }

        public RoundedCornersModel()
        {

        }

        public RoundedCornersModel(RoundedCorners roundedCorners)
        {
            UsePercentages = roundedCorners.UsePercentages;
            float scale = UsePercentages ? 100f : 1f;
            bool same = roundedCorners.RadiusTopLeft == roundedCorners.RadiusTopRight
                && roundedCorners.RadiusTopLeft == roundedCorners.RadiusBottomLeft
                && roundedCorners.RadiusTopLeft == roundedCorners.RadiusBottomRight;
            if (same)
            {
                All = roundedCorners.RadiusTopLeft * scale;
                return;
            }

            TopLeft = roundedCorners.RadiusTopLeft * scale;
            TopRight = roundedCorners.RadiusTopRight * scale;
            BottomLeft = roundedCorners.RadiusBottomLeft * scale;
            BottomRight = roundedCorners.RadiusBottomRight * scale;
        }
    }
}
