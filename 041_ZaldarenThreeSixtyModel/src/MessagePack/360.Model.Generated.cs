#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
#nullable enable

namespace MessagePack {
    using System;
    using MessagePack;

internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
{
    internal partial class Zaldaren
    {
        internal partial class ThreeSixty
        {
            internal partial class Model
            {
                internal sealed partial class AiConnectSummaryResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponse>
                {

                    /// <summary>
                    /// Reads a map into a new AiConnectSummaryResponse, or returns null for a nil
                    /// token. Only the one 7-byte key this type accepts fills Outputs, and every
                    /// other entry's value is skipped. A map without that key yields an object
                    /// whose Outputs keeps whatever the parameterless constructor gave it.
                    /// </summary>
                    public global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponse? Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                    {
                        // A nil token stands for a null object. It is consumed here before
                        // DepthStep runs, so this early return correctly skips the depth decrement
                        // at the end as well.
                        if (reader.TryReadNil()) return null;
                        // DepthStep raises the reader's nesting depth and throws once the limit in
                        // the security options is passed. It pairs with the decrement just before
                        // the return, so depth stays balanced as nested formatters call each other
                        // on the same reader.
                        options.Security.DepthStep(ref reader);
                        // The resolver is fetched once and reused for every property formatter
                        // lookup inside the loop. GetFormatterWithVerify throws rather than
                        // returning null when the resolver has no formatter for a type.
                        var formatterResolver = options.Resolver;
                        // ReadMapHeader throws if the next token is not a map, so an object
                        // encoded as an array is rejected here. The count it returns is the number
                        // of key/value pairs, not the number of tokens.
                        var length = reader.ReadMapHeader();
                        // Properties whose keys never appear in the input keep the values the
                        // constructor set.
                        var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponse();

                        for (int i = 0; i < length; i++)
                        {
                            // The key is read as a span of raw UTF-8 bytes rather than a string.
                            // Its byte length alone picks the switch case before any content is
                            // compared, which rules out most unknown keys cheaply.
                            var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                            switch (stringKey.Length)
                            {
                                default:
                                // Unknown lengths jump here, and so do known lengths whose content
                                // fails to match. Skip consumes the whole value, whatever its
                                // shape, so the next iteration starts exactly at the following
                                // key.
                                FAIL:
                                    reader.Skip();
                                    continue;
                                case 7:
                                    // GetKey packs up to eight bytes of the span into a ulong and
                                    // advances the span past them. A 7-byte key fits in one call,
                                    // so a single comparison with the constant decides the match.
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32497670068401487UL) goto FAIL;
                                    // If the same key appears twice, this assignment runs again
                                    // and the last value wins.
                                    ____result.Outputs = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput[]>().Deserialize(ref reader, options);
                                    continue;
                            }
                        }

                        // Undoes the DepthStep above once all entries have been read, so the
                        // caller's depth is back where it started.
                        reader.Depth--;
                        return ____result;
                    }
                }

                /// <summary>
                /// Writes an AiConnectSummaryResponseOutput as a two-entry map of Type and Content
                /// and reads it back in any key order.
                /// </summary>
                internal sealed class AiConnectSummaryResponseOutputFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput>
                {
                    /// <summary>
                    /// Each span is declared as 1 + N bytes and is copied verbatim into the output
                    /// by WriteRaw. It must therefore already be a complete encoded map key, and
                    /// renaming a key means changing both the length and every byte. C# embeds a
                    /// constant byte array returned as ReadOnlySpan as static data, so these calls
                    /// do not allocate.
                    /// </summary>
                    static global::System.ReadOnlySpan<byte> GetSpan_Type() { return new byte[1 + 4] { 164, 84, 121, 112, 101 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Content() { return new byte[1 + 7] { 167, 67, 111, 110, 116, 101, 110, 116 }; }

                    /// <summary>
                    /// A null value is written as a single nil, which TryReadNil in Deserialize
                    /// turns back into null. Otherwise exactly two pairs are written, in a fixed
                    /// order.
                    /// </summary>
                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput? value, MessagePackSerializerOptions options)
                    {
                        if (value == null)
                        {
                            writer.WriteNil();
                            return;
                        }

                        var formatterResolver = options.Resolver;
                        // The count must equal the key/value pairs that follow. Otherwise a reader
                        // would treat the next value as a key and fall out of step with the
                        // stream.
                        writer.WriteMapHeader(2);
                        writer.WriteRaw(GetSpan_Type());
                        // Type is not written inline. It goes through whatever formatter the
                        // resolver holds for AiConnectSummaryResponseOutputType.
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputType>().Serialize(ref writer, value.Type, options);
                        writer.WriteRaw(GetSpan_Content());
                        // A null Content array is passed on as-is, and the string[] formatter
                        // writes it as nil.
                        formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref writer, value.Content, options);
                    }

                    /// <summary>
                    /// Keys may arrive in any order. Each accepted length has exactly one key, so a
                    /// single GetKey comparison settles each entry.
                    /// </summary>
                    public global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput? Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                    {
                        if (reader.TryReadNil()) return null;
                        options.Security.DepthStep(ref reader);
                        var formatterResolver = options.Resolver;
                        var length = reader.ReadMapHeader();
                        var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput();

                        for (int i = 0; i < length; i++)
                        {
                            var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                            switch (stringKey.Length)
                            {
                                default:
                                FAIL:
                                    reader.Skip();
                                    continue;
                                // A 4-byte key that is not the Type key fails the constant check,
                                // jumps to FAIL, and has its value skipped, leaving Type
                                // unchanged.
                                case 4:
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1701869908UL) goto FAIL;
                                    ____result.Type = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutputType>().Deserialize(ref reader, options);
                                    continue;
                                // Seven bytes still fit in one GetKey call, so this check verifies
                                // the whole key.
                                case 7:
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32772479322582851UL) goto FAIL;
                                    ____result.Content = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(ref reader, options);
                                    continue;
                            }
                        }

                        reader.Depth--;
                        return ____result;
                    }
                }

                /// <summary>
                /// Writes SubStrings, StartTimes and EndTimes as a three-entry map and reads them
                /// back. Each array is read and written on its own, and their lengths are not
                /// compared here.
                /// </summary>
                internal sealed class AiConnectTextToSpeechAlignmentFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment>
                {
                    /// <summary>
                    /// Two of the three keys have the same 10-byte length. This is why Deserialize
                    /// needs a second level of matching for that length.
                    /// </summary>
                    static global::System.ReadOnlySpan<byte> GetSpan_SubStrings() { return new byte[1 + 10] { 170, 83, 117, 98, 83, 116, 114, 105, 110, 103, 115 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_StartTimes() { return new byte[1 + 10] { 170, 83, 116, 97, 114, 116, 84, 105, 109, 101, 115 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_EndTimes() { return new byte[1 + 8] { 168, 69, 110, 100, 84, 105, 109, 101, 115 }; }

                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment? value, MessagePackSerializerOptions options)
                    {
                        if (value == null)
                        {
                            writer.WriteNil();
                            return;
                        }

                        var formatterResolver = options.Resolver;
                        // Three pairs follow, one per array property, and the count must change if
                        // a property is added.
                        writer.WriteMapHeader(3);
                        writer.WriteRaw(GetSpan_SubStrings());
                        formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref writer, value.SubStrings, options);
                        writer.WriteRaw(GetSpan_StartTimes());
                        // StartTimes and EndTimes both go through the double[] formatter, which
                        // writes a null array as nil.
                        formatterResolver.GetFormatterWithVerify<double[]>().Serialize(ref writer, value.StartTimes, options);
                        writer.WriteRaw(GetSpan_EndTimes());
                        formatterResolver.GetFormatterWithVerify<double[]>().Serialize(ref writer, value.EndTimes, options);
                    }

                    /// <summary>
                    /// Reads the alignment map. The 8-byte key needs one comparison, while the two
                    /// 10-byte keys need two GetKey calls each, because ten bytes do not fit in one
                    /// ulong.
                    /// </summary>
                    public global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment? Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                    {
                        if (reader.TryReadNil()) return null;
                        options.Security.DepthStep(ref reader);
                        var formatterResolver = options.Resolver;
                        var length = reader.ReadMapHeader();
                        var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment();

                        for (int i = 0; i < length; i++)
                        {
                            var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                            switch (stringKey.Length)
                            {
                                default:
                                FAIL:
                                    reader.Skip();
                                    continue;
                                // For ten bytes, the first GetKey consumes eight and the switch on
                                // that value tells the two keys apart. The second call on the same
                                // ref span then reads the remaining two bytes, which must also
                                // match before a property is set.
                                case 10:
                                    switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                    {
                                        // If the first eight bytes match neither key, the value is
                                        // skipped like any unknown key.
                                        default: goto FAIL;
                                        case 7883925481800692819UL:
                                            // A key whose first eight bytes match but whose last
                                            // two differ is still rejected here and skipped.
                                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 29541UL) goto FAIL;
                                            ____result.StartTimes = formatterResolver.GetFormatterWithVerify<double[]>().Deserialize(ref reader, options);
                                            continue;
                                        case 7956016060667426131UL:
                                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 29543UL) goto FAIL;
                                            ____result.SubStrings = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(ref reader, options);
                                            continue;
                                    }
                                // Every branch of the inner switch ends in continue or goto, so
                                // control never falls from the 10-byte case into this one.
                                case 8:
                                    // An 8-byte key fits exactly in one GetKey call, so one
                                    // comparison checks it fully.
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 8315172586164350533UL) goto FAIL;
                                    ____result.EndTimes = formatterResolver.GetFormatterWithVerify<double[]>().Deserialize(ref reader, options);
                                    continue;
                            }
                        }

                        reader.Depth--;
                        return ____result;
                    }
                }

                /// <summary>
                /// Writes an AiConnectTextToSpeechResponse as a three-entry map: a string and two
                /// nested alignment values, which are reached through the resolver.
                /// </summary>
                internal sealed class AiConnectTextToSpeechResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechResponse>
                {
                    /// <summary>
                    /// Deserialize in this class compares keys with SequenceEqual against these
                    /// spans after Slice(1). That drops the leading byte counted in 1 + N, so only
                    /// the N key bytes are compared with what the reader returned.
                    /// </summary>
                    static global::System.ReadOnlySpan<byte> GetSpan_AudioBase64() { return new byte[1 + 11] { 171, 65, 117, 100, 105, 111, 66, 97, 115, 101, 54, 52 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Alignment() { return new byte[1 + 9] { 169, 65, 108, 105, 103, 110, 109, 101, 110, 116 }; }
                    /// <summary>
                    /// At 19 bytes this key is longer than two GetKey words. Like the other two
                    /// keys of this type, it is checked byte by byte.
                    /// </summary>
                    static global::System.ReadOnlySpan<byte> GetSpan_NormalizedAlignment() { return new byte[1 + 19] { 179, 78, 111, 114, 109, 97, 108, 105, 122, 101, 100, 65, 108, 105, 103, 110, 109, 101, 110, 116 }; }

                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechResponse? value, MessagePackSerializerOptions options)
                    {
                        if (value == null)
                        {
                            writer.WriteNil();
                            return;
                        }

                        var formatterResolver = options.Resolver;
                        // Three pairs follow. AudioBase64 is a plain string, and null strings are
                        // written as nil by the string formatter.
                        writer.WriteMapHeader(3);
                        writer.WriteRaw(GetSpan_AudioBase64());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AudioBase64, options);
                        writer.WriteRaw(GetSpan_Alignment());
                        // Alignment and NormalizedAlignment both use whichever formatter the
                        // resolver returns for AiConnectTextToSpeechAlignment. Each is written as
                        // a nested value in its own slot.
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment>().Serialize(ref writer, value.Alignment, options);
                        writer.WriteRaw(GetSpan_NormalizedAlignment());
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment>().Serialize(ref writer, value.NormalizedAlignment, options);
                    }

                    /// <summary>
                    /// Builds a new response from a map. Each of the three accepted keys has a
                    /// distinct length, so the length selects the candidate and one byte comparison
                    /// confirms it.
                    /// </summary>
                    public global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechResponse? Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                    {
                        if (reader.TryReadNil()) return null;
                        options.Security.DepthStep(ref reader);
                        var formatterResolver = options.Resolver;
                        var length = reader.ReadMapHeader();
                        var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechResponse();

                        for (int i = 0; i < length; i++)
                        {
                            var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                            switch (stringKey.Length)
                            {
                                default:
                                FAIL:
                                    reader.Skip();
                                    continue;
                                case 11:
                                    // For example, an 11-byte key reaches this case. Slice(1)
                                    // lines up the span's 11 key bytes with the input, and any
                                    // other 11-byte key fails SequenceEqual and is skipped.
                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_AudioBase64().Slice(1))) goto FAIL;
                                    ____result.AudioBase64 = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                case 9:
                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Alignment().Slice(1))) goto FAIL;
                                    // The nested alignment is read with the same reader passed by
                                    // ref. Its own DepthStep therefore counts one level deeper
                                    // than this formatter.
                                    ____result.Alignment = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment>().Deserialize(ref reader, options);
                                    continue;
                                case 19:
                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_NormalizedAlignment().Slice(1))) goto FAIL;
                                    ____result.NormalizedAlignment = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTextToSpeechAlignment>().Deserialize(ref reader, options);
                                    continue;
                            }
                        }

                        reader.Depth--;
                        return ____result;
                    }
                }

                /// <summary>
                /// Writes an AiConnectTranscriptionJob as a seven-entry map: five strings, a string
                /// array and a nested actions value. It reads the map back in any key order.
                /// </summary>
                internal sealed class AiConnectTranscriptionJobFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJob>
                {
                    static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[1 + 2] { 162, 73, 100 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Status() { return new byte[1 + 6] { 166, 83, 116, 97, 116, 117, 115 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_FailureReason() { return new byte[1 + 13] { 173, 70, 97, 105, 108, 117, 114, 101, 82, 101, 97, 115, 111, 110 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_FailureCode() { return new byte[1 + 11] { 171, 70, 97, 105, 108, 117, 114, 101, 67, 111, 100, 101 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_SubtitleUrls() { return new byte[1 + 12] { 172, 83, 117, 98, 116, 105, 116, 108, 101, 85, 114, 108, 115 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_TranscriptionUrl() { return new byte[1 + 16] { 176, 84, 114, 97, 110, 115, 99, 114, 105, 112, 116, 105, 111, 110, 85, 114, 108 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Actions() { return new byte[1 + 7] { 167, 65, 99, 116, 105, 111, 110, 115 }; }

                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJob? value, MessagePackSerializerOptions options)
                    {
                        if (value == null)
                        {
                            writer.WriteNil();
                            return;
                        }

                        var formatterResolver = options.Resolver;
                        // All seven pairs are always written, and null properties appear as nil,
                        // so a reader always sees seven entries from this method.
                        writer.WriteMapHeader(7);
                        writer.WriteRaw(GetSpan_Id());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                        writer.WriteRaw(GetSpan_Status());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Status, options);
                        writer.WriteRaw(GetSpan_FailureReason());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FailureReason, options);
                        writer.WriteRaw(GetSpan_FailureCode());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FailureCode, options);
                        writer.WriteRaw(GetSpan_SubtitleUrls());
                        formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref writer, value.SubtitleUrls, options);
                        writer.WriteRaw(GetSpan_TranscriptionUrl());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TranscriptionUrl, options);
                        writer.WriteRaw(GetSpan_Actions());
                        // Actions is written through the resolver's formatter for
                        // AiConnectTranscriptionJobActions and ends up as a nested value inside
                        // this map.
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActions>().Serialize(ref writer, value.Actions, options);
                    }

                    /// <summary>
                    /// Uses both matching styles. The 2-, 6- and 7-byte keys are compared as packed
                    /// integers from GetKey, while the 13-, 11-, 12- and 16-byte keys are compared
                    /// with SequenceEqual against the sliced spans. Each length belongs to one key,
                    /// so one comparison per entry is enough.
                    /// </summary>
                    public global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJob? Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                    {
                        if (reader.TryReadNil()) return null;
                        options.Security.DepthStep(ref reader);
                        var formatterResolver = options.Resolver;
                        var length = reader.ReadMapHeader();
                        var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJob();

                        for (int i = 0; i < length; i++)
                        {
                            var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                            switch (stringKey.Length)
                            {
                                default:
                                FAIL:
                                    reader.Skip();
                                    continue;
                                case 2:
                                    // Two bytes fit easily in one GetKey value. Any other 2-byte
                                    // key fails here, is skipped, and leaves Id unchanged.
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) goto FAIL;
                                    ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                case 6:
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 126948300911699UL) goto FAIL;
                                    ____result.Status = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                case 13:
                                    // Thirteen bytes would take two GetKey words, and this key is
                                    // instead compared byte by byte with the span minus its
                                    // leading byte.
                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FailureReason().Slice(1))) goto FAIL;
                                    ____result.FailureReason = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                case 11:
                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FailureCode().Slice(1))) goto FAIL;
                                    ____result.FailureCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                case 12:
                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SubtitleUrls().Slice(1))) goto FAIL;
                                    ____result.SubtitleUrls = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(ref reader, options);
                                    continue;
                                case 16:
                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_TranscriptionUrl().Slice(1))) goto FAIL;
                                    ____result.TranscriptionUrl = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                case 7:
                                    // The 7-byte key is checked with a single GetKey comparison.
                                    // The nested actions are then read on the same reader, so
                                    // their depth counts toward the same limit.
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32491047111385921UL) goto FAIL;
                                    ____result.Actions = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActions>().Deserialize(ref reader, options);
                                    continue;
                            }
                        }

                        // Every path through the loop either assigns or skips a value, so the
                        // reader is positioned just after the map when depth is restored.
                        reader.Depth--;
                        return ____result;
                    }
                }

                /// <summary>
                /// Writes an AiConnectTranscriptionJobAction as a two-entry map of Url and Method
                /// strings and reads it back.
                /// </summary>
                internal sealed class AiConnectTranscriptionJobActionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction>
                {
                    static global::System.ReadOnlySpan<byte> GetSpan_Url() { return new byte[1 + 3] { 163, 85, 114, 108 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Method() { return new byte[1 + 6] { 166, 77, 101, 116, 104, 111, 100 }; }

                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction? value, MessagePackSerializerOptions options)
                    {
                        if (value == null)
                        {
                            writer.WriteNil();
                            return;
                        }

                        var formatterResolver = options.Resolver;
                        // Two pairs follow, Url first. Deserialize does not depend on this order.
                        writer.WriteMapHeader(2);
                        writer.WriteRaw(GetSpan_Url());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Url, options);
                        writer.WriteRaw(GetSpan_Method());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Method, options);
                    }

                    /// <summary>
                    /// Reads an action map. The 3-byte and 6-byte keys each fit in one GetKey
                    /// value, so each entry costs one comparison.
                    /// </summary>
                    public global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction? Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                    {
                        if (reader.TryReadNil()) return null;
                        options.Security.DepthStep(ref reader);
                        var formatterResolver = options.Resolver;
                        var length = reader.ReadMapHeader();
                        var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction();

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
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7107157UL) goto FAIL;
                                    ____result.Url = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                case 6:
                                    // Six bytes fit in one GetKey value, so this constant verifies
                                    // the whole Method key.
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110429656606029UL) goto FAIL;
                                    ____result.Method = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                            }
                        }

                        reader.Depth--;
                        return ____result;
                    }
                }

                /// <summary>
                /// Writes an AiConnectTranscriptionJobActions as a three-entry map of Get, Delete
                /// and Upload, each a nested action, and reads it back.
                /// </summary>
                internal sealed class AiConnectTranscriptionJobActionsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActions>
                {
                    static global::System.ReadOnlySpan<byte> GetSpan_Get() { return new byte[1 + 3] { 163, 71, 101, 116 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Delete() { return new byte[1 + 6] { 166, 68, 101, 108, 101, 116, 101 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Upload() { return new byte[1 + 6] { 166, 85, 112, 108, 111, 97, 100 }; }

                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActions? value, MessagePackSerializerOptions options)
                    {
                        if (value == null)
                        {
                            writer.WriteNil();
                            return;
                        }

                        var formatterResolver = options.Resolver;
                        // Three pairs follow, one per action slot. A slot whose action is null is
                        // still written.
                        writer.WriteMapHeader(3);
                        writer.WriteRaw(GetSpan_Get());
                        // All three slots use the resolver's formatter for
                        // AiConnectTranscriptionJobAction. The action formatter in this file
                        // writes nil for a null action.
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction>().Serialize(ref writer, value.Get, options);
                        writer.WriteRaw(GetSpan_Delete());
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction>().Serialize(ref writer, value.Delete, options);
                        writer.WriteRaw(GetSpan_Upload());
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction>().Serialize(ref writer, value.Upload, options);
                    }

                    /// <summary>
                    /// Rebuilds the three action slots from a map. Slots whose keys are absent keep
                    /// their constructor values.
                    /// </summary>
                    public global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActions? Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                    {
                        if (reader.TryReadNil()) return null;
                        options.Security.DepthStep(ref reader);
                        var formatterResolver = options.Resolver;
                        var length = reader.ReadMapHeader();
                        var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobActions();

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
                                    // Get is the only accepted 3-byte key, so one packed
                                    // comparison decides it.
                                    if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7628103UL) goto FAIL;
                                    ____result.Get = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction>().Deserialize(ref reader, options);
                                    continue;
                                case 6:
                                    // Two keys are six bytes long, and both fit entirely in one
                                    // GetKey value. The switch on that single value therefore
                                    // identifies and fully verifies the key, and no second
                                    // comparison is needed, unlike the 10-byte case in the
                                    // alignment formatter.
                                    switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                    {
                                        // A 6-byte key matching neither constant is skipped.
                                        default: goto FAIL;
                                        case 111550592214340UL:
                                            ____result.Delete = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction>().Deserialize(ref reader, options);
                                            continue;
                                        case 110369643982933UL:
                                            ____result.Upload = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectTranscriptionJobAction>().Deserialize(ref reader, options);
                                            continue;
                                    }
                            }
                        }

                        reader.Depth--;
                        // Returns the object with whichever slots were present in the map filled
                        // in.
                        return ____result;
                    }
                }

                internal sealed partial class AiConnectVoiceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectVoice>
                {
                    /// <summary>
                    /// The key spans for the ten AiConnectVoice properties follow the same 1 + N
                    /// layout as the other formatters. Serialize writes them in the order listed
                    /// here.
                    /// </summary>
                    static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[1 + 2] { 162, 73, 100 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[1 + 4] { 164, 78, 97, 109, 101 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Category() { return new byte[1 + 8] { 168, 67, 97, 116, 101, 103, 111, 114, 121 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Labels() { return new byte[1 + 6] { 166, 76, 97, 98, 101, 108, 115 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Description() { return new byte[1 + 11] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_PreviewUrl() { return new byte[1 + 10] { 170, 80, 114, 101, 118, 105, 101, 119, 85, 114, 108 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_HighQualityBaseModelIds() { return new byte[1 + 23] { 183, 72, 105, 103, 104, 81, 117, 97, 108, 105, 116, 121, 66, 97, 115, 101, 77, 111, 100, 101, 108, 73, 100, 115 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_FineTuning() { return new byte[1 + 10] { 170, 70, 105, 110, 101, 84, 117, 110, 105, 110, 103 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_Sharing() { return new byte[1 + 7] { 167, 83, 104, 97, 114, 105, 110, 103 }; }
                    static global::System.ReadOnlySpan<byte> GetSpan_IsLegacy() { return new byte[1 + 8] { 168, 73, 115, 76, 101, 103, 97, 99, 121 }; }

                    /// <summary>
                    /// Writes a voice as a ten-entry map. Strings, a Dictionary&lt;string,
                    /// string&gt;, a List&lt;string&gt; and two nested model values go through
                    /// resolved formatters, while the last field goes straight to the writer.
                    /// </summary>
                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectVoice? value, MessagePackSerializerOptions options)
                    {
                        if (value == null)
                        {
                            writer.WriteNil();
                            return;
                        }

                        var formatterResolver = options.Resolver;
                        // The header says ten, which must equal the ten key/value pairs below,
                        // with IsLegacy as the tenth.
                        writer.WriteMapHeader(10);
                        writer.WriteRaw(GetSpan_Id());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                        writer.WriteRaw(GetSpan_Name());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                        writer.WriteRaw(GetSpan_Category());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Category, options);
                        writer.WriteRaw(GetSpan_Labels());
                        // Labels is written by the resolver's Dictionary<string, string> formatter
                        // as a nested map of its own.
                        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>().Serialize(ref writer, value.Labels, options);
                        writer.WriteRaw(GetSpan_Description());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Description, options);
                        writer.WriteRaw(GetSpan_PreviewUrl());
                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PreviewUrl, options);
                        writer.WriteRaw(GetSpan_HighQualityBaseModelIds());
                        // HighQualityBaseModelIds uses the List<string> formatter, and a null list
                        // becomes nil.
                        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.HighQualityBaseModelIds, options);
                        writer.WriteRaw(GetSpan_FineTuning());
                        // FineTuning and Sharing are nested model values resolved by their own
                        // types.
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceFineTuning>().Serialize(ref writer, value.FineTuning, options);
                        writer.WriteRaw(GetSpan_Sharing());
                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectVoiceSharing>().Serialize(ref writer, value.Sharing, options);
                        writer.WriteRaw(GetSpan_IsLegacy());
                        // IsLegacy is written with the writer's own overload for its type, with no
                        // resolver lookup.
                        writer.Write(value.IsLegacy);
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
