/*
 * Current or New browser window, saved as cur or new.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

[LocalizableDescription(typeof(BrowserWindowTypeInfo))]
public enum BrowserWindowType
{
    [XmlEnum("cur")] 
    Current,

    [XmlEnum("new")] 
    New
}
