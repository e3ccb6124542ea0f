/*
 * Chooses whether content opens in the current or a new browser window; Current is the zero
 * default.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums 
{
    [LocalizableDescription(typeof(BrowserWindowTypeInfo))]
    public enum BrowserWindowType {

        [XmlEnum("cur")]
        Current = 0,

        [XmlEnum("new")]
        New = 1,
    }
}
