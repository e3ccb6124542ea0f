/*
 * Turns a legacy property bag of a shape's entrance, exit and emphasis settings into a
 * ShapeAnimationLegacyUpgradedProperties. DeserializeAndUpgrade walks the name/value pairs once
 * and matches each name ordinally against a fixed set. It converts old integer codes through
 * lookup tables into animations, text levels, directions and durations. A default entrance code
 * leaves no animation but sets a flag, so the caller then runs FixLegacyPropertiesForShape, which
 * asks an ILegacyAnimationUpgrader for a shape-specific code. Unknown animation and speed codes
 * are tolerated, while unknown level and direction codes throw.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public class ShapeAnimationLegacyDeserializer
    {
        #region Serialized object property names

        /// <summary>
        /// Names in the current format carry ready animation objects rather than codes. The legacy
        /// names below are matched case-sensitively, so "entranceDuration" and "entrancedirection"
        /// are distinct keys.
        /// </summary>
        private const string EntranceAnimationPropertyName = "entrance";
        private const string ExitAnimationPropertyName = "exit";
        private const string EmphasisAnimationsPropertyName = "emphAnims";

        private const string EntranceAnimationLegacyPropertyName = "entranceanimation";
        private const string EntranceAnimationLevelLegacyPropertyName = "entrancelevel";
        private const string EntranceDurationLegacyPropertyName = "entranceDuration";
        private const string EntranceDirectionLegacyPropertyName = "entrancedirection";
        private const string EntranceSpeedLegacyPropertyName = "entrancespeed";
        private const string ExitAnimationLegacyPropertyName = "exitanimation";
        private const string ExitAnimationLevelLegacyPropertyName = "exitlevel";
        private const string ExitDurationLegacyPropertyName = "exitDuration";
        private const string ExitDirectionLegacyPropertyName = "exitdirection";
        private const string ExitSpeedLegacyPropertyName = "exitspeed";

        #endregion

        #region Entrance and Exit legacy animation codes

        /// <summary>
        /// Code 0 has no entry in the animation table, so it yields a null animation.
        /// DeserializeAndUpgrade records its use so FixLegacyPropertiesForShape can later
        /// substitute a shape-specific code.
        /// </summary>
        public const int DefaultAnimationLegacyCode = 0;

        public const int FadeAnimationLegacyCode = 2;

        public const int GrowShrinkAnimationLegacyCode = 3;

        public const int FlyAnimationLegacyCode = 4;

        public const int SpinAnimationLegacyCode = 5;

        public const int SpinAndGrowAnimationLegacyCode = 6;

        #endregion

        #region Entrance and Exit legacy animation level codes

        private const int NoAnimationLevelLegacyCode = 0;

        private const int AllAtOnceAnimationLevelLegacyCode = 1;

        private const int FirstLevelAnimationLevelLegacyCode = 2;

        #endregion

        #region Entrance and exit legacy animation direction codes

        private const int NoDirectionLegacyCode = 0;

        #endregion

        #region Entrance speed codes

        /// <summary>
        /// Speed codes run from 0, the slowest, to 4, the fastest. Each is paired with one of the
        /// duration constants below through the speed table.
        /// </summary>
        private const int VerySlowEntranceSpeedLegacyCode = 0;

        private const int SlowEntranceSpeedCode = 1;

        private const int MediumEntranceSpeedCode = 2;

        private const int FastEntranceSpeedCode = 3;

        private const int VeryFastEntranceSpeedCode = 4;

        /// <summary>
        /// Durations in milliseconds for the five speeds. For example, speed code 3 becomes 500 ms
        /// and code 0 becomes 4000 ms.
        /// </summary>
        private const int VerySlowSpeedDurationMilliseconds = 4000;

        private const int SlowSpeedDurationSpeedMilliseconds = 1250;

        private const int MediumSpeedDurationMilliseconds = 750;

        private const int FastSpeedDurationMilliseconds = 500;

        private const int VeryFastSpeedDurationMilliseconds = 250;

        #endregion

        /// <summary>
        /// Each entry calls AnimationCreator only when its code is looked up. The Fly entry is the
        /// only one that passes the exit flag through; the others always pass exit false. Codes
        /// missing here, such as 0 and 1, make GetAnimationFromLegacyCode return null.
        /// </summary>
        private readonly Dictionary<int, Func<bool, IShapeAnimation>> legacyCodeToAnimationMap =
            new Dictionary<int, Func<bool, IShapeAnimation>>
                {
                    {
                        FadeAnimationLegacyCode,
                        exit => AnimationCreator.CreateAnimation(ShapeAnimation.Fade, exit: false)
                    },
                    {
                        GrowShrinkAnimationLegacyCode,
                        exit => AnimationCreator.CreateAnimation(ShapeAnimation.GrowShrink, exit: false)
                    },
                    {
                        FlyAnimationLegacyCode,
                        exit => AnimationCreator.CreateAnimation(ShapeAnimation.Fly, exit)
                    },
                    {
                        SpinAnimationLegacyCode,
                        exit => AnimationCreator.CreateAnimation(ShapeAnimation.SpinAndGrow, exit: false)
                    },
                    {
                        SpinAndGrowAnimationLegacyCode,
                        exit => AnimationCreator.CreateAnimation(ShapeAnimation.SpinAndGrow, exit: false)
                    }
                };

        /// <summary>
        /// Codes 0 and 1 both map to AnimateLevelNone; any other code throws when looked up.
        /// </summary>
        private readonly Dictionary<int, AnimateByLevel> legacyCodeToAnimationLevelMap =
            new Dictionary<int, AnimateByLevel>
            {
                { NoAnimationLevelLegacyCode, AnimateByLevel.AnimateLevelNone },
                { AllAtOnceAnimationLevelLegacyCode, AnimateByLevel.AnimateLevelNone },
                { FirstLevelAnimationLevelLegacyCode, AnimateByLevel.AnimateTextByFirstLevel }
            };

        /// <summary>
        /// Direction codes combine horizontal and vertical parts, so a diagonal is the sum of its
        /// two sides, for example 1 plus 8 gives 9 for DownLeft.
        /// </summary>
        private readonly Dictionary<int, Direction> legacyCodeToDirectionMap = new Dictionary<int, Direction>
                                                                                   {
                                                                                       { NoDirectionLegacyCode, Direction.None },

                                                                                       { 1, Direction.Left },
                                                                                       { 4, Direction.Up },
                                                                                       { 2, Direction.Right },
                                                                                       { 8, Direction.Down },

                                                                                       { 9, Direction.DownLeft },
                                                                                       { 10, Direction.DownRight },
                                                                                       { 5, Direction.UpLeft },
                                                                                       { 6, Direction.UpRight }
                                                                                   };

        /// <summary>
        /// Shared by all instances and read by the static GetSpeedDurationFromLegacyCode. Its
        /// Medium entry, 750 ms, also serves as the fallback for codes not listed.
        /// </summary>
        private static readonly Dictionary<int, int> legacyCodeToAnimationSpeedMillisecondsMap = new Dictionary<int, int>
                                                                                                     {
                                                                                                         { VerySlowEntranceSpeedLegacyCode, VerySlowSpeedDurationMilliseconds },
                                                                                                         { SlowEntranceSpeedCode, SlowSpeedDurationSpeedMilliseconds },
                                                                                                         { MediumEntranceSpeedCode, MediumSpeedDurationMilliseconds },
                                                                                                         { FastEntranceSpeedCode, FastSpeedDurationMilliseconds },
                                                                                                         { VeryFastEntranceSpeedCode, VeryFastSpeedDurationMilliseconds }
                                                                                                     };

        /// <summary>
        /// Returns a new result object on each call. Properties absent from the input stay null, or
        /// false for the flag, and names matched by no branch are ignored. Entries are visited in
        /// input order and later assignments overwrite earlier ones, so the result can depend on
        /// that order.
        /// </summary>
        public ShapeAnimationLegacyUpgradedProperties DeserializeAndUpgrade(
            IEnumerable<KeyValuePair<string, object>> serializedProperties,
            IFormatterConverter converter)
        {
            var upgradedProperties = new ShapeAnimationLegacyUpgradedProperties();

            foreach (var serializedProperty in serializedProperties)
            {
                // Each branch ends with continue, so at most one branch handles an entry. The
                // comparison is ordinal and case-sensitive.
                if (serializedProperty.Key.Equals(
                        EntranceAnimationPropertyName,
                        StringComparison.Ordinal))
                {
                    // Current-format values are cast directly to IShapeAnimation; a value of
                    // another type throws InvalidCastException.
                    upgradedProperties.EntranceAnimation =
                        (IShapeAnimation)serializedProperty.Value;
                    continue;
                }

                if (serializedProperty.Key.Equals(
                        ExitAnimationPropertyName,
                        StringComparison.Ordinal))
                {
                    upgradedProperties.ExitAnimation =
                        (IShapeAnimation)serializedProperty.Value;
                    continue;
                }

                if (serializedProperty.Key.Equals(
                        EntranceAnimationLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    // Legacy values are unboxed as int, so a value that is not a boxed int throws
                    // InvalidCastException before any lookup.
                    var legacyCode = (int)serializedProperty.Value;
                    upgradedProperties.EntranceAnimation =
                        GetAnimationFromLegacyCode(legacyCode, false);

                    // The flag is set from the raw code, not from the lookup result. Code 0 gives
                    // a null animation and true here, while an unmapped code such as 1 gives null
                    // and false, so only code 0 qualifies for the later per-shape fix. A later
                    // "entrance" entry can replace the animation without clearing this flag.
                    upgradedProperties.UsedDefaultLegacyEntranceAnimationCode =
                        legacyCode == DefaultAnimationLegacyCode;

                    continue;
                }

                if (serializedProperty.Key.Equals(
                        ExitAnimationLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    // Exit has no default-code flag, so an exit code of 0 simply leaves
                    // ExitAnimation null.
                    upgradedProperties.ExitAnimation =
                        GetAnimationFromLegacyCode((int)serializedProperty.Value, true);
                    continue;
                }

                // Level codes outside 0 to 2 throw ArgumentOutOfRangeException, which ends the
                // whole deserialization.
                if (serializedProperty.Key.Equals(
                        EntranceAnimationLevelLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    upgradedProperties.LegacyEntranceAnimationLevel =
                        GetAnimationLevelFromLegacyCode((int)serializedProperty.Value);
                    continue;
                }

                if (serializedProperty.Key.Equals(
                        ExitAnimationLevelLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    upgradedProperties.LegacyExitAnimationLevel =
                        GetAnimationLevelFromLegacyCode((int)serializedProperty.Value);
                    continue;
                }

                if (serializedProperty.Key.Equals(
                        EntranceDurationLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    // Duration values go through the formatter converter rather than a cast, so
                    // the accepted input types depend on that converter.
                    upgradedProperties.LegacyEntranceDuration =
                        GetDurationTimeSpan(serializedProperty.Value, converter);
                    continue;
                }

                if (serializedProperty.Key.Equals(
                        ExitDurationLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    upgradedProperties.LegacyExitDuration =
                        GetDurationTimeSpan(serializedProperty.Value, converter);
                    continue;
                }

                // An unlisted direction code, such as 3 (Left plus Right), throws
                // ArgumentOutOfRangeException.
                if (serializedProperty.Key.Equals(
                        EntranceDirectionLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    upgradedProperties.LegacyEntranceDirection =
                        GetDirectionFromLegacyCode((int)serializedProperty.Value);
                    continue;
                }

                if (serializedProperty.Key.Equals(
                        ExitDirectionLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    upgradedProperties.LegacyExitDirection =
                        GetDirectionFromLegacyCode((int)serializedProperty.Value);
                    continue;
                }

                if (serializedProperty.Key.Equals(
                        EntranceSpeedLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    // Speed writes the same property as the entrance duration, so whichever of the
                    // two names comes later in the input wins. For example, a duration of 2 s
                    // followed by speed code 4 leaves 250 ms.
                    upgradedProperties.LegacyEntranceDuration =
                        GetSpeedDurationFromLegacyCode((int)serializedProperty.Value);
                    continue;
                }

                if (serializedProperty.Key.Equals(
                        ExitSpeedLegacyPropertyName,
                        StringComparison.Ordinal))
                {
                    upgradedProperties.LegacyExitDuration =
                        GetSpeedDurationFromLegacyCode((int)serializedProperty.Value);
                    continue;
                }

                // The last branch needs no continue. Its value is cast to EmphasisAnimations, and
                // a value of another type throws.
                if (serializedProperty.Key.Equals(
                        EmphasisAnimationsPropertyName,
                        StringComparison.Ordinal))
                {
                    upgradedProperties.EmphasisAnimations = (EmphasisAnimations)serializedProperty.Value;
                }
            }

            return upgradedProperties;
        }

        /// <summary>
        /// Must run after DeserializeAndUpgrade, on its result, which it changes in place. It acts
        /// only when the default entrance code was seen and no animation has been set since, for
        /// example by a later "entrance" entry.
        /// </summary>
        public void FixLegacyPropertiesForShape(
            ShapeAnimationLegacyUpgradedProperties properties,
            IShape shape,
            ILegacyAnimationUpgrader animationUpgrader)
        {
            if (!properties.UsedDefaultLegacyEntranceAnimationCode ||
                properties.EntranceAnimation != null)
            {
                return;
            }

            // The upgrader picks the replacement code from the shape. The code goes through the
            // same table, so a code not in the table leaves EntranceAnimation null again.
            var updatedAnimationCode = animationUpgrader
                .GetFixedDefaultLegacyEntranceAnimationCodeForShape(shape);

            properties.EntranceAnimation = GetAnimationFromLegacyCode(updatedAnimationCode, false);
        }

        /// <summary>
        /// Returns null for unmapped codes instead of throwing, so unknown animation codes lead to
        /// no animation. The exit flag matters only for table entries that pass it on.
        /// </summary>
        private IShapeAnimation GetAnimationFromLegacyCode(int legacyCode, bool exit)
        {
            Func<bool, IShapeAnimation> animationFunction;
            if (!legacyCodeToAnimationMap.TryGetValue(legacyCode, out animationFunction))
            {
                return null;
            }

            return animationFunction(exit);
        }

        /// <summary>
        /// Unlike the animation lookup, unmapped level codes throw here. For example, code 2 gives
        /// AnimateTextByFirstLevel and code 1 gives AnimateLevelNone.
        /// </summary>
        private AnimateByLevel GetAnimationLevelFromLegacyCode(int legacyCode)
        {
            AnimateByLevel animationLevel;
            if (!legacyCodeToAnimationLevelMap.TryGetValue(legacyCode, out animationLevel))
            {
                throw new ArgumentOutOfRangeException();
            }

            return animationLevel;
        }

        private TimeSpan GetDurationTimeSpan(object serializedValue, IFormatterConverter converter)
        {
            return (TimeSpan)converter.Convert(serializedValue, typeof(TimeSpan));
        }

        /// <summary>
        /// Valid codes are 0, the four sides 1, 2, 4 and 8, and the four diagonal sums 5, 6, 9 and
        /// 10. Any other value throws.
        /// </summary>
        private Direction GetDirectionFromLegacyCode(int legacyCode)
        {
            Direction direction;
            if (!legacyCodeToDirectionMap.TryGetValue(legacyCode, out direction))
            {
                throw new ArgumentOutOfRangeException();
            }

            return direction;
        }

        /// <summary>
        /// Never throws for an unknown code, because it falls back to the Medium entry. For
        /// example, code 7 gives 750 ms, just like code 2.
        /// </summary>
        private static TimeSpan GetSpeedDurationFromLegacyCode(int legacyCode)
        {
            int speedDurationMilliseconds;
            if (!legacyCodeToAnimationSpeedMillisecondsMap.TryGetValue(
                    legacyCode,
                    out speedDurationMilliseconds))
            {
                speedDurationMilliseconds = legacyCodeToAnimationSpeedMillisecondsMap[MediumEntranceSpeedCode];
            }

            return TimeSpan.FromMilliseconds(speedDurationMilliseconds);
        }
    }
}
