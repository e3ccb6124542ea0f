/*
 * Converts several Growth, NovaCredits and Publishing model types to and from MessagePack maps
 * keyed by strings, with one formatter class per type. Each Serialize writes nil for a null value.
 * Otherwise it writes a map header with a fixed entry count, then key/value pairs: each key is
 * copied verbatim from a byte span, and each value goes through a formatter fetched from
 * options.Resolver, or through a direct writer call for ints and bools. Each Deserialize reads a
 * map in any key order, picks the field by key length and then by exact key bytes, skips keys it
 * does not know, and builds the object only after the loop. Nested objects, such as the engagement
 * inside a growth identity response or the session inside a publish result, go back through the
 * resolver, so the reader's depth counter rises and falls once per nested map.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using MessagePack.Formatters;

namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver : IFormatterResolver
    {
        internal partial class Zaldaren
        {
            internal partial class ThreeSixty
            {
                internal partial class Model
                {
                    internal partial class Growth
                    {
                        internal sealed partial class GrowthIdentityResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse>
                        {

                            /// <summary>
                            /// Writes a GrowthIdentityResponse as a two-entry map, engagement first
                            /// and campaigns second. The key bytes come from GetSpan_Engagement and
                            /// GetSpan_Campaigns, the same spans Deserialize compares against, so
                            /// changing one of them changes both the written key and the accepted
                            /// key.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A null response becomes a single nil token rather than an empty
                                // map, which Deserialize turns back into null through TryReadNil.
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                // The header count must equal the number of key/value pairs
                                // written below. Adding a property without raising this from 2
                                // would leave readers misaligned on the next token.
                                writer.WriteMapHeader(2);
                                // WriteRaw copies the span as-is, so the span must already be a
                                // complete MessagePack string: its header byte followed by the key
                                // bytes.
                                writer.WriteRaw(GetSpan_Engagement());
                                // The nested engagement is serialized by whatever formatter the
                                // resolver returns for StorylineEngagement. GetFormatterWithVerify
                                // throws if the resolver has none, and a null Engagement is
                                // written as nil by that formatter's own null check.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement>().Serialize(ref writer, value.Engagement, options);
                                writer.WriteRaw(GetSpan_Campaigns());
                                // The campaign list goes through the resolver's List<Campaign>
                                // formatter, which handles both the array framing and each
                                // element.
                                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.Growth.Campaign>>().Serialize(ref writer, value.Campaigns, options);
                            }

                            /// <summary>
                            /// Rebuilds a GrowthIdentityResponse by collecting both fields into
                            /// locals while walking the map, then passing them to the constructor
                            /// once the map is fully read.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A nil token here yields null without touching the depth counter,
                                // which keeps DepthStep and the Depth-- below paired.
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                // DepthStep raises reader.Depth and checks it against the limit in
                                // options.Security, guarding against deeply nested input. The
                                // matching Depth-- happens just before the return.
                                options.Security.DepthStep(ref reader);
                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                // The entry count comes from the input, not from the two fields
                                // known here, so a map with zero entries simply skips the loop and
                                // extra entries are consumed one by one.
                                int length = reader.ReadMapHeader();
                                // Locals start at default, so a key missing from the input leaves
                                // that constructor argument null. If a key appears twice, the
                                // later value overwrites the earlier one.
                                global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement __Engagement__ = default;
                                global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.Growth.Campaign> __Campaigns__ = default;

                                for (int i = 0; i < length; i++)
                                {
                                    // Reads the key as a span of raw UTF-8 bytes. Keys are
                                    // compared as bytes, never converted to strings.
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // Switching on the key length first rules out most keys with a
                                    // single integer comparison. Only keys of a matching length
                                    // pay for the full byte comparison.
                                    switch (stringKey.Length)
                                    {
                                        case 10:
                                            // Slice(1) drops the string header byte from the
                                            // stored key, so the comparison covers only the key
                                            // bytes that ReadStringSpan returned. A 10-byte input
                                            // key is matched against the remaining 10 bytes.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Engagement().Slice(1)))
                                            {
                                                // The value is read only after the key matched, so
                                                // the reader sits exactly at the start of the
                                                // engagement map.
                                                __Engagement__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                // A key of the right length but different bytes
                                                // still has a value after it. Skip consumes that
                                                // value so the next loop pass starts on a key.
                                                reader.Skip();
                                            }

                                            break;
                                        case 9:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Campaigns().Slice(1)))
                                            {
                                                __Campaigns__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.Growth.Campaign>>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        default:
                                            // Keys of any other length are unknown here. Their
                                            // values are skipped whole, including nested maps or
                                            // arrays, which lets newer writers add fields without
                                            // breaking this reader.
                                            reader.Skip();
                                            break;
                                    }
                                }

                                // The object is built only after every entry is read, because the
                                // constructor needs both values at once.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse(__Engagement__, __Campaigns__);
                                // Undoes the DepthStep above. It runs only on the success path,
                                // after every nested read has already restored its own depth.
                                reader.Depth--;
                                return ____result;
                            }

                        }

                        /// <summary>
                        /// Formatter for StorylineEngagement, a three-entry map of two strings and
                        /// a nested parameters object.
                        /// </summary>
                        internal sealed class StorylineEngagementFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement>
                        {
                            /// <summary>
                            /// Each span is a MessagePack string header byte followed by the key
                            /// bytes, so its length is one more than the key length tested in
                            /// Deserialize. The 5-, 4- and 11-byte arrays here line up with the
                            /// length cases 4, 3 and 10.
                            /// </summary>
                            private static System.ReadOnlySpan<byte> GetSpan_Name() => new byte[5] { 164, 78, 97, 109, 101 };
                            private static System.ReadOnlySpan<byte> GetSpan_Url() => new byte[4] { 163, 85, 114, 108 };
                            private static System.ReadOnlySpan<byte> GetSpan_Parameters() => new byte[11] { 170, 80, 97, 114, 97, 109, 101, 116, 101, 114, 115 };

                            /// <summary>
                            /// Writes the name, URL and parameters entries in that order. Readers
                            /// do not depend on the order, but the header count must stay at 3.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                writer.WriteMapHeader(3);
                                writer.WriteRaw(GetSpan_Name());
                                // Strings go through the resolver's string formatter, which writes
                                // nil for a null Name or Url.
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                writer.WriteRaw(GetSpan_Url());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Url, options);
                                writer.WriteRaw(GetSpan_Parameters());
                                // The nested parameters object is handed to the resolver, which is
                                // expected to return StorylineEngagementParametersFormatter or an
                                // equivalent for this type.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParameters>().Serialize(ref writer, value.Parameters, options);
                            }

                            /// <summary>
                            /// Reads the three fields into locals and passes them to the
                            /// StorylineEngagement constructor once all entries are consumed.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                int length = reader.ReadMapHeader();
                                string __Name__ = default;
                                string __Url__ = default;
                                global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParameters __Parameters__ = default;

                                // Runs once per map entry. Each pass must consume exactly one key
                                // and one value, either by reading it or by skipping it.
                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 4:
                                            // For this short key the bytes are compared through
                                            // AutomataKeyGen.GetKey, which returns one unsigned
                                            // 64-bit value compared against a fixed constant. In
                                            // this file, every key of up to eight bytes is checked
                                            // this way, and longer keys use SequenceEqual.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1701667150ul)
                                            {
                                                // On a mismatch the value is skipped and break
                                                // leaves the switch at once, so the assignment below
                                                // is not reached.
                                                reader.Skip();
                                                break;
                                            }

                                            // Reached only when both the length and the GetKey
                                            // value match. A nil value here yields a null Name.
                                            __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            break;
                                        case 3:
                                            // Same pattern as the 4-byte case, checked against a
                                            // different constant for the 3-byte key.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7107157ul)
                                            {
                                                reader.Skip();
                                                break;
                                            }

                                            __Url__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            break;
                                        case 10:
                                            // Ten bytes is too long for the GetKey path, so the
                                            // key is compared byte by byte against the stored span
                                            // minus its header byte.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Parameters().Slice(1)))
                                            {
                                                __Parameters__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParameters>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        default:
                                            reader.Skip();
                                            break;
                                    }
                                }

                                // The constructor receives null for any string or parameters entry
                                // absent from the input.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagement(__Name__, __Url__, __Parameters__);
                                // Restores the depth counter raised by DepthStep at the start of
                                // this map.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Formatter for StorylineEngagementParameters, a map of two integers named
                        /// by one-byte keys.
                        /// </summary>
                        internal sealed class StorylineEngagementParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParameters>
                        {
                            /// <summary>
                            /// Two-byte spans: a string header byte followed by a single key byte,
                            /// matching the length-1 case in Deserialize.
                            /// </summary>
                            private static System.ReadOnlySpan<byte> GetSpan_X() => new byte[2] { 161, 88 };
                            private static System.ReadOnlySpan<byte> GetSpan_Y() => new byte[2] { 161, 89 };

                            /// <summary>
                            /// Writes X and Y as plain integers. Unlike the other formatters, it
                            /// needs no resolver because neither value is an object or a string.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParameters value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                // The count is fixed at 2, matching the two pairs written below.
                                writer.WriteMapHeader(2);
                                writer.WriteRaw(GetSpan_X());
                                // writer.Write picks the smallest MessagePack integer encoding
                                // that can hold the value, so small coordinates take a single
                                // byte.
                                writer.Write(value.X);
                                writer.WriteRaw(GetSpan_Y());
                                writer.Write(value.Y);
                            }

                            /// <summary>
                            /// Unlike the constructor-based formatters above, this one creates the
                            /// object first and assigns X and Y as their keys arrive.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParameters Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                // Depth is stepped even though this map holds only integers, so
                                // every nested map counts toward the limit the same way.
                                options.Security.DepthStep(ref reader);
                                int length = reader.ReadMapHeader();
                                // Creating the result before the loop means a missing X or Y keeps
                                // whatever value the parameterless constructor gives it.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Growth.StorylineEngagementParameters();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        // Both known keys are one byte long, so every other length
                                        // is skipped without any byte comparison.
                                        case 1:
                                            // With only two candidates sharing one length, the
                                            // GetKey value is switched on directly instead of
                                            // checked with a chain of ifs.
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                            {
                                                case 88uL:
                                                    // ReadInt32 expects an integer token that fits in an
                                                    // int. A later duplicate X key overwrites this
                                                    // value.
                                                    ____result.X = reader.ReadInt32();
                                                    break;
                                                case 89uL:
                                                    ____result.Y = reader.ReadInt32();
                                                    break;
                                                default:
                                                    // A one-byte key other than the two known ones has
                                                    // its value skipped so the loop stays aligned.
                                                    reader.Skip();
                                                    break;
                                            }

                                            break;
                                        default:
                                            // Keys of any other length are skipped along with
                                            // their values.
                                            reader.Skip();
                                            break;
                                    }
                                }

                                // Restores the depth raised on entry. The object is returned with
                                // whatever X and Y were read.
                                reader.Depth--;
                                return ____result;
                            }
                        }
                    }

                    /// <summary>
                    /// Holds the formatter for the NovaCredits result type.
                    /// </summary>
                    internal class NovaCredits
                    {
                        /// <summary>
                        /// Formatter for NovaCreditStatusResult, a two-entry map holding a status
                        /// object and a flag.
                        /// </summary>
                        internal sealed class NovaCreditStatusResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.NovaCredits.NovaCreditStatusResult>
                        {
                            /// <summary>
                            /// Header byte plus key bytes, in 7- and 11-byte arrays that match the
                            /// length cases 6 and 10 below.
                            /// </summary>
                            private static System.ReadOnlySpan<byte> GetSpan_Status() => new byte[7] { 166, 83, 116, 97, 116, 117, 115 };
                            private static System.ReadOnlySpan<byte> GetSpan_WasFetched() => new byte[11] { 170, 87, 97, 115, 70, 101, 116, 99, 104, 101, 100 };

                            /// <summary>
                            /// Writes the status through the resolver and the flag with a direct
                            /// boolean write.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.NovaCredits.NovaCreditStatusResult value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                writer.WriteMapHeader(2);
                                writer.WriteRaw(GetSpan_Status());
                                // NovaCreditStatus comes from the Configuration.Subscriptions
                                // namespace, so its format is whatever formatter the resolver
                                // supplies for that type.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.Configuration.Subscriptions.NovaCreditStatus>().Serialize(ref writer, value.Status, options);
                                writer.WriteRaw(GetSpan_WasFetched());
                                // A bool is written as a single MessagePack true or false byte.
                                writer.Write(value.WasFetched);
                            }

                            /// <summary>
                            /// Reads both entries into locals, then builds the result with a
                            /// parameterless constructor and two with-expressions.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.NovaCredits.NovaCreditStatusResult Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                int length = reader.ReadMapHeader();
                                global::Zaldaren.Configuration.Subscriptions.NovaCreditStatus __Status__ = default;
                                // WasFetched defaults to false when the key is absent, and Status
                                // defaults to null.
                                bool __WasFetched__ = default;

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 6:
                                            // The 6-byte key fits the GetKey path and is checked
                                            // against a single constant. A mismatch skips the
                                            // value and leaves Status unchanged.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 126948300911699ul)
                                            {
                                                reader.Skip();
                                                break;
                                            }

                                            __Status__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Configuration.Subscriptions.NovaCreditStatus>().Deserialize(ref reader, options);
                                            break;
                                        case 10:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_WasFetched().Slice(1)))
                                            {
                                                // ReadBoolean expects a true or false token at this
                                                // position.
                                                __WasFetched__ = reader.ReadBoolean();
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        default:
                                            reader.Skip();
                                            break;
                                    }
                                }

                                // Start from a default-constructed record, then set each field
                                // through a with-expression.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.NovaCredits.NovaCreditStatusResult();
                                // Each with-expression produces a new record copy with one
                                // property replaced, so the result is rebuilt twice before it is
                                // returned.
                                ____result = ____result with { Status = __Status__ };
                                ____result = ____result with { WasFetched = __WasFetched__ };
                                // Restores the depth counter after both entries are read.
                                reader.Depth--;
                                return ____result;
                            }
                        }
                    }

                    internal partial class Publishing
                    {
                        /// <summary>
                        /// Formatter for PublishTrackingCreateRequest, a seven-entry map of four
                        /// strings, a flag and two read-only lists.
                        /// </summary>
                        internal sealed class PublishTrackingCreateRequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateRequest>
                        {
                            /// <summary>
                            /// Each array is a string header byte followed by the key bytes. The
                            /// lengths 7, 9, 12, 17, 26, 10 and 18 match the Deserialize cases 6,
                            /// 8, 11, 16, 25, 9 and 17.
                            /// </summary>
                            private static System.ReadOnlySpan<byte> GetSpan_UserId() => new byte[7] { 166, 85, 115, 101, 114, 73, 100 };
                            private static System.ReadOnlySpan<byte> GetSpan_CourseId() => new byte[9] { 168, 67, 111, 117, 114, 115, 101, 73, 100 };
                            private static System.ReadOnlySpan<byte> GetSpan_CourseTitle() => new byte[12] { 171, 67, 111, 117, 114, 115, 101, 84, 105, 116, 108, 101 };
                            private static System.ReadOnlySpan<byte> GetSpan_PublishingTarget() => new byte[17] { 176, 80, 117, 98, 108, 105, 115, 104, 105, 110, 103, 84, 97, 114, 103, 101, 116 };
                            private static System.ReadOnlySpan<byte> GetSpan_IsLocalizationTranslation() => new byte[26] { 185, 73, 115, 76, 111, 99, 97, 108, 105, 122, 97, 116, 105, 111, 110, 84, 114, 97, 110, 115, 108, 97, 116, 105, 111, 110 };
                            private static System.ReadOnlySpan<byte> GetSpan_Languages() => new byte[10] { 169, 76, 97, 110, 103, 117, 97, 103, 101, 115 };
                            private static System.ReadOnlySpan<byte> GetSpan_PublishingContext() => new byte[18] { 177, 80, 117, 98, 108, 105, 115, 104, 105, 110, 103, 67, 111, 110, 116, 101, 120, 116 };

                            /// <summary>
                            /// Writes all seven entries in declaration order. Each string and list
                            /// goes through the resolver, and the flag is written directly.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateRequest value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                // Must stay equal to the seven WriteRaw and value pairs below. A
                                // reader trusts this count to know when the map ends.
                                writer.WriteMapHeader(7);
                                writer.WriteRaw(GetSpan_UserId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
                                writer.WriteRaw(GetSpan_CourseId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CourseId, options);
                                writer.WriteRaw(GetSpan_CourseTitle());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CourseTitle, options);
                                writer.WriteRaw(GetSpan_PublishingTarget());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PublishingTarget, options);
                                writer.WriteRaw(GetSpan_IsLocalizationTranslation());
                                // The bool is written directly, without a formatter lookup.
                                writer.Write(value.IsLocalizationTranslation);
                                writer.WriteRaw(GetSpan_Languages());
                                // The list is declared as IReadOnlyList, so the resolver must
                                // supply a formatter for that interface type, not for a concrete
                                // list class.
                                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageCreateEntry>>().Serialize(ref writer, value.Languages, options);
                                writer.WriteRaw(GetSpan_PublishingContext());
                                // The same interface requirement applies to the context list. A
                                // null list is written as nil by its formatter.
                                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingContextEntry>>().Serialize(ref writer, value.PublishingContext, options);
                            }

                            /// <summary>
                            /// Reads the seven entries into locals in any order and builds the
                            /// request with an object initializer after the loop.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateRequest Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                // The loop runs for the count in the input, so extra or unknown
                                // entries are skipped and absent ones keep their defaults.
                                int length = reader.ReadMapHeader();
                                string __UserId__ = default;
                                string __CourseId__ = default;
                                string __CourseTitle__ = default;
                                string __PublishingTarget__ = default;
                                // Defaults to false, so a request without this key reads as not a
                                // localization translation.
                                bool __IsLocalizationTranslation__ = default;
                                global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageCreateEntry> __Languages__ = default;
                                global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingContextEntry> __PublishingContext__ = default;

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // Each of the seven keys has a distinct length, so the length
                                    // alone selects at most one candidate before the byte check.
                                    switch (stringKey.Length)
                                    {
                                        case 6:
                                            // The 6-byte key uses the GetKey path, and a mismatch
                                            // skips the value without assigning.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266614641493ul)
                                            {
                                                reader.Skip();
                                                break;
                                            }

                                            __UserId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            break;
                                        case 8:
                                            // An 8-byte key still fits the GetKey path, the
                                            // longest key length that does in this file.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7226418623608614723ul)
                                            {
                                                reader.Skip();
                                                break;
                                            }

                                            __CourseId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            break;
                                        case 11:
                                            // From 11 bytes upward, keys are matched with
                                            // SequenceEqual against the stored span minus its
                                            // header byte.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CourseTitle().Slice(1)))
                                            {
                                                __CourseTitle__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        case 16:
                                            // A 16-byte key matched byte by byte. On success the
                                            // value is read as a string, which may be null.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PublishingTarget().Slice(1)))
                                            {
                                                __PublishingTarget__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        case 25:
                                            // The longest key in this file, 25 bytes, is compared
                                            // in full before the boolean is read.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsLocalizationTranslation().Slice(1)))
                                            {
                                                __IsLocalizationTranslation__ = reader.ReadBoolean();
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        case 9:
                                            // Lengths 9 and 17 appear after 25 in this switch, but
                                            // case order has no effect because each length appears
                                            // once.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Languages().Slice(1)))
                                            {
                                                // The deserialized list type depends on the
                                                // resolver's IReadOnlyList formatter. The code here
                                                // only requires it to be assignable to that
                                                // interface.
                                                __Languages__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingLanguageCreateEntry>>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        case 17:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PublishingContext().Slice(1)))
                                            {
                                                __PublishingContext__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingContextEntry>>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        default:
                                            reader.Skip();
                                            break;
                                    }
                                }

                                // An object initializer assigns all seven properties at once.
                                // Properties whose keys were absent receive the default held by
                                // their local, not any default the class may declare.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateRequest() {
                                    UserId = __UserId__,
                                    CourseId = __CourseId__,
                                    CourseTitle = __CourseTitle__,
                                    PublishingTarget = __PublishingTarget__,
                                    IsLocalizationTranslation = __IsLocalizationTranslation__,
                                    Languages = __Languages__,
                                    PublishingContext = __PublishingContext__,
                                };
                                // Restores the depth raised on entry before returning the request.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Formatter for PublishTrackingCreateResult, a two-entry map holding a
                        /// session object and a problem-details object.
                        /// </summary>
                        internal sealed class PublishTrackingCreateResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateResult>
                        {
                            /// <summary>
                            /// Header byte plus key bytes. The 8- and 15-byte arrays match the
                            /// length cases 7 and 14 below.
                            /// </summary>
                            private static System.ReadOnlySpan<byte> GetSpan_Session() => new byte[8] { 167, 83, 101, 115, 115, 105, 111, 110 };
                            private static System.ReadOnlySpan<byte> GetSpan_ProblemDetails() => new byte[15] { 174, 80, 114, 111, 98, 108, 101, 109, 68, 101, 116, 97, 105, 108, 115 };

                            /// <summary>
                            /// Writes both nested objects through the resolver. Either one may be
                            /// null, in which case nil is written for that entry.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateResult value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                writer.WriteMapHeader(2);
                                writer.WriteRaw(GetSpan_Session());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSession>().Serialize(ref writer, value.Session, options);
                                writer.WriteRaw(GetSpan_ProblemDetails());
                                // Problem details are written even when Session is set, so the map
                                // always carries both keys.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingProblemDetails>().Serialize(ref writer, value.ProblemDetails, options);
                            }

                            /// <summary>
                            /// Reads the session and problem details as nested maps, each raising
                            /// and lowering the reader depth in its own formatter.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateResult Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                int length = reader.ReadMapHeader();
                                global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSession __Session__ = default;
                                global::Zaldaren.ThreeSixty.Model.Publishing.PublishingProblemDetails __ProblemDetails__ = default;

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 7:
                                            // The 7-byte key is matched through GetKey against one
                                            // constant before the nested session is read.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 31084746137363795ul)
                                            {
                                                reader.Skip();
                                                break;
                                            }

                                            // Expected to resolve to
                                            // PublishTrackingSessionFormatter or an equivalent for
                                            // the session type.
                                            __Session__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSession>().Deserialize(ref reader, options);
                                            break;
                                        case 14:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProblemDetails().Slice(1)))
                                            {
                                                // A 14-byte key goes through SequenceEqual, and the
                                                // nested problem-details map is read only on an
                                                // exact match.
                                                __ProblemDetails__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Publishing.PublishingProblemDetails>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        default:
                                            reader.Skip();
                                            break;
                                    }
                                }

                                // Both properties are set together after the loop. A result
                                // missing either key carries null for it.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingCreateResult() {
                                    Session = __Session__,
                                    ProblemDetails = __ProblemDetails__,
                                };
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Formatter for PublishTrackingSession, a two-entry map of a group id
                        /// string and a list of event id strings.
                        /// </summary>
                        internal sealed class PublishTrackingSessionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSession>
                        {
                            /// <summary>
                            /// The 18- and 9-byte arrays pair with the length cases 17 and 8 in
                            /// Deserialize.
                            /// </summary>
                            private static System.ReadOnlySpan<byte> GetSpan_PublishingGroupId() => new byte[18] { 177, 80, 117, 98, 108, 105, 115, 104, 105, 110, 103, 71, 114, 111, 117, 112, 73, 100 };
                            private static System.ReadOnlySpan<byte> GetSpan_EventIds() => new byte[9] { 168, 69, 118, 101, 110, 116, 73, 100, 115 };

                            /// <summary>
                            /// Writes the group id through the string formatter and the event ids
                            /// through the resolver's IReadOnlyList&lt;string&gt; formatter.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSession value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                writer.WriteMapHeader(2);
                                writer.WriteRaw(GetSpan_PublishingGroupId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PublishingGroupId, options);
                                writer.WriteRaw(GetSpan_EventIds());
                                // A null EventIds list is written as nil, while an empty list
                                // becomes an empty array, so the two stay distinguishable on the
                                // wire.
                                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Serialize(ref writer, value.EventIds, options);
                            }

                            /// <summary>
                            /// Reads both entries into locals and assigns them with an object
                            /// initializer once the map is consumed.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSession Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                                int length = reader.ReadMapHeader();
                                string __PublishingGroupId__ = default;
                                global::System.Collections.Generic.IReadOnlyList<string> __EventIds__ = default;

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 17:
                                            // The 17-byte key is compared byte by byte before the
                                            // string value is read.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PublishingGroupId().Slice(1)))
                                            {
                                                __PublishingGroupId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            }
                                            else
                                            {
                                                reader.Skip();
                                            }

                                            break;
                                        case 8:
                                            // The 8-byte key uses the GetKey path, and a mismatch
                                            // skips its value and moves on.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 8314851576449955397ul)
                                            {
                                                reader.Skip();
                                                break;
                                            }

                                            // The list formatter reads the whole array, including
                                            // every string element, before control returns here.
                                            __EventIds__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Deserialize(ref reader, options);
                                            break;
                                        default:
                                            reader.Skip();
                                            break;
                                    }
                                }

                                // Properties whose keys were absent stay null.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingSession() {
                                    PublishingGroupId = __PublishingGroupId__,
                                    EventIds = __EventIds__,
                                };
                                // Restores the depth raised on entry.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed partial class PublishTrackingUpdateRequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Publishing.PublishTrackingUpdateRequest>
                        {
                            /// <summary>
                            /// Key spans for the update request, byte for byte identical to the
                            /// create request formatter's, in the same header-plus-bytes layout.
                            /// </summary>
                            private static System.ReadOnlySpan<byte> GetSpan_UserId() => new byte[7] { 166, 85, 115, 101, 114, 73, 100 };
                            private static System.ReadOnlySpan<byte> GetSpan_CourseId() => new byte[9] { 168, 67, 111, 117, 114, 115, 101, 73, 100 };
                            private static System.ReadOnlySpan<byte> GetSpan_CourseTitle() => new byte[12] { 171, 67, 111, 117, 114, 115, 101, 84, 105, 116, 108, 101 };
                            private static System.ReadOnlySpan<byte> GetSpan_PublishingTarget() => new byte[17] { 176, 80, 117, 98, 108, 105, 115, 104, 105, 110, 103, 84, 97, 114, 103, 101, 116 };
                            /// <summary>
                            /// The 26-byte span, like its create-request twin, carries a header
                            /// byte followed by 25 key bytes.
                            /// </summary>
                            private static System.ReadOnlySpan<byte> GetSpan_IsLocalizationTranslation() => new byte[26] { 185, 73, 115, 76, 111, 99, 97, 108, 105, 122, 97, 116, 105, 111, 110, 84, 114, 97, 110, 115, 108, 97, 116, 105, 111, 110 };
                            private static System.ReadOnlySpan<byte> GetSpan_Languages() => new byte[10] { 169, 76, 97, 110, 103, 117, 97, 103, 101, 115 };
                            private static System.ReadOnlySpan<byte> GetSpan_PublishingContext() => new byte[18] { 177, 80, 117, 98, 108, 105, 115, 104, 105, 110, 103, 67, 111, 110, 116, 101, 120, 116 };

                        }
                    }
                }
            }
        }
    }
}
