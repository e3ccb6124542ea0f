/*
 * Converts a set of model types to and from MessagePack maps keyed by property-name strings, with
 * one formatter class per type, all nested inside the partial GeneratedMessagePackResolver. Each
 * Serialize writes nil for a null value. Otherwise it writes a map header with a fixed entry
 * count, then for each property a pre-encoded key and the value through the formatter that
 * options.Resolver supplies. Each Deserialize mirrors this: nil becomes null, the reader's depth
 * guard is stepped, and key/value pairs are read in any order, matched first by key length and
 * then by packed integer or byte comparison. Unknown entries are skipped and the depth is restored
 * before the result is built, so missing properties keep their defaults and a repeated key
 * overwrites the earlier value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using MessagePack;
using Zaldaren.ThreeSixty.Model;

#pragma warning disable SA1129 // Do not use default value type constructor
#pragma warning disable SA1209 // Using alias directives must be placed after other using directives
#pragma warning disable SA1309 // Field names should not begin with underscore
#pragma warning disable SA1312 // Variable names should begin with lower-case letter
#pragma warning disable SA1403 // File may only contain a single namespace
#pragma warning disable SA1649 // File name should match first type name

#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS0612 // Type or member is obsolete
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class Zaldaren
        {
            internal partial class ThreeSixty
            {
                internal partial class Model
                {
                    internal sealed partial class GlobalFileItemFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.GlobalFileItem>
                    {
                        /// <summary>
                        /// Writes a three-entry map in the order Id, Type, Description. The header
                        /// count must equal the number of key/value pairs written after it, so
                        /// adding a property means changing both the count and the writes.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.GlobalFileItem value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A null item is written as a single nil, which Deserialize's
                            // TryReadNil turns back into null rather than an empty item.
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            // The resolver is read once and reused for each property.
                            // GetFormatterWithVerify looks up the formatter for the requested type
                            // and throws if the resolver has none, so serialization fails instead
                            // of silently dropping a property.
                            var formatterResolver = options.Resolver;
                            // The entry count is fixed at 3 whatever the property values are; null
                            // strings are still written, as nil values under their keys.
                            writer.WriteMapHeader(3);
                            // WriteRaw copies the stored key bytes as they are, so no string
                            // encoding happens per call; Deserialize compares incoming keys
                            // against these same bytes minus their first byte.
                            writer.WriteRaw(GetSpan_Id());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Id, options);
                            writer.WriteRaw(GetSpan_Type());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Type, options);
                            writer.WriteRaw(GetSpan_Description());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Description, options);
                        }

                        /// <summary>
                        /// Rebuilds a GlobalFileItem from a map in any key order, keeping the last
                        /// value seen for each known key and ignoring others.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.GlobalFileItem Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A nil at this position yields null and consumes nothing else,
                            // matching what Serialize writes for a null item.
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // DepthStep raises the reader's nesting depth and enforces the maximum
                            // set in options.Security, which bounds recursion on deeply nested
                            // input; the matching decrement happens just before the return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            // The loop count comes from the input's header, not from the three
                            // properties this type has, so maps with extra or fewer entries are
                            // accepted.
                            var length = reader.ReadMapHeader();
                            // These locals start as null, so a property whose key never appears in
                            // the input stays null in the result.
                            var __Id__ = default(string);
                            var __Type__ = default(string);
                            var __Description__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                // Reads the key as its raw string bytes, without decoding to a
                                // .NET string, so matching costs no allocation.
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Switching on the key length first rules out most candidates
                                // before any byte comparison; a length with no case falls through
                                // to reader.Skip.
                                switch (stringKey.Length)
                                {
                                    case 2:
                                        // GetKey packs up to eight key bytes into an integer and
                                        // advances the span, so a two-byte key is checked with one
                                        // integer comparison against the constant.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673uL)
                                        { 
                                            __Id__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                            // The value was consumed by the formatter, so continue
                                            // bypasses the reader.Skip at the bottom of the loop;
                                            // skipping here too would swallow the next key.
                                            continue;
                                        }
                                        // A two-byte key that does not match reaches reader.Skip,
                                        // which discards its value.
                                        break;
                                    case 4:
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701869908uL)
                                        { 
                                            __Type__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 11:
                                        // Longer keys are compared byte by byte. The stored key
                                        // bytes minus their first byte must be exactly 11 bytes to
                                        // equal an 11-byte key here.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Description().Slice(1)))
                                        {
                                            break;
                                        }

                                        __Description__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }

                                // Consumes the value of any unrecognised key, including a known
                                // length with different bytes, so the next iteration starts on a
                                // key again.
                                reader.Skip();
                            }

                            // The result is built only after the loop, so the input's key order
                            // has no effect on which values end up in it.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.GlobalFileItem();
                            // Each with expression produces a new copy with one property replaced,
                            // so three copies are made per item; the last one is returned.
                            ____result = ____result with { Id = __Id__ };
                            ____result = ____result with { Type = __Type__ };
                            ____result = ____result with { Description = __Description__ };
                            // Undoes the earlier DepthStep so sibling values at this level are
                            // checked against the same limit.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles GlobalFileType with the same scheme as the item formatter but with
                    /// two properties, Id and Description.
                    /// </summary>
                    internal sealed class GlobalFileTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.GlobalFileType>
                    {
                        /// <summary>
                        /// Key bytes written before value.Id. The array has 3 bytes, and dropping
                        /// the first leaves 2, the length matched by case 2 in Deserialize.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100}; }
                        /// <summary>
                        /// Key bytes written before value.Description. The array has 12 bytes;
                        /// Slice(1) leaves 11, which is why Deserialize compares it under case 11.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Description() { return new byte[12] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110}; }


                        /// <summary>
                        /// Writes a two-entry map in the order Id, Description, or nil for a null
                        /// value.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.GlobalFileType value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The count 2 must stay equal to the number of key/value pairs written
                            // below.
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_Id());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Id, options);
                            writer.WriteRaw(GetSpan_Description());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Description, options);
                        }

                        /// <summary>
                        /// Reads a GlobalFileType map in any order; missing keys leave the matching
                        /// property null.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.GlobalFileType Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // Paired with the reader.Depth decrement before the return, and limits
                            // nesting through options.Security.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __Id__ = default(string);
                            var __Description__ = default(string);

                            // Iterates over the entry count declared in the input, which may
                            // differ from the two properties handled here.
                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 2:
                                        // A two-byte key fits in one packed integer, so a single
                                        // comparison decides whether it names Id.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673uL)
                                        { 
                                            __Id__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 11:
                                        // An 11-byte key is compared with all bytes of the stored
                                        // Description key except the first; any difference falls
                                        // through to reader.Skip.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Description().Slice(1)))
                                        {
                                            break;
                                        }

                                        __Description__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }

                                // Discards the value of an unrecognised key so the reader stays
                                // aligned on key/value pairs.
                                reader.Skip();
                            }

                            // Each with expression copies the record with one property changed;
                            // properties not assigned keep their constructor defaults.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.GlobalFileType();
                            ____result = ____result with { Id = __Id__ };
                            ____result = ____result with { Description = __Description__ };
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles GlobalFilesResponse, whose two properties are lists of
                    /// GlobalFileType and GlobalFileItem written through list formatters from the
                    /// resolver.
                    /// </summary>
                    internal sealed class GlobalFilesResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.GlobalFilesResponse>
                    {
                        /// <summary>
                        /// Both stored keys are 6-byte arrays, so both incoming keys are 5 bytes
                        /// long; Deserialize therefore has a single case 5 with an inner switch on
                        /// the packed value.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Types() { return new byte[6] { 165, 84, 121, 112, 101, 115}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Files() { return new byte[6] { 165, 70, 105, 108, 101, 115}; }


                        /// <summary>
                        /// Writes a two-entry map: Types first, then Files, each as whatever the
                        /// resolver's list formatter produces.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.GlobalFilesResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The count must match the two pairs written below; a null list is
                            // still written, as nil under its key.
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_Types());
                            // The resolver supplies the formatter for the list type, and that
                            // formatter handles the elements, so each GlobalFileType is written by
                            // whatever the resolver returns for that element type.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.GlobalFileType>>(formatterResolver).Serialize(ref writer, value.Types, options);
                            writer.WriteRaw(GetSpan_Files());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.GlobalFileItem>>(formatterResolver).Serialize(ref writer, value.Files, options);
                        }

                        /// <summary>
                        /// Reads a GlobalFilesResponse; either list is left null when its key is
                        /// absent or its value is nil.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.GlobalFilesResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // Raises the nesting depth before the element lists are read, so their
                            // own depth steps count one level deeper.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // Both lists default to null, so an input missing the Types or Files
                            // key yields a null property rather than an empty list.
                            var __Types__ = default(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.GlobalFileType>);
                            var __Files__ = default(global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.GlobalFileItem>);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 5:
                                        // Both five-byte keys fit in one packed integer, so one
                                        // GetKey call and a switch on the result tell them apart.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 495623108948uL:
                                                __Types__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.GlobalFileType>>(formatterResolver).Deserialize(ref reader, options);
                                                continue;
                                            case 495622842694uL:
                                                __Files__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.GlobalFileItem>>(formatterResolver).Deserialize(ref reader, options);
                                                continue;
                                            // A five-byte key matching neither constant leaves the
                                            // inner switch, then the outer break sends it to
                                            // reader.Skip.
                                            default:
                                                break;
                                        }

                                        // Reached only for an unknown five-byte key; it leads to
                                        // reader.Skip below.
                                        break;
                                }

                                reader.Skip();
                            }

                            // Built from the collected lists after all entries are read; each with
                            // expression yields a new copy of the record.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.GlobalFilesResponse();
                            ____result = ____result with { Types = __Types__ };
                            ____result = ____result with { Files = __Files__ };
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles NetworkFailureLogMessage, writing four properties but restoring only
                    /// three of them through its constructor.
                    /// </summary>
                    internal sealed class NetworkFailureLogMessageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.NetworkFailureLogMessage>
                    {
                        /// <summary>
                        /// A 12-byte array; Deserialize compares its last 11 bytes with keys of
                        /// length 11.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_MessageType() { return new byte[12] { 171, 77, 101, 115, 115, 97, 103, 101, 84, 121, 112, 101}; }
                        /// <summary>
                        /// An 8-byte array; the incoming key is 7 bytes, which fits one packed
                        /// integer, so Deserialize uses a GetKey comparison under case 7.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Message() { return new byte[8] { 167, 77, 101, 115, 115, 97, 103, 101}; }
                        /// <summary>
                        /// A 4-byte array, giving a 3-byte key checked under case 3.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Uri() { return new byte[4] { 163, 85, 114, 105}; }
                        /// <summary>
                        /// A 10-byte array; its last 9 bytes are compared under case 9.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Timestamp() { return new byte[10] { 169, 84, 105, 109, 101, 115, 116, 97, 109, 112}; }


                        /// <summary>
                        /// Writes MessageType, Message, Uri and Timestamp in that order, or nil for
                        /// a null value.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.NetworkFailureLogMessage value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Four entries, Timestamp included, even though Deserialize does not
                            // pass the Timestamp value on.
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_MessageType());
                            // The enum is written through the resolver's formatter for
                            // DiagnosticLogMessageType, so its wire form depends on that
                            // formatter.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.DiagnosticLogMessageType>(formatterResolver).Serialize(ref writer, value.MessageType, options);
                            writer.WriteRaw(GetSpan_Message());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Message, options);
                            writer.WriteRaw(GetSpan_Uri());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Uri, options);
                            writer.WriteRaw(GetSpan_Timestamp());
                            // Timestamp is written through the resolver's DateTimeOffset
                            // formatter.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTimeOffset>(formatterResolver).Serialize(ref writer, value.Timestamp, options);
                        }

                        /// <summary>
                        /// Reads the map and calls the three-argument constructor; the Timestamp
                        /// entry is read past but not used.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.NetworkFailureLogMessage Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // Raises the nesting depth, which is lowered again just before the
                            // return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // MessageType starts as Unknown, so an input without that key still
                            // produces a message with the Unknown member.
                            var __MessageType__ = global::Zaldaren.ThreeSixty.Model.DiagnosticLogMessageType.Unknown;
                            var __Message__ = default(string);
                            var __Uri__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 3:
                                        // A three-byte key is checked with one packed comparison;
                                        // a match sets Uri.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6910549uL)
                                        { 
                                            __Uri__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 7:
                                        // Seven bytes still fit one packed integer, so the Message
                                        // key needs only one comparison.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28542640894207309uL)
                                        { 
                                            __Message__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 11:
                                        // The stored MessageType key minus its first byte is 11
                                        // bytes long, matching this case; any difference falls
                                        // through to reader.Skip.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_MessageType().Slice(1)))
                                        {
                                            break;
                                        }

                                        // The enum formatter from the resolver reads the value,
                                        // replacing the Unknown default.
                                        __MessageType__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.DiagnosticLogMessageType>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 9:
                                        // Matches the Timestamp key by comparing its 9 bytes with
                                        // the stored key minus its first byte.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Timestamp().Slice(1)))
                                        {
                                            break;
                                        }

                                        // The Timestamp value is consumed and discarded here, and
                                        // it is not one of the values passed to the constructor
                                        // below.
                                        reader.Skip();
                                        continue;
                                }

                                // Discards values under unrecognised keys so the reader stays
                                // aligned on the next key.
                                reader.Skip();
                            }

                            // The constructor takes MessageType, Uri, Message in that order,
                            // unlike the write order; the arguments are matched by position, so
                            // swapping the two strings would go unnoticed by the compiler.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.NetworkFailureLogMessage(__MessageType__, __Uri__, __Message__);
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles OrcaGetSubscriptionResponse, a single-property map whose Data value
                    /// is the nested GetSubscriptionData type.
                    /// </summary>
                    internal sealed class OrcaGetSubscriptionResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse>
                    {
                        /// <summary>
                        /// A 5-byte array, giving a 4-byte key matched by one packed comparison
                        /// under case 4.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Data() { return new byte[5] { 164, 68, 97, 116, 97}; }


                        /// <summary>
                        /// Writes a one-entry map holding Data, or nil when the response itself is
                        /// null.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(1);
                            writer.WriteRaw(GetSpan_Data());
                            // The nested GetSubscriptionData value is written by whatever
                            // formatter the resolver returns for that type; a null Data is written
                            // as whatever that formatter emits for null.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionData>(formatterResolver).Serialize(ref writer, value.Data, options);
                        }

                        /// <summary>
                        /// Reads the single Data entry; any other keys are skipped, and a missing
                        /// Data leaves the property at its default.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // The nested Data value is read one level deeper than this map,
                            // counted against the same security limit.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // Stays at the type's default, null for a reference type, when no Data
                            // key is present.
                            var __Data__ = default(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionData);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 4:
                                        // Four key bytes fit one packed integer, so a single
                                        // comparison identifies Data.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1635017028uL)
                                        { 
                                            __Data__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionData>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                }

                                reader.Skip();
                            }

                            // Data is applied to a freshly constructed record through a with
                            // expression, producing a second instance.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse();
                            ____result = ____result with { Data = __Data__ };
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles OrcaGetUserPermissionsResponse. Unlike the other formatters, it sets
                    /// properties directly on an instance created before the loop.
                    /// </summary>
                    internal sealed class OrcaGetUserPermissionsResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.OrcaGetUserPermissionsResponse>
                    {
                        /// <summary>
                        /// A 4-byte array; the incoming key is 3 bytes and is checked with one
                        /// packed comparison.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Aid() { return new byte[4] { 163, 65, 105, 100}; }
                        /// <summary>
                        /// A 25-byte array; Slice(1) leaves 24 bytes, the length matched by case 24
                        /// with a byte-by-byte comparison.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Subscription_Permissions() { return new byte[25] { 184, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 95, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115}; }


                        /// <summary>
                        /// Writes Aid and then the permissions dictionary, or nil for a null value.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.OrcaGetUserPermissionsResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_Aid());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Aid, options);
                            writer.WriteRaw(GetSpan_Subscription_Permissions());
                            // The dictionary, string keys mapped to string arrays, is written by
                            // the resolver's formatter for that exact type; a null dictionary
                            // still gets its key.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string[]>>(formatterResolver).Serialize(ref writer, value.Subscription_Permissions, options);
                        }

                        /// <summary>
                        /// Reads into an instance created up front, so each matched value is stored
                        /// as soon as it is read.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.OrcaGetUserPermissionsResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // Increments the nesting depth; the decrement happens just before the
                            // return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // Created before the loop with the parameterless constructor; a
                            // property absent from the input keeps whatever value that constructor
                            // gives it.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.OrcaGetUserPermissionsResponse();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 3:
                                        // Three-byte keys are compared as one packed integer; a
                                        // match assigns Aid directly on the result.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6580545uL)
                                        { 
                                            ____result.Aid = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 24:
                                        // Only a 24-byte key equal to the stored key minus its
                                        // first byte is accepted; a near miss falls to
                                        // reader.Skip.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Subscription_Permissions().Slice(1)))
                                        {
                                            break;
                                        }

                                        // A repeated key replaces the dictionary read earlier,
                                        // since the property is simply assigned again.
                                        ____result.Subscription_Permissions = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string[]>>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }

                                reader.Skip();
                            }

                            // The result already holds every matched value, so only the depth is
                            // restored before it is returned.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles PostChangeRequestParameters, whose three values are passed to its
                    /// constructor in write order.
                    /// </summary>
                    internal sealed class PostChangeRequestParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.PostChangeRequestParameters>
                    {
                        /// <summary>
                        /// A 16-byte array giving a 15-byte key, the same length as the
                        /// AcceptedChanges key, so Deserialize needs two packed reads to separate
                        /// them.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_SourceProjectId() { return new byte[16] { 175, 83, 111, 117, 114, 99, 101, 80, 114, 111, 106, 101, 99, 116, 73, 100}; }
                        /// <summary>
                        /// Also 16 bytes, so its 15-byte key shares case 15 with SourceProjectId.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_AcceptedChanges() { return new byte[16] { 175, 65, 99, 99, 101, 112, 116, 101, 100, 67, 104, 97, 110, 103, 101, 115}; }
                        /// <summary>
                        /// A 15-byte array; its last 14 bytes are compared under case 14.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_ProductVersion() { return new byte[15] { 174, 80, 114, 111, 100, 117, 99, 116, 86, 101, 114, 115, 105, 111, 110}; }


                        /// <summary>
                        /// Writes SourceProjectId, AcceptedChanges and ProductVersion in that
                        /// order, or nil for a null value.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.PostChangeRequestParameters value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(3);
                            writer.WriteRaw(GetSpan_SourceProjectId());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.SourceProjectId, options);
                            writer.WriteRaw(GetSpan_AcceptedChanges());
                            // AcceptedChanges is declared as IEnumerable<string>, so the
                            // resolver's formatter for that interface type writes it as a
                            // sequence.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IEnumerable<string>>(formatterResolver).Serialize(ref writer, value.AcceptedChanges, options);
                            writer.WriteRaw(GetSpan_ProductVersion());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ProductVersion, options);
                        }

                        /// <summary>
                        /// Reads the three values in any order and passes them to the constructor;
                        /// absent keys give null arguments.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.PostChangeRequestParameters Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // Raises the nesting depth; lowered again after the loop.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __SourceProjectId__ = default(string);
                            var __AcceptedChanges__ = default(global::System.Collections.Generic.IEnumerable<string>);
                            var __ProductVersion__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 15:
                                        // The first GetKey call returns the first eight bytes of a
                                        // 15-byte key, and the outer switch uses them to tell the
                                        // two keys apart. The second call then checks the
                                        // remaining seven bytes: 8 + 7 = 15.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 7234316402526741313uL:
                                                // This second packed read must also match; otherwise
                                                // a key sharing only the first eight bytes would be
                                                // misread.
                                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 32481117229639747uL)
                                                { 
                                                    __AcceptedChanges__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.IEnumerable<string>>(formatterResolver).Deserialize(ref reader, options);
                                                    continue;
                                                }
                                                break;
                                            case 8237195196257103699uL:
                                                // Confirms the last seven bytes of the
                                                // SourceProjectId key before reading its value.
                                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28228261903690351uL)
                                                { 
                                                    __SourceProjectId__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                                    continue;
                                                }
                                                break;
                                            // An unknown 15-byte key leaves both switches and is
                                            // skipped.
                                            default:
                                                break;
                                        }

                                        break;
                                    case 14:
                                        // ProductVersion's key is compared byte by byte against
                                        // the stored key minus its first byte, 14 bytes in all.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ProductVersion().Slice(1)))
                                        {
                                            break;
                                        }

                                        __ProductVersion__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }

                                // Skips values whose keys matched no case, keeping the reader on
                                // key boundaries.
                                reader.Skip();
                            }

                            // The constructor arguments follow the same order as the write order;
                            // they are matched by position, not by name.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.PostChangeRequestParameters(__SourceProjectId__, __AcceptedChanges__, __ProductVersion__);
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles the generic RemotableResult&lt;T&gt;, pairing an Ok value of type T
                    /// with an Error string; T's formatter comes from the resolver on each call.
                    /// </summary>
                    internal sealed class RemotableResultFormatter<T> : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.RemotableResult<T>>
                    {
                        /// <summary>
                        /// A 3-byte array, giving the 2-byte key checked under case 2.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Ok() { return new byte[3] { 162, 79, 107}; }
                        /// <summary>
                        /// A 6-byte array, giving the 5-byte key checked under case 5.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Error() { return new byte[6] { 165, 69, 114, 114, 111, 114}; }


                        /// <summary>
                        /// Writes both Ok and Error every time, even when one of them holds no
                        /// value, so the map always has two entries.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.RemotableResult<T> value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_Ok());
                            // The formatter for T is looked up from the resolver on each call; if
                            // the resolver has none for T, GetFormatterWithVerify throws before
                            // anything more is written.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<T>(formatterResolver).Serialize(ref writer, value.Ok, options);
                            writer.WriteRaw(GetSpan_Error());
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Error, options);
                        }

                        /// <summary>
                        /// Reads Ok and Error in any order and passes both to the constructor.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.RemotableResult<T> Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // Raises the nesting depth before T's own formatter may read nested
                            // data.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // default(T) is null for reference types and zero-filled for value
                            // types, so an input without the Ok key yields that value.
                            var __Ok__ = default(T);
                            var __Error__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 2:
                                        // A two-byte key is checked with one packed comparison; a
                                        // match reads Ok through T's formatter.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 27471uL)
                                        { 
                                            __Ok__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<T>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 5:
                                        // The five-byte Error key fits one packed integer, so one
                                        // comparison is enough.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 491496043077uL)
                                        { 
                                            __Error__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                }

                                reader.Skip();
                            }

                            // Ok and Error are passed positionally; whichever keys were missing
                            // arrive as their defaults.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.RemotableResult<T>(__Ok__, __Error__);
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles RemoteTranslationData, whose two properties are dictionaries written
                    /// and read through the resolver's formatters.
                    /// </summary>
                    internal sealed class RemoteTranslationDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.RemoteTranslationData>
                    {
                        /// <summary>
                        /// A 5-byte array giving a 4-byte key, matched under case 4.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Text() { return new byte[5] { 164, 84, 101, 120, 116}; }
                        /// <summary>
                        /// A 7-byte array giving a 6-byte key, matched under case 6.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Errors() { return new byte[7] { 166, 69, 114, 114, 111, 114, 115}; }


                        /// <summary>
                        /// Writes Text and then Errors, or nil for a null value.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.RemoteTranslationData value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_Text());
                            // Text maps strings to lists of strings; the resolver's formatter for
                            // that exact dictionary type writes both levels.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<string>>>(formatterResolver).Serialize(ref writer, value.Text, options);
                            writer.WriteRaw(GetSpan_Errors());
                            // Errors is a flat string-to-string dictionary, written by its own
                            // resolver formatter.
                            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>(formatterResolver).Serialize(ref writer, value.Errors, options);
                        }

                        /// <summary>
                        /// Reads both dictionaries in any order and passes them to the constructor;
                        /// absent keys give null.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.RemoteTranslationData Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if(reader.TryReadNil())
                            {
                                return null;
                            }

                            // Both dictionaries are read one level deeper than this map and
                            // counted against the same limit.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // Both start as null, so a payload carrying only one of the keys still
                            // produces a result, with the other argument null.
                            var __Text__ = default(global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<string>>);
                            var __Errors__ = default(global::System.Collections.Generic.Dictionary<string, string>);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 4:
                                        // Four bytes fit one packed integer; a match reads the
                                        // nested dictionary for Text.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1954047316uL)
                                        { 
                                            __Text__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<string>>>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 6:
                                        // The six-byte Errors key is still within one packed
                                        // integer, so no byte-by-byte comparison is needed.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126935333237317uL)
                                        { 
                                            __Errors__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>(formatterResolver).Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                }

                                reader.Skip();
                            }

                            // Text and Errors are passed in the same order as they are written.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.RemoteTranslationData(__Text__, __Errors__);
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal sealed partial class SharedVoicesParametersFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SharedVoicesParameters>
                    {
                        /// <summary>
                        /// Key bytes for the SharedVoicesParameters properties. The arrays are 9,
                        /// 9, 7, 4 and 7 bytes long, so dropping the leading byte gives keys of 8,
                        /// 8, 6, 3 and 6 bytes: PageSize and Category share a length, as do Gender
                        /// and Accent.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_PageSize() { return new byte[9] { 168, 80, 97, 103, 101, 83, 105, 122, 101}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Category() { return new byte[9] { 168, 67, 97, 116, 101, 103, 111, 114, 121}; }
                        /// <summary>
                        /// As with the other key spans, each call returns the whole encoded key,
                        /// including the leading byte that comparisons drop.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Gender() { return new byte[7] { 166, 71, 101, 110, 100, 101, 114}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Age() { return new byte[4] { 163, 65, 103, 101}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Accent() { return new byte[7] { 166, 65, 99, 99, 101, 110, 116}; }

                    }
                }
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 414
#pragma warning restore 612
#pragma warning restore 618
#pragma warning restore 1591

#pragma warning restore SA1129 // Do not use default value type constructor
#pragma warning restore SA1209 // Using alias directives must be placed after other using directives
#pragma warning restore SA1309 // Field names should not begin with underscore
#pragma warning restore SA1312 // Variable names should begin with lower-case letter
#pragma warning restore SA1403 // File may only contain a single namespace
#pragma warning restore SA1649 // File name should match first type name
