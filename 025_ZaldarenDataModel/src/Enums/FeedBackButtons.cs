/*
 * Feedback button kinds, each written to XML under a short code and tied by its FeedBackButtons
 * attribute to the KnownPlayerString member of the same name, so Ok maps to KnownPlayerString.Ok.
 */
using System.Xml.Serialization;
using Zaldaren.DataModel.Attributes;

namespace Zaldaren.DataModel.Enums
{
    public enum FeedBackButtons
    {
        [XmlEnum("ok")]
        [FeedBackButtons(KnownPlayerString.Ok)]
        Ok = 0,
        [XmlEnum("con")]
        [FeedBackButtons(KnownPlayerString.Continue)]
        Continue = 1,
        [XmlEnum("try")]
        [FeedBackButtons(KnownPlayerString.TryAgain)]
        TryAgain = 2,
        [XmlEnum("results")]
        [FeedBackButtons(KnownPlayerString.ViewResults)]
        ViewResults = 3,
        [XmlEnum("review")]
        [FeedBackButtons(KnownPlayerString.Review)]
        Review = 4
    }
}
