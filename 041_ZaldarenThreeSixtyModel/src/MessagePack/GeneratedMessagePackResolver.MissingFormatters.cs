// The members of the generated resolver's formatters whose chunks are not among the part's files,
// and the formatters missing altogether. Each reads or writes the same string-keyed map as the
// generated half, through MessagePack's dynamic object formatter for the type (enums as their number).
namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver
    {
        internal partial class Zaldaren
        {
            internal partial class ThreeSixty
            {
                internal partial class Model
                {
                    internal sealed partial class AiConnectVoiceFormatter
                    {
                        public global::Zaldaren.ThreeSixty.Model.AiConnectVoice Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectVoice>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed partial class AiConnectWriterDataFormatter
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_SessionId() => new byte[10] { 169, 83, 101, 115, 115, 105, 111, 110, 73, 100 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_RetryAttempt() => new byte[13] { 172, 82, 101, 116, 114, 121, 65, 116, 116, 101, 109, 112, 116 };

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectWriterData value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectWriterData>().Serialize(ref writer, value, options);
                        }
                    }

                    internal sealed class AiConnectSummaryResponseOutputTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputType>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputType value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputType Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputType)reader.ReadInt32();
                        }
                    }

                    internal sealed class AssetDownloadTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AssetDownloadType>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AssetDownloadType value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.AssetDownloadType Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.AssetDownloadType)reader.ReadInt32();
                        }
                    }

                    internal sealed class DiagnosticLogMessageTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.DiagnosticLogMessageType>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.DiagnosticLogMessageType value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.DiagnosticLogMessageType Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.DiagnosticLogMessageType)reader.ReadInt32();
                        }
                    }

                    internal sealed class AiConnectVoiceAccentFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceAccent>
                    {
                    }

                    internal sealed class AiConnectVoiceAccentsResponseFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceAccentsResponse>
                    {
                    }

                    internal sealed class AiConnectVoiceFineTuningFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceFineTuning>
                    {
                    }

                    internal sealed class AiConnectVoiceLibraryResponseFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceLibraryResponse>
                    {
                    }

                    internal sealed class AiConnectVoiceSharingFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceSharing>
                    {
                    }

                    internal sealed class AiConnectVoicesFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoices>
                    {
                    }

                    internal partial class AI
                    {
                        internal sealed partial class ChatCompletionChunkFormatter
                        {
                            public global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionChunk Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionChunk>().Deserialize(ref reader, options);
                            }
                        }

                        internal sealed class ChatCompletionMessageFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionMessage>
                        {
                        }

                        internal sealed class ChatCompletionOptionsFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionOptions>
                        {
                        }

                        internal sealed class ChatMessageContentPartFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatMessageContentPart>
                        {
                        }

                        internal sealed class ChatPromptTokenDetailsFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatPromptTokenDetails>
                        {
                        }

                        internal sealed class ChatStructuredResponseFormatFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatStructuredResponseFormat>
                        {
                        }

                        internal sealed partial class ChatTokenUsageFormatter
                        {
                            private static global::System.ReadOnlySpan<byte> GetSpan_PromptTokens() => new byte[13] { 172, 80, 114, 111, 109, 112, 116, 84, 111, 107, 101, 110, 115 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_CompletionTokens() => new byte[17] { 176, 67, 111, 109, 112, 108, 101, 116, 105, 111, 110, 84, 111, 107, 101, 110, 115 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_TotalTokens() => new byte[12] { 171, 84, 111, 116, 97, 108, 84, 111, 107, 101, 110, 115 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_PromptTokenDetails() => new byte[19] { 178, 80, 114, 111, 109, 112, 116, 84, 111, 107, 101, 110, 68, 101, 116, 97, 105, 108, 115 };
                        }
                    }

                    internal partial class Publishing
                    {
                        internal sealed class PublishingContextEntryFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingContextEntry>
                        {
                        }

                        internal sealed class PublishingLanguageCreateEntryFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageCreateEntry>
                        {
                        }

                        internal sealed class PublishingLanguageUpdateEntryFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageUpdateEntry>
                        {
                        }

                        internal sealed class PublishingProblemDetailsFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingProblemDetails>
                        {
                        }

                        internal sealed partial class PublishTrackingUpdateRequestFormatter
                        {
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingUpdateRequest value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingUpdateRequest>().Serialize(ref writer, value, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingUpdateRequest Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingUpdateRequest>().Deserialize(ref reader, options);
                            }
                        }
                    }
                    internal partial class SharedLabs
                    {
                        internal sealed class SharedLabsFetchResultFormatter : global::MessagePack.AllowPrivateObjectFormatter<global::Zaldaren.ThreeSixty.Model.SharedLabs.SharedLabsFetchResult>
                        {
                        }
                    }
                }
            }
        }
    }
}
