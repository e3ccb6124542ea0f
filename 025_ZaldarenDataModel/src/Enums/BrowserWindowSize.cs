/*
 * Selects the browser window size (Default, full screen or Custom), with display text from
 * BrowserWindowSizeInfo.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums 
{
    [LocalizableDescription(typeof(BrowserWindowSizeInfo))]
    public enum BrowserWindowSize {

        [XmlEnum("def")]
        Default = 0,

        [XmlEnum("full")]
        FullScreen = 1,

        [XmlEnum("custom")]
        Custom = 2,
    }
}
