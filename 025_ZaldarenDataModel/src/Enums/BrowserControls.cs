using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums 
{
    [LocalizableDescription(typeof(BrowserControlsInfo))]
    public enum BrowserControls {

        [XmlEnum("def")]
        Default = 0,
        
        /// <summary>
        /// Value 1 is unused; NoControls is 2, so never cast counts or booleans into this enum.
        /// </summary>
        [XmlEnum("none")]
        NoControls = 2,
    }
}
