using Zaldaren.Attributes;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Defines the built-in reflection effect styles that can be applied to PowerPoint pictures and media.
    /// </summary>
    [LocalizableDescription(typeof(ReflectionTypeInfo))]
    public enum ReflectionType
    {
        /// <summary>
        /// Uses the application's default reflection behavior.
        /// </summary>
        [XmlEnum("def")]
        Default = 0,

        /// <summary>
        /// Uses a custom reflection configuration.
        /// </summary>
        [XmlEnum("cust")]
        Custom = 1,

        /// <summary>
        /// Applies no reflection effect.
        /// </summary>
        [XmlEnum("none")]
        None = 2,

        /// <summary>
        /// Applies a tight reflection with no spacing after the image or media.
        /// </summary>
        [XmlEnum("tight")]
        [Reflection(ReflectionSpreadType.Tight, 0)]
        Tight = 3,

        /// <summary>
        /// Applies a half-size reflection with no spacing after the image or media.
        /// </summary>
        [XmlEnum("half")]
        [Reflection(ReflectionSpreadType.Half, 0)]
        Half = 4,

        /// <summary>
        /// Applies a full reflection with no spacing after the image or media.
        /// </summary>
        [XmlEnum("full")]
        [Reflection(ReflectionSpreadType.Full, 0)]
        Full = 5,

        /// <summary>
        /// Applies a tight reflection with 5 points of spacing after the image or media.
        /// </summary>
        [XmlEnum("tigh5")]
        [Reflection(ReflectionSpreadType.Tight, 5)]
        Tight5 = 6,

        /// <summary>
        /// Applies a half-size reflection with 5 points of spacing after the image or media.
        /// </summary>
        [XmlEnum("half5")]
        [Reflection(ReflectionSpreadType.Half, 5)]
        Half5 = 7,

        /// <summary>
        /// Applies a full reflection with 5 points of spacing after the image or media.
        /// </summary>
        [XmlEnum("full5")]
        [Reflection(ReflectionSpreadType.Full, 5)]
        Full5 = 8,

        /// <summary>
        /// Applies a tight reflection with 10 points of spacing after the image or media.
        /// </summary>
        [XmlEnum("tight10")]
        [Reflection(ReflectionSpreadType.Tight, 10)]
        Tight10 = 9,

        /// <summary>
        /// Applies a half-size reflection with 10 points of spacing after the image or media.
        /// </summary>
        [XmlEnum("half10")]
        [Reflection(ReflectionSpreadType.Half, 10)]
        Half10 = 10,

        /// <summary>
        /// Applies a full reflection with 10 points of spacing after the image or media.
        /// </summary>
        [XmlEnum("full10")]
        [Reflection(ReflectionSpreadType.Full, 10)]
        Full10 = 11
    }
}
