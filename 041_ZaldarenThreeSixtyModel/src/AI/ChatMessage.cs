using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI
{
    [MessagePackObject(true)]
    public sealed partial class ChatMessage
    {
        public ChatMessageRole Role { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// ContentParts if role is User
        /// </summary>
        public List<ChatMessageContentPart> ContentParts { get; set; }

        /// <summary>
        /// ToolCallId if role is "Tool"
        /// </summary>
        public string ToolCallId { get; set; }

        /// <summary>
        /// ToolCalls if role is Assistant
        /// </summary>
        public List<ChatToolCall> ToolCalls { get; set; }

        /// <summary>
        /// Deep copy: content parts and tool calls are cloned one by one, so editing the copy
        /// leaves the source untouched.
        /// </summary>
        public ChatMessage(ChatMessage other)
        {
            // A null source yields a message with default values instead of throwing.
            if (other == null)
            {
                return;
            }

            Role = other.Role;
            Content = other.Content;
            ToolCallId = other.ToolCallId;
            // A null list stays null, so a copy keeps the difference between a missing list and an
            // empty one.
            if (other.ContentParts != null)
            {
                ContentParts = new List<ChatMessageContentPart>();
                foreach (var chatMessageContentPart in other.ContentParts)
                {
                    ContentParts.Add(new ChatMessageContentPart(chatMessageContentPart));
                }
            }

            if (other.ToolCalls != null)
            {
                ToolCalls = new List<ChatToolCall>();
                foreach (var toolCall in other.ToolCalls)
                {
                    ToolCalls.Add(new ChatToolCall(toolCall));
                }
            }
        }

        /// <summary>
        /// The private parameterless constructor exists for MessagePack, whose formatter is nested here for private
        /// access, and for the factory methods below.
        /// </summary>
        [SerializationConstructor]
        private ChatMessage()
        {
        }

        public static ChatMessage CreateSystemMessage(string content)
        {
            return new ChatMessage
            {
                Role = ChatMessageRole.System,
                Content = content
            };
        }

        public static ChatMessage CreateUserMessage(string content)
        {
            return new ChatMessage
            {
                Role = ChatMessageRole.User,
                Content = content
            };
        }

        /// <summary>
        /// Creates a user message with one image content part (base64 data URI). Use a fixed order when possible for better consistency in multimodal prompts.
        /// </summary>
        public static ChatMessage CreateImageMessage(string imageDataUri, string text = null)
        {
            return CreateMultiImageMessage(new[] { imageDataUri }, text);
        }

        /// <summary>
        /// Creates a user message with multiple image content parts (base64 data URIs, <c>data:image/...;base64,...</c>).
        /// Order is preserved: list one image before the next so models can reference “first / second” pictures reliably.
        /// If <paramref name="text"/> is non-empty it is added after all images and before the model response.
        /// Blank URIs are skipped; if none remain, behaves like <see cref="CreateUserMessage"/> with <paramref name="text"/>.
        /// </summary>
        public static ChatMessage CreateMultiImageMessage(IReadOnlyList<string> imageDataUris, string text = null)
        {
            // A null list throws, while null or blank entries inside it are skipped quietly.
            if (imageDataUris == null)
            {
                throw new ArgumentNullException(nameof(imageDataUris));
            }

            var parts = new List<ChatMessageContentPart>();
            foreach (string imageDataUri in imageDataUris)
            {
                if (!string.IsNullOrWhiteSpace(imageDataUri))
                {
                    parts.Add(new ChatMessageContentPart
                    {
                        Type = ChatMessageContentPartType.Image,
                        TextOrImageUri = imageDataUri
                    });
                }
            }

            // When every URI is blank, the result is a plain text user message with null
            // ContentParts, and text may itself be null.
            if (parts.Count == 0)
            {
                return CreateUserMessage(text);
            }

            // Text goes after the images, so one image plus a caption gives parts in the order
            // [Image, Text].
            if (!string.IsNullOrEmpty(text))
            {
                parts.Add(new ChatMessageContentPart
                {
                    Type = ChatMessageContentPartType.Text,
                    TextOrImageUri = text
                });
            }

            return new ChatMessage
            {
                Role = ChatMessageRole.User,
                ContentParts = parts
            };
        }

        public static ChatMessage CreateAssistantMessage(string content, IEnumerable<ChatToolCall> toolCalls = null)
        {
            var message = new ChatMessage
            {
                Role = ChatMessageRole.Assistant,
                Content = content
            };
            // A null toolCalls leaves ToolCalls null, while an empty sequence yields an empty
            // list.
            if (toolCalls != null)
            {
                message.ToolCalls = toolCalls.ToList();
            }

            return message;
        }

        public static ChatMessage CreateToolMessage(string toolCallId, string content)
        {
            return new ChatMessage
            {
                Role = ChatMessageRole.Tool,
                ToolCallId = toolCallId,
                Content = content
            };
        }

        public override string ToString()
        {
            var result = new System.Text.StringBuilder($"{Role}: ");
            // Tool messages print the call id on its own line before the content.
            if (Role == ChatMessageRole.Tool)
            {
                result.AppendLine(ToolCallId);
            }

            // Content and the parts are both appended, and the parts are not separated by
            // newlines.
            result.Append(Content);
            if (ContentParts != null && ContentParts.Count > 0) 
            {
                foreach (var part in ContentParts)
                {
                    result.Append($"\t{part.Type}: {part.TextOrImageUri}");
                }
            }

            if (ToolCalls != null && ToolCalls.Count > 0)
            {
                foreach (var toolCall in ToolCalls)
                {
                    // Each tool call prints its name and id, then its arguments with no trailing
                    // newline.
                    result.AppendLine($"{toolCall.ToolName} ({toolCall.Id})");
                    result.Append(toolCall.ToolArguments);
                }
            }

            return result.ToString();
        }

        public string GetContent()
        {
            // When there are parts, only the parts are returned and Content is ignored, even if it
            // holds text.
            if (ContentParts != null && ContentParts.Count > 0)
            {
                var content = new System.Text.StringBuilder();
                foreach (var part in ContentParts)
                {
                    content.Append($"\t{part.Type}: {part.TextOrImageUri}");
                }

                return content.ToString();
            }

            return Content;
        }

        /// <summary>
        /// Returns an empty string rather than null when there are no tool calls.
        /// </summary>
        public string GetToolCalls()
        {
            if (ToolCalls != null && ToolCalls.Count > 0)
            {
                var toolCalls = new System.Text.StringBuilder();
                foreach (var toolCall in ToolCalls)
                {
                    toolCalls.Append("\t" + toolCall.ToolName + ": " + toolCall.ToolArguments);
                }

                return toolCalls.ToString();
            }

            return string.Empty;
        }
    }
}
