namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The list of colour schemes, with the name of the default scheme kept as an attribute.
    /// </summary>
    [Serializable]
    public sealed class PlayerFrameColorSchemesDef : List<PlayerFrameColorSchemeDefinition>, IPlayerFrameColorSchemesDef
    {
        [XmlAttribute("default")]
        public string Default { get; set; }

        internal void LoadFromFolder(string folder)
        {
            // Loads each scheme's colours from its file in the given folder.
            foreach (var playerScheme in this)
            {
                playerScheme.LoadFromFolder(folder);
            }
        }
    }
}
