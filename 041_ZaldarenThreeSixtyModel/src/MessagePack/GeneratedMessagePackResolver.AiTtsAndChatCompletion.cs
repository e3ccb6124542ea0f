/*
 * Converts text-to-speech model descriptions and chat completion results between .NET objects and
 * MessagePack maps whose keys are property-name strings. Each Serialize writes a map header with a
 * fixed entry count. For every property it then writes a prebuilt key span with WriteRaw, followed
 * by the value from the formatter that options.Resolver returns for that property's type. Each
 * Deserialize reads a map, picks a key first by its byte length and then by its bytes, assigns the
 * matching property and skips the value of any key it does not recognise, so entries may come in
 * any order. Nested objects and arrays go back through the resolver, and every Deserialize that
 * reads a map raises the reader depth with DepthStep and lowers it again before returning.
 */
using System;
using System.Buffers;

#pragma warning disable SA1312 // Variable names should begin with lower-case letter
#pragma warning disable SA1649 // File name should match first type name

namespace MessagePack
{
    using System;
    using System.Buffers;
    using MessagePack;
    using MessagePack.Internal;

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class Zaldaren
        {
            internal partial class ThreeSixty
            {
                internal partial class Model
                {
                    internal partial class AI
                    {
                        internal sealed partial class AiTtsModelFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiTtsModel>
                        {
                            /// <summary>
                            /// Reads every entry into a local first and builds the AiTtsModel only
                            /// after the loop, copying each local in with a with-expression. A key
                            /// that never appears leaves its property at null, because every local
                            /// starts at its default and nothing checks for required keys.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.AI.AiTtsModel Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A nil token in place of the map returns null here, before
                                // DepthStep, so this path must not reach the Depth decrement near
                                // the end either.
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                // DepthStep raises the reader's depth and applies the nesting
                                // limit from options.Security. The reader.Depth-- just before the
                                // return undoes it, so both must stay paired on every path that
                                // reads the map.
                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                // The entry count drives the loop. Each entry is a key followed by
                                // its value, and each pass must consume exactly both, either
                                // through a property formatter or through reader.Skip, or the
                                // reader drifts out of step with the map.
                                var length = reader.ReadMapHeader();
                                // Every local starts at null, as a reference or a nullable value.
                                // The result keeps that null for any key missing from the input.
                                var __ModelId__ = default(string);
                                var __Name__ = default(string);
                                var __CanBeFuneTuned__ = default(bool?);
                                var __CanDoTextToSpeech__ = default(bool?);
                                var __CanDoVoiceConversion__ = default(bool?);
                                var __CanUseStyle__ = default(bool?);
                                var __CanUseSpeakerBoost__ = default(bool?);
                                var __ServesProVoices__ = default(bool?);
                                var __TokenCostFactor__ = default(double?);
                                var __Description__ = default(string);
                                var __RequiresAlphaAccess__ = default(bool?);
                                var __MaxCharactersRequestFreeUser__ = default(int?);
                                var __MaxCharactersRequestSubscribedUser__ = default(int?);
                                var __MaximumTextLengthPerRequest__ = default(int?);
                                var __Languages__ = default(global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage[]);
                                var __ModelRates__ = default(global::Zaldaren.ThreeSixty.Model.AI.AiTtsModelRate);
                                var __ConcurrencyGroup__ = default(string);

                                // If the same key appears twice, the later value overwrites the
                                // earlier local. A map with zero entries yields a model whose
                                // properties are all null.
                                for (int i = 0; i < length; i++)
                                {
                                    // ReadStringSpan returns the raw UTF-8 bytes of the key
                                    // without creating a string, so every comparison below is
                                    // byte-for-byte and case-sensitive.
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // Switching on the byte length first narrows each key to one
                                    // or two candidates before any content check. A length with no
                                    // case falls out of the switch to reader.Skip.
                                    switch (stringKey.Length)
                                    {
                                        case 7:
                                            // Short keys are compared as integers. GetKey packs
                                            // bytes from the front of the span into a ulong and
                                            // advances the ref span past them, and the result must
                                            // equal this property's constant. On a mismatch the
                                            // break leaves the switch and the value is skipped.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28228227577442125UL) { break; }

                                            __ModelId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            // continue moves on to the next entry and bypasses
                                            // reader.Skip. Without it, Skip would consume the next
                                            // key as if it were an unread value, and every later
                                            // entry would be misread.
                                            continue;
                                        case 4:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1701667150UL) { break; }

                                            __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 14:
                                            // Longer keys are compared with a stored span that has
                                            // one prefix byte before the name. Slice(1) drops that
                                            // byte, and SequenceEqual then requires the rest to
                                            // match the key's 14 bytes exactly, length included.
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CanBeFuneTuned().Slice(1))) { break; }

                                            __CanBeFuneTuned__ = formatterResolver.GetFormatterWithVerify<bool?>().Deserialize(ref reader, options);
                                            continue;
                                        case 17:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CanDoTextToSpeech().Slice(1))) { break; }

                                            __CanDoTextToSpeech__ = formatterResolver.GetFormatterWithVerify<bool?>().Deserialize(ref reader, options);
                                            continue;
                                        case 20:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CanDoVoiceConversion().Slice(1))) { break; }

                                            __CanDoVoiceConversion__ = formatterResolver.GetFormatterWithVerify<bool?>().Deserialize(ref reader, options);
                                            continue;
                                        case 11:
                                            // Two properties share length 11, so the first GetKey
                                            // result chooses between them. Because GetKey advanced
                                            // the span, the second call inside each case reads the
                                            // remaining bytes, and both values must match before
                                            // the property is assigned.
                                            var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            switch (key)
                                            {
                                                default: break;
                                                case 8382154877495566659UL:
                                                    // The second GetKey call covers only what the first
                                                    // left unread. If it differs, the key merely shared
                                                    // its leading bytes with a known name, and the entry
                                                    // is skipped.
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6646905UL) { break; }

                                                    __CanUseStyle__ = formatterResolver.GetFormatterWithVerify<bool?>().Deserialize(ref reader, options);
                                                    continue;
                                                case 8390322045806929220UL:
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7237481UL) { break; }

                                                    __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                            }

                                            // Reached when neither length-11 candidate matched.
                                            // The break leaves the outer switch so that
                                            // reader.Skip consumes the value.
                                            break;
                                        case 18:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CanUseSpeakerBoost().Slice(1))) { break; }

                                            __CanUseSpeakerBoost__ = formatterResolver.GetFormatterWithVerify<bool?>().Deserialize(ref reader, options);
                                            continue;
                                        case 15:
                                            // Uses the same two-step integer match as the
                                            // length-11 keys, here to tell apart the two
                                            // fifteen-byte names.
                                            var key2 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            switch (key2)
                                            {
                                                default: break;
                                                case 8237210598076736851UL:
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32481099966797423UL) { break; }

                                                    __ServesProVoices__ = formatterResolver.GetFormatterWithVerify<bool?>().Deserialize(ref reader, options);
                                                    continue;
                                                case 8317941178203598676UL:
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32210693019223668UL) { break; }

                                                    __TokenCostFactor__ = formatterResolver.GetFormatterWithVerify<double?>().Deserialize(ref reader, options);
                                                    continue;
                                            }

                                            // Any fifteen-byte key other than the two known ones
                                            // ends here and has its value skipped.
                                            break;
                                        case 19:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_RequiresAlphaAccess().Slice(1))) { break; }

                                            __RequiresAlphaAccess__ = formatterResolver.GetFormatterWithVerify<bool?>().Deserialize(ref reader, options);
                                            continue;
                                        case 28:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_MaxCharactersRequestFreeUser().Slice(1))) { break; }

                                            __MaxCharactersRequestFreeUser__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                                            continue;
                                        case 34:
                                            // Two leading bytes are sliced off here rather than
                                            // one. A 34-byte string is longer than MessagePack's
                                            // one-byte string header allows, so the stored span
                                            // carries a two-byte prefix, and the remainder must
                                            // equal all 34 key bytes.
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_MaxCharactersRequestSubscribedUser().Slice(2))) { break; }

                                            __MaxCharactersRequestSubscribedUser__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                                            continue;
                                        case 27:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_MaximumTextLengthPerRequest().Slice(1))) { break; }

                                            __MaximumTextLengthPerRequest__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                                            continue;
                                        case 9:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Languages().Slice(1))) { break; }

                                            // Array and nested-object values use the formatters
                                            // the resolver returns for their types. A nil there
                                            // leaves the local null, the same as a missing key.
                                            __Languages__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiTtsLanguage[]>().Deserialize(ref reader, options);
                                            continue;
                                        case 10:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ModelRates().Slice(1))) { break; }

                                            // The nested rate map is read by the resolver's
                                            // AiTtsModelRate formatter, such as
                                            // AiTtsModelRateFormatter below, which raises and
                                            // lowers the depth for its own level.
                                            __ModelRates__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiTtsModelRate>().Deserialize(ref reader, options);
                                            continue;
                                        case 16:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ConcurrencyGroup().Slice(1))) { break; }

                                            __ConcurrencyGroup__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                    }

                                    // Reached for unknown keys and for keys whose length matched
                                    // but whose bytes did not. Skip consumes the whole value,
                                    // including any nested map or array, so the next pass starts
                                    // on a key.
                                    reader.Skip();
                                }
                                // The record is created only once every entry has been read. Each
                                // with-expression produces a copy with one more property set, so
                                // after these seventeen steps all decoded values are in place.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiTtsModel();
                                ____result = ____result with { ModelId = __ModelId__ };
                                ____result = ____result with { Name = __Name__ };
                                ____result = ____result with { CanBeFuneTuned = __CanBeFuneTuned__ };
                                ____result = ____result with { CanDoTextToSpeech = __CanDoTextToSpeech__ };
                                ____result = ____result with { CanDoVoiceConversion = __CanDoVoiceConversion__ };
                                ____result = ____result with { CanUseStyle = __CanUseStyle__ };
                                ____result = ____result with { CanUseSpeakerBoost = __CanUseSpeakerBoost__ };
                                ____result = ____result with { ServesProVoices = __ServesProVoices__ };
                                ____result = ____result with { TokenCostFactor = __TokenCostFactor__ };
                                ____result = ____result with { Description = __Description__ };
                                ____result = ____result with { RequiresAlphaAccess = __RequiresAlphaAccess__ };
                                ____result = ____result with { MaxCharactersRequestFreeUser = __MaxCharactersRequestFreeUser__ };
                                ____result = ____result with { MaxCharactersRequestSubscribedUser = __MaxCharactersRequestSubscribedUser__ };
                                ____result = ____result with { MaximumTextLengthPerRequest = __MaximumTextLengthPerRequest__ };
                                ____result = ____result with { Languages = __Languages__ };
                                ____result = ____result with { ModelRates = __ModelRates__ };
                                ____result = ____result with { ConcurrencyGroup = __ConcurrencyGroup__ };
                                // Lowers the depth raised by DepthStep, so a later sibling value
                                // is checked against the limit from the same level.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Handles the single-property rate object. Serialize always writes exactly
                        /// one entry, while Deserialize accepts a map of any size, keeps the
                        /// CharacterCostMultiplier entry and skips the rest.
                        /// </summary>
                        internal sealed class AiTtsModelRateFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiTtsModelRate>
                        {
                            /// <summary>
                            /// Holds the key as written to the stream: one prefix byte followed by
                            /// the 23 name bytes. Serialize emits the whole span in one WriteRaw
                            /// call, and Deserialize compares the key against the same span minus
                            /// its first byte.
                            /// </summary>
                            static System.ReadOnlySpan<byte> GetSpan_CharacterCostMultiplier() => new byte[1 + 23] { 183, 67, 104, 97, 114, 97, 99, 116, 101, 114, 67, 111, 115, 116, 77, 117, 108, 116, 105, 112, 108, 105, 101, 114 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiTtsModelRate value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A null object is written as a single nil token, which
                                // Deserialize turns back into null.
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                IFormatterResolver formatterResolver = options.Resolver;
                                // The entry count written here must equal the number of key/value
                                // pairs that follow, which is one.
                                writer.WriteMapHeader(1);
                                writer.WriteRaw(GetSpan_CharacterCostMultiplier());
                                // The nullable-double formatter is used, so the key is always
                                // written even when the multiplier is null, and its value is then
                                // nil.
                                formatterResolver.GetFormatterWithVerify<double?>().Serialize(ref writer, value.CharacterCostMultiplier, options);
                            }

                            /// <summary>
                            /// Reads the rate map into a local and builds the record afterwards. A
                            /// null input gives null, and a map without the key gives a rate whose
                            /// multiplier is null.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.AI.AiTtsModelRate Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                // Uses the same depth bracket as the other formatters: raised here
                                // and lowered just before the return.
                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var __CharacterCostMultiplier__ = default(double?);

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        // Twenty-three bytes is the only key length recognised.
                                        // The bytes must also equal the stored key without its
                                        // prefix byte, or the value is skipped.
                                        case 23:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CharacterCostMultiplier().Slice(1))) { break; }

                                            __CharacterCostMultiplier__ = formatterResolver.GetFormatterWithVerify<double?>().Deserialize(ref reader, options);
                                            continue;
                                    }

                                    reader.Skip();
                                }
                                // Created after the loop and filled with a with-expression, so the
                                // multiplier stays null when the key never appeared.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiTtsModelRate();
                                ____result = ____result with { CharacterCostMultiplier = __CharacterCostMultiplier__ };
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Unlike the TTS formatters, this one creates the ChatChoice before
                        /// reading and assigns properties directly inside the loop, so those
                        /// properties must be settable after construction.
                        /// </summary>
                        internal sealed class ChatChoiceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatChoice>
                        {
                            /// <summary>
                            /// Each key span is a prefix byte plus the name. Serialize writes it
                            /// whole, and Deserialize compares against it minus the first byte.
                            /// </summary>
                            static System.ReadOnlySpan<byte> GetSpan_Message() => new byte[1 + 7] { 167, 77, 101, 115, 115, 97, 103, 101 };
                            static System.ReadOnlySpan<byte> GetSpan_FinishReason() => new byte[1 + 12] { 172, 70, 105, 110, 105, 115, 104, 82, 101, 97, 115, 111, 110 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.ChatChoice value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                IFormatterResolver formatterResolver = options.Resolver;
                                // Exactly two pairs follow, Message and then FinishReason.
                                // Deserialize matches keys by name, so it does not depend on this
                                // order.
                                writer.WriteMapHeader(2);
                                writer.WriteRaw(GetSpan_Message());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionMessage>().Serialize(ref writer, value.Message, options);
                                writer.WriteRaw(GetSpan_FinishReason());
                                // FinishReason goes through the non-nullable ChatFinishReason
                                // formatter here, whereas ChatChunkChoiceFormatter uses the
                                // nullable one.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatFinishReason>().Serialize(ref writer, value.FinishReason, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.ChatChoice Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                // Properties whose keys are absent keep whatever the parameterless
                                // constructor gives them, and a repeated key overwrites the
                                // earlier assignment.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.ChatChoice();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 7:
                                            // All seven bytes of the key fit in one GetKey value,
                                            // so a single integer comparison decides the match.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28542640894207309UL) { break; }

                                            ____result.Message = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionMessage>().Deserialize(ref reader, options);
                                            continue;
                                        case 12:
                                            // Matched by bytes against the stored span with its
                                            // prefix byte sliced off.
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FinishReason().Slice(1))) { break; }

                                            ____result.FinishReason = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatFinishReason>().Deserialize(ref reader, options);
                                            continue;
                                    }

                                    // Values under unrecognised keys are skipped whole, so the
                                    // loop stays aligned on keys.
                                    reader.Skip();
                                }

                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Has the same layout as ChatChoiceFormatter, but for streamed chunks. The
                        /// message sits under Delta, and FinishReason is nullable, so a chunk can
                        /// carry nil there.
                        /// </summary>
                        internal sealed class ChatChunkChoiceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatChunkChoice>
                        {
                            static System.ReadOnlySpan<byte> GetSpan_Delta() => new byte[1 + 5] { 165, 68, 101, 108, 116, 97 };
                            static System.ReadOnlySpan<byte> GetSpan_FinishReason() => new byte[1 + 12] { 172, 70, 105, 110, 105, 115, 104, 82, 101, 97, 115, 111, 110 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.ChatChunkChoice value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                IFormatterResolver formatterResolver = options.Resolver;
                                writer.WriteMapHeader(2);
                                // The Delta value is written with the same ChatCompletionMessage
                                // formatter that full choices use for Message.
                                writer.WriteRaw(GetSpan_Delta());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionMessage>().Serialize(ref writer, value.Delta, options);
                                writer.WriteRaw(GetSpan_FinishReason());
                                // The nullable formatter writes nil when no finish reason is set,
                                // so the key is still present.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatFinishReason?>().Serialize(ref writer, value.FinishReason, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.ChatChunkChoice Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.ChatChunkChoice();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 5:
                                            // The five-byte key fits in a single GetKey value.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 418565088580UL) { break; }

                                            ____result.Delta = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionMessage>().Deserialize(ref reader, options);
                                            continue;
                                        case 12:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FinishReason().Slice(1))) { break; }

                                            // A nil written by Serialize for a missing finish
                                            // reason is read back here as null.
                                            ____result.FinishReason = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatFinishReason?>().Deserialize(ref reader, options);
                                            continue;
                                    }

                                    reader.Skip();
                                }

                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Writes and reads a whole chat completion as a map. Created is handled
                        /// directly as an integer rather than through a resolver formatter.
                        /// </summary>
                        internal sealed class ChatCompletionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletion>
                        {
                            /// <summary>
                            /// The key spans share one layout: a prefix byte and then the name
                            /// bytes, emitted as-is by Serialize and compared without the prefix by
                            /// Deserialize.
                            /// </summary>
                            static System.ReadOnlySpan<byte> GetSpan_Id() => new byte[1 + 2] { 162, 73, 100 };
                            static System.ReadOnlySpan<byte> GetSpan_Created() => new byte[1 + 7] { 167, 67, 114, 101, 97, 116, 101, 100 };
                            static System.ReadOnlySpan<byte> GetSpan_Model() => new byte[1 + 5] { 165, 77, 111, 100, 101, 108 };
                            static System.ReadOnlySpan<byte> GetSpan_Choices() => new byte[1 + 7] { 167, 67, 104, 111, 105, 99, 101, 115 };
                            static System.ReadOnlySpan<byte> GetSpan_Usage() => new byte[1 + 5] { 165, 85, 115, 97, 103, 101 };
                            static System.ReadOnlySpan<byte> GetSpan_RawRequest() => new byte[1 + 10] { 170, 82, 97, 119, 82, 101, 113, 117, 101, 115, 116 };
                            static System.ReadOnlySpan<byte> GetSpan_RawResponse() => new byte[1 + 11] { 171, 82, 97, 119, 82, 101, 115, 112, 111, 110, 115, 101 };
                            static System.ReadOnlySpan<byte> GetSpan_RawStream() => new byte[1 + 9] { 169, 82, 97, 119, 83, 116, 114, 101, 97, 109 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.ChatCompletion value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                IFormatterResolver formatterResolver = options.Resolver;
                                // Eight pairs follow in a fixed order. The count must change
                                // together with any property added or removed below, or a reader
                                // would treat a key as a value.
                                writer.WriteMapHeader(8);
                                writer.WriteRaw(GetSpan_Id());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                writer.WriteRaw(GetSpan_Created());
                                // Created is written with the writer's own integer overload, and
                                // Deserialize reads it back with ReadInt32.
                                writer.Write(value.Created);
                                writer.WriteRaw(GetSpan_Model());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Model, options);
                                writer.WriteRaw(GetSpan_Choices());
                                // Each element of the Choices array is written by the formatter
                                // the resolver returns for ChatChoice, such as ChatChoiceFormatter
                                // above.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatChoice[]>().Serialize(ref writer, value.Choices, options);
                                writer.WriteRaw(GetSpan_Usage());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatTokenUsage>().Serialize(ref writer, value.Usage, options);
                                // The raw request, response and stream text are written as plain
                                // strings, and a null one becomes nil.
                                writer.WriteRaw(GetSpan_RawRequest());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.RawRequest, options);
                                writer.WriteRaw(GetSpan_RawResponse());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.RawResponse, options);
                                writer.WriteRaw(GetSpan_RawStream());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.RawStream, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.ChatCompletion Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                // The object is created up front, and properties are set as their
                                // keys arrive. Absent keys leave the constructor's values in
                                // place.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.ChatCompletion();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        // The two-byte key is matched with a single GetKey
                                        // comparison.
                                        case 2:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { break; }

                                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 7:
                                            // Created and Choices are both seven bytes long, and
                                            // one GetKey value covers all seven. The constant
                                            // alone therefore identifies the key, with no second
                                            // comparison.
                                            var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            switch (key)
                                            {
                                                default: break;
                                                case 28259048195715651UL:
                                                    // Read straight from the reader as a 32-bit integer
                                                    // instead of through a formatter.
                                                    ____result.Created = reader.ReadInt32();
                                                    continue;
                                                case 32481099966801987UL:
                                                    ____result.Choices = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatChoice[]>().Deserialize(ref reader, options);
                                                    continue;
                                            }

                                            break;
                                        case 5:
                                            // Usage and Model both have five bytes and are told
                                            // apart only by their GetKey value. Any other
                                            // five-byte key falls through to Skip.
                                            var key2 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            switch (key2)
                                            {
                                                default: break;
                                                case 435526136661UL:
                                                    ____result.Usage = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatTokenUsage>().Deserialize(ref reader, options);
                                                    continue;
                                                case 465557548877UL:
                                                    ____result.Model = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                            }

                                            break;
                                        case 10:
                                            // The three Raw keys have distinct lengths of 10, 11
                                            // and 9 bytes, so each needs only one byte comparison
                                            // against its stored span.
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_RawRequest().Slice(1))) { break; }

                                            ____result.RawRequest = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 11:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_RawResponse().Slice(1))) { break; }

                                            ____result.RawResponse = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        case 9:
                                            if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_RawStream().Slice(1))) { break; }

                                            ____result.RawStream = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                    }

                                    reader.Skip();
                                }

                                // Lowers the depth raised by DepthStep before handing the
                                // completion back.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed partial class ChatCompletionChunkFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionChunk>
                        {
                            static System.ReadOnlySpan<byte> GetSpan_Id() => new byte[1 + 2] { 162, 73, 100 };
                            static System.ReadOnlySpan<byte> GetSpan_Created() => new byte[1 + 7] { 167, 67, 114, 101, 97, 116, 101, 100 };
                            static System.ReadOnlySpan<byte> GetSpan_Model() => new byte[1 + 5] { 165, 77, 111, 100, 101, 108 };
                            static System.ReadOnlySpan<byte> GetSpan_Usage() => new byte[1 + 5] { 165, 85, 115, 97, 103, 101 };
                            static System.ReadOnlySpan<byte> GetSpan_Choices() => new byte[1 + 7] { 167, 67, 104, 111, 105, 99, 101, 115 };

                            /// <summary>
                            /// Writes five pairs: Id, Created, Model, Usage and Choices. Here Usage
                            /// comes before Choices, which only changes the byte order on the wire.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.ChatCompletionChunk value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                IFormatterResolver formatterResolver = options.Resolver;
                                // The count of five must match the pairs written below.
                                writer.WriteMapHeader(5);
                                writer.WriteRaw(GetSpan_Id());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                writer.WriteRaw(GetSpan_Created());
                                // As in the full completion, Created is written with the writer's
                                // integer overload rather than a formatter.
                                writer.Write(value.Created);
                                writer.WriteRaw(GetSpan_Model());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Model, options);
                                writer.WriteRaw(GetSpan_Usage());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatTokenUsage>().Serialize(ref writer, value.Usage, options);
                                writer.WriteRaw(GetSpan_Choices());
                                // Choices here are ChatChunkChoice items, so each element goes
                                // through the resolver's formatter for that type, such as
                                // ChatChunkChoiceFormatter, and carries Delta rather than Message.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.ChatChunkChoice[]>().Serialize(ref writer, value.Choices, options);
                            }
                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore SA1312 // Variable names should begin with lower-case letter
#pragma warning restore SA1649 // File name should match first type name
