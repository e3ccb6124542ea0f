#pragma warning disable 219
#pragma warning disable 168
#pragma warning disable CS1591

#pragma warning disable SA1129 // Do not use default value type constructor
#pragma warning disable SA1309 // Field names should not begin with underscore
#pragma warning disable SA1312 // Variable names should begin with lower-case letter
#pragma warning disable SA1403 // File may only contain a single namespace

namespace MessagePack
{
    using System;
    using MessagePack;

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class @Zaldaren
        {
            internal partial class @ThreeSixty
            {
                internal partial class @Model
                {
                    internal partial class @AI
                    {
                        internal sealed partial class @AiConnectFeedbackWorkflowContextFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContext>
                        {
                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContext Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContext();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        default:
                                        FAIL:
                                            reader.Skip();
                                            continue;
                                        case 16:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_InteractionSetId().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.InteractionSetId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 22:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_InteractionSetTaskType().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.InteractionSetTaskType = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 25:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_InteractionSetWorkflowKey().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.InteractionSetWorkflowKey = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 26:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_InteractionSetResourceType().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.InteractionSetResourceType = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 24:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_InteractionSetResourceId().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.InteractionSetResourceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 10:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_AgencyName().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.AgencyName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 9:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_AgentName().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.AgentName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 14:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ProductVersion().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.ProductVersion = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                    }
                                }

                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed class @AiLearnerCourseApiKeyFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiLearnerCourseApiKey>
                        {
                            private static global::System.ReadOnlySpan<byte> GetSpan_Key() => new byte[4] { 163, 75, 101, 121 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_Enabled() => new byte[8] { 167, 69, 110, 97, 98, 108, 101, 100 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_SubscriptionId() => new byte[15] { 174, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 73, 100 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_BundleUrl() => new byte[10] { 169, 66, 117, 110, 100, 108, 101, 85, 114, 108 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiLearnerCourseApiKey value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                writer.WriteMapHeader(4);
                                writer.WriteRaw(GetSpan_Key());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Key, options);
                                writer.WriteRaw(GetSpan_Enabled());
                                writer.Write(value.Enabled);
                                writer.WriteRaw(GetSpan_SubscriptionId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SubscriptionId, options);
                                writer.WriteRaw(GetSpan_BundleUrl());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.BundleUrl, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.AiLearnerCourseApiKey Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiLearnerCourseApiKey();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        default:
                                        FAIL:
                                            reader.Skip();
                                            continue;
                                        case 3:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7955787UL)
                                            {
                                                goto FAIL;
                                            }

                                            ____result.Key = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 7:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28259013852491333UL)
                                            {
                                                goto FAIL;
                                            }

                                            ____result.Enabled = reader.ReadBoolean();
                                            continue;
                                        case 14:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SubscriptionId().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.SubscriptionId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 9:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_BundleUrl().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            ____result.BundleUrl = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                    }
                                }

                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed class @AiModelFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiModel>
                        {
                            private static global::System.ReadOnlySpan<byte> GetSpan_Created() => new byte[8] { 167, 67, 114, 101, 97, 116, 101, 100 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_OwnedBy() => new byte[8] { 167, 79, 119, 110, 101, 100, 66, 121 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiModel value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                writer.WriteMapHeader(3);
                                writer.WriteRaw(GetSpan_Created());
                                writer.Write(value.Created);
                                writer.WriteRaw(GetSpan_Id());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                writer.WriteRaw(GetSpan_OwnedBy());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OwnedBy, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.AiModel Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiModel();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        default:
                                        FAIL:
                                            reader.Skip();
                                            continue;
                                        case 7:
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                            {
                                                case 28259048195715651UL:
                                                    ____result.Created = reader.ReadInt32();
                                                    continue;
                                                case 34131471147890511UL:
                                                    ____result.OwnedBy = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                default:
                                                    goto FAIL;
                                            }
                                        case 2:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL)
                                            {
                                                goto FAIL;
                                            }

                                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                    }
                                }

                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed class @AiModelsResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiModelsResponse>
                        {
                            private static global::System.ReadOnlySpan<byte> GetSpan_Data() => new byte[5] { 164, 68, 97, 116, 97 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiModelsResponse value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                writer.WriteMapHeader(1);
                                writer.WriteRaw(GetSpan_Data());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiModel[]>().Serialize(ref writer, value.Data, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.AiModelsResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiModelsResponse();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        default:
                                        FAIL:
                                            reader.Skip();
                                            continue;
                                        case 4:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1635017028UL)
                                            {
                                                goto FAIL;
                                            }

                                            ____result.Data = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiModel[]>().Deserialize(ref reader, options);
                                            continue;
                                    }
                                }

                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed class @AiTtsLanguageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage>
                        {
                            private static global::System.ReadOnlySpan<byte> GetSpan_LanguageCode() => new byte[13] { 172, 76, 97, 110, 103, 117, 97, 103, 101, 67, 111, 100, 101 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[5] { 164, 78, 97, 109, 101 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                writer.WriteMapHeader(2);
                                writer.WriteRaw(GetSpan_LanguageCode());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LanguageCode, options);
                                writer.WriteRaw(GetSpan_Name());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var __LanguageCode__ = default(string);
                                var __Name__ = default(string);

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        default:
                                        FAIL:
                                            reader.Skip();
                                            continue;
                                        case 12:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_LanguageCode().Slice(1)))
                                            {
                                                goto FAIL;
                                            }

                                            __LanguageCode__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 4:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1701667150UL)
                                            {
                                                goto FAIL;
                                            }

                                            __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                    }
                                }

                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage();
                                ____result = ____result with { LanguageCode = __LanguageCode__ ?? ____result.LanguageCode };
                                ____result = ____result with { Name = __Name__ ?? ____result.Name };
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed partial class @AiTtsModelFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiTtsModel>
                        {
                            private static global::System.ReadOnlySpan<byte> GetSpan_ModelId() => new byte[8] { 167, 77, 111, 100, 101, 108, 73, 100 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[5] { 164, 78, 97, 109, 101 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_CanBeFuneTuned() => new byte[15] { 174, 67, 97, 110, 66, 101, 70, 117, 110, 101, 84, 117, 110, 101, 100 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_CanDoTextToSpeech() => new byte[18] { 177, 67, 97, 110, 68, 111, 84, 101, 120, 116, 84, 111, 83, 112, 101, 101, 99, 104 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_CanDoVoiceConversion() => new byte[21] { 180, 67, 97, 110, 68, 111, 86, 111, 105, 99, 101, 67, 111, 110, 118, 101, 114, 115, 105, 111, 110 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_CanUseStyle() => new byte[12] { 171, 67, 97, 110, 85, 115, 101, 83, 116, 121, 108, 101 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_CanUseSpeakerBoost() => new byte[19] { 178, 67, 97, 110, 85, 115, 101, 83, 112, 101, 97, 107, 101, 114, 66, 111, 111, 115, 116 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_ServesProVoices() => new byte[16] { 175, 83, 101, 114, 118, 101, 115, 80, 114, 111, 86, 111, 105, 99, 101, 115 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_TokenCostFactor() => new byte[16] { 175, 84, 111, 107, 101, 110, 67, 111, 115, 116, 70, 97, 99, 116, 111, 114 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[12] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_RequiresAlphaAccess() => new byte[20] { 179, 82, 101, 113, 117, 105, 114, 101, 115, 65, 108, 112, 104, 97, 65, 99, 99, 101, 115, 115 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_MaxCharactersRequestFreeUser() => new byte[29] { 188, 77, 97, 120, 67, 104, 97, 114, 97, 99, 116, 101, 114, 115, 82, 101, 113, 117, 101, 115, 116, 70, 114, 101, 101, 85, 115, 101, 114 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_MaxCharactersRequestSubscribedUser() => new byte[36] { 217, 34, 77, 97, 120, 67, 104, 97, 114, 97, 99, 116, 101, 114, 115, 82, 101, 113, 117, 101, 115, 116, 83, 117, 98, 115, 99, 114, 105, 98, 101, 100, 85, 115, 101, 114 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_MaximumTextLengthPerRequest() => new byte[28] { 187, 77, 97, 120, 105, 109, 117, 109, 84, 101, 120, 116, 76, 101, 110, 103, 116, 104, 80, 101, 114, 82, 101, 113, 117, 101, 115, 116 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_Languages() => new byte[10] { 169, 76, 97, 110, 103, 117, 97, 103, 101, 115 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_ModelRates() => new byte[11] { 170, 77, 111, 100, 101, 108, 82, 97, 116, 101, 115 };
                            private static global::System.ReadOnlySpan<byte> GetSpan_ConcurrencyGroup() => new byte[17] { 176, 67, 111, 110, 99, 117, 114, 114, 101, 110, 99, 121, 71, 114, 111, 117, 112 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiTtsModel value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                writer.WriteMapHeader(17);
                                writer.WriteRaw(GetSpan_ModelId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ModelId, options);
                                writer.WriteRaw(GetSpan_Name());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                writer.WriteRaw(GetSpan_CanBeFuneTuned());
                                formatterResolver.GetFormatterWithVerify<bool?>().Serialize(ref writer, value.CanBeFuneTuned, options);
                                writer.WriteRaw(GetSpan_CanDoTextToSpeech());
                                formatterResolver.GetFormatterWithVerify<bool?>().Serialize(ref writer, value.CanDoTextToSpeech, options);
                                writer.WriteRaw(GetSpan_CanDoVoiceConversion());
                                formatterResolver.GetFormatterWithVerify<bool?>().Serialize(ref writer, value.CanDoVoiceConversion, options);
                                writer.WriteRaw(GetSpan_CanUseStyle());
                                formatterResolver.GetFormatterWithVerify<bool?>().Serialize(ref writer, value.CanUseStyle, options);
                                writer.WriteRaw(GetSpan_CanUseSpeakerBoost());
                                formatterResolver.GetFormatterWithVerify<bool?>().Serialize(ref writer, value.CanUseSpeakerBoost, options);
                                writer.WriteRaw(GetSpan_ServesProVoices());
                                formatterResolver.GetFormatterWithVerify<bool?>().Serialize(ref writer, value.ServesProVoices, options);
                                writer.WriteRaw(GetSpan_TokenCostFactor());
                                formatterResolver.GetFormatterWithVerify<double?>().Serialize(ref writer, value.TokenCostFactor, options);
                                writer.WriteRaw(GetSpan_Description());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Description, options);
                                writer.WriteRaw(GetSpan_RequiresAlphaAccess());
                                formatterResolver.GetFormatterWithVerify<bool?>().Serialize(ref writer, value.RequiresAlphaAccess, options);
                                writer.WriteRaw(GetSpan_MaxCharactersRequestFreeUser());
                                formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.MaxCharactersRequestFreeUser, options);
                                writer.WriteRaw(GetSpan_MaxCharactersRequestSubscribedUser());
                                formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.MaxCharactersRequestSubscribedUser, options);
                                writer.WriteRaw(GetSpan_MaximumTextLengthPerRequest());
                                formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.MaximumTextLengthPerRequest, options);
                                writer.WriteRaw(GetSpan_Languages());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage[]>().Serialize(ref writer, value.Languages, options);
                                writer.WriteRaw(GetSpan_ModelRates());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiTtsModelRate>().Serialize(ref writer, value.ModelRates, options);
                                writer.WriteRaw(GetSpan_ConcurrencyGroup());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ConcurrencyGroup, options);
                            }
                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 162
#pragma warning restore 1591
#pragma warning restore SA1129 // Do not use default value type constructor
#pragma warning restore SA1309 // Field names should not begin with underscore
#pragma warning restore SA1312 // Variable names should begin with lower-case letter
#pragma warning restore SA1403 // File may only contain a single namespace
