/*
 * Visibility settings saved as show, trans or hide; Show is the zero default.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum BackgroundTimeManagerVisibilityState
{
    [XmlEnum("show")]
    Show,

    [XmlEnum("trans")]
    Transparent,
        
    [XmlEnum("hide")]
    Hide
}
