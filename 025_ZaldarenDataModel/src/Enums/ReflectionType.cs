using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the reflections for a shape.
    /// </summary>
    [LocalizableDescription(typeof(ReflectionTypeInfo))]
    public enum ReflectionType
    {
        /// <summary>
        /// Default reflection.
        /// </summary>
        [XmlEnum("def")]
        Default,

        /// <summary>
        /// Custom reflection.
        /// </summary>
        [XmlEnum("cust")]
        Custom,

        /// <summary>
        /// No reflection.
        /// </summary>
        [XmlEnum("none")]
        None,

        /// <summary>
        /// Tight reflection with 0px offset.
        /// </summary>
        [XmlEnum("tight")]
        [Reflection(ReflectionSpreadType.Tight, 0)]
        Tight,

        /// <summary>
        /// Half reflection with 0px offset.
        /// </summary>
        [XmlEnum("half")]
        [Reflection(ReflectionSpreadType.Half, 0)]
        Half,

        /// <summary>
        /// Full reflection with 0px offset.
        /// </summary>
        [XmlEnum("full")]
        [Reflection(ReflectionSpreadType.Full, 0)]
        Full,

        /// <summary>
        /// Tight reflection with 5px offset.
        /// </summary>
        [XmlEnum("tigh5")]
        [Reflection(ReflectionSpreadType.Tight, 5)]
        Tight5,

        /// <summary>
        /// Half reflection with 5px offset.
        /// </summary>
        [XmlEnum("half5")]
        [Reflection(ReflectionSpreadType.Half, 5)]
        Half5,

        /// <summary>
        /// Full reflection with 5px offset.
        /// </summary>
        [XmlEnum("full5")]
        [Reflection(ReflectionSpreadType.Full, 5)]
        Full5,

        /// <summary>
        /// Tight reflection with 10px offset.
        /// </summary>
        [XmlEnum("tight10")]
        [Reflection(ReflectionSpreadType.Tight, 10)]
        Tight10,

        /// <summary>
        /// Half reflection with 10px offset.
        /// </summary>
        [XmlEnum("half10")]
        [Reflection(ReflectionSpreadType.Half, 10)]
        Half10,

        /// <summary>
        /// Full reflection with 10px offset.
        /// </summary>
        [XmlEnum("full10")]
        [Reflection(ReflectionSpreadType.Full, 10)]
        Full10
    }
}
