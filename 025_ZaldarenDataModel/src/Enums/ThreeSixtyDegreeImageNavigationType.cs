/*
 * Lists how a 360-degree image is navigated; FreeNavigation is 0.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum ThreeSixtyDegreeImageNavigationType
    {
        [XmlEnum("free")]
        FreeNavigation,
        [XmlEnum("guided")]
        GuidedTour
    }
}
