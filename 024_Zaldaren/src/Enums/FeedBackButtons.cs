using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <remarks>
    /// Underlying enum values obtained from the Frame class
    /// </remarks>
    public enum FeedBackButtons
    {
        /// <summary>
        /// Ok
        /// </summary>
        [XmlEnum("ok")]
        [FeedBackButtons(KnownPlayerString.Ok)]
        Ok = 0,

        /// <summary>
        /// Continue
        /// </summary>
        [XmlEnum("con")]
        [FeedBackButtons(KnownPlayerString.Continue)]
        Continue = 1,

        /// <summary>
        /// TryAgain
        /// </summary>
        [XmlEnum("try")]
        [FeedBackButtons(KnownPlayerString.TryAgain)]
        TryAgain = 2,

        /// <summary>
        /// ViewResults
        /// </summary>
        [XmlEnum("results")]
        [FeedBackButtons(KnownPlayerString.ViewResults)]
        ViewResults = 3,

        /// <summary>
        /// Review
        /// </summary>
        [XmlEnum("review")]
        [FeedBackButtons(KnownPlayerString.Review)]
        Review = 4,
    }
}
