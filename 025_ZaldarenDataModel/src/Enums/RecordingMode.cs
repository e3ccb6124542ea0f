using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the recording modes for the presentation.
    /// </summary>
    public enum RecordingMode
    {
        /// <summary>
        /// No recording.
        /// </summary>
        [XmlEnum("none")]
        None,

        /// <summary>
        /// View mode recording.
        /// </summary>
        [XmlEnum("view")]
        View,

        /// <summary>
        /// Try mode recording.
        /// </summary>
        [XmlEnum("try")]
        Try,

        /// <summary>
        /// Test mode recording.
        /// </summary>
        [XmlEnum("test")]
        Test,

        /// <summary>
        /// Video mode recording.
        /// </summary>
        [XmlEnum("vid")]
        Video
    }
}
