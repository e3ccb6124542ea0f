/*
 * Maps the two supported flow directions one for one onto DirectWrite reading directions; any
 * other value throws ArgumentOutOfRangeException naming the parameter.
 */
using System;
using EA = Zaldaren.Enums;
using DW = SharpDX.DirectWrite;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal static class FlowDirectionExtensions
    {
        public static DW.ReadingDirection ToReadingDirection(this EA.FlowDirection flowDirection)
        {
            switch (flowDirection)
            {
                case EA.FlowDirection.LeftToRight:
                    return DW.ReadingDirection.LeftToRight;
                case EA.FlowDirection.RightToLeft:
                    return DW.ReadingDirection.RightToLeft;
                default:
                    throw new ArgumentOutOfRangeException(nameof(flowDirection));
            }
        }
    }
}
