using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI
{
    /// <summary>
    /// Serialized by MessagePack with string keys taken from the property names, so renaming a
    /// property changes the wire format.
    /// </summary>
    [MessagePackObject(true)]
    public sealed class ChatCompletion
    {
        /// <summary>
        /// A unique identifier for the chat completion.
        /// </summary>
        public string Id { get; set; }
        public int Created { get; set; }

        public string Model { get; set; }

        /// <summary>
        /// A list of chat completion choices. Can be more than one if n is greater than 1.
        /// </summary>
        public ChatChoice[] Choices { get; set; }
        
        public ChatTokenUsage Usage { get; set; }
        
        /// <summary>
        /// Raw request, response and stream text are kept beside the parsed fields.
        /// </summary>
        public string RawRequest { get; set; }
        public string RawResponse { get; set; }
        public string RawStream { get; set; }
        
        /// <summary>
        /// Convenience accessors read only the first choice and throw when Choices is null or
        /// empty.
        /// </summary>
        [IgnoreMember]
        public IReadOnlyList<ChatToolCall> ToolCalls => Choices[0].Message.ToolCalls;
        
        [IgnoreMember]
        public ChatFinishReason FinishReason => Choices[0].FinishReason;
        
        [IgnoreMember]
        public string Content => Choices[0].Message.Content;
    }
}
