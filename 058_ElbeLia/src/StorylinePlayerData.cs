using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren;
using Zaldaren.Design.Publish.Player;

namespace ElbeLia
{
    /// <summary>
    /// The player settings of a story (the player of the base, for the story's output).
    /// </summary>
    [Serializable]
    [XmlRoot("player")]
    public sealed class StorylinePlayerData : PlayerData
    {
        public StorylinePlayerData()
        {
        }

        public StorylinePlayerData(IPlayerProject project) : base(project)
        {
        }

        public StorylinePlayerData(StorylinePlayerData other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        private StorylinePlayerData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
