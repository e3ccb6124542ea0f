/*
 * Feedback slide kinds valued 0 to 8 with short XML codes; Correct is 0 and the default, and "try"
 * and "review" match the codes FeedBackButtons uses.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum FeedbackSlideType
    {
        [XmlEnum("cor")]
        Correct = 0,
        [XmlEnum("inc")]
        Incorrect = 1,
        [XmlEnum("thank")]
        ThankYou = 2,
        [XmlEnum("max")]
        MaxAttempts = 3,
        [XmlEnum("invalid")]
        Invalid = 4,
        [XmlEnum("rslts")]
        Results = 5,
        [XmlEnum("try")]
        TryAgain = 6,
        [XmlEnum("review")]
        Review = 7,
        [XmlEnum("blank")]
        Blank = 8
    }
}
