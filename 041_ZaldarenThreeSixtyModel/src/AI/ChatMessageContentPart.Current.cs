/*
 * Holds one part of a multi-part user message, either text or an image URI as Type says.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI
{
    [MessagePackObject(true)]
    public sealed class ChatMessageContentPart
    {
        public ChatMessageContentPartType Type { get; set; }

        public string TextOrImageUri { get; set; }

        public ChatMessageContentPart()
        {
        }

        /// <summary>
        /// ChatMessage's copy constructor uses this to clone each part; a null source leaves both
        /// properties at their defaults.
        /// </summary>
        public ChatMessageContentPart(ChatMessageContentPart other)
        {
            if (other == null)
            {
                return;
            }

            Type = other.Type;
            TextOrImageUri = other.TextOrImageUri;
        }
    }
}
