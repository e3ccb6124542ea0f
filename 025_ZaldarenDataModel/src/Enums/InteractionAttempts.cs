/*
 * Attempt limits whose numeric values equal the count they name, so casting a member to int yields
 * the limit directly.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("ElbeLia.Shapes.InteractionAttemptsInfo, ElbeLia.Story")]
    public enum InteractionAttempts
    {
        /// <summary>
        /// No member is 0, so default(InteractionAttempts) has no name; Unlimited is 10000, far
        /// above Ten.
        /// </summary>
        [XmlEnum("one")]
        One = 1,
        [XmlEnum("two")]
        Two = 2,
        [XmlEnum("three")]
        Three = 3,
        [XmlEnum("four")]
        Four = 4,
        [XmlEnum("five")]
        Five = 5,
        [XmlEnum("six")]
        Six = 6,
        [XmlEnum("seven")]
        Seven = 7,
        [XmlEnum("eight")]
        Eight = 8,
        [XmlEnum("nine")]
        Nine = 9,
        [XmlEnum("ten")]
        Ten = 10,
        [XmlEnum("unlimited")]
        Unlimited = 10000
    }
}
