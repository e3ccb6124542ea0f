/*
 * Derives numbers and localized text from ReflectionType values. Member names combine a size
 * (Tight, Half, Full) with an optional offset suffix (none, 5 or 10): GetOffset reads the suffix,
 * GetSpreadPercent gives a percentage that grows with size and slightly with offset, and
 * GetDescription returns display text. The two numeric methods handle only those nine sized
 * members and throw NotImplementedException for anything else, including Default, Custom and None,
 * while GetDescription also covers those three.
 */
using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    ///     Provides the various information for the <see cref="ReflectionType" />
    ///     enumeration.
    /// </summary>
    public static class ReflectionTypeInfo
    {
        /// <summary>
        ///     Gets the offset of the reflection.
        /// </summary>
        /// <param name="reflectionType">The reflection type.</param>
        /// <returns>Returns the offset of the reflection.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        internal static Int32 GetOffset(this ReflectionType reflectionType)
        {
            // Offset depends only on the suffix, never on size: Tight, Half and Full give 0, the 5
            // variants 5, the 10 variants 10.
            switch (reflectionType)
            {
                case ReflectionType.Tight:
                    return 0;

                case ReflectionType.Half:
                    return 0;

                case ReflectionType.Full:
                    return 0;

                case ReflectionType.Tight5:
                    return 5;

                case ReflectionType.Half5:
                    return 5;

                case ReflectionType.Full5:
                    return 5;

                case ReflectionType.Tight10:
                    return 10;

                case ReflectionType.Half10:
                    return 10;

                case ReflectionType.Full10:
                    return 10;

                // Default, Custom and None land here, so callers must rule them out before asking
                // for an offset.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        ///     Gets the spread percentage of the reflection.
        /// </summary>
        /// <param name="reflectionType">The reflection type.</param>
        /// <returns>Returns the spread percentage of the reflection.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public static Int32 GetSpreadPercent(this ReflectionType reflectionType)
        {
            // Spread comes from a fixed table, not a formula: Tight runs 35, 39, 40; Half 55, 56,
            // 56; Full 90, 90, 92 across offsets 0, 5 and 10.
            switch (reflectionType)
            {
                case ReflectionType.Tight:
                    return 35;

                case ReflectionType.Tight5:
                    return 39;

                case ReflectionType.Tight10:
                    return 40;

                case ReflectionType.Half:
                    return 55;

                case ReflectionType.Half5:
                    return 56;

                case ReflectionType.Half10:
                    return 56;

                case ReflectionType.Full:
                    return 90;

                case ReflectionType.Full5:
                    return 90;

                case ReflectionType.Full10:
                    return 92;

                // Same rule as GetOffset: only the nine sized members return a number.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        ///     Gets a description for the reflection type.
        /// </summary>
        /// <param name="reflectionType">The reflection type.</param>
        /// <returns>The description.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">reflectionType</exception>
        public static String GetDescription(this ReflectionType reflectionType)
        {
            // Covers all twelve listed members, so Default, Custom and None get text here instead
            // of an exception.
            switch (reflectionType)
            {
                // Default and Custom give String.Empty, but None gets real text, NoReflection.
                case Zaldaren.DataModel.Enums.ReflectionType.Default:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.ReflectionType.Custom:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.ReflectionType.None:
                    return Resources.NoReflection;

                case Zaldaren.DataModel.Enums.ReflectionType.Tight:
                    return Resources.TightReflectionTouching;

                case Zaldaren.DataModel.Enums.ReflectionType.Half:
                    return Resources.HalfReflectionTouching;

                case Zaldaren.DataModel.Enums.ReflectionType.Full:
                    return Resources.FullReflectionTouching;

                case Zaldaren.DataModel.Enums.ReflectionType.Tight5:
                    return Resources.TightReflection5PxOffset;

                case Zaldaren.DataModel.Enums.ReflectionType.Half5:
                    return Resources.HalfReflection5PxOffset;

                case Zaldaren.DataModel.Enums.ReflectionType.Full5:
                    return Resources.FullReflection5PxOffset;

                case Zaldaren.DataModel.Enums.ReflectionType.Tight10:
                    return Resources.TightReflection10PxOffset;

                case Zaldaren.DataModel.Enums.ReflectionType.Half10:
                    return Resources.HalfReflection10PxOffset;

                case Zaldaren.DataModel.Enums.ReflectionType.Full10:
                    return Resources.FullReflection10PxOffset;
            }
            // Unlisted values throw ArgumentOutOfRangeException here, a different exception type
            // from the NotImplementedException the numeric methods raise.
            throw new ArgumentOutOfRangeException("reflectionType");
        }
    }
}
