/*
 * Records one tool call that the model asked for. The name and argument shortcuts read through
 * Function and are skipped by MessagePack.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI
{
    [MessagePackObject(true)]
    public sealed class ChatToolCall
    {
        public string Id { get; set; }

        public int Index { get; set; }

        public ChatToolCallFunction Function { get; set; }

        [IgnoreMember] public string ToolName => Function.Name;

        [IgnoreMember] public string ToolArguments => Function.Arguments;

        public ChatToolCall()
        {
        }

        /// <summary>
        /// Makes a deep copy, so Function is cloned rather than shared; a null source leaves every
        /// property at its default.
        /// </summary>
        public ChatToolCall(ChatToolCall other)
        {
            if (other == null)
            {
                return;
            }

            Id = other.Id;
            Index = other.Index;
            if (other.Function != null)
            {
                Function = new ChatToolCallFunction(other.Function);
            }
        }
    }
}
