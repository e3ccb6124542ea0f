using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Internal;

#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
#pragma warning disable CS1591 // document public APIs

#pragma warning disable SA1129 // Do not use default value type constructor
#pragma warning disable SA1309 // Field names should not begin with underscore
#pragma warning disable SA1312 // Variable names should be camelCase

#nullable enable

namespace MessagePack
{
    using System;
    using System.Buffers;
    using MessagePack;

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class Zaldaren
        {
            internal partial class ThreeSixty
            {
                internal partial class Model
                {
                    internal sealed partial class AiConnectWriterDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectWriterData>
                    {

                        public global::Zaldaren.ThreeSixty.Model.AiConnectWriterData Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __SessionId__ = default(string?);
                            var ____Key__ = default(string?);
                            var ____RetryAttempt__ = default(int);
                            var ____NumberOfAttemptsRemaining__ = default(int);

                            for (int i = 0; i < length; i++)
                            {
                                var ____stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (____stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;

                                    case 8:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey))
                                        {
                                            case 7226418623608614723UL: goto L_____Key__;
                                            case 7738135522801771863UL: goto L_____NumberOfAttemptsRemaining__;
                                            default: goto FAIL;
                                        }

                                    case 9:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_SessionId().Slice(1))) goto FAIL;

                                        __SessionId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);

                                        continue;
                                    L_____Key__:
                                        ____Key__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    L_____NumberOfAttemptsRemaining__:
                                        ____NumberOfAttemptsRemaining__ = reader.ReadInt32();
                                        continue;
                                    case 12:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_RetryAttempt().Slice(1))) goto FAIL;

                                        ____RetryAttempt__ = reader.ReadInt32();

                                        continue;
                                }
                            }

                            var __result__ = new global::Zaldaren.ThreeSixty.Model.AiConnectWriterData(__SessionId__, ____Key__, ____RetryAttempt__, ____NumberOfAttemptsRemaining__);
                            reader.Depth--;
                            return __result__;
                        }
                    }

                    internal sealed class BulkMediaRetranslationParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.BulkMediaRetranslationParameters>
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_SourceLanguageCode() => new byte[19] { 178, 83, 111, 117, 114, 99, 101, 76, 97, 110, 103, 117, 97, 103, 101, 67, 111, 100, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_SourceFile() => new byte[11] { 170, 83, 111, 117, 114, 99, 101, 70, 105, 108, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_TranslationRequestId() => new byte[21] { 180, 84, 114, 97, 110, 115, 108, 97, 116, 105, 111, 110, 82, 101, 113, 117, 101, 115, 116, 73, 100 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_TargetLanguage() => new byte[15] { 174, 84, 97, 114, 103, 101, 116, 76, 97, 110, 103, 117, 97, 103, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_Transcript() => new byte[11] { 170, 84, 114, 97, 110, 115, 99, 114, 105, 112, 116 };

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.BulkMediaRetranslationParameters value, MessagePackSerializerOptions options)
                        {
                            if (value is null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(5);
                            writer.WriteRaw(GetSpan_SourceLanguageCode());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SourceLanguageCode, options);
                            writer.WriteRaw(GetSpan_SourceFile());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource>().Serialize(ref writer, value.SourceFile, options);
                            writer.WriteRaw(GetSpan_TranslationRequestId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TranslationRequestId, options);
                            writer.WriteRaw(GetSpan_TargetLanguage());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.Translation.ApiTargetLanguage>().Serialize(ref writer, value.TargetLanguage, options);
                            writer.WriteRaw(GetSpan_Transcript());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.Translation.MediaTranslationTranscriptSegment>>().Serialize(ref writer, value.Transcript, options);
                        }

                        public global::Zaldaren.ThreeSixty.Model.BulkMediaRetranslationParameters Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __SourceLanguageCode__ = default(string?);
                            var __SourceFile__ = default(global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource?);
                            var __TranslationRequestId__ = default(string?);
                            var __TargetLanguage__ = default(global::Zaldaren.Translation.ApiTargetLanguage?);
                            var __Transcript__ = default(global::System.Collections.Generic.List<global::Zaldaren.Translation.MediaTranslationTranscriptSegment>?);

                            for (int i = 0; i < length; i++)
                            {
                                var ____stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (____stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;

                                    case 10:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey))
                                        {
                                            case 7585862100148645715UL:
                                                {
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey) != 25964UL) goto FAIL;
                                                    __SourceFile__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            case 7598244868751716948UL:
                                                {
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey) != 29808UL) goto FAIL;
                                                    __Transcript__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.Translation.MediaTranslationTranscriptSegment>>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            default: goto FAIL;
                                        }

                                    case 14:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_TargetLanguage().Slice(1))) goto FAIL;

                                        __TargetLanguage__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Translation.ApiTargetLanguage>().Deserialize(ref reader, options);

                                        continue;
                                    case 18:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_SourceLanguageCode().Slice(1))) goto FAIL;

                                        __SourceLanguageCode__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);

                                        continue;
                                    case 20:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_TranslationRequestId().Slice(1))) goto FAIL;

                                        __TranslationRequestId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);

                                        continue;
                                }
                            }

                            var ____result = new global::Zaldaren.ThreeSixty.Model.BulkMediaRetranslationParameters
                            {
                                SourceLanguageCode = __SourceLanguageCode__,
                                SourceFile = __SourceFile__,
                                TranslationRequestId = __TranslationRequestId__,
                                TargetLanguage = __TargetLanguage__,
                                Transcript = __Transcript__,
                            };
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal sealed class BulkMediaTranslationParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationParameters>
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_SourceLanguageCode() => new byte[19] { 178, 83, 111, 117, 114, 99, 101, 76, 97, 110, 103, 117, 97, 103, 101, 67, 111, 100, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_GlossaryGroupId() => new byte[16] { 175, 71, 108, 111, 115, 115, 97, 114, 121, 71, 114, 111, 117, 112, 73, 100 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_LanguageMapVersion() => new byte[19] { 178, 76, 97, 110, 103, 117, 97, 103, 101, 77, 97, 112, 86, 101, 114, 115, 105, 111, 110 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_MediaType() => new byte[10] { 169, 77, 101, 100, 105, 97, 84, 121, 112, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_ContentFormat() => new byte[14] { 173, 67, 111, 110, 116, 101, 110, 116, 70, 111, 114, 109, 97, 116 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_SourceFiles() => new byte[12] { 171, 83, 111, 117, 114, 99, 101, 70, 105, 108, 101, 115 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_TargetLanguages() => new byte[16] { 175, 84, 97, 114, 103, 101, 116, 76, 97, 110, 103, 117, 97, 103, 101, 115 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_TranslationContext() => new byte[19] { 178, 84, 114, 97, 110, 115, 108, 97, 116, 105, 111, 110, 67, 111, 110, 116, 101, 120, 116 };

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationParameters value, MessagePackSerializerOptions options)
                        {
                            if (value is null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(8);
                            writer.WriteRaw(GetSpan_SourceLanguageCode());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SourceLanguageCode, options);
                            writer.WriteRaw(GetSpan_GlossaryGroupId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.GlossaryGroupId, options);
                            writer.WriteRaw(GetSpan_LanguageMapVersion());
                            writer.Write(value.LanguageMapVersion);
                            writer.WriteRaw(GetSpan_MediaType());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.MediaType, options);
                            writer.WriteRaw(GetSpan_ContentFormat());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ContentFormat, options);
                            writer.WriteRaw(GetSpan_SourceFiles());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource>>().Serialize(ref writer, value.SourceFiles, options);
                            writer.WriteRaw(GetSpan_TargetLanguages());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>>().Serialize(ref writer, value.TargetLanguages, options);
                            writer.WriteRaw(GetSpan_TranslationContext());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.Translation.TranslationContext>().Serialize(ref writer, value.TranslationContext, options);
                        }

                        public global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationParameters Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __SourceLanguageCode__ = default(string?);
                            var __GlossaryGroupId__ = default(string?);
                            var __LanguageMapVersion__ = default(int);
                            var __MediaType__ = default(string?);
                            var __ContentFormat__ = default(string?);
                            var __SourceFiles__ = default(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource>?);
                            var __TargetLanguages__ = default(global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>?);
                            var __TranslationContext__ = default(global::Zaldaren.Translation.TranslationContext?);

                            for (int i = 0; i < length; i++)
                            {
                                var ____stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (____stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;

                                    case 9:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_MediaType().Slice(1))) goto FAIL;

                                        __MediaType__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);

                                        continue;
                                    case 18:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey))
                                        {
                                            case 7011090197705486163UL:
                                                {
                                                    if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_SourceLanguageCode().Slice(9))) goto FAIL;
                                                    __SourceLanguageCode__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            case 7306916077306274124UL:
                                                {
                                                    if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_LanguageMapVersion().Slice(9))) goto FAIL;
                                                    __LanguageMapVersion__ = reader.ReadInt32();
                                                    continue;
                                                }
                                            case 8386103224169493076UL:
                                                {
                                                    if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_TranslationContext().Slice(9))) goto FAIL;
                                                    __TranslationContext__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Translation.TranslationContext>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            default: goto FAIL;
                                        }

                                    case 13:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_ContentFormat().Slice(1))) goto FAIL;

                                        __ContentFormat__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);

                                        continue;
                                    case 15:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey))
                                        {
                                            case 7011106698785087828UL:
                                                {
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey) != 32481117012846446UL) goto FAIL;
                                                    __TargetLanguages__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            case 8751164174420110407UL:
                                                {
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey) != 28228245026468423UL) goto FAIL;
                                                    __GlossaryGroupId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            default: goto FAIL;
                                        }

                                    case 11:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_SourceFiles().Slice(1))) goto FAIL;

                                        __SourceFiles__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource>>().Deserialize(ref reader, options);

                                        continue;
                                }
                            }

                            var ____result = new global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationParameters
                            {
                                SourceLanguageCode = __SourceLanguageCode__,
                                GlossaryGroupId = __GlossaryGroupId__,
                                LanguageMapVersion = __LanguageMapVersion__,
                                MediaType = __MediaType__,
                                ContentFormat = __ContentFormat__,
                                SourceFiles = __SourceFiles__,
                                TargetLanguages = __TargetLanguages__,
                                TranslationContext = __TranslationContext__,
                            };
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal sealed class BulkMediaTranslationSourceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource>
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_MediaType() => new byte[10] { 169, 77, 101, 100, 105, 97, 84, 121, 112, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_SourceFile() => new byte[11] { 170, 83, 111, 117, 114, 99, 101, 70, 105, 108, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_DisplayName() => new byte[12] { 171, 68, 105, 115, 112, 108, 97, 121, 78, 97, 109, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_ContentId() => new byte[10] { 169, 67, 111, 110, 116, 101, 110, 116, 73, 100 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_TargetLanguages() => new byte[16] { 175, 84, 97, 114, 103, 101, 116, 76, 97, 110, 103, 117, 97, 103, 101, 115 };

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource value, MessagePackSerializerOptions options)
                        {
                            if (value is null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(5);
                            writer.WriteRaw(GetSpan_MediaType());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.MediaType, options);
                            writer.WriteRaw(GetSpan_SourceFile());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SourceFile, options);
                            writer.WriteRaw(GetSpan_DisplayName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DisplayName, options);
                            writer.WriteRaw(GetSpan_ContentId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ContentId, options);
                            writer.WriteRaw(GetSpan_TargetLanguages());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>>().Serialize(ref writer, value.TargetLanguages, options);
                        }

                        public global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __MediaType__ = default(string?);
                            var __SourceFile__ = default(string?);
                            var __DisplayName__ = default(string?);
                            var __TargetLanguages__ = default(global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>?);
                            var __ContentId__ = default(string?);
                            var __IsContentIdSet = false;

                            for (int i = 0; i < length; i++)
                            {
                                var ____stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (____stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;

                                    case 9:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____stringKey))
                                        {
                                            case 5292976844091322179UL: goto L_ContentId;
                                            case 8104601781786666317UL:
                                                {
                                                    if (____stringKey[0] != 101) goto FAIL;
                                                    __MediaType__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            default: goto FAIL;
                                        }

                                    L_ContentId:
                                        if (____stringKey[0] != 100) goto FAIL;
                                        __IsContentIdSet = true;
                                        __ContentId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 10:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_SourceFile().Slice(1))) goto FAIL;

                                        __SourceFile__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);

                                        continue;
                                    case 11:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_DisplayName().Slice(1))) goto FAIL;

                                        __DisplayName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);

                                        continue;
                                    case 15:
                                        if (!global::System.MemoryExtensions.SequenceEqual(____stringKey, GetSpan_TargetLanguages().Slice(1))) goto FAIL;

                                        __TargetLanguages__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>>().Deserialize(ref reader, options);

                                        continue;
                                }
                            }

                            var ____result = new global::Zaldaren.ThreeSixty.Model.BulkMediaTranslationSource();
                            ____result = ____result with { MediaType = __MediaType__ };
                            ____result = ____result with { SourceFile = __SourceFile__ };
                            ____result = ____result with { DisplayName = __DisplayName__ };
                            ____result = ____result with { TargetLanguages = __TargetLanguages__ };
                            if (__IsContentIdSet) ____result.ContentId = __ContentId__;
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal sealed partial class BulkTranslationParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.BulkTranslationParameters>
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_InputFileName() => new byte[14] { 173, 73, 110, 112, 117, 116, 70, 105, 108, 101, 78, 97, 109, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_SourceLanguageCode() => new byte[19] { 178, 83, 111, 117, 114, 99, 101, 76, 97, 110, 103, 117, 97, 103, 101, 67, 111, 100, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_GlossaryGroupId() => new byte[16] { 175, 71, 108, 111, 115, 115, 97, 114, 121, 71, 114, 111, 117, 112, 73, 100 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_LanguageMapVersion() => new byte[19] { 178, 76, 97, 110, 103, 117, 97, 103, 101, 77, 97, 112, 86, 101, 114, 115, 105, 111, 110 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_TargetLanguages() => new byte[16] { 175, 84, 97, 114, 103, 101, 116, 76, 97, 110, 103, 117, 97, 103, 101, 115 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_TranslationContext() => new byte[19] { 178, 84, 114, 97, 110, 115, 108, 97, 116, 105, 111, 110, 67, 111, 110, 116, 101, 120, 116 };

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.BulkTranslationParameters value, MessagePackSerializerOptions options)
                        {
                            if (value is null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(6);
                            writer.WriteRaw(GetSpan_InputFileName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InputFileName, options);
                            writer.WriteRaw(GetSpan_SourceLanguageCode());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SourceLanguageCode, options);
                            writer.WriteRaw(GetSpan_GlossaryGroupId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.GlossaryGroupId, options);
                            writer.WriteRaw(GetSpan_LanguageMapVersion());
                            writer.Write(value.LanguageMapVersion);
                            writer.WriteRaw(GetSpan_TargetLanguages());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>>().Serialize(ref writer, value.TargetLanguages, options);
                            writer.WriteRaw(GetSpan_TranslationContext());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.Translation.TranslationContext>().Serialize(ref writer, value.TranslationContext, options);
                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612

#pragma warning restore SA1129 // Do not use default value type constructor
#pragma warning restore SA1309 // Field names should not begin with underscore
#pragma warning restore SA1312 // Variable names should be camelCase

#nullable restore
