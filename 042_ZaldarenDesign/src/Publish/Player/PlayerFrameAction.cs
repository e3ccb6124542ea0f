namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The action element
    /// </summary>
    [Serializable]
    [XmlRoot("action")]
    public sealed class PlayerFrameAction
    {
        /// <summary>
        /// Gets or sets the name of the action
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the param's for the action
        /// </summary>
        [XmlArray("params")]
        [XmlArrayItem(typeof(PlayerFrameActionParam), ElementName = "param")]
        public List<PlayerFrameActionParam> Params { get; set; }
    }
}
