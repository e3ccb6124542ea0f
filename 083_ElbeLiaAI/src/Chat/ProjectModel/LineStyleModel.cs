/*
 * Holds a shape's line style: its width and its dash, compound, cap and join types.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class LineStyleModel
    {
        [Description("The line thickness on the shape")]
        public float? LineWidth { get; init; }

        [Description("The line dash type on the shape. If the user asks for 'dot' or 'dotted', use 'RoundDot'.")]
        public DashType? LineDashType { get; init; }

        [Description("The compound line type one the shape")]
        public CompoundType? LineCompoundType { get; init; }

        [Description("The line cap type on the shape")]
        public CapType? LineCapType { get; init; }

        [Description("The line join type on the shape")]
        public JoinType? LineJoinType { get; init; }

        public LineStyleModel()
        {

        }

        /// <summary>
        /// Each of the five values is copied directly from the ILineStyle with no conversion. The
        /// parameterless constructor instead leaves all five null, to be set by an initializer.
        /// </summary>
        public LineStyleModel(ILineStyle lineStyle)
        {
            LineWidth = lineStyle.LineWidth;
            LineDashType = lineStyle.LineDashType;
            LineCompoundType = lineStyle.LineCompoundType;
            LineCapType = lineStyle.LineCapType;
            LineJoinType = lineStyle.LineJoinType;
        }
    }
}
