using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Possible attempts for a quiz
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the ElbeLia assembly
    /// </remarks>
    [LocalizableDescription("ElbeLia.Shapes.InteractionAttemptsInfo, ElbeLia.Story")]
    public enum InteractionAttempts
    {
        /// <summary>
        /// One
        /// </summary>
        [XmlEnum("one")]
        One = 1,

        /// <summary>
        /// Two
        /// </summary>
        [XmlEnum("two")]
        Two = 2,

        /// <summary>
        /// Three
        /// </summary>
        [XmlEnum("three")]
        Three = 3,

        /// <summary>
        /// Four
        /// </summary>
        [XmlEnum("four")]
        Four = 4,

        /// <summary>
        /// Five
        /// </summary>
        [XmlEnum("five")]
        Five = 5,

        /// <summary>
        /// Six
        /// </summary>
        [XmlEnum("six")]
        Six = 6,

        /// <summary>
        /// Seven
        /// </summary>
        [XmlEnum("seven")]
        Seven = 7,

        /// <summary>
        /// Eight
        /// </summary>
        [XmlEnum("eight")]
        Eight = 8,

        /// <summary>
        /// Nine
        /// </summary>
        [XmlEnum("nine")]
        Nine = 9,

        /// <summary>
        /// Ten
        /// </summary>
        [XmlEnum("ten")]
        Ten = 10,

        /// <summary>
        /// Unlimited
        /// </summary>
        [XmlEnum("unlimited")]
        Unlimited = 10000
    }
}
