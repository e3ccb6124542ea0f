/*
 * Sizes for an opened browser window (Default, FullScreen or Custom), with display text tied to
 * BrowserWindowSizeInfo.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

[LocalizableDescription(typeof(BrowserWindowSizeInfo))]
public enum BrowserWindowSize
{
    [XmlEnum("def")] 
    Default,

    [XmlEnum("full")] 
    FullScreen,

    [XmlEnum("custom")] 
    Custom
}
