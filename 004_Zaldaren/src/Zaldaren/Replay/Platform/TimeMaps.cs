/*
 * Builds TimeMap delegates that convert one RationalTime into another. Each delegate is the Map
 * method of a small private mapping object. Offset and Linear shift and scale time, HoldFrame
 * inserts a frozen stretch, and Compound chains two maps so that the output of the first feeds the
 * second.
 */
using System.Linq;

namespace Zaldaren.Replay.Platform
{
    internal static class TimeMaps
    {
        #region Methods

        #region Public Methods

        /// <summary>
        /// Creates a compound mapping, in the specified order.
        /// </summary>
        public static TimeMap Compound(TimeMap first, TimeMap second)
        {
            // A null map acts as identity here, so chaining with null returns the other map
            // unchanged; passing two nulls gives null.
            if (first == null)
                return second;

            if (second == null)
                return first;

            return new TimeMap(new CompoundMapping(first, second).Map);
        }

        /// <summary>
        /// A linear scaling and translation of the range.
        /// </summary>
        public static TimeMap Linear(RationalTime offset, Rational scale)
        {
            return new TimeMap(new LinearMapping(offset, scale).Map);
        }

        /// <summary>
        /// A translation from item time to media time.
        /// </summary>
        public static TimeMap Offset(RationalTime itemBegin, RationalTime mediaBegin)
        {
            // Example: an item placed at 10 whose media starts at 4 gives offset -6, so item time
            // 12 maps to media time 6.
            return new TimeMap(new LinearMapping(mediaBegin - itemBegin, Rational.One).Map);
        }

        /// <summary>
        /// Extends <c>sourceDuration</c> to <c>targetDuration</c> by holding the frame at <c>holdFrame</c>.
        /// </summary>
        public static TimeMap HoldFrame(RationalTime sourceDuration, RationalTime targetDuration, RationalTime holdFrame)
        {
            // Here scale is the extra time to fill, not a ratio; the hold range starts at
            // holdFrame and lasts that long.
            var scale = targetDuration - sourceDuration;
            return new TimeMap(new HoldFrameMapping(RationalTimeRange.FromBeginDuration(holdFrame, scale)).Map);
        }
        #endregion Public Methods
        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Compound mapping in a specified order.
        /// </summary>
        class CompoundMapping
        {
            #region Fields
            #region Private Fields

            private TimeMap first;
            private TimeMap second;
            #endregion Private Fields
            #endregion Fields

            #region Constructors

            public CompoundMapping(TimeMap first, TimeMap second)
            {
                this.first = first;
                this.second = second;
            }
            #endregion Constructors

            #region Methods
            #region Public Methods

            /// <summary>
            /// first is applied before second, so swapping them changes the result whenever the two
            /// maps do not commute.
            /// </summary>
            public RationalTime Map(RationalTime value)
            {
                var transformed = first(value);
                return second(transformed);
            }
            #endregion Public Methods
            #endregion Methods
        }

        /// <summary>
        /// Linear scale and translate.
        /// </summary>
        class LinearMapping
        {
            #region Fields
            #region Private Fields

            private RationalTime offset;
            private Rational scale;
            #endregion Private Fields
            #endregion Fields

            #region Constructors

            public LinearMapping(RationalTime offset, Rational scale)
            {
                this.offset = offset;
                this.scale = scale;
            }
            #endregion Constructors

            #region Methods
            #region Public Methods

            public RationalTime Map(RationalTime value)
            {
                // Scaling happens before the offset is added, so offset is measured in output
                // time.
                return value * scale + offset;
            }
            #endregion Public Methods
            #endregion Methods
        }

        /// <summary>
        /// HoldFrame translate.
        /// </summary>
        class HoldFrameMapping
        {
            #region Fields
            #region Private Fields

            private RationalTimeRange holdRange;
            #endregion Private Fields
            #endregion Fields

            #region Constructors

            public HoldFrameMapping(RationalTimeRange holdRange)
            {
                this.holdRange = holdRange;
            }
            #endregion Constructors

            #region Methods
            #region Public Methods

            /// <summary>
            /// Maps stretched time back to source time. Example: with holdRange starting at 5 and
            /// lasting 4 (end 9), 3 stays 3, 7 and 9 both map to 5, and 12 maps to 8. The stretched
            /// end, 14, therefore lands on the source end, 10.
            /// </summary>
            public RationalTime Map(RationalTime value)
            {
                if (value <= holdRange.Begin)
                    return value;

                // End is inclusive, so the last held instant still returns Begin.
                if (value <= holdRange.End)
                    return holdRange.Begin;

                return value - holdRange.Duration;
            }
            #endregion Public Methods
            #endregion Methods
        }
        #endregion Nested Types
    }
}
