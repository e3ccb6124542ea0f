using System;

namespace Zaldaren.SwfSource.Tags.Actions
{
    /// <summary>
    /// Holds two positions and returns their difference as a signed 16-bit jump offset.
    /// </summary>
    public sealed class OffsetMarker
    {
        public int Start = 0;

        public int End = 0;

        public bool Reverse = false;

        public Int16 GetOffset()
        {
            // With Start 10 and End 4, Reverse gives 6; otherwise the result is -6.
            return Reverse ? (Int16)(Start - End) : (Int16)(End - Start);
        }
    }
}
