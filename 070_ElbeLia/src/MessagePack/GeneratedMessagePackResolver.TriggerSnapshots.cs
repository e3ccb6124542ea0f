/*
 * Serializes and deserializes the trigger snapshot DTOs as MessagePack maps keyed by property
 * name, each class acting as an IMessagePackFormatter for one DTO type. Serialize writes a
 * fixed-size map header, then for each property a pre-encoded key span followed by the value.
 * Deserialize reads the map back by switching on key length first and confirming the key bytes
 * before it assigns a property. TriggersSnapshotDto embeds a TriggerOwnerDto, so its formatter
 * gets the owner formatter from options.Resolver, which also supplies the string, Guid and list
 * formatters. Unknown keys are skipped, and absent keys leave the new object's default values.
 */
using System;
using MessagePack;

#pragma warning disable SA1649 // File name should match first type name

namespace MessagePack
{
    internal partial class AgentGeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class Zaldaren
        {
            internal partial class Storyline
            {
                internal partial class Agent
                {
                    internal sealed partial class TriggerOwnerDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.TriggerOwnerDto>
                    {

                        /// <summary>
                        /// A null DTO is written as a single nil token, which Deserialize's
                        /// TryReadNil turns back into null; any other value is written as exactly
                        /// four key/value pairs.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.TriggerOwnerDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // The header count must equal the number of pairs written below.
                            // Adding a property means raising this count, adding a key span and
                            // adding a matching Deserialize case, or readers will misparse
                            // everything after this map.
                            writer.WriteMapHeader(4);
                            // Keys are written raw because each span already holds the MessagePack
                            // string header plus the key bytes, so no string encoding happens on
                            // each call.
                            writer.WriteRaw(GetSpan_OwnerTypeName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OwnerTypeName, options);
                            writer.WriteRaw(GetSpan_OwnerGuid());
                            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.OwnerGuid, options);
                            writer.WriteRaw(GetSpan_Name());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                            writer.WriteRaw(GetSpan_CanHaveTriggers());
                            // The boolean is written directly as a MessagePack true/false token,
                            // and Deserialize reads it back with ReadBoolean rather than through a
                            // resolver formatter.
                            writer.Write(value.CanHaveTriggers);
                        }

                        public global::ElbeLia.Agent.TriggerOwnerDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A nil token means the whole DTO was null. It is consumed and null is
                            // returned before any depth accounting starts.
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // DepthStep raises reader.Depth and fails once nesting passes the
                            // security options' limit. The Depth-- before the return undoes it, so
                            // every successful path must reach that line.
                            options.Security.DepthStep(ref reader);
                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            int length = reader.ReadMapHeader();
                            // Properties start at the DTO's defaults, so a key missing from the
                            // payload leaves its default; for example, OwnerGuid stays Guid.Empty.
                            var result = new global::ElbeLia.Agent.TriggerOwnerDto();
                            for (int i = 0; i < length; i++)
                            {
                                // ReadStringSpan yields only the key's bytes without the header.
                                // That is why each comparison below slices the first byte off the
                                // stored span.
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Switching on length first narrows each key to one or two
                                // candidates before any bytes are compared. A length with no known
                                // key is skipped together with its value.
                                switch (stringKey.Length)
                                {
                                    default:
                                        // Skip consumes the value after an unrecognised key. This
                                        // keeps the reader on the next key, so payloads with extra
                                        // fields still decode.
                                        reader.Skip();
                                        continue;
                                    case 13:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_OwnerTypeName().Slice(1)))
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        // The string is assigned only after the whole key matched.
                                        // A same-length key with different bytes takes the skip
                                        // branch above instead.
                                        result.OwnerTypeName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 9:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_OwnerGuid().Slice(1)))
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.OwnerGuid = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                                        continue;

                                    case 4:
                                        // A four-byte key fits in one AutomataKeyGen.GetKey read,
                                        // so a single integer comparison replaces SequenceEqual
                                        // here.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1701667150UL)
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 15:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CanHaveTriggers().Slice(1)))
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.CanHaveTriggers = reader.ReadBoolean();
                                        continue;
                                }
                            }

                            reader.Depth--;
                            return result;
                        }
                    }

                    internal sealed class TriggerWizardSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.TriggerWizardSnapshotDto>
                    {
                        /// <summary>
                        /// Each key span is a one-byte string header followed by the key's bytes,
                        /// as the 1 + n array length records. Slice(1) in Deserialize recovers the
                        /// bare key for comparison.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_WizardOpen() => new byte[1 + 10] { 170, 87, 105, 122, 97, 114, 100, 79, 112, 101, 110 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_Title() => new byte[1 + 5] { 165, 84, 105, 116, 108, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_EditingModeName() => new byte[1 + 15] { 175, 69, 100, 105, 116, 105, 110, 103, 77, 111, 100, 101, 78, 97, 109, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_NestedModalOpen() => new byte[1 + 15] { 175, 78, 101, 115, 116, 101, 100, 77, 111, 100, 97, 108, 79, 112, 101, 110 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_NestedModalTypeName() => new byte[1 + 19] { 179, 78, 101, 115, 116, 101, 100, 77, 111, 100, 97, 108, 84, 121, 112, 101, 78, 97, 109, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_Lines() => new byte[1 + 5] { 165, 76, 105, 110, 101, 115 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_ValidationMessages() => new byte[1 + 18] { 178, 86, 97, 108, 105, 100, 97, 116, 105, 111, 110, 77, 101, 115, 115, 97, 103, 101, 115 };

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.TriggerWizardSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // Seven pairs always follow. Null strings and lists are still written,
                            // as nil values, so the count never changes with the data.
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_WizardOpen());
                            writer.Write(value.WizardOpen);
                            writer.WriteRaw(GetSpan_Title());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
                            writer.WriteRaw(GetSpan_EditingModeName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.EditingModeName, options);
                            writer.WriteRaw(GetSpan_NestedModalOpen());
                            writer.Write(value.NestedModalOpen);
                            writer.WriteRaw(GetSpan_NestedModalTypeName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.NestedModalTypeName, options);
                            writer.WriteRaw(GetSpan_Lines());
                            // Lines and ValidationMessages use the resolver's
                            // IReadOnlyList<string> formatter, which writes a MessagePack array of
                            // strings.
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Serialize(ref writer, value.Lines, options);
                            writer.WriteRaw(GetSpan_ValidationMessages());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Serialize(ref writer, value.ValidationMessages, options);
                        }

                        public global::ElbeLia.Agent.TriggerWizardSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            int length = reader.ReadMapHeader();
                            var result = new global::ElbeLia.Agent.TriggerWizardSnapshotDto();
                            for (int i = 0; i < length; i++)
                            {
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                        reader.Skip();
                                        continue;
                                    // WizardOpen is the only ten-byte key, so one full byte
                                    // comparison settles it.
                                    case 10:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_WizardOpen().Slice(1)))
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.WizardOpen = reader.ReadBoolean();
                                        continue;
                                    // Title and Lines share length five. GetKey turns the whole
                                    // key into one integer, and the inner switch picks the
                                    // property; any other five-byte key is skipped with its value.
                                    case 5:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 435611265364UL: // Title
                                                result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 495622973772UL: // Lines
                                                result.Lines = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Deserialize(ref reader, options);
                                                continue;
                                            default:
                                                reader.Skip();
                                                continue;
                                        }

                                    // The two fifteen-byte keys are told apart in two steps. The
                                    // first GetKey call consumes the first eight bytes and selects
                                    // a candidate, and the second call reads the remaining seven.
                                    case 15:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 5577548062725334085UL: // EditingModeName
                                                // A match on the first eight bytes alone is not
                                                // enough, since another key could share that prefix.
                                                // This tail check rejects such a key and skips its
                                                // value.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28549237342299247UL)
                                                {
                                                    reader.Skip();
                                                    continue;
                                                }
                                                result.EditingModeName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            case 8020176898324915534UL: // NestedModalOpen
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 31073780481417572UL)
                                                {
                                                    reader.Skip();
                                                    continue;
                                                }
                                                result.NestedModalOpen = reader.ReadBoolean();
                                                continue;
                                            default:
                                                reader.Skip();
                                                continue;
                                        }

                                    // NestedModalTypeName is the only nineteen-byte key, so a
                                    // single comparison against the sliced span decides it.
                                    case 19:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_NestedModalTypeName().Slice(1)))
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.NestedModalTypeName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    // ValidationMessages is the only eighteen-byte key. A mismatch
                                    // skips the value, leaving the list at the DTO's default.
                                    case 18:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ValidationMessages().Slice(1)))
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.ValidationMessages = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            reader.Depth--;
                            return result;
                        }
                    }

                    /// <summary>
                    /// Round-trips the trigger panel snapshot. The nested Owner, the trigger item
                    /// list and the selected Guid list are delegated to formatters from
                    /// options.Resolver.
                    /// </summary>
                    internal sealed class TriggersSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.TriggersSnapshotDto>
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_TriggersAvailable() => new byte[1 + 17] { 177, 84, 114, 105, 103, 103, 101, 114, 115, 65, 118, 97, 105, 108, 97, 98, 108, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_Owner() => new byte[1 + 5] { 165, 79, 119, 110, 101, 114 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_Triggers() => new byte[1 + 8] { 168, 84, 114, 105, 103, 103, 101, 114, 115 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_SelectedTriggerGuids() => new byte[1 + 20] { 180, 83, 101, 108, 101, 99, 116, 101, 100, 84, 114, 105, 103, 103, 101, 114, 71, 117, 105, 100, 115 };

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.TriggersSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            // Four pairs follow: the availability flag, then three values whose
                            // formatters come from the resolver.
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_TriggersAvailable());
                            writer.Write(value.TriggersAvailable);
                            writer.WriteRaw(GetSpan_Owner());
                            // The formatter is looked up per call from options.Resolver. Which
                            // owner, list and Guid formatters run therefore depends on the options
                            // passed in, not on this class.
                            formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.TriggerOwnerDto>().Serialize(ref writer, value.Owner, options);
                            writer.WriteRaw(GetSpan_Triggers());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.TriggerItemDto>>().Serialize(ref writer, value.Triggers, options);
                            writer.WriteRaw(GetSpan_SelectedTriggerGuids());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::System.Guid>>().Serialize(ref writer, value.SelectedTriggerGuids, options);
                        }

                        public global::ElbeLia.Agent.TriggersSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth is stepped here and again inside the owner's formatter, so a
                            // snapshot carrying an owner uses two levels of the security depth
                            // budget.
                            options.Security.DepthStep(ref reader);
                            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                            int length = reader.ReadMapHeader();
                            var result = new global::ElbeLia.Agent.TriggersSnapshotDto();
                            for (int i = 0; i < length; i++)
                            {
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                        reader.Skip();
                                        continue;
                                    case 17:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_TriggersAvailable().Slice(1)))
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.TriggersAvailable = reader.ReadBoolean();
                                        continue;
                                    // Owner is the only known five-byte key here, so one GetKey
                                    // comparison covers the whole key.
                                    case 5:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 491328010063UL) // Owner
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        // Owner is read through the resolver's TriggerOwnerDto
                                        // formatter, which returns null when the stored value is
                                        // nil.
                                        result.Owner = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.TriggerOwnerDto>().Deserialize(ref reader, options);
                                        continue;
                                    // Eight bytes is as much as a single GetKey read takes, so
                                    // Triggers is matched with one integer comparison.
                                    case 8:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 8318822956497728084UL) // Triggers
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.Triggers = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.TriggerItemDto>>().Deserialize(ref reader, options);
                                        continue;
                                    // SelectedTriggerGuids is the only twenty-byte key. A mismatch
                                    // skips the value and leaves the property at its default.
                                    case 20:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SelectedTriggerGuids().Slice(1)))
                                        {
                                            reader.Skip();
                                            continue;
                                        }
                                        result.SelectedTriggerGuids = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::System.Guid>>().Deserialize(ref reader, options);
                                        continue;
                                }
                            }

                            reader.Depth--;
                            return result;
                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore 414
#pragma warning restore 219
#pragma warning restore 168
