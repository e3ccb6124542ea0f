using System.Collections.Generic;
using MessagePack;
using MessagePack.Formatters;

namespace Zaldaren.ThreeSixty.Model.AI
{
    public sealed partial class ChatMessage
    {
        /// <summary>
        /// Writes a message as a map keyed by property name. It is nested here so that it can use
        /// the private constructor; absent keys keep their defaults and unknown keys are skipped.
        /// </summary>
        internal sealed class ChatMessageFormatter : IMessagePackFormatter<ChatMessage>
        {
            public void Serialize(ref MessagePackWriter writer, ChatMessage value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver resolver = options.Resolver;
                writer.WriteMapHeader(5);
                writer.Write(nameof(Role));
                resolver.GetFormatterWithVerify<ChatMessageRole>().Serialize(ref writer, value.Role, options);
                writer.Write(nameof(Content));
                writer.Write(value.Content);
                writer.Write(nameof(ContentParts));
                resolver.GetFormatterWithVerify<List<ChatMessageContentPart>>().Serialize(ref writer, value.ContentParts, options);
                writer.Write(nameof(ToolCallId));
                writer.Write(value.ToolCallId);
                writer.Write(nameof(ToolCalls));
                resolver.GetFormatterWithVerify<List<ChatToolCall>>().Serialize(ref writer, value.ToolCalls, options);
            }

            public ChatMessage Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                options.Security.DepthStep(ref reader);
                IFormatterResolver resolver = options.Resolver;
                var result = new ChatMessage();
                int length = reader.ReadMapHeader();
                for (int i = 0; i < length; i++)
                {
                    switch (reader.ReadString())
                    {
                        case nameof(Role):
                            result.Role = resolver.GetFormatterWithVerify<ChatMessageRole>().Deserialize(ref reader, options);
                            break;
                        case nameof(Content):
                            result.Content = reader.ReadString();
                            break;
                        case nameof(ContentParts):
                            result.ContentParts = resolver.GetFormatterWithVerify<List<ChatMessageContentPart>>().Deserialize(ref reader, options);
                            break;
                        case nameof(ToolCallId):
                            result.ToolCallId = reader.ReadString();
                            break;
                        case nameof(ToolCalls):
                            result.ToolCalls = resolver.GetFormatterWithVerify<List<ChatToolCall>>().Deserialize(ref reader, options);
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }

                reader.Depth--;
                return result;
            }
        }
    }
}
