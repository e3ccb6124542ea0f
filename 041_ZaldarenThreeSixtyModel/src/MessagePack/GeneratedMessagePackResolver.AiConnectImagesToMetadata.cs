/*
 * Converts four AiConnect model types to and from MessagePack maps keyed by property-name strings,
 * and writes a fifth, AiConnectMetadata, in the same map form. Each Serialize writes nil for a
 * null object. Otherwise it writes a map header with a fixed entry count, then for each property a
 * pre-encoded key copied with WriteRaw and a value. Strings, arrays, nullable ints and nested
 * objects go to formatters fetched from options.Resolver, and plain numbers and flags go straight
 * to the writer. Each Deserialize walks the map one entry at a time, picks a property by key
 * length and then by key bytes, skips unknown keys, and wraps the work in a depth step and
 * decrement so nested objects count against the security depth limit.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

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
                    /// <summary>
                    /// Maps AiConnectImagesOutputDetails to a one-entry map holding its
                    /// ImageGenRequestIds string array; AiConnectImagesResponseFormatter reaches
                    /// this formatter through the resolver when it writes or reads its
                    /// OutputDetails value.
                    /// </summary>
                    internal sealed class AiConnectImagesOutputDetailsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectImagesOutputDetails>
                    {
                        /// <summary>
                        /// Returns the map key exactly as it appears on the wire, including the
                        /// leading header byte that ReadStringSpan strips when reading, so
                        /// Serialize can copy it with WriteRaw and Deserialize can compare against
                        /// Slice(1) of the same bytes.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_ImageGenRequestIds() => new byte[19] { 178, 73, 109, 97, 103, 101, 71, 101, 110, 82, 101, 113, 117, 101, 115, 116, 73, 100, 115 };

                        /// <summary>
                        /// Deserialize undoes a nil written here by returning null from its
                        /// TryReadNil check, so a null object survives a round trip.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectImagesOutputDetails value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            // The resolver is read once and reused for every property, so all
                            // values in this map use the same options.
                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // The header count must equal the number of key/value pairs written
                            // below; a reader takes exactly this many pairs, so an extra write
                            // would be read as whatever follows the map.
                            writer.WriteMapHeader(1);
                            writer.WriteRaw(GetSpan_ImageGenRequestIds());
                            // The key is written even when ImageGenRequestIds is null; the array
                            // formatter then chooses the encoding of the value, so a reader always
                            // finds this entry.
                            formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref writer, value.ImageGenRequestIds, options);
                        }

                        /// <summary>
                        /// Reads a map in any key order into a fresh object: unknown keys are
                        /// skipped with their values, missing keys leave the value the constructor
                        /// gave, and a repeated key overwrites the earlier value because each match
                        /// is a plain assignment.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectImagesOutputDetails Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A nil token stands for a null object; it is consumed here and no
                            // depth step is taken, so nothing needs undoing.
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // DepthStep raises the reader's nesting depth and throws once it
                            // passes the limit set in options.Security; the Depth-- before the
                            // return brings it back down for the caller.
                            options.Security.DepthStep(ref reader);
                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // ReadMapHeader throws if the next token is not a map, so a payload
                            // shaped as an array is rejected rather than read by position.
                            int length = reader.ReadMapHeader();
                            // The object is created before any key is read, so any property whose
                            // key never appears keeps its default value.
                            var result = new global::Zaldaren.ThreeSixty.Model.AiConnectImagesOutputDetails();
                            // One pass per entry: each pass reads one key, then either reads its
                            // value into the object or skips it, so the reader always sits on the
                            // next key.
                            for (int i = 0; i < length; i++)
                            {
                                // ReadStringSpan returns the key's bytes without their string
                                // header, which is why the comparisons below drop the leading byte
                                // of the pre-encoded span.
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Dispatching on key length first rules out most keys with an
                                // integer test before any bytes are compared.
                                switch (stringKey.Length)
                                {
                                    // Unrecognized keys land here, either straight from the length
                                    // switch or through goto FAIL from a case whose bytes did not
                                    // match; Skip consumes the whole value, nested maps and arrays
                                    // included, so the loop stays aligned.
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    // Only one property has an 18-byte key, so one full byte
                                    // comparison decides the match.
                                    case 18:
                                        if (!stringKey.SequenceEqual(GetSpan_ImageGenRequestIds().Slice(1))) goto FAIL;
                                        result.ImageGenRequestIds = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // Undoes the DepthStep above, so sibling values at the caller's level
                            // are checked against the same depth as before.
                            reader.Depth--;
                            return result;
                        }
                    }

                    /// <summary>
                    /// Writes AiConnectImagesResponse as a three-entry map in the order Outputs,
                    /// Status, OutputDetails; the last value is itself a map, produced and read by
                    /// AiConnectImagesOutputDetailsFormatter through the resolver.
                    /// </summary>
                    internal sealed class AiConnectImagesResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectImagesResponse>
                    {
                        /// <summary>
                        /// Outputs and Status are matched in Deserialize by GetKey numbers rather
                        /// than by these spans, so changing the bytes here also means changing
                        /// those case labels; only OutputDetails is compared against its span.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Outputs() => new byte[8] { 167, 79, 117, 116, 112, 117, 116, 115 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Status() => new byte[7] { 166, 83, 116, 97, 116, 117, 115 };

                        static global::System.ReadOnlySpan<byte> GetSpan_OutputDetails() => new byte[14] { 173, 79, 117, 116, 112, 117, 116, 68, 101, 116, 97, 105, 108, 115 };

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectImagesResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // Three pairs follow; keep this count in step with the writes below.
                            writer.WriteMapHeader(3);
                            writer.WriteRaw(GetSpan_Outputs());
                            formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref writer, value.Outputs, options);
                            writer.WriteRaw(GetSpan_Status());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Status, options);
                            writer.WriteRaw(GetSpan_OutputDetails());
                            // A null OutputDetails reaches the nested formatter, whose own null
                            // check writes nil, so the key is still present with a nil value.
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectImagesOutputDetails>().Serialize(ref writer, value.OutputDetails, options);
                        }

                        public global::Zaldaren.ThreeSixty.Model.AiConnectImagesResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            int length = reader.ReadMapHeader();
                            var result = new global::Zaldaren.ThreeSixty.Model.AiConnectImagesResponse();
                            for (int i = 0; i < length; i++)
                            {
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Keys of 7 and 6 bytes fit in one GetKey chunk and are matched as
                                // numbers; the 13-byte key is longer than one chunk and is
                                // compared byte for byte against its pre-encoded span.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    case 7:
                                        // GetKey packs up to eight bytes of the key into a ulong
                                        // and moves stringKey past them; a 7-byte key is used up
                                        // by this one call, so a single number identifies it.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 32497670068401487UL:
                                                result.Outputs = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(ref reader, options);
                                                continue;
                                            // Same length but different bytes: treated as an
                                            // unknown key and its value is skipped.
                                            default:
                                                goto FAIL;
                                        }

                                    case 6:
                                        // A 6-byte key is likewise used up by one GetKey call, so
                                        // one case label decides it.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 126948300911699UL:
                                                result.Status = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            default:
                                                goto FAIL;
                                        }

                                    case 13:
                                        // Slice(1) drops the header byte of the pre-encoded key so
                                        // it lines up with the header-less span from
                                        // ReadStringSpan.
                                        if (!stringKey.SequenceEqual(GetSpan_OutputDetails().Slice(1))) goto FAIL;
                                        // The nested formatter takes its own DepthStep, so this
                                        // object's depth plus one counts against the security
                                        // limit while it reads.
                                        result.OutputDetails = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectImagesOutputDetails>().Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // Restores the depth raised above before returning the filled object.
                            reader.Depth--;
                            return result;
                        }
                    }

                    /// <summary>
                    /// Handles AiConnectInput as a two-entry map of a string Content and a nullable
                    /// int Count.
                    /// </summary>
                    internal sealed class AiConnectInputFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectInput>
                    {
                        /// <summary>
                        /// Both keys are also matched in Deserialize by GetKey numbers, so these
                        /// bytes and those numbers must change together.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Content() => new byte[8] { 167, 67, 111, 110, 116, 101, 110, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Count() => new byte[6] { 165, 67, 111, 117, 110, 116 };

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectInput value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // Two pairs follow, Content then Count; the count here and the writes
                            // below must match.
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_Content());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Content, options);
                            writer.WriteRaw(GetSpan_Count());
                            // Count goes through the int? formatter so a missing value is written
                            // as nil rather than as zero.
                            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.Count, options);
                        }

                        public global::Zaldaren.ThreeSixty.Model.AiConnectInput Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            int length = reader.ReadMapHeader();
                            var result = new global::Zaldaren.ThreeSixty.Model.AiConnectInput();
                            for (int i = 0; i < length; i++)
                            {
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Content has seven key bytes and Count five, so each is settled
                                // by a single GetKey chunk.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    case 7:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 32772479322582851UL:
                                                result.Content = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            default:
                                                goto FAIL;
                                        }

                                    case 5:
                                        // With only one 5-byte key, a single inequality test takes
                                        // the place of a switch; any other 5-byte key falls
                                        // through to FAIL and is skipped.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 500069396291UL)
                                        {
                                            goto FAIL;
                                        }

                                        // Reading through int? accepts nil and leaves Count null.
                                        result.Count = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // Restores the depth raised at the start of this read.
                            reader.Depth--;
                            return result;
                        }
                    }

                    /// <summary>
                    /// Writes AiConnectLibraryVoice as a 22-entry map of strings, counts, a rate,
                    /// flags and a nullable notice period, and reads it back by a search on key
                    /// length and then on eight-byte chunks of the key.
                    /// </summary>
                    internal sealed class AiConnectLibraryVoiceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectLibraryVoice>
                    {
                        /// <summary>
                        /// Keys are in wire form with their header bytes; several are matched in
                        /// Deserialize by GetKey numbers, others by SequenceEqual against these
                        /// spans, so renaming a key means updating both places.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_PublicOwnerId() => new byte[14] { 173, 80, 117, 98, 108, 105, 99, 79, 119, 110, 101, 114, 73, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_VoiceId() => new byte[8] { 167, 86, 111, 105, 99, 101, 73, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_DateUnix() => new byte[9] { 168, 68, 97, 116, 101, 85, 110, 105, 120 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[5] { 164, 78, 97, 109, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Accent() => new byte[7] { 166, 65, 99, 99, 101, 110, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Gender() => new byte[7] { 166, 71, 101, 110, 100, 101, 114 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Age() => new byte[4] { 163, 65, 103, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Descriptive() => new byte[12] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 118, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_UseCase() => new byte[8] { 167, 85, 115, 101, 67, 97, 115, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Category() => new byte[9] { 168, 67, 97, 116, 101, 103, 111, 114, 121 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Language() => new byte[9] { 168, 76, 97, 110, 103, 117, 97, 103, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[12] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };

                        static global::System.ReadOnlySpan<byte> GetSpan_PreviewUrl() => new byte[11] { 170, 80, 114, 101, 118, 105, 101, 119, 85, 114, 108 };

                        static global::System.ReadOnlySpan<byte> GetSpan_UsageCharacterCountOneYear() => new byte[27] { 186, 85, 115, 97, 103, 101, 67, 104, 97, 114, 97, 99, 116, 101, 114, 67, 111, 117, 110, 116, 79, 110, 101, 89, 101, 97, 114 };

                        static global::System.ReadOnlySpan<byte> GetSpan_UsageCharacterCountSevenDays() => new byte[29] { 188, 85, 115, 97, 103, 101, 67, 104, 97, 114, 97, 99, 116, 101, 114, 67, 111, 117, 110, 116, 83, 101, 118, 101, 110, 68, 97, 121, 115 };

                        /// <summary>
                        /// This span is two bytes longer than the key it holds (35 against the 33
                        /// matched below), so Deserialize drops two leading bytes for it with
                        /// Slice(2) where the other keys drop one.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_PlayApiUsageCharacterCountOneYear() => new byte[35] { 217, 33, 80, 108, 97, 121, 65, 112, 105, 85, 115, 97, 103, 101, 67, 104, 97, 114, 97, 99, 116, 101, 114, 67, 111, 117, 110, 116, 79, 110, 101, 89, 101, 97, 114 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ClonedByCount() => new byte[14] { 173, 67, 108, 111, 110, 101, 100, 66, 121, 67, 111, 117, 110, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Rate() => new byte[5] { 164, 82, 97, 116, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_LiveModerationEnabled() => new byte[22] { 181, 76, 105, 118, 101, 77, 111, 100, 101, 114, 97, 116, 105, 111, 110, 69, 110, 97, 98, 108, 101, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_IsFeatured() => new byte[11] { 170, 73, 115, 70, 101, 97, 116, 117, 114, 101, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_NoticePeriod() => new byte[13] { 172, 78, 111, 116, 105, 99, 101, 80, 101, 114, 105, 111, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ImageUrl() => new byte[9] { 168, 73, 109, 97, 103, 101, 85, 114, 108 };

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectLibraryVoice value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // 22 pairs follow, one per property in this order; the count and the
                            // list of writes must change together.
                            writer.WriteMapHeader(22);
                            writer.WriteRaw(GetSpan_PublicOwnerId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PublicOwnerId, options);
                            writer.WriteRaw(GetSpan_VoiceId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.VoiceId, options);
                            writer.WriteRaw(GetSpan_DateUnix());
                            // Plain numbers and flags use writer.Write overloads directly instead
                            // of resolver lookups; C# picks the overload from the property's
                            // declared type.
                            writer.Write(value.DateUnix);
                            writer.WriteRaw(GetSpan_Name());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                            writer.WriteRaw(GetSpan_Accent());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Accent, options);
                            writer.WriteRaw(GetSpan_Gender());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Gender, options);
                            writer.WriteRaw(GetSpan_Age());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Age, options);
                            writer.WriteRaw(GetSpan_Descriptive());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Descriptive, options);
                            writer.WriteRaw(GetSpan_UseCase());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UseCase, options);
                            writer.WriteRaw(GetSpan_Category());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Category, options);
                            writer.WriteRaw(GetSpan_Language());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Language, options);
                            writer.WriteRaw(GetSpan_Description());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Description, options);
                            writer.WriteRaw(GetSpan_PreviewUrl());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PreviewUrl, options);
                            writer.WriteRaw(GetSpan_UsageCharacterCountOneYear());
                            writer.Write(value.UsageCharacterCountOneYear);
                            writer.WriteRaw(GetSpan_UsageCharacterCountSevenDays());
                            writer.Write(value.UsageCharacterCountSevenDays);
                            writer.WriteRaw(GetSpan_PlayApiUsageCharacterCountOneYear());
                            writer.Write(value.PlayApiUsageCharacterCountOneYear);
                            writer.WriteRaw(GetSpan_ClonedByCount());
                            writer.Write(value.ClonedByCount);
                            writer.WriteRaw(GetSpan_Rate());
                            writer.Write(value.Rate);
                            writer.WriteRaw(GetSpan_LiveModerationEnabled());
                            writer.Write(value.LiveModerationEnabled);
                            writer.WriteRaw(GetSpan_IsFeatured());
                            writer.Write(value.IsFeatured);
                            writer.WriteRaw(GetSpan_NoticePeriod());
                            // NoticePeriod is the only nullable number, so it alone goes through
                            // the int? formatter and may be written as nil.
                            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.NoticePeriod, options);
                            writer.WriteRaw(GetSpan_ImageUrl());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ImageUrl, options);
                        }

                        /// <summary>
                        /// Reads the 22 properties in any order; the case order below follows key
                        /// length and chunk numbers, not the order Serialize writes them.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectLibraryVoice Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            int length = reader.ReadMapHeader();
                            var result = new global::Zaldaren.ThreeSixty.Model.AiConnectLibraryVoice();
                            for (int i = 0; i < length; i++)
                            {
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Keys are first grouped by byte length; inside a group,
                                // successive GetKey calls compare eight-byte chunks, and some
                                // lengths are instead compared whole with SequenceEqual.
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    // For 13-byte keys the first GetKey takes eight bytes and
                                    // tells PublicOwnerId from ClonedByCount; a second call takes
                                    // the remaining five, which must also match before the value
                                    // is read.
                                    case 13:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 8597199518114674000UL:
                                                // The inner check covers the tail of the key, so a
                                                // key that shares only its first eight bytes with
                                                // PublicOwnerId is still skipped.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 430728963438UL)
                                                {
                                                    goto FAIL;
                                                }

                                                result.PublicOwnerId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 8737656613859454019UL:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 500069396291UL)
                                                {
                                                    goto FAIL;
                                                }

                                                // ReadInt64 reads any MessagePack integer that fits
                                                // in a long and throws on other tokens such as nil
                                                // or a string.
                                                result.ClonedByCount = reader.ReadInt64();
                                                continue;
                                            default:
                                                goto FAIL;
                                        }

                                    case 7:
                                        // Two 7-byte keys share this group and one chunk tells
                                        // them apart.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 28228197479444310UL:
                                                result.VoiceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 28555834227520341UL:
                                                result.UseCase = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            default:
                                                goto FAIL;
                                        }

                                    case 8:
                                        // Four 8-byte keys each fill exactly one chunk, so one
                                        // GetKey call identifies each of them with no tail check.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 7306916077306274124UL:
                                                result.Language = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 7814402197455727945UL:
                                                result.ImageUrl = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 8676587470159372612UL:
                                                // DateUnix is read with ReadInt32, which throws if
                                                // the stored integer does not fit in 32 bits.
                                                result.DateUnix = reader.ReadInt32();
                                                continue;
                                            case 8751179515808735555UL:
                                                result.Category = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            default:
                                                goto FAIL;
                                        }

                                    case 4:
                                        // Name and Rate both have 4-byte keys; one chunk covers
                                        // each whole key.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 1701667150UL:
                                                result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 1702125906UL:
                                                result.Rate = reader.ReadDouble();
                                                continue;
                                            default:
                                                goto FAIL;
                                        }

                                    case 6:
                                        // Accent and Gender share the 6-byte group and are told
                                        // apart by a single number each.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 128017496236865UL:
                                                result.Accent = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 125779802219847UL:
                                                result.Gender = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            default:
                                                goto FAIL;
                                        }

                                    case 3:
                                        // Only one 3-byte key exists, so a single inequality test
                                        // is enough.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6645569UL)
                                        {
                                            goto FAIL;
                                        }

                                        result.Age = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 11:
                                        // Descriptive and Description share their first eight
                                        // bytes, so the outer switch has one case and the inner
                                        // GetKey on the last three bytes picks between them.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 8390322045806929220UL:
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 6649449UL:
                                                        result.Descriptive = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    case 7237481UL:
                                                        result.Description = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    default:
                                                        goto FAIL;
                                                }

                                            default:
                                                goto FAIL;
                                        }

                                    case 10:
                                        // For 10-byte keys the first eight bytes pick PreviewUrl
                                        // or IsFeatured, then the remaining two bytes are checked
                                        // against the value for that key.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 6158502519084773968UL:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 27762UL)
                                                {
                                                    goto FAIL;
                                                }

                                                result.PreviewUrl = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 8247626254258697033UL:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25701UL)
                                                {
                                                    goto FAIL;
                                                }

                                                // ReadBoolean throws on a non-boolean token, so an
                                                // integer 0 or 1 here fails the whole read.
                                                result.IsFeatured = reader.ReadBoolean();
                                                continue;
                                            default:
                                                goto FAIL;
                                        }

                                    case 26:
                                        // Only one property has a 26-byte key, so a single
                                        // SequenceEqual against the pre-encoded span minus its
                                        // header byte decides it.
                                        if (!stringKey.SequenceEqual(GetSpan_UsageCharacterCountOneYear().Slice(1))) goto FAIL;
                                        result.UsageCharacterCountOneYear = reader.ReadInt64();
                                        continue;
                                    case 28:
                                        // Only one 28-byte key exists; the comparison works the
                                        // same way as for the 26-byte key above.
                                        if (!stringKey.SequenceEqual(GetSpan_UsageCharacterCountSevenDays().Slice(1))) goto FAIL;
                                        result.UsageCharacterCountSevenDays = reader.ReadInt64();
                                        continue;
                                    case 33:
                                        // Slice(2) here, not Slice(1), because this span carries
                                        // two leading bytes before the key.
                                        if (!stringKey.SequenceEqual(GetSpan_PlayApiUsageCharacterCountOneYear().Slice(2))) goto FAIL;
                                        result.PlayApiUsageCharacterCountOneYear = reader.ReadInt64();
                                        continue;
                                    case 21:
                                        // The only 21-byte key; a mismatch goes to FAIL and its
                                        // value is skipped like any unknown key.
                                        if (!stringKey.SequenceEqual(GetSpan_LiveModerationEnabled().Slice(1))) goto FAIL;
                                        result.LiveModerationEnabled = reader.ReadBoolean();
                                        continue;
                                    case 12:
                                        // NoticePeriod is the only 12-byte key; reading it through
                                        // int? keeps a nil value as null.
                                        if (!stringKey.SequenceEqual(GetSpan_NoticePeriod().Slice(1))) goto FAIL;
                                        result.NoticePeriod = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            // Restores the depth raised by DepthStep before the object is handed
                            // back.
                            reader.Depth--;
                            return result;
                        }
                    }

                    internal sealed partial class AiConnectMetadataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectMetadata>
                    {
                        /// <summary>
                        /// Keys for the six metadata strings, in wire form with their header bytes,
                        /// copied as-is by WriteRaw below.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_ApplicationSource() => new byte[18] { 177, 65, 112, 112, 108, 105, 99, 97, 116, 105, 111, 110, 83, 111, 117, 114, 99, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ResourceType() => new byte[13] { 172, 82, 101, 115, 111, 117, 114, 99, 101, 84, 121, 112, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ResourceId() => new byte[11] { 170, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_CourseId() => new byte[9] { 168, 67, 111, 117, 114, 115, 101, 73, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_InteractionSetId() => new byte[17] { 176, 73, 110, 116, 101, 114, 97, 99, 116, 105, 111, 110, 83, 101, 116, 73, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_BlockId() => new byte[8] { 167, 66, 108, 111, 99, 107, 73, 100 };

                        /// <summary>
                        /// Writes six string entries; a null string property is still written as a
                        /// key followed by whatever the string formatter writes for null, so the
                        /// map always has six pairs.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectMetadata value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // The count of 6 must match the six key/value writes below, in the
                            // order ApplicationSource, ResourceType, ResourceId, CourseId,
                            // InteractionSetId, BlockId.
                            writer.WriteMapHeader(6);
                            writer.WriteRaw(GetSpan_ApplicationSource());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ApplicationSource, options);
                            writer.WriteRaw(GetSpan_ResourceType());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ResourceType, options);
                            writer.WriteRaw(GetSpan_ResourceId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ResourceId, options);
                            writer.WriteRaw(GetSpan_CourseId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CourseId, options);
                            writer.WriteRaw(GetSpan_InteractionSetId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InteractionSetId, options);
                            writer.WriteRaw(GetSpan_BlockId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.BlockId, options);
                        }
                    }
                }
            }
        }
    }
}
