using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// The type of message slide type used.
    /// APJS API reference.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the ElbeLia assembly
    /// </remarks>
    [LocalizableDescription("ElbeLia.MessageSlideTypeInfo, ElbeLia")]
    public enum MessageSlideType
    {
        /// <summary>
        /// None
        /// </summary>
        [XmlEnum("none")]
        none,

        /// <summary>
        /// Correct
        /// </summary>
        [XmlEnum("corr")]
        correct,

        /// <summary>
        /// Incorrect
        /// </summary>
        [XmlEnum("inc")]
        incorrect,

        /// <summary>
        /// The message slide is used to play when the learner has attempted a question more than the allowed.
        /// </summary>
        [XmlEnum("max")]
        maxattempts,

        /// <summary>
        /// The message slide is used to play when the learner has submitted an invalid answer.
        /// The question(s) that determine an invalid answer must work in conjunction with validation triggers.
        /// </summary>
        [XmlEnum("invalid")]
        invalid,

        /// <summary>
        /// The message slide is used to play when the quiz type of a question slide is Quiz, and the Hide quiz results slider setting on the quiz result slide is not checked.
        /// </summary>
        [XmlEnum("rslts")]
        results
    }
}
