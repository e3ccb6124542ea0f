/*
 * Holds the called function's name and its arguments as an unparsed string.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI
{
    [MessagePackObject(true)]
    public sealed class ChatToolCallFunction
    {
        public string Name { get; set; }

        public string Arguments { get; set; }

        public ChatToolCallFunction()
        {
        }

        /// <summary>
        /// Copies both strings from the source; a null source leaves them null.
        /// </summary>
        public ChatToolCallFunction(ChatToolCallFunction other)
        {
            if (other == null)
            {
                return;
            }

            Name = other.Name;
            Arguments = other.Arguments;
        }
    }
}
