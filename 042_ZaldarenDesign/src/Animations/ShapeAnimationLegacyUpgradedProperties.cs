/*
 * Holds the outcome of ShapeAnimationLegacyDeserializer.DeserializeAndUpgrade: the entrance and
 * exit animations with their legacy level, duration and direction, plus emphasis animations. A
 * null value means the input had no entry for it, or its code mapped to nothing.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public class ShapeAnimationLegacyUpgradedProperties
    {
        public IShapeAnimation EntranceAnimation { get; set; }

        public AnimateByLevel? LegacyEntranceAnimationLevel { get; set; }

        public TimeSpan? LegacyEntranceDuration { get; set; }

        public Direction? LegacyEntranceDirection { get; set; }

        public IShapeAnimation ExitAnimation { get; set; }

        public AnimateByLevel? LegacyExitAnimationLevel { get; set; }

        public TimeSpan? LegacyExitDuration { get; set; }

        public Direction? LegacyExitDirection { get; set; }

        /// <summary>
        /// True only when the legacy entrance code was 0. FixLegacyPropertiesForShape reads it to
        /// decide whether to fill EntranceAnimation.
        /// </summary>
        public bool UsedDefaultLegacyEntranceAnimationCode { get; set; }

        internal EmphasisAnimations EmphasisAnimations { get; set; }
    }
}
