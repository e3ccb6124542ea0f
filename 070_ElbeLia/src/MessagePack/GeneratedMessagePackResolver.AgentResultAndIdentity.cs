/*
 * Converts agent DTOs to and from MessagePack maps keyed by property name. Each Serialize writes a
 * map header with a fixed entry count, then a pre-encoded key span and the value for every
 * property, handing strings, lists and nested DTOs to formatters from options.Resolver. Each
 * Deserialize reads the map header and matches every key first by byte length and then by
 * comparing its bytes. It assigns the matching property and skips the value of any key it does not
 * recognize, so unknown keys are ignored and missing ones keep the constructor's defaults. Nested
 * DTOs recurse through the same resolver, and DepthStep together with the closing Depth decrement
 * bounds that recursion.
 */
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
                    internal sealed partial class AgentOperationResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.AgentOperationResult>
                    {
                        /// <summary>
                        /// Writes 22 key/value pairs, one per property in the order the class
                        /// declares them. The header count must equal the number of pairs written,
                        /// so adding or removing a property means changing the count and the write
                        /// lines together, or a reader will misread everything after the mismatch.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.AgentOperationResult value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A null result is written as a single nil instead of a map, and
                            // Deserialize reads that nil back as null.
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }
                            
                            // The resolver is fetched once and reused for every nested value
                            // below.
                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(22);
                            // Each key span already carries its MessagePack string header, so it
                            // is copied as raw bytes with no encoding at write time. A null
                            // OperationId is still written under its key, as nil, so all 22 keys
                            // appear in the output.
                            writer.WriteRaw(GetSpan_OperationId()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OperationId, options);
                            writer.WriteRaw(GetSpan_Succeeded()); writer.Write(value.Succeeded);
                            // Write picks the smallest integer form that holds the value. A
                            // DurationMs of 250 takes two bytes, while 5,000,000,000 needs the
                            // nine-byte form.
                            writer.WriteRaw(GetSpan_DurationMs()); writer.Write(value.DurationMs);
                            writer.WriteRaw(GetSpan_FailureCode()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FailureCode, options);
                            writer.WriteRaw(GetSpan_ExceptionTypeName()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ExceptionTypeName, options);
                            writer.WriteRaw(GetSpan_ExceptionMessage()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ExceptionMessage, options);
                            // Lists and nested DTOs go to the resolver's formatter for their
                            // declared type. GetFormatterWithVerify throws if the resolver has
                            // none, so every type named here must be resolvable through
                            // options.Resolver when this runs.
                            writer.WriteRaw(GetSpan_ExceptionData()); formatterResolver.GetFormatterWithVerify<System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.AgentDataEntry>>().Serialize(ref writer, value.ExceptionData, options);
                            writer.WriteRaw(GetSpan_Snapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.EditorSnapshotDto>().Serialize(ref writer, value.Snapshot, options);
                            writer.WriteRaw(GetSpan_CommandSearchMatches()); formatterResolver.GetFormatterWithVerify<System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.CommandSearchMatchDto>>().Serialize(ref writer, value.CommandSearchMatches, options);
                            writer.WriteRaw(GetSpan_ModalExecuteDeferred()); writer.Write(value.ModalExecuteDeferred);
                            writer.WriteRaw(GetSpan_PublishWizardSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.PublishWizardSnapshotDto>().Serialize(ref writer, value.PublishWizardSnapshot, options);
                            writer.WriteRaw(GetSpan_TimelineSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.TimelineSnapshotDto>().Serialize(ref writer, value.TimelineSnapshot, options);
                            writer.WriteRaw(GetSpan_PublishWebResult()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.PublishWebResultDto>().Serialize(ref writer, value.PublishWebResult, options);
                            writer.WriteRaw(GetSpan_FormatShapeSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.FormatShapeSnapshotDto>().Serialize(ref writer, value.FormatShapeSnapshot, options);
                            writer.WriteRaw(GetSpan_PreviewSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.PreviewSnapshotDto>().Serialize(ref writer, value.PreviewSnapshot, options);
                            writer.WriteRaw(GetSpan_SlideLayersSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.SlideLayersSnapshotDto>().Serialize(ref writer, value.SlideLayersSnapshot, options);
                            writer.WriteRaw(GetSpan_ContextMenuSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.ContextMenuSnapshotDto>().Serialize(ref writer, value.ContextMenuSnapshot, options);
                            writer.WriteRaw(GetSpan_GuidesSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.GuidesSnapshotDto>().Serialize(ref writer, value.GuidesSnapshot, options);
                            writer.WriteRaw(GetSpan_ShapeStatesSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.ShapeStatesSnapshotDto>().Serialize(ref writer, value.ShapeStatesSnapshot, options);
                            writer.WriteRaw(GetSpan_TriggersSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.TriggersSnapshotDto>().Serialize(ref writer, value.TriggersSnapshot, options);
                            writer.WriteRaw(GetSpan_TriggerWizardSnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.TriggerWizardSnapshotDto>().Serialize(ref writer, value.TriggerWizardSnapshot, options);
                            // GallerySnapshot is the last of the 22 writes. A property added to
                            // the class needs its own write line here and a header count one
                            // higher.
                            writer.WriteRaw(GetSpan_GallerySnapshot()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.GallerySnapshotDto>().Serialize(ref writer, value.GallerySnapshot, options);
                        }

                        /// <summary>
                        /// Rebuilds a result from a map whose keys may arrive in any order. Keys
                        /// are told apart by length first and then by content, and each recognized
                        /// key sets exactly one property.
                        /// </summary>
                        public global::ElbeLia.Agent.AgentOperationResult Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A nil yields null. Otherwise DepthStep raises the reader's depth and
                            // throws once the limit in options.Security is passed, which bounds
                            // input nested through snapshots and lists. The matching Depth
                            // decrement runs before the return.
                            if (reader.TryReadNil()) return null; options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            // The header gives the number of key/value pairs, and the loop below
                            // runs exactly that many times, reading one key and one value per
                            // pass.
                            var length = reader.ReadMapHeader();
                            // Properties absent from the input keep the constructor's values: null
                            // for every reference property, false for Succeeded and
                            // ModalExecuteDeferred, and 0 for DurationMs.
                            var ____result = new global::ElbeLia.Agent.AgentOperationResult();
                    
                            for (int i = 0; i < length; i++)
                            {
                                // Reads the key as its raw UTF-8 bytes without building a string.
                                // The switch then narrows the candidates by byte length, since
                                // only keys of equal length can match.
                                var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                
                                // Only the lengths listed as cases can match; a key of any other
                                // length falls out of the switch to Skip.
                                switch (____key.Length)
                                {
                                    // An eight-byte key fits in one GetKey value, so a single
                                    // integer comparison decides whether it is Snapshot.
                                    case 8:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 8390039475830484563UL)
                                        {
                                            ____result.Snapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.EditorSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                    
                                    case 9:
                                        // The stored key span begins with its one-byte string
                                        // header, so Slice(1) leaves just the key bytes to compare
                                        // with the bytes read from the input.
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_Succeeded().Slice(1)))
                                        {
                                            ____result.Succeeded = reader.ReadBoolean();
                                            continue;
                                        }
                                        break;
                    
                                    case 10:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_DurationMs().Slice(1)))
                                        {
                                            ____result.DurationMs = reader.ReadInt64();
                                            continue;
                                        }
                                        break;
                    
                                    case 11:
                                    {
                                        // GetKey reads up to eight bytes of the span as an
                                        // unsigned integer and moves the span past them. For an
                                        // 11-byte key such as FailureCode, the first call covers
                                        // eight bytes and a second call the last three. That
                                        // second call runs only if the head matched, because &&
                                        // short-circuits. The two branches expect different heads,
                                        // so a failed first branch leaves the tail unread for the
                                        // second.
                                        var ____head = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key);
                                        if (____head == 4856413621844533574UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 6644847UL)
                                        {
                                            ____result.FailureCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 8028075772644520015UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 6572398UL)
                                        {
                                            ____result.OperationId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    }
                    
                                    // ExceptionData is the only 13-byte key, so one full
                                    // comparison against the stored span past its header byte is
                                    // enough.
                                    case 13:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_ExceptionData().Slice(1)))
                                        {
                                            ____result.ExceptionData = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.AgentDataEntry>>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                    
                                    case 14:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_GuidesSnapshot().Slice(1)))
                                        {
                                            ____result.GuidesSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.GuidesSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                    
                                    // Both branches expect the same tail value, so the head chunk
                                    // alone separates PreviewSnapshot from GallerySnapshot.
                                    case 15:
                                    {
                                        var ____head = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key);
                                        if (____head == 6014387331008918096UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 32773591702462830UL)
                                        {
                                            ____result.PreviewSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.PreviewSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 6014964557266313543UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 32773591702462830UL)
                                        {
                                            ____result.GallerySnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.GallerySnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    }
                    
                                    case 16:
                                    {
                                        // Sixteen bytes make exactly two GetKey chunks. All four
                                        // branches expect different heads, so at most one of them
                                        // goes on to read the tail.
                                        var ____head = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key);
                                        if (____head == 6298410975504790864UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 8389209344365978213UL)
                                        {
                                            ____result.PublishWebResult = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.PublishWebResultDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 7308895159547947348UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 8390039475830484563UL)
                                        {
                                            ____result.TimelineSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.TimelineSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 8028075836850796613UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 7306916068917071214UL)
                                        {
                                            ____result.ExceptionMessage = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 8318822956497728084UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 8390039475830484563UL)
                                        {
                                            ____result.TriggersSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.TriggersSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    }
                    
                                    case 17:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_ExceptionTypeName().Slice(1)))
                                        {
                                            ____result.ExceptionTypeName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                    
                                    case 19:
                                    {
                                        // For 19-byte keys, only the first eight bytes become an
                                        // integer. The remaining eleven are compared with the
                                        // stored span sliced at 9, which skips the one header byte
                                        // plus the eight bytes already consumed.
                                        var ____head = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key);
                                        if (____head == 5581218215359311683UL && global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_ContextMenuSnapshot().Slice(9)))
                                        {
                                            ____result.ContextMenuSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.ContextMenuSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 7022329414119680083UL && global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_ShapeStatesSnapshot().Slice(9)))
                                        {
                                            ____result.ShapeStatesSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.ShapeStatesSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 7517480164808355654UL && global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_FormatShapeSnapshot().Slice(9)))
                                        {
                                            ____result.FormatShapeSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.FormatShapeSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 8746355949690252371UL && global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_SlideLayersSnapshot().Slice(9)))
                                        {
                                            ____result.SlideLayersSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.SlideLayersSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    }
                    
                                    case 20:
                                    {
                                        // The 20-byte keys use the same scheme: after the
                                        // eight-byte head, the remaining twelve bytes are compared
                                        // with the stored span from offset 9.
                                        var ____head = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key);
                                        if (____head == 6009049167545855811UL && global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_CommandSearchMatches().Slice(9)))
                                        {
                                            ____result.CommandSearchMatches = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.CommandSearchMatchDto>>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 7311670326828756813UL && global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_ModalExecuteDeferred().Slice(9)))
                                        {
                                            ____result.ModalExecuteDeferred = reader.ReadBoolean();
                                            continue;
                                        }
                                        break;
                                    }
                    
                                    case 21:
                                    {
                                        // For 21-byte keys, the tail comparison past offset 9
                                        // covers the last thirteen bytes.
                                        var ____head = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key);
                                        if (____head == 6298410975504790864UL && global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_PublishWizardSnapshot().Slice(9)))
                                        {
                                            ____result.PublishWizardSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.PublishWizardSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 6301210323435745876UL && global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_TriggerWizardSnapshot().Slice(9)))
                                        {
                                            ____result.TriggerWizardSnapshot = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.TriggerWizardSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    }
                                }
                    
                                // Reached through break when a key matches nothing. Skip discards
                                // that key's value so the next pass starts at the next key. Every
                                // branch that assigns a property uses continue to bypass this
                                // line.
                                reader.Skip();
                            }
                    
                            // Undoes the DepthStep above so that sibling values are measured from
                            // the same depth.
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    
                    internal sealed partial class CommandSearchMatchDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.CommandSearchMatchDto>
                    {
                        /// <summary>
                        /// Each span holds one key exactly as it appears on the wire, header byte
                        /// first. Exposing a constant byte array as ReadOnlySpan&lt;byte&gt; avoids
                        /// allocating a new array on each call.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_RegistrationName() => new byte[] { 176, 82, 101, 103, 105, 115, 116, 114, 97, 116, 105, 111, 110, 78, 97, 109, 101 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_CommandTypeName() => new byte[] { 175, 67, 111, 109, 109, 97, 110, 100, 84, 121, 112, 101, 78, 97, 109, 101 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_Text() => new byte[] { 164, 84, 101, 120, 116 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_ToolTipTitle() => new byte[] { 172, 84, 111, 111, 108, 84, 105, 112, 84, 105, 116, 108, 101 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_Tooltip() => new byte[] { 167, 84, 111, 111, 108, 116, 105, 112 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_Enabled() => new byte[] { 167, 69, 110, 97, 98, 108, 101, 100 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_MatchScore() => new byte[] { 170, 77, 97, 116, 99, 104, 83, 99, 111, 114, 101 };

                        /// <summary>
                        /// Writes seven key/value pairs in declaration order, and the header count
                        /// must stay equal to that number. A null match is written as nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.CommandSearchMatchDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }
                            
                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_RegistrationName()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.RegistrationName, options);
                            writer.WriteRaw(GetSpan_CommandTypeName()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CommandTypeName, options);
                            writer.WriteRaw(GetSpan_Text()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Text, options);
                            writer.WriteRaw(GetSpan_ToolTipTitle()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ToolTipTitle, options);
                            writer.WriteRaw(GetSpan_Tooltip()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Tooltip, options);
                            // Enabled is written as a one-byte boolean. MatchScore uses the
                            // smallest integer form that fits, so a score of 0 takes a single
                            // byte.
                            writer.WriteRaw(GetSpan_Enabled()); writer.Write(value.Enabled);
                            writer.WriteRaw(GetSpan_MatchScore()); writer.Write(value.MatchScore);
                        }
                    }
                    
                    /// <summary>
                    /// Converts the runtime identity object in both directions: five pairs out, and
                    /// on the way in any of the five keys in any order.
                    /// </summary>
                    internal sealed class AgentRuntimeIdentityDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.AgentRuntimeIdentityDto>
                    {
                        /// <summary>
                        /// Key spans for the five properties, each with its string header byte in
                        /// front of the key text.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProcessId() => new byte[] { 169, 80, 114, 111, 99, 101, 115, 115, 73, 100 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_ExecutablePath() => new byte[] { 174, 69, 120, 101, 99, 117, 116, 97, 98, 108, 101, 80, 97, 116, 104 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_AssemblyVersion() => new byte[] { 175, 65, 115, 115, 101, 109, 98, 108, 121, 86, 101, 114, 115, 105, 111, 110 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_InformationalVersion() => new byte[] { 180, 73, 110, 102, 111, 114, 109, 97, 116, 105, 111, 110, 97, 108, 86, 101, 114, 115, 105, 111, 110 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_RuntimeVersion() => new byte[] { 174, 82, 117, 110, 116, 105, 109, 101, 86, 101, 114, 115, 105, 111, 110 };

                        /// <summary>
                        /// Writes the five pairs in declaration order under a header count of five.
                        /// Null strings are still written under their keys as nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.AgentRuntimeIdentityDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }
                            
                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(5);
                            // ProcessId is an int written directly, and the reader below reads it
                            // back with ReadInt32.
                            writer.WriteRaw(GetSpan_ProcessId()); writer.Write(value.ProcessId);
                            writer.WriteRaw(GetSpan_ExecutablePath()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ExecutablePath, options);
                            writer.WriteRaw(GetSpan_AssemblyVersion()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AssemblyVersion, options);
                            writer.WriteRaw(GetSpan_InformationalVersion()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InformationalVersion, options);
                            writer.WriteRaw(GetSpan_RuntimeVersion()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.RuntimeVersion, options);
                        }

                        /// <summary>
                        /// Matches keys by length and then by bytes, the same way as the result
                        /// formatter. Properties that are absent stay at 0 or null.
                        /// </summary>
                        public global::ElbeLia.Agent.AgentRuntimeIdentityDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil()) return null; options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.AgentRuntimeIdentityDto();
                    
                            for (int i = 0; i < length; i++)
                            {
                                var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                
                                switch (____key.Length)
                                {
                                    // ProcessId is the only 9-byte key, so one comparison past the
                                    // header byte decides.
                                    case 9:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_ProcessId().Slice(1)))
                                        {
                                            ____result.ProcessId = reader.ReadInt32();
                                            continue;
                                        }
                                        break;
                    
                                    case 14:
                                    {
                                        // RuntimeVersion and ExecutablePath are both 14 bytes.
                                        // Their heads differ, so the short-circuited tail read
                                        // runs at most once for a given key, and a key that
                                        // matches neither head is skipped after break.
                                        var ____head = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key);
                                        if (____head == 6225502359601968466UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 121424789598821UL)
                                        {
                                            ____result.RuntimeVersion = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        if (____head == 7089075335985461317UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 114849058153836UL)
                                        {
                                            ____result.ExecutablePath = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    }
                    
                                    // The order of cases has no effect on matching; this 20-byte
                                    // case sits before the 15-byte one and is still chosen purely
                                    // by length.
                                    case 20:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_InformationalVersion().Slice(1)))
                                        {
                                            ____result.InformationalVersion = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                    
                                    case 15:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_AssemblyVersion().Slice(1)))
                                        {
                                            ____result.AssemblyVersion = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                }
                    
                                // An unrecognized key, or a known length with different bytes,
                                // lands here, and Skip discards its value.
                                reader.Skip();
                            }
                    
                            // Restores the depth raised by DepthStep before the object is
                            // returned.
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    
                    /// <summary>
                    /// Converts one reproduction step, whose OperationResult nests a whole
                    /// operation result, so a step carries that result's map inside its own.
                    /// </summary>
                    internal sealed class AuthoringAgentReproStepRecordFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.AuthoringAgentReproStepRecord>
                    {
                        /// <summary>
                        /// Key spans for the four step properties, header byte first.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_StepIndex() => new byte[] { 169, 83, 116, 101, 112, 73, 110, 100, 101, 120 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_OperationId() => new byte[] { 171, 79, 112, 101, 114, 97, 116, 105, 111, 110, 73, 100 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_OperationResult() => new byte[] { 175, 79, 112, 101, 114, 97, 116, 105, 111, 110, 82, 101, 115, 117, 108, 116 };

                        private static global::System.ReadOnlySpan<byte> GetSpan_SnapshotAfter() => new byte[] { 173, 83, 110, 97, 112, 115, 104, 111, 116, 65, 102, 116, 101, 114 };

                        /// <summary>
                        /// Writes four pairs in declaration order under a header count of four; a
                        /// null step becomes nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.AuthoringAgentReproStepRecord value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }
                            
                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_StepIndex()); writer.Write(value.StepIndex);
                            // OperationId is declared non-nullable, but it goes through the same
                            // string formatter, so whatever string is held, including an empty
                            // one, is written as is.
                            writer.WriteRaw(GetSpan_OperationId()); formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OperationId, options);
                            // The nested result is written by the resolver's formatter for
                            // AgentOperationResult, inside this map, and a null result becomes
                            // nil. Its own depth check counts toward the same limit on the way
                            // back in.
                            writer.WriteRaw(GetSpan_OperationResult()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.AgentOperationResult>().Serialize(ref writer, value.OperationResult, options);
                            writer.WriteRaw(GetSpan_SnapshotAfter()); formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.EditorSnapshotDto>().Serialize(ref writer, value.SnapshotAfter, options);
                        }

                        /// <summary>
                        /// Reads a step back from a map whose keys may arrive in any order, using
                        /// the same length-then-bytes matching as the other formatters.
                        /// </summary>
                        public global::ElbeLia.Agent.AuthoringAgentReproStepRecord Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil()) return null; options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // An absent OperationId key keeps the empty string from the
                            // initializer. A key that is present with a nil value assigns null
                            // instead.
                            var ____result = new global::ElbeLia.Agent.AuthoringAgentReproStepRecord();
                    
                            for (int i = 0; i < length; i++)
                            {
                                var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                
                                switch (____key.Length)
                                {
                                    // SnapshotAfter is the only 13-byte key in this map, so one
                                    // comparison past the header byte is enough.
                                    case 13:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_SnapshotAfter().Slice(1)))
                                        {
                                            ____result.SnapshotAfter = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.EditorSnapshotDto>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                    
                                    case 15:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_OperationResult().Slice(1)))
                                        {
                                            // This recursion runs the nested formatter's own
                                            // DepthStep, so a step adds one level and its result
                                            // at least one more toward the depth limit.
                                            ____result.OperationResult = formatterResolver.GetFormatterWithVerify<global::ElbeLia.Agent.AgentOperationResult>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                    
                                    case 9:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_StepIndex().Slice(1)))
                                        {
                                            // ReadInt32 accepts any MessagePack integer that fits
                                            // in 32 bits and throws on a larger one, such as
                                            // 3,000,000,000.
                                            ____result.StepIndex = reader.ReadInt32();
                                            continue;
                                        }
                                        break;
                    
                                    case 11:
                                        if (global::System.MemoryExtensions.SequenceEqual(____key, GetSpan_OperationId().Slice(1)))
                                        {
                                            ____result.OperationId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                }
                    
                                // Discards the value of any key this formatter does not recognize,
                                // so extra keys from other writers are ignored.
                                reader.Skip();
                            }
                    
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    
                }
                
            }
            
        }
        
    }
    
}
