/*
 * Converts several model types to and from MessagePack maps keyed by property name, with one
 * formatter class per type nested under the resolver by namespace. Each Serialize writes a map
 * header with a fixed entry count. It then writes each property as a pre-encoded key span via
 * WriteRaw, followed by the value, either with a writer primitive or through the formatter that
 * the options' resolver supplies. Each Deserialize reads the map header and, for every entry,
 * reads the key bytes, dispatches on key length, and confirms the exact name by byte comparison or
 * by packed ulongs from AutomataKeyGen.GetKey; values under unmatched keys are skipped. Records
 * and constructor-built types are assembled after the loop from collected locals, while
 * DiagnosticsResult is filled in place. Every non-nil Deserialize brackets its work between
 * options.Security.DepthStep and reader.Depth--, so nesting depth is counted on the shared reader
 * across formatters.
 */
using MessagePack;
using MessagePack.Internal;
using System;
using System.Runtime.CompilerServices;
namespace MessagePack
{
    using System;
    using System.Buffers;

    using MessagePack;

    #pragma warning disable CS0618 // For IMessagePackFormatter<T>
    #pragma warning disable SA1312 // For variables completely generated field names

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class Zaldaren
        {
            internal partial class ThreeSixty
            {
                internal partial class Model
                {
                    internal sealed partial class BulkTranslationParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.BulkTranslationParameters>
                    {
                        /// <summary>
                        /// Reads a map of up to six named entries into locals, then builds the
                        /// record once the loop ends. Keys may arrive in any order. An absent key
                        /// leaves its local at default, and a repeated key overwrites the earlier
                        /// value, so the last occurrence wins. Keys this method does not know are
                        /// consumed and ignored, so input carrying extra fields still deserializes.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.BulkTranslationParameters Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A nil token stands for a null object. It returns before DepthStep
                            // has run, so this early exit needs no matching Depth-- at the end.
                            if (reader.TryReadNil())
                            {
                                // Returning null here consumes only the nil token, leaving the
                                // reader positioned on whatever follows the object.
                                return null;
                            }

                            // DepthStep raises the reader's depth and enforces the maximum nesting
                            // depth from the security options. It is paired with reader.Depth--
                            // just before the return, so every successful non-nil path must reach
                            // that line to hand the caller a balanced count.
                            options.Security.DepthStep(ref reader);
                            // The resolver is fetched once and reused for every nested value
                            // formatter looked up inside the loop.
                            var formatterResolver = options.Resolver;
                            // Only a map header is accepted here, and its count is the number of
                            // key/value pairs the loop consumes. An empty map, count 0, skips the
                            // loop and yields a record with every property at its default.
                            var length = reader.ReadMapHeader();
                            // Each local starts at its type's default, so a key missing from the
                            // input leaves null for the strings, list and context, and 0 for the
                            // integer version.
                            var __InputFileName__ = default(string);
                            var __SourceLanguageCode__ = default(string);
                            var __GlossaryGroupId__ = default(string);
                            var __LanguageMapVersion__ = default(int);
                            var __TargetLanguages__ = default(global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>);
                            var __TranslationContext__ = default(global::Zaldaren.Translation.TranslationContext);

                            // Each iteration consumes exactly one key and one value, whether the
                            // key matched or was skipped, which keeps the reader aligned on the
                            // start of the next pair.
                            for (int i = 0; i < length; i++)
                            {
                                // The key comes back as a span over its raw UTF-8 bytes rather
                                // than as an allocated string, so all matching below works on
                                // bytes.
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Switching on length first narrows the candidates cheaply. Each
                                // case then verifies the full name, so a different name of the
                                // same length still falls through to FAIL.
                                switch (stringKey.Length)
                                {
                                    // Unknown lengths land here directly, and known lengths whose
                                    // bytes do not match jump here via goto. Skip consumes the
                                    // whole value, including any nested map or array, so the next
                                    // iteration starts on a key.
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    case 13:
                                        // Serialize writes each GetSpan span whole with WriteRaw,
                                        // but ReadStringSpan returns only the string's content
                                        // bytes. Slice(1) therefore drops the span's first byte so
                                        // that two equal-length byte runs are compared.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_InputFileName().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        // The string formatter comes from the resolver.
                                        // GetFormatterWithVerify throws if the resolver cannot
                                        // supply one, instead of returning null.
                                        __InputFileName__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    // Three names share length 18. GetKey packs the first eight
                                    // bytes into a ulong for the inner switch and advances
                                    // stringKey past them, leaving 10 bytes. Those 10 are then
                                    // compared with the stored span sliced by 1 + 8, which skips
                                    // its leading byte plus the eight already matched.
                                    case 18:
                                        var stringKey_18 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                        switch (stringKey_18)
                                        {
                                            // A first-eight-byte pattern that matches none of the
                                            // three names is treated as an unknown key and its
                                            // value skipped.
                                            default:
                                                goto FAIL;
                                            case 7011090197705486163UL:
                                                // stringKey now holds only the tail, so the stored
                                                // span must be sliced by the same nine bytes.
                                                // Slicing by 1 alone would leave a longer span and
                                                // the comparison would always fail.
                                                if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SourceLanguageCode().Slice(1 + 8)))
                                                {
                                                    goto FAIL;
                                                }

                                                __SourceLanguageCode__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                                continue;
                                            case 8386103224169493076UL:
                                                // The same tail check with the test inverted. Both
                                                // branches end in continue or goto, so control never
                                                // falls out of this case into the case 15 label
                                                // below.
                                                if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_TranslationContext().Slice(1 + 8)))
                                                {
                                                    // The nested context object is read through whatever
                                                    // formatter the resolver returns for its type, and
                                                    // this reader and its depth count are passed along.
                                                    __TranslationContext__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Zaldaren.Translation.TranslationContext>(formatterResolver).Deserialize(ref reader, options);
                                                    continue;
                                                }
                                                else
                                                {
                                                    goto FAIL;
                                                }

                                            case 7306916077306274124UL:
                                                // After the packed eight-byte match, the remaining
                                                // ten bytes must equal the stored name's tail, as in
                                                // the other length-18 cases.
                                                if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_LanguageMapVersion().Slice(1 + 8)))
                                                {
                                                    goto FAIL;
                                                }

                                                // Read directly as a 32-bit integer rather than
                                                // through the resolver. A nil or non-integer value
                                                // here makes ReadInt32 throw, whereas an absent key
                                                // leaves the default of 0.
                                                __LanguageMapVersion__ = reader.ReadInt32();
                                                continue;
                                        }
                                    // Two names have length 15. The first GetKey packs eight bytes
                                    // for the inner switch, and the second GetKey packs the
                                    // remaining seven. Each name is therefore confirmed by two
                                    // ulong comparisons with no span compare.
                                    case 15:
                                        var stringKey_15 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                        switch (stringKey_15)
                                        {
                                            default:
                                                goto FAIL;
                                            case 7011106698785087828UL:
                                                // The second packed value must match too. A name
                                                // sharing the first eight bytes but differing in the
                                                // last seven goes to FAIL and is skipped.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32481117012846446UL)
                                                {
                                                    goto FAIL;
                                                }

                                                // The list comes from the resolver's formatter for
                                                // List of ApiTargetLanguage. Its elements are read
                                                // by whatever formatter that type resolves to.
                                                __TargetLanguages__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.Translation.ApiTargetLanguage>>(formatterResolver).Deserialize(ref reader, options);
                                                // break leaves the inner switch and reaches the
                                                // continue after it, which has the same effect as
                                                // the continue used directly in the other cases.
                                                break;
                                            case 8751164174420110407UL:
                                                // Same two-step packed check as the previous case,
                                                // with this name's second seven bytes.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28228245026468423UL)
                                                {
                                                    goto FAIL;
                                                }

                                                // A nil value yields null, indistinguishable
                                                // afterwards from an absent key.
                                                __GlossaryGroupId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                                break;
                                        }

                                        // Shared exit for the two break branches above; only
                                        // successful matches in the length-15 group reach it.
                                        continue;
                                }
                            }

                            // The record is created empty, and each property is then applied
                            // through its own with copy. The final copy carries every value
                            // gathered from the map, including defaults for keys that never
                            // appeared.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.BulkTranslationParameters();
                            ____result = ____result with { InputFileName = __InputFileName__ };
                            ____result = ____result with { SourceLanguageCode = __SourceLanguageCode__ };
                            ____result = ____result with { GlossaryGroupId = __GlossaryGroupId__ };
                            ____result = ____result with { LanguageMapVersion = __LanguageMapVersion__ };
                            ____result = ____result with { TargetLanguages = __TargetLanguages__ };
                            ____result = ____result with { TranslationContext = __TranslationContext__ };
                            // Balances the DepthStep above before returning. It runs only after
                            // the whole loop completed without a read throwing.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Round-trips a type holding a single integer. It is written as a one-entry
                    /// map and rebuilt through the type's one-argument constructor.
                    /// </summary>
                    internal sealed class DesktopServiceDiagnosticInformationFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.DesktopServiceDiagnosticInformation>
                    {
                        // ProcessId
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProcessId() =>
                            new byte[] { 169, 80, 114, 111, 99, 101, 115, 115, 73, 100 };
                        /// <summary>
                        /// Writes the same map shape that Deserialize below expects: one key span
                        /// followed by one integer.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.DesktopServiceDiagnosticInformation value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A null object becomes a single nil token. Deserialize turns that
                            // token back into null before touching depth.
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            // The header count must equal the key/value pairs written after it.
                            // Writing a different number of pairs would leave any reader
                            // misaligned.
                            writer.WriteMapHeader(1);
                            // WriteRaw copies the span bytes verbatim, so the span must already
                            // hold a complete encoded string key; nothing is re-encoded per call.
                            writer.WriteRaw(GetSpan_ProcessId());
                            // Written with the writer's own int overload rather than a resolver
                            // formatter, which picks a compact encoding by magnitude, so small
                            // values take few bytes.
                            writer.Write(value.ProcessId);
                        }

                        /// <summary>
                        /// Accepts the keys in any order and skips unknown ones. A map lacking the
                        /// key still produces an instance, built with 0.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.DesktopServiceDiagnosticInformation Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // Nil input returns null without a DepthStep, so no Depth-- is owed on
                            // this path.
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth is raised here and lowered just before the return, matching
                            // the pattern every formatter in this set follows.
                            options.Security.DepthStep(ref reader);
                            var length = reader.ReadMapHeader();
                            var __ProcessId__ = default(int);

                            // One key and one value are consumed per iteration, whether matched or
                            // skipped.
                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);

                                // Only one length is known, so every other length goes straight to
                                // FAIL and its value is skipped.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    // For length 9, the key bytes must equal the stored span minus
                                    // its leading byte; a different nine-byte name is skipped.
                                    case 9:
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ProcessId().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        // ReadInt32 requires an integer token. A nil value under
                                        // this key throws rather than producing 0.
                                        __ProcessId__ = reader.ReadInt32();
                                        continue;
                                }
                            }

                            // The type takes its value through the constructor, so the instance is
                            // built only after the loop. If the key never appeared, the
                            // constructor receives 0.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.DesktopServiceDiagnosticInformation(__ProcessId__);
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles a type with settable properties, one of them a nullable int.
                    /// Deserialize assigns into a single instance as it reads instead of collecting
                    /// locals.
                    /// </summary>
                    internal sealed class DiagnosticsResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.DiagnosticsResult>
                    {
                        // StatusCode
                        private static global::System.ReadOnlySpan<byte> GetSpan_StatusCode() =>
                            new byte[] { 170, 83, 116, 97, 116, 117, 115, 67, 111, 100, 101 };
                        // ErrorMessage
                        private static global::System.ReadOnlySpan<byte> GetSpan_ErrorMessage() =>
                            new byte[] { 172, 69, 114, 114, 111, 114, 77, 101, 115, 115, 97, 103, 101 };
                        // ApiUrl
                        private static global::System.ReadOnlySpan<byte> GetSpan_ApiUrl() =>
                            new byte[] { 166, 65, 112, 105, 85, 114, 108 };
                        // RawJson
                        private static global::System.ReadOnlySpan<byte> GetSpan_RawJson() =>
                            new byte[] { 167, 82, 97, 119, 74, 115, 111, 110 };
                        /// <summary>
                        /// Always writes all four entries, even when values are null, so the map
                        /// count stays 4. Null strings and a StatusCode with no value are written
                        /// by their formatters as nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.DiagnosticsResult value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A null object is written as nil and Deserialize reads it back as
                            // null.
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            // One resolver lookup is shared by the four value formatters below.
                            var formatterResolver = options.Resolver;
                            // Must stay equal to the four key/value pairs written next. Adding or
                            // removing a property means changing this count in step.
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_StatusCode());
                            // The nullable int goes through the resolver rather than writer.Write,
                            // because a StatusCode with no value needs a nil encoding.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<int?>(formatterResolver).Serialize(ref writer, value.StatusCode, options);
                            writer.WriteRaw(GetSpan_ErrorMessage());
                            // Each string is written by the resolver's string formatter, which
                            // handles a null value as nil.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ErrorMessage, options);
                            writer.WriteRaw(GetSpan_ApiUrl());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ApiUrl, options);
                            writer.WriteRaw(GetSpan_RawJson());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.RawJson, options);
                        }

                        /// <summary>
                        /// Keys may come in any order and unknown keys are skipped. Properties
                        /// whose keys are absent keep the values the instance had when created.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.DiagnosticsResult Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth rises only after the nil check; the matching decrement is just
                            // before the return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // The instance is created before the loop and filled as keys arrive.
                            // Properties with no matching key keep whatever the parameterless
                            // constructor gives them.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.DiagnosticsResult();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // The four lengths 10, 12, 6 and 7 are all distinct, so each case
                                // has at most one candidate name.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    case 10:
                                        // Names longer than eight bytes are confirmed by comparing
                                        // the whole span against the stored key minus its leading
                                        // byte.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_StatusCode().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        // A nil value here becomes a StatusCode with no value,
                                        // which differs from an absent key only if the constructor
                                        // sets something else.
                                        ____result.StatusCode = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<int?>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 12:
                                        // Twelve bytes, too long for one packed ulong, so this
                                        // name is checked by span comparison like StatusCode.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ErrorMessage().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        ____result.ErrorMessage = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    // A key of eight bytes or fewer fits in one packed ulong, so a
                                    // single GetKey comparison confirms the whole name and no span
                                    // compare is needed. Here all six bytes are consumed and
                                    // stringKey is left empty.
                                    case 6:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 119238315044929UL)
                                        {
                                            goto FAIL;
                                        }

                                        // The value is read only after the name matched; on a
                                        // mismatch, FAIL skips it instead.
                                        ____result.ApiUrl = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 7:
                                        // Seven bytes also fit in one packed ulong, so one
                                        // comparison decides the match.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 31084788399432018UL)
                                        {
                                            goto FAIL;
                                        }

                                        ____result.RawJson = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // Restores the depth raised at the start, so the caller sees the same
                            // depth it had before this object.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Maps a type with a string id and an enum-typed kind. It is written as a
                    /// two-entry map and rebuilt through a two-argument constructor.
                    /// </summary>
                    internal sealed class DownloadFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Download>
                    {
                        // PackageId
                        private static global::System.ReadOnlySpan<byte> GetSpan_PackageId() =>
                            new byte[] { 169, 80, 97, 99, 107, 97, 103, 101, 73, 100 };
                        // Type
                        private static global::System.ReadOnlySpan<byte> GetSpan_Type() =>
                            new byte[] { 164, 84, 121, 112, 101 };
                        /// <summary>
                        /// Writes both entries unconditionally, so a null PackageId still appears
                        /// as a key with a nil value.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Download value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Two pairs follow; the count must stay in step with them.
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_PackageId());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.PackageId, options);
                            writer.WriteRaw(GetSpan_Type());
                            // The enum is written by whatever formatter the resolver maps
                            // AssetDownloadType to, so its wire form depends on the resolver
                            // configuration. Both sides must use matching resolvers for the value
                            // to read back unchanged.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AssetDownloadType>(formatterResolver).Serialize(ref writer, value.Type, options);
                        }

                        /// <summary>
                        /// Collects the two values in any order and constructs the object once the
                        /// map is fully read.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.Download Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth is raised for this object and lowered just before the return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __PackageId__ = default(string);
                            // If the type key is absent, the enum keeps its default, the value
                            // with underlying number 0, whether or not a named member has that
                            // value.
                            var __Type__ = default(global::Zaldaren.ThreeSixty.Model.AssetDownloadType);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    // PackageId is longer than eight bytes, so it is verified by
                                    // span comparison against the stored key minus its leading
                                    // byte.
                                    case 9:
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_PackageId().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        __PackageId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    // A four-byte name fits one packed ulong, so a single GetKey
                                    // comparison confirms it.
                                    case 4:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1701869908UL)
                                        {
                                            goto FAIL;
                                        }

                                        // Read through the same resolver-chosen enum formatter
                                        // Serialize used, which keeps the two directions
                                        // symmetric.
                                        __Type__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AssetDownloadType>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // Both values go to the constructor together. A map lacking either key
                            // passes null or the enum default in that position.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.Download(__PackageId__, __Type__);
                            // Balances the DepthStep above.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Round-trips a record with two string properties. The record is built with
                    /// with expressions once both keys have been read.
                    /// </summary>
                    internal sealed class EngagementIdentityParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.EngagementIdentityParameters>
                    {
                        // Location
                        private static global::System.ReadOnlySpan<byte> GetSpan_Location() =>
                            new byte[] { 168, 76, 111, 99, 97, 116, 105, 111, 110 };
                        // ForceEngagement
                        private static global::System.ReadOnlySpan<byte> GetSpan_ForceEngagement() =>
                            new byte[] { 175, 70, 111, 114, 99, 101, 69, 110, 103, 97, 103, 101, 109, 101, 110, 116 };
                        /// <summary>
                        /// Always writes both entries, in the same order as the properties, with
                        /// nil for a null string.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.EngagementIdentityParameters value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The header count of 2 must match the two pairs below.
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_Location());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Location, options);
                            writer.WriteRaw(GetSpan_ForceEngagement());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ForceEngagement, options);
                        }

                        /// <summary>
                        /// Accepts the two keys in any order, skips others, and leaves null for a
                        /// key that never appears.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.EngagementIdentityParameters Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // The depth check applies only to non-nil objects, as in the other
                            // formatters here.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __Location__ = default(string);
                            var __ForceEngagement__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Lengths 8 and 15 are distinct, so each case has a single
                                // candidate name.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    // Exactly eight bytes fill one packed ulong, so the single
                                    // GetKey comparison consumes and checks the whole name.
                                    case 8:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7957695015157985100UL)
                                        {
                                            goto FAIL;
                                        }

                                        __Location__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 15:
                                        // Fifteen bytes cannot fit one ulong, so this name is
                                        // verified by span comparison instead of two packed reads.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ForceEngagement().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        // A nil value and an absent key both leave this property
                                        // null.
                                        __ForceEngagement__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // The record starts empty and each property is applied through its own
                            // with copy, so the returned record holds both gathered values.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.EngagementIdentityParameters();
                            ____result = ____result with { Location = __Location__ };
                            ____result = ____result with { ForceEngagement = __ForceEngagement__ };
                            // Restores the reader's depth before the record is returned to the
                            // caller.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Serializes a four-string record that shares two key names with the identity
                    /// parameters. It holds its own copies of those key spans and repeats the same
                    /// checks.
                    /// </summary>
                    internal sealed class EngagementPayloadParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.EngagementPayloadParameters>
                    {
                        // Action
                        private static global::System.ReadOnlySpan<byte> GetSpan_Action() =>
                            new byte[] { 166, 65, 99, 116, 105, 111, 110 };
                        // Lang
                        private static global::System.ReadOnlySpan<byte> GetSpan_Lang() =>
                            new byte[] { 164, 76, 97, 110, 103 };
                        // Location
                        private static global::System.ReadOnlySpan<byte> GetSpan_Location() =>
                            new byte[] { 168, 76, 111, 99, 97, 116, 105, 111, 110 };
                        // ForceEngagement
                        private static global::System.ReadOnlySpan<byte> GetSpan_ForceEngagement() =>
                            new byte[] { 175, 70, 111, 114, 99, 101, 69, 110, 103, 97, 103, 101, 109, 101, 110, 116 };
                        /// <summary>
                        /// Writes all four entries every time, nulls included, so the map count is
                        /// fixed at 4.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.EngagementPayloadParameters value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Four pairs follow; changing the property set means changing this
                            // count in step.
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_Action());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Action, options);
                            writer.WriteRaw(GetSpan_Lang());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Lang, options);
                            writer.WriteRaw(GetSpan_Location());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Location, options);
                            writer.WriteRaw(GetSpan_ForceEngagement());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ForceEngagement, options);
                        }

                        /// <summary>
                        /// Keys may come in any order. Unknown keys are skipped and absent ones
                        /// leave null in the corresponding property.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.EngagementPayloadParameters Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth is incremented here and decremented just before the return,
                            // for non-nil input only.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __Action__ = default(string);
                            var __Lang__ = default(string);
                            var __Location__ = default(string);
                            var __ForceEngagement__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // The four lengths 6, 4, 8 and 15 are distinct, so dispatch on
                                // length alone picks the only possible name.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    // A six-byte name fits one packed ulong, so one GetKey
                                    // comparison checks the whole key.
                                    case 6:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 121424789660481UL)
                                        {
                                            goto FAIL;
                                        }

                                        __Action__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    // A four-byte name, likewise checked in a single packed
                                    // comparison.
                                    case 4:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1735287116UL)
                                        {
                                            goto FAIL;
                                        }

                                        __Lang__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    // Same constant and check as the identity formatter's Location
                                    // case, since both formatters use the same eight-byte name.
                                    case 8:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7957695015157985100UL)
                                        {
                                            goto FAIL;
                                        }

                                        __Location__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 15:
                                        // The longest name here is verified byte for byte against
                                        // the stored span minus its leading byte.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ForceEngagement().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        __ForceEngagement__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // The four collected strings are applied one with copy at a time; the
                            // last copy is the result.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.EngagementPayloadParameters();
                            ____result = ____result with { Action = __Action__ };
                            ____result = ____result with { Lang = __Lang__ };
                            ____result = ____result with { Location = __Location__ };
                            ____result = ____result with { ForceEngagement = __ForceEngagement__ };
                            // Balances the DepthStep taken at the start of this method.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles a type of three strings and a DateTime. It is written as a
                    /// four-entry map and rebuilt through a four-argument constructor.
                    /// </summary>
                    internal sealed class GetChangeRequestParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.GetChangeRequestParameters>
                    {
                        // SourceProjectId
                        private static global::System.ReadOnlySpan<byte> GetSpan_SourceProjectId() =>
                            new byte[] { 175, 83, 111, 117, 114, 99, 101, 80, 114, 111, 106, 101, 99, 116, 73, 100 };
                        // LanguageCode
                        private static global::System.ReadOnlySpan<byte> GetSpan_LanguageCode() =>
                            new byte[] { 172, 76, 97, 110, 103, 117, 97, 103, 101, 67, 111, 100, 101 };
                        // After
                        private static global::System.ReadOnlySpan<byte> GetSpan_After() =>
                            new byte[] { 165, 65, 102, 116, 101, 114 };
                        // ProductVersion
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProductVersion() =>
                            new byte[] { 174, 80, 114, 111, 100, 117, 99, 116, 86, 101, 114, 115, 105, 111, 110 };
                        /// <summary>
                        /// Writes the four entries in a fixed order; Deserialize does not depend on
                        /// that order.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.GetChangeRequestParameters value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The header count must equal the four pairs written below it.
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_SourceProjectId());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.SourceProjectId, options);
                            writer.WriteRaw(GetSpan_LanguageCode());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.LanguageCode, options);
                            writer.WriteRaw(GetSpan_After());
                            // The DateTime goes through the resolver, which decides its encoding.
                            // Both sides must share a compatible resolver for the value to read
                            // back unchanged.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref writer, value.After, options);
                            writer.WriteRaw(GetSpan_ProductVersion());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ProductVersion, options);
                        }

                        /// <summary>
                        /// Gathers the four values in any order and passes them to the constructor
                        /// after the loop.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.GetChangeRequestParameters Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth is raised for this object and restored just before the return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __SourceProjectId__ = default(string);
                            var __LanguageCode__ = default(string);
                            // If this key is absent, the constructor receives default(DateTime),
                            // which is DateTime.MinValue, rather than any null marker.
                            var __After__ = default(global::System.DateTime);
                            var __ProductVersion__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // The lengths 15, 12, 5 and 14 are all distinct, so each case
                                // checks exactly one name.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    case 15:
                                        // Longer names are checked by span comparison against the
                                        // stored key without its leading byte.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SourceProjectId().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        __SourceProjectId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 12:
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_LanguageCode().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        __LanguageCode__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    // A five-byte name fits one packed ulong, so one GetKey
                                    // comparison is enough.
                                    case 5:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 491328398913UL)
                                        {
                                            goto FAIL;
                                        }

                                        // Read with the same resolver-chosen DateTime formatter
                                        // that Serialize used.
                                        __After__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 14:
                                        // Fourteen bytes, checked by comparing the full span.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ProductVersion().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        __ProductVersion__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // The constructor receives all four values at once. Keys that never
                            // appeared contribute null strings or DateTime.MinValue.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.GetChangeRequestParameters(__SourceProjectId__, __LanguageCode__, __After__, __ProductVersion__);
                            // Balances the depth increment from the start of the method.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles a type holding two strings and a dictionary from string to DateTime.
                    /// It is written as a three-entry map and rebuilt through a three-argument
                    /// constructor.
                    /// </summary>
                    internal sealed class GetItemStacksParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.GetItemStacksParameters>
                    {
                        // ProjectId
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProjectId() =>
                            new byte[] { 169, 80, 114, 111, 106, 101, 99, 116, 73, 100 };
                        // LastAppliedChangeRequests
                        private static global::System.ReadOnlySpan<byte> GetSpan_LastAppliedChangeRequests() =>
                            new byte[] { 185, 76, 97, 115, 116, 65, 112, 112, 108, 105, 101, 100, 67, 104, 97, 110, 103, 101, 82, 101, 113, 117, 101, 115, 116, 115 };
                        // ProductVersion
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProductVersion() =>
                            new byte[] { 174, 80, 114, 111, 100, 117, 99, 116, 86, 101, 114, 115, 105, 111, 110 };
                        /// <summary>
                        /// Writes all three entries every time; a null dictionary is written by its
                        /// formatter as nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.GetItemStacksParameters value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Three pairs follow, and the count must match them.
                            writer.WriteMapHeader(3);
                            writer.WriteRaw(GetSpan_ProjectId());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ProjectId, options);
                            writer.WriteRaw(GetSpan_LastAppliedChangeRequests());
                            // The dictionary is written through the resolver's formatter for
                            // IDictionary of string to DateTime. That formatter handles each key
                            // and each DateTime value with the resolver it is given.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IDictionary<string, global::System.DateTime>>(formatterResolver).Serialize(ref writer, value.LastAppliedChangeRequests, options);
                            writer.WriteRaw(GetSpan_ProductVersion());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ProductVersion, options);
                        }

                        /// <summary>
                        /// Reads the three entries in any order, skips unknown keys, and constructs
                        /// the object after the loop.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.GetItemStacksParameters Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth is counted only for a non-nil object and released before the
                            // return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __ProjectId__ = default(string);
                            var __LastAppliedChangeRequests__ = default(global::System.Collections.Generic.IDictionary<string, global::System.DateTime>);
                            var __ProductVersion__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // The lengths 9, 25 and 14 are distinct, so each case has a single
                                // candidate.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    case 9:
                                        // Nine bytes, beyond one packed ulong, so checked by span
                                        // comparison.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ProjectId().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        __ProjectId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    // Twenty-five bytes, the longest key in these formatters. A
                                    // single span comparison confirms it after dropping the stored
                                    // span's leading byte.
                                    case 25:
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_LastAppliedChangeRequests().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        // The whole dictionary is read by the resolver's
                                        // formatter, which handles its nested map, so this loop
                                        // sees it as one value.
                                        __LastAppliedChangeRequests__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IDictionary<string, global::System.DateTime>>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 14:
                                        // Same name and check as ProductVersion in the change
                                        // request formatter, using this class's own copy of the
                                        // span.
                                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ProductVersion().Slice(1)))
                                        {
                                            goto FAIL;
                                        }

                                        __ProductVersion__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // All three values go to the constructor together. An absent
                            // dictionary key passes null in that position.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.GetItemStacksParameters(__ProjectId__, __LastAppliedChangeRequests__, __ProductVersion__);
                            // Restores the depth raised at the start.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal sealed partial class GlobalFileItemFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.GlobalFileItem>
                    {
                        // Id
                        private static global::System.ReadOnlySpan<byte> GetSpan_Id() =>
                            new byte[] { 162, 73, 100 };
                        // Type
                        private static global::System.ReadOnlySpan<byte> GetSpan_Type() =>
                            new byte[] { 164, 84, 121, 112, 101 };
                        // Description
                        private static global::System.ReadOnlySpan<byte> GetSpan_Description() =>
                            new byte[] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                    }
                }
            }
        }
    }
}
