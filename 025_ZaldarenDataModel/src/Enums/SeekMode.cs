using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the seek mode options for the movie.
    /// </summary>
    [LocalizableDescription(typeof(SeekModeInfo))]
    public enum SeekMode
    {
        /// <summary>
        /// Automatically option.
        /// </summary>
        [XmlEnum("auto")] 
        Automatically = 0,
        
        /// <summary>
        /// Yes option.
        /// </summary>
        [XmlEnum("y")]
        Yes = 1,
        
        /// <summary>
        /// No option.
        /// </summary>
        [XmlEnum("n")]
        No = 2
    }
}
