using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums 
{
    [LocalizableDescription(typeof(BrowserControlsInfo))]
    public enum BrowserControls {

        [XmlEnum("def")]
        Default = 0,
        
        /// <summary>
        /// Custom (1) comes only from older files and is read as BrowserControlsCmi5; NoControls is
        /// 2, so never cast counts or booleans into this enum.
        /// </summary>
        [XmlEnum("custom")]
        Custom = 1,

        [XmlEnum("none")]
        NoControls = 2,

        [XmlEnum("cmi5")]
        BrowserControlsCmi5 = 3,
    }
}
