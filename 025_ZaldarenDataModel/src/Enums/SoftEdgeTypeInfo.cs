/*
 * Extension that maps each SoftEdgeType to a label from Resources, one per pixel size from 1 to 67
 * plus one for None.
 */
namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;
    using System;

    public static class SoftEdgeTypeInfo
    {
        public static string GetDescription(this SoftEdgeType softEdge)
        {
            // Default and Custom both give an empty string rather than a label; any value without
            // a case, such as an integer cast to SoftEdgeType, falls through to the
            // ArgumentOutOfRangeException below.
            switch (softEdge)
            {
                case SoftEdgeType.Default:
                    return string.Empty;
                case SoftEdgeType.Custom:
                    return string.Empty;
                case SoftEdgeType.None:
                    return Resources.NoSoftEdges;
                case SoftEdgeType.Soft1Px:
                    return Resources.SoftEdgeOnePixel;
                case SoftEdgeType.Soft3Px:
                    return Resources.SoftEdgeThreePixel;
                case SoftEdgeType.Soft7Px:
                    return Resources.SoftEdgeSevenPixel;
                case SoftEdgeType.Soft13Px:
                    return Resources.SoftEdgeThirteenPixel;
                case SoftEdgeType.Soft33Px:
                    return Resources.SoftEdgeThirtyThreePixel;
                case SoftEdgeType.Soft67Px:
                    return Resources.SoftEdgeSixtySevenPixel;
            }

            throw new ArgumentOutOfRangeException("softEdge");
        }
    }
}
