using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Defines possible results of a user action
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Frame class
    /// </remarks>
    public enum FeedbackSlideType
    {
        /// <summary>
        /// Correct
        /// </summary>
        [XmlEnum("cor")]
        Correct = 0,

        /// <summary>
        /// Incorrect
        /// </summary>
        [XmlEnum("inc")]
        Incorrect = 1,

        /// <summary>
        /// ThankYou
        /// </summary>
        [XmlEnum("thank")]
        ThankYou = 2,

        /// <summary>
        /// MaximumAttempts
        /// </summary>
        [XmlEnum("max")]
        MaxAttempts = 3,

        /// <summary>
        /// Invalid
        /// </summary>
        [XmlEnum("invalid")]
        Invalid = 4,

        /// <summary>
        /// Results
        /// </summary>
        [XmlEnum("rslts")]
        Results = 5,

        /// <summary>
        /// TryAgain
        /// </summary>
        [XmlEnum("try")]
        TryAgain = 6,

        /// <summary>
        /// Review
        /// </summary>
        [XmlEnum("review")]
        Review = 7,

        /// <summary>
        /// No layer; you can add a custom layer, or just leave the slide blank.
        /// </summary>
        [XmlEnum("blank")]
        Blank = 8,
    }
}
