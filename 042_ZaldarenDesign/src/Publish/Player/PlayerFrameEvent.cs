namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The event element
    /// </summary>
    [Serializable]
    [XmlRoot("event")]
    public sealed class PlayerFrameEvent
    {
        /// <summary>
        /// Gets or sets the name of the event
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
