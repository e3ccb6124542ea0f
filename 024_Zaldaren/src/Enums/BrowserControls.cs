/*
 * Browser control settings: Default is 0 and NoControls is fixed at 2, leaving 1 unnamed.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

[LocalizableDescription(typeof(BrowserControlsInfo))]
public enum BrowserControls
{
    [XmlEnum("def")] 
    Default,

    [XmlEnum("none")] 
    NoControls = 2
}
