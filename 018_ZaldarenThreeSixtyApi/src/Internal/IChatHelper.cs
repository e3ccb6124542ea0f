using Zaldaren.ThreeSixty.Model.AI;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    /// <summary>
    /// Helper interface for building chat completion request bodies.
    /// Encapsulates logic for converting chat messages and options into the format expected by the AI Connect API.
    /// </summary>
    internal interface IChatHelper
    {
        /// <summary>
        /// Builds the JSON body for a chat completion request from messages and options.
        /// </summary>
        /// <param name="messages">The conversation messages with roles and content (text or vision format).</param>
        /// <param name="options">Chat completion options including image options and persona settings.</param>
        /// <returns>JSON string representing the chat completion request body.</returns>
        string GetChatBody (IList<ChatMessage> messages, ChatCompletionOptions options);
    }
}
