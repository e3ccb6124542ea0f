#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
#pragma warning disable CS1591

namespace MessagePack
{
    using System;
    using global::MessagePack;
    
    internal partial class AgentGeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class Zaldaren
        {
            internal partial class Storyline
            {
                internal partial class Agent
                {
                    internal sealed partial class CommandSearchMatchDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.CommandSearchMatchDto>
                    {
                        
                        /// <summary>
                        /// Builds a CommandSearchMatchDto from a MessagePack map: each key is read
                        /// as raw bytes, routed by its length, confirmed against the expected name,
                        /// and its value is then read with the matching reader call or string
                        /// formatter. Keys may arrive in any order, and a repeated key overwrites
                        /// the earlier value because every case assigns and continues.
                        /// </summary>
                        public global::ElbeLia.Agent.CommandSearchMatchDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A nil token stands for a null DTO; it is consumed here and no depth
                            // step is taken, so the decrement at the end must not run on this path
                            // either.
                            if (reader.TryReadNil())
                            {
                                return null;
                            }
                            
                            // Raises reader.Depth and checks it against the configured maximum
                            // nesting depth, failing before any map content is read if the limit
                            // is exceeded; the matching decrement sits just before the return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            // The header gives the number of key/value pairs, not bytes, so the
                            // loop runs once per pair; a zero-entry map returns the new object
                            // untouched, and a token that is not a map header fails here.
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.CommandSearchMatchDto();
                            
                            for (int i = 0; i < length; i++)
                            {
                                // Reads the key as its UTF-8 bytes without building a string, so
                                // all matching below is done on bytes.
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                var stringKey_Length = stringKey.Length;
                                // Switching on byte length first narrows each key to the few
                                // property names of that length before any byte comparison
                                // happens.
                                switch (stringKey_Length)
                                {
                                    default:
                                    // Reached for lengths no property has and, through goto,
                                    // whenever a same-length key fails to match; the key is
                                    // already consumed, so Skip discards the whole following
                                    // value, including any nested map or array, keeping the reader
                                    // on the next key. For example, a four-byte key other than
                                    // Text lands here and its value is ignored.
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    case 16:
                                        // Only one property has this length, so the full key is
                                        // compared; Slice(1) drops the leading MessagePack string
                                        // header byte from the pre-encoded span, leaving just the
                                        // name bytes that ReadStringSpan returned.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_RegistrationName().Slice(1))) goto FAIL;
                                        ____result.RegistrationName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 15:
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CommandTypeName().Slice(1))) goto FAIL;
                                        ____result.CommandTypeName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 4:
                                        // GetKey consumes up to eight bytes of the key as one
                                        // number and advances the span; a four-byte key fits
                                        // entirely, so one numeric comparison identifies it.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            default: goto FAIL;
                                            case 1954047316UL: // Text
                                        ____result.Text = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                        }

                                    case 12:
                                        // The only twelve-byte name in this map, so length plus a
                                        // full byte comparison is enough.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ToolTipTitle().Slice(1))) goto FAIL;
                                        ____result.ToolTipTitle = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 7:
                                        // Tooltip and Enabled share seven bytes, so one GetKey
                                        // result chooses between them instead of two byte
                                        // comparisons.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            default: goto FAIL;
                                            case 31641146147958612UL: // Tooltip
                                        ____result.Tooltip = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                            case 28259013852491333UL: // Enabled
                                        // Read directly rather than through a formatter; the
                                        // reader fails if the value is not a MessagePack boolean,
                                        // so nil is not accepted here.
                                        ____result.Enabled = reader.ReadBoolean();
                                        continue;
                                        }

                                    case 10:
                                        // MatchScore is the only ten-byte key, checked by a full
                                        // comparison after the header byte is sliced off.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_MatchScore().Slice(1))) goto FAIL;
                                        // ReadInt32 accepts any MessagePack integer encoding but
                                        // fails when the stored value does not fit in an int.
                                        ____result.MatchScore = reader.ReadInt32();
                                        continue;
                                }
                            }

                            // Undoes the DepthStep taken on entry so that values read after this
                            // one at the same level are measured from the right depth.
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    
                    /// <summary>
                    /// Writes and reads ContextMenuItemDto as a seven-entry map; the same span
                    /// getters serve both directions, whole for writing and sliced for comparison.
                    /// </summary>
                    internal sealed class ContextMenuItemDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.ContextMenuItemDto>
                    {
                        /// <summary>
                        /// Each span is one key as it appears on the wire, a MessagePack string
                        /// header byte followed by the name's bytes, so WriteRaw can emit the key
                        /// without encoding the name on every call.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_Path() => new byte[]{164, 80, 97, 116, 104};
                        private static global::System.ReadOnlySpan<byte> GetSpan_Text() => new byte[]{164, 84, 101, 120, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_RegistrationName() => new byte[]{176, 82, 101, 103, 105, 115, 116, 114, 97, 116, 105, 111, 110, 78, 97, 109, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_CommandTypeName() => new byte[]{175, 67, 111, 109, 109, 97, 110, 100, 84, 121, 112, 101, 78, 97, 109, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_Enabled() => new byte[]{167, 69, 110, 97, 98, 108, 101, 100};
                        private static global::System.ReadOnlySpan<byte> GetSpan_Visible() => new byte[]{167, 86, 105, 115, 105, 98, 108, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_Depth() => new byte[]{165, 68, 101, 112, 116, 104};
                        
                        /// <summary>
                        /// Writes nil for a null item; otherwise a map whose keys always appear in
                        /// the same order, each key written from its span and immediately followed
                        /// by its value.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.ContextMenuItemDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }
                            
                            var formatterResolver = options.Resolver;
                            // The count must equal the number of key/value pairs written below;
                            // adding or removing a property without changing it produces a map
                            // that readers parse out of step.
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_Path());
                            // String values go through the resolver's string formatter, which
                            // writes nil for a null string.
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Path, options);
                            writer.WriteRaw(GetSpan_Text());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Text, options);
                            writer.WriteRaw(GetSpan_RegistrationName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.RegistrationName, options);
                            writer.WriteRaw(GetSpan_CommandTypeName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CommandTypeName, options);
                            writer.WriteRaw(GetSpan_Enabled());
                            // Booleans and the depth value are written directly by the writer,
                            // matching the direct ReadBoolean and ReadInt32 calls in Deserialize.
                            writer.Write(value.Enabled);
                            writer.WriteRaw(GetSpan_Visible());
                            writer.Write(value.Visible);
                            writer.WriteRaw(GetSpan_Depth());
                            writer.Write(value.Depth);
                        }
                        
                        /// <summary>
                        /// Mirrors Serialize but accepts keys in any order and tolerates extra or
                        /// missing ones; unknown keys are skipped and absent properties keep their
                        /// initial values.
                        /// </summary>
                        public global::ElbeLia.Agent.ContextMenuItemDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }
                            
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            // A zero-entry map is valid and yields an item with every property at
                            // its initial value.
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.ContextMenuItemDto();
                            
                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                var stringKey_Length = stringKey.Length;
                                switch (stringKey_Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    case 4:
                                        // Path and Text both have four bytes, so GetKey turns the
                                        // whole key into one number that picks the property; any
                                        // other four-byte key falls to FAIL and its value is
                                        // skipped.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            default: goto FAIL;
                                            case 1752457552UL: // Path
                                        ____result.Path = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                            case 1954047316UL: // Text
                                        ____result.Text = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                        }

                                    case 16:
                                        // The only sixteen-byte name here, so the length check
                                        // plus one full byte comparison confirms it.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_RegistrationName().Slice(1))) goto FAIL;
                                        ____result.RegistrationName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 15:
                                        // CommandTypeName is the only fifteen-byte key, matched
                                        // the same way.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CommandTypeName().Slice(1))) goto FAIL;
                                        ____result.CommandTypeName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 7:
                                        // Enabled and Visible share seven bytes; GetKey still
                                        // covers the whole key in one number, so no further byte
                                        // check is needed.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            default: goto FAIL;
                                            case 28259013852491333UL: // Enabled
                                        ____result.Enabled = reader.ReadBoolean();
                                        continue;
                                            case 28548142579542358UL: // Visible
                                        ____result.Visible = reader.ReadBoolean();
                                        continue;
                                        }

                                    case 5:
                                        // Depth is the only five-byte key; matching it through
                                        // GetKey still rejects any other five-byte key by sending
                                        // it to FAIL.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            default: goto FAIL;
                                            case 448630121796UL: // Depth
                                        ____result.Depth = reader.ReadInt32();
                                        continue;
                                        }
                                }
                            }

                            // Restores the depth raised on entry before the item is handed back to
                            // its caller.
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    
                    /// <summary>
                    /// Handles ContextMenuSnapshotDto, whose Items property nests a list of
                    /// ContextMenuItemDto values, so reading one snapshot enters a further map per
                    /// item.
                    /// </summary>
                    internal sealed class ContextMenuSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.ContextMenuSnapshotDto>
                    {
                        /// <summary>
                        /// Pre-encoded keys in the same header-plus-name layout as the item
                        /// formatter's spans.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_Surface() => new byte[]{167, 83, 117, 114, 102, 97, 99, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_Variant() => new byte[]{167, 86, 97, 114, 105, 97, 110, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_StoryboardMenu() => new byte[]{174, 83, 116, 111, 114, 121, 98, 111, 97, 114, 100, 77, 101, 110, 117};
                        private static global::System.ReadOnlySpan<byte> GetSpan_AnchorClientX() => new byte[]{173, 65, 110, 99, 104, 111, 114, 67, 108, 105, 101, 110, 116, 88};
                        private static global::System.ReadOnlySpan<byte> GetSpan_AnchorClientY() => new byte[]{173, 65, 110, 99, 104, 111, 114, 67, 108, 105, 101, 110, 116, 89};
                        private static global::System.ReadOnlySpan<byte> GetSpan_ResolvedStageVariant() => new byte[]{180, 82, 101, 115, 111, 108, 118, 101, 100, 83, 116, 97, 103, 101, 86, 97, 114, 105, 97, 110, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_Items() => new byte[]{165, 73, 116, 101, 109, 115};
                        
                        /// <summary>
                        /// Writes the seven snapshot properties in fixed order; nullable
                        /// coordinates and the item list go through resolver formatters instead of
                        /// direct writer calls.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.ContextMenuSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }
                            
                            var formatterResolver = options.Resolver;
                            // Must stay equal to the seven pairs written below, the same rule as
                            // in the item formatter.
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_Surface());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Surface, options);
                            writer.WriteRaw(GetSpan_Variant());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Variant, options);
                            writer.WriteRaw(GetSpan_StoryboardMenu());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.StoryboardMenu, options);
                            writer.WriteRaw(GetSpan_AnchorClientX());
                            // The nullable-int formatter writes nil when the coordinate has no
                            // value and the integer otherwise, so an absent anchor comes back as
                            // null.
                            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.AnchorClientX, options);
                            writer.WriteRaw(GetSpan_AnchorClientY());
                            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.AnchorClientY, options);
                            writer.WriteRaw(GetSpan_ResolvedStageVariant());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ResolvedStageVariant, options);
                            writer.WriteRaw(GetSpan_Items());
                            // The list is written through whatever formatter the resolver returns
                            // for IReadOnlyList of ContextMenuItemDto.
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.ContextMenuItemDto>>().Serialize(ref writer, value.Items, options);
                        }
                        
                        /// <summary>
                        /// Reads a snapshot map; the Items entry hands off to the resolver-supplied
                        /// list formatter, which reads each element as a nested map.
                        /// </summary>
                        public global::ElbeLia.Agent.ContextMenuSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }
                            
                            // The step matters here because Items nests further maps, and each
                            // nested Deserialize of the kind shown in this file takes its own step
                            // against the same limit.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.ContextMenuSnapshotDto();
                            
                            // Runs once per pair; a duplicated key, for example Surface appearing
                            // twice, leaves the later value in place.
                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                var stringKey_Length = stringKey.Length;
                                switch (stringKey_Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    // Surface and Variant are both seven bytes long, and one
                                    // GetKey result separates them.
                                    case 7:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            default: goto FAIL;
                                            case 28538242629530963UL: // Surface
                                        ____result.Surface = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                            case 32772461958422870UL: // Variant
                                        ____result.Variant = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                        }

                                    case 14:
                                        // StoryboardMenu is the only fourteen-byte key, so a full
                                        // byte comparison after the length check confirms it.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_StoryboardMenu().Slice(1))) goto FAIL;
                                        ____result.StoryboardMenu = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 13:
                                        // AnchorClientX and AnchorClientY share thirteen bytes;
                                        // this first GetKey consumes their common first eight
                                        // bytes and rejects any key whose opening chunk differs,
                                        // leaving five bytes in the span.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7801204802354114113UL) { goto FAIL; }

                                        // The second GetKey reads those remaining five bytes,
                                        // where the final character differs, and picks X or Y.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            default: goto FAIL;
                                            case 379910514025UL: // AnchorClientX
                                        // Nullable coordinates are read through the resolver's
                                        // int? formatter, which turns nil into null instead of
                                        // failing as ReadInt32 would.
                                        ____result.AnchorClientX = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                                        continue;
                                            case 384205481321UL: // AnchorClientY
                                        ____result.AnchorClientY = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                                        continue;
                                        }

                                    case 20:
                                        // ResolvedStageVariant is the only twenty-byte key in this
                                        // map.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ResolvedStageVariant().Slice(1))) goto FAIL;
                                        ____result.ResolvedStageVariant = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 5:
                                        // Items is the only five-byte key in this map, yet GetKey
                                        // still rejects other five-byte names.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            default: goto FAIL;
                                            case 495756604489UL: // Items
                                        // The resolver supplies the list formatter; element maps
                                        // read by a Deserialize like the ones here each take a
                                        // depth step, so nesting under Items counts against the
                                        // same security limit.
                                        ____result.Items = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.ContextMenuItemDto>>().Deserialize(ref reader, options);
                                        continue;
                                        }
                                }
                            }

                            // Restores the depth raised on entry so the caller continues at its
                            // own level.
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    
                    internal sealed partial class EditorSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.EditorSnapshotDto>
                    {
                        /// <summary>
                        /// Pre-encoded keys for EditorSnapshotDto in the same header-plus-name
                        /// layout: the whole span is what WriteRaw would emit, and Slice(1) gives
                        /// the bytes to compare with a key read by ReadStringSpan.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_RuntimeIdentity() => new byte[]{175, 82, 117, 110, 116, 105, 109, 101, 73, 100, 101, 110, 116, 105, 116, 121};
                        private static global::System.ReadOnlySpan<byte> GetSpan_HasProject() => new byte[]{170, 72, 97, 115, 80, 114, 111, 106, 101, 99, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_HasBlockingDialog() => new byte[]{177, 72, 97, 115, 66, 108, 111, 99, 107, 105, 110, 103, 68, 105, 97, 108, 111, 103};
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsReadyForEditing() => new byte[]{177, 73, 115, 82, 101, 97, 100, 121, 70, 111, 114, 69, 100, 105, 116, 105, 110, 103};
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsProjectLoading() => new byte[]{176, 73, 115, 80, 114, 111, 106, 101, 99, 116, 76, 111, 97, 100, 105, 110, 103};
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsCommandRunning() => new byte[]{176, 73, 115, 67, 111, 109, 109, 97, 110, 100, 82, 117, 110, 110, 105, 110, 103};
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsCommandUpdating() => new byte[]{177, 73, 115, 67, 111, 109, 109, 97, 110, 100, 85, 112, 100, 97, 116, 105, 110, 103};
                        private static global::System.ReadOnlySpan<byte> GetSpan_PendingCommandEvents() => new byte[]{180, 80, 101, 110, 100, 105, 110, 103, 67, 111, 109, 109, 97, 110, 100, 69, 118, 101, 110, 116, 115};
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProjectOpen() => new byte[]{171, 80, 114, 111, 106, 101, 99, 116, 79, 112, 101, 110};
                        private static global::System.ReadOnlySpan<byte> GetSpan_MissingFontsModal() => new byte[]{177, 77, 105, 115, 115, 105, 110, 103, 70, 111, 110, 116, 115, 77, 111, 100, 97, 108};
                        private static global::System.ReadOnlySpan<byte> GetSpan_ContractVersion() => new byte[]{175, 67, 111, 110, 116, 114, 97, 99, 116, 86, 101, 114, 115, 105, 111, 110};
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProjectGuid() => new byte[]{171, 80, 114, 111, 106, 101, 99, 116, 71, 117, 105, 100};
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProjectFilePath() => new byte[]{175, 80, 114, 111, 106, 101, 99, 116, 70, 105, 108, 101, 80, 97, 116, 104};
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProjectIsDirty() => new byte[]{174, 80, 114, 111, 106, 101, 99, 116, 73, 115, 68, 105, 114, 116, 121};
                        private static global::System.ReadOnlySpan<byte> GetSpan_ProjectIsNew() => new byte[]{172, 80, 114, 111, 106, 101, 99, 116, 73, 115, 78, 101, 119};
                        private static global::System.ReadOnlySpan<byte> GetSpan_CurrentViewName() => new byte[]{175, 67, 117, 114, 114, 101, 110, 116, 86, 105, 101, 119, 78, 97, 109, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_CurrentSlideGuid() => new byte[]{176, 67, 117, 114, 114, 101, 110, 116, 83, 108, 105, 100, 101, 71, 117, 105, 100};
                        private static global::System.ReadOnlySpan<byte> GetSpan_SelectedSlideIds() => new byte[]{176, 83, 101, 108, 101, 99, 116, 101, 100, 83, 108, 105, 100, 101, 73, 100, 115};
                        private static global::System.ReadOnlySpan<byte> GetSpan_SelectedSceneIds() => new byte[]{176, 83, 101, 108, 101, 99, 116, 101, 100, 83, 99, 101, 110, 101, 73, 100, 115};
                        private static global::System.ReadOnlySpan<byte> GetSpan_SelectedSlideCount() => new byte[]{178, 83, 101, 108, 101, 99, 116, 101, 100, 83, 108, 105, 100, 101, 67, 111, 117, 110, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_SelectedSceneCount() => new byte[]{178, 83, 101, 108, 101, 99, 116, 101, 100, 83, 99, 101, 110, 101, 67, 111, 117, 110, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_PictureSelected() => new byte[]{175, 80, 105, 99, 116, 117, 114, 101, 83, 101, 108, 101, 99, 116, 101, 100};
                        private static global::System.ReadOnlySpan<byte> GetSpan_InvalidSelectedSlideCount() => new byte[]{185, 73, 110, 118, 97, 108, 105, 100, 83, 101, 108, 101, 99, 116, 101, 100, 83, 108, 105, 100, 101, 67, 111, 117, 110, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_InvalidSelectedSlideIds() => new byte[]{183, 73, 110, 118, 97, 108, 105, 100, 83, 101, 108, 101, 99, 116, 101, 100, 83, 108, 105, 100, 101, 73, 100, 115};
                        private static global::System.ReadOnlySpan<byte> GetSpan_StageModeName() => new byte[]{173, 83, 116, 97, 103, 101, 77, 111, 100, 101, 78, 97, 109, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_StageDrawStyleName() => new byte[]{178, 83, 116, 97, 103, 101, 68, 114, 97, 119, 83, 116, 121, 108, 101, 78, 97, 109, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_StageIsInserting() => new byte[]{176, 83, 116, 97, 103, 101, 73, 115, 73, 110, 115, 101, 114, 116, 105, 110, 103};
                        private static global::System.ReadOnlySpan<byte> GetSpan_SelectedShapeIds() => new byte[]{176, 83, 101, 108, 101, 99, 116, 101, 100, 83, 104, 97, 112, 101, 73, 100, 115};
                        private static global::System.ReadOnlySpan<byte> GetSpan_SelectedShapeCount() => new byte[]{178, 83, 101, 108, 101, 99, 116, 101, 100, 83, 104, 97, 112, 101, 67, 111, 117, 110, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_EditingShapeState() => new byte[]{177, 69, 100, 105, 116, 105, 110, 103, 83, 104, 97, 112, 101, 83, 116, 97, 116, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_TimelineSelectedItemCount() => new byte[]{185, 84, 105, 109, 101, 108, 105, 110, 101, 83, 101, 108, 101, 99, 116, 101, 100, 73, 116, 101, 109, 67, 111, 117, 110, 116};
                        private static global::System.ReadOnlySpan<byte> GetSpan_MainFormView() => new byte[]{172, 77, 97, 105, 110, 70, 111, 114, 109, 86, 105, 101, 119};
                        private static global::System.ReadOnlySpan<byte> GetSpan_MetroMessageBoxModal() => new byte[]{180, 77, 101, 116, 114, 111, 77, 101, 115, 115, 97, 103, 101, 66, 111, 120, 77, 111, 100, 97, 108};
                        private static global::System.ReadOnlySpan<byte> GetSpan_StageIsAddingNewShape() => new byte[]{181, 83, 116, 97, 103, 101, 73, 115, 65, 100, 100, 105, 110, 103, 78, 101, 119, 83, 104, 97, 112, 101};
                        private static global::System.ReadOnlySpan<byte> GetSpan_StageDrawingPoints() => new byte[]{178, 83, 116, 97, 103, 101, 68, 114, 97, 119, 105, 110, 103, 80, 111, 105, 110, 116, 115};
                    }
                }
            }
        }
    }
}
