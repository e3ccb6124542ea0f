// The members of the generated resolver's formatters whose chunks are not among the part's files.
// Each reads or writes the same string-keyed map as the generated half, through MessagePack's
// dynamic object formatter for the type.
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
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectWriterData value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectWriterData>().Serialize(ref writer, value, options);
                        }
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
                    }

                    internal partial class Publishing
                    {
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
                }
            }
        }
    }
}
