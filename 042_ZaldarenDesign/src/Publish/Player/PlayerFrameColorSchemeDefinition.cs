/*
 * Names a colour scheme and its file, and loads the scheme's colours from that file within a
 * folder given later.
 */
namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    [Serializable]
    public sealed class PlayerFrameColorSchemeDefinition : IPlayerFrameColorSchemeDefinition
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
  
        [XmlAttribute("file")]
        public string Filename { get; set; }

        /// <summary>
        /// Not serialized; it stays null until LoadFromFolder runs.
        /// </summary>
        [XmlIgnore]
        public PlayerColorScheme Colors { get; private set; }

        public override string ToString()
        {
            return this.Name;
        }

        internal void LoadFromFolder(string folder)
        {
            var fileName = Path.Combine(folder, this.Filename);
            this.Colors = PlayerColorScheme.LoadFromFile(fileName, null);
        }
    }
}
