namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The param element
    /// </summary>
    [Serializable]
    [XmlRoot("param")]
    public sealed class PlayerFrameActionParam
    {
        /// <summary>
        /// Gets or sets the name of the param
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
