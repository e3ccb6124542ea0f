/*
 * Lists video sources. Description and XML token are separate strings: YouTube is "youtube" in one
 * and "youTube" in the other, and Screenr is "screenr" against "scrnr".
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum VideoSourceType
    {
        [Description("local")]
        [XmlEnum("local")]
        Local,
        [Description("online")]
        [XmlEnum("online")]
        Online,
        [Description("youtube")]
        [XmlEnum("youTube")]
        YouTube,
        [Description("screenr")]
        [XmlEnum("scrnr")]
        Screenr
    }

}
