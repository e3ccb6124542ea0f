#pragma warning disable CS0618
#pragma warning disable CS0612
#pragma warning disable SA1649
#pragma warning disable SA1129
#pragma warning disable SA1309
#pragma warning disable SA1312
#pragma warning disable SA1403
#pragma warning disable SA1515
#pragma warning disable SA1600
#pragma warning disable SA1649
#pragma warning disable SA1652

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
                    internal sealed partial class PreviewSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.PreviewSnapshotDto>
                    {

                        /// <summary>
                        /// Writes value as a seven-entry map; a null value becomes a single nil,
                        /// which Deserialize's TryReadNil turns back into null.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.PreviewSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // The null check comes first so that nothing else is written for a
                            // null DTO; the reader side mirrors this with TryReadNil.
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            // The resolver supplies the string and Guid formatters; bool fields
                            // bypass it and are written with writer.Write.
                            var formatterResolver = options.Resolver;
                            // The header count must match the seven key/value pairs written below;
                            // if a property is added or removed without changing it, readers will
                            // misread the stream.
                            writer.WriteMapHeader(7);
                            // Each GetSpan_ helper returns the key already encoded with its string
                            // header, so WriteRaw copies it as is instead of encoding the property
                            // name on every call.
                            writer.WriteRaw(GetSpan_AuthoringViewIsPreview());
                            writer.Write(value.AuthoringViewIsPreview);
                            writer.WriteRaw(GetSpan_PreviewPlayerReady());
                            writer.Write(value.PreviewPlayerReady);
                            writer.WriteRaw(GetSpan_PreviewSurfaceVisible());
                            writer.Write(value.PreviewSurfaceVisible);
                            writer.WriteRaw(GetSpan_StartingSlideKey());
                            // StartingSlideKey and AbsoluteSlideId go through the resolver's
                            // string formatter rather than writer.Write, so null strings are
                            // handled by that formatter.
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.StartingSlideKey, options);
                            writer.WriteRaw(GetSpan_CurrentSlideGuid());
                            // Guid is a struct, so CurrentSlideGuid always has a value to write;
                            // its encoding is whatever the resolver's Guid formatter produces.
                            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.CurrentSlideGuid, options);
                            writer.WriteRaw(GetSpan_AbsoluteSlideId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AbsoluteSlideId, options);
                            writer.WriteRaw(GetSpan_SlideDisplayedSignal());
                            writer.Write(value.SlideDisplayedSignal);
                        }

                        /// <summary>
                        /// Reads a map whose keys may come in any order. Missing keys leave the
                        /// default set by the parameterless constructor, and unknown keys are
                        /// skipped, so older or newer writers with different property sets can
                        /// still be read.
                        /// </summary>
                        public global::ElbeLia.Agent.PreviewSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A nil in place of the map means the DTO itself was null; TryReadNil
                            // consumes it and null is returned before depth is touched.
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // DepthStep raises the reader depth and enforces the nesting limit in
                            // options.Security; the matching decrement sits just before the
                            // return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            // An empty map (length 0) skips the loop entirely and yields a DTO
                            // with all defaults.
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.PreviewSnapshotDto();

                            // Each iteration consumes one key and one value; when a key repeats,
                            // the later value overwrites the earlier one.
                            for (int i = 0; i < length; i++)
                            {
                                // The key arrives as its raw bytes without the string header,
                                // which is why the comparisons below slice one byte off the
                                // GetSpan_ arrays.
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Switching on key length first rules out most names with one
                                // integer compare before any byte comparison.
                                switch (stringKey.Length)
                                {
                                    case 15:
                                        // Slice(1) drops the header byte from the stored key so
                                        // the remaining bytes line up with stringKey.
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_AbsoluteSlideId().Slice(1)))
                                        {
                                            ____result.AbsoluteSlideId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 16:
                                        {
                                            // GetKey packs the next eight bytes of stringKey into
                                            // a ulong and advances stringKey past them; for a
                                            // 16-byte key two calls cover the whole name, eight
                                            // bytes each.
                                            var keyAsPropertyName = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            // The two 16-byte property names are told apart by
                                            // their first chunk; a second GetKey then checks the
                                            // last eight bytes of the chosen candidate.
                                            if (keyAsPropertyName == 6013552784437310787UL)
                                            {
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7235443225851619692UL)
                                                {
                                                    // CurrentSlideGuid is set only when both chunks
                                                    // match; a matching first chunk with a wrong second
                                                    // chunk drops to the break and then to Skip.
                                                    ____result.CurrentSlideGuid = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            }
                                            else if (keyAsPropertyName == 7453010382200861779UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 8747480750085467219UL)
                                            {
                                                // The && keeps the second GetKey from running unless
                                                // the first chunk matched, and a failed second chunk
                                                // falls through to Skip as well.
                                                ____result.StartingSlideKey = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                        }

                                        // A 16-byte key whose chunks match neither name ends here
                                        // and reaches reader.Skip.
                                        break;
                                    case 18:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PreviewPlayerReady().Slice(1)))
                                        {
                                            // ReadBoolean throws if the value is not a MessagePack
                                            // bool, so a wrong type under a known key fails the
                                            // whole call rather than being skipped.
                                            ____result.PreviewPlayerReady = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                    case 20:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SlideDisplayedSignal().Slice(1)))
                                        {
                                            // The 20-byte key has no other name of that length in
                                            // this DTO, so one span compare decides it.
                                            ____result.SlideDisplayedSignal = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                    case 21:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PreviewSurfaceVisible().Slice(1)))
                                        {
                                            ____result.PreviewSurfaceVisible = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                    case 22:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_AuthoringViewIsPreview().Slice(1)))
                                        {
                                            // The 22-byte key is the longest here and the only one
                                            // of its length, so a single span compare from index 1
                                            // settles it.
                                            ____result.AuthoringViewIsPreview = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                }

                                // Skip runs only when no case matched and no continue was hit; it
                                // consumes the value of the unrecognised key so that the next
                                // iteration starts on a key.
                                reader.Skip();
                            }

                            // Undoes the DepthStep taken before the loop so that sibling values at
                            // the same level are not counted as deeper.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Formatter for ProjectOpenStatusDto, a four-entry map of string fields, all
                    /// read and written through the resolver's string formatter. In Deserialize,
                    /// keys of length 4 and 6 are matched with one packed comparison, and the 9-
                    /// and 11-byte keys with a span compare.
                    /// </summary>
                    internal sealed class ProjectOpenStatusDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.ProjectOpenStatusDto>
                    {
                        /// <summary>
                        /// Each array is a string header byte followed by the key text; Serialize
                        /// writes it raw and Deserialize compares it after Slice(1).
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_RequestId() { return new byte[] { 169, 82, 101, 113, 117, 101, 115, 116, 73, 100 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_Path() { return new byte[] { 164, 80, 97, 116, 104 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_Status() { return new byte[] { 166, 83, 116, 97, 116, 117, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_FailureCode() { return new byte[] { 171, 70, 97, 105, 108, 117, 114, 101, 67, 111, 100, 101 }; }

                        /// <summary>
                        /// Writes four string entries in a fixed order; a null DTO becomes nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.ProjectOpenStatusDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The count 4 must stay equal to the number of key/value pairs that
                            // follow.
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_RequestId());
                            // Each key is followed immediately by its value; the order here is
                            // fixed, but Deserialize does not depend on it.
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.RequestId, options);
                            writer.WriteRaw(GetSpan_Path());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Path, options);
                            writer.WriteRaw(GetSpan_Status());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Status, options);
                            writer.WriteRaw(GetSpan_FailureCode());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FailureCode, options);
                        }

                        /// <summary>
                        /// A nil yields null; otherwise fields are filled by key name, fields with
                        /// no key keep their defaults, and unknown keys are skipped.
                        /// </summary>
                        public global::ElbeLia.Agent.ProjectOpenStatusDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.ProjectOpenStatusDto();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 4:
                                        // A four-byte key fits in a single GetKey chunk, so one
                                        // ulong compare checks the whole name without any span
                                        // comparison.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1752457552UL)
                                        {
                                            ____result.Path = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 6:
                                        // Six bytes also fit in one chunk, so this single compare
                                        // is the full match for that key.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126948300911699UL)
                                        {
                                            ____result.Status = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 9:
                                        // Nine and eleven bytes exceed one chunk, so these keys
                                        // are compared as spans against the stored key minus its
                                        // header byte.
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_RequestId().Slice(1)))
                                        {
                                            ____result.RequestId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 11:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FailureCode().Slice(1)))
                                        {
                                            ____result.FailureCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                // Any key without a matching case, including one whose length
                                // matched but whose bytes did not, has its value skipped here.
                                reader.Skip();
                            }

                            // Balances the DepthStep taken before the loop.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Formatter for PublishWebResultDto, a one-entry map holding a single bool, so
                    /// neither method needs the resolver; with only one known key, Deserialize
                    /// checks length and bytes in a single condition instead of a switch.
                    /// </summary>
                    internal sealed class PublishWebResultDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.PublishWebResultDto>
                    {
                        /// <summary>
                        /// A header byte followed by the key text: 27 bytes in all, 26 after
                        /// Slice(1) removes the header.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_PublishDialogOpenScheduled() { return new byte[] { 186, 80, 117, 98, 108, 105, 115, 104, 68, 105, 97, 108, 111, 103, 79, 112, 101, 110, 83, 99, 104, 101, 100, 117, 108, 101, 100 }; }

                        /// <summary>
                        /// Writes a single-entry map, or nil for a null DTO.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.PublishWebResultDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            // The count is 1 because exactly one key/value pair follows.
                            writer.WriteMapHeader(1);
                            writer.WriteRaw(GetSpan_PublishDialogOpenScheduled());
                            writer.Write(value.PublishDialogOpenScheduled);
                        }

                        /// <summary>
                        /// Returns null for nil; otherwise returns a DTO whose bool keeps its
                        /// default unless the matching key is present.
                        /// </summary>
                        public global::ElbeLia.Agent.PublishWebResultDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Steps depth before reading entries; it is released again before
                            // returning.
                            options.Security.DepthStep(ref reader);
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.PublishWebResultDto();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // The length test runs first so mismatched keys are rejected
                                // without a byte compare; 26 is the length of the stored span
                                // after Slice(1).
                                if (stringKey.Length == 26 && global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PublishDialogOpenScheduled().Slice(1)))
                                {
                                    // A non-bool value under this key makes ReadBoolean throw
                                    // instead of being skipped.
                                    ____result.PublishDialogOpenScheduled = reader.ReadBoolean();
                                    continue;
                                }

                                // Skips the value of any other key so that the reader stays
                                // aligned on the next key.
                                reader.Skip();
                            }

                            // Restores the depth raised by DepthStep.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Formatter for PublishWizardSnapshotDto, a nine-entry map of strings, bools
                    /// and two IReadOnlyList&lt;string&gt; values. List fields go through the
                    /// resolver's list formatter. Three keys share a length of 20, so Deserialize
                    /// separates them by their first eight bytes before comparing the rest.
                    /// </summary>
                    internal sealed class PublishWizardSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.PublishWizardSnapshotDto>
                    {
                        /// <summary>
                        /// Each array holds one header byte and then the key text; Serialize writes
                        /// it raw, and Deserialize compares from index 1 or, for the 20-byte keys,
                        /// from index 9.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_Phase() { return new byte[] { 165, 80, 104, 97, 115, 101 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_OutputDirectory() { return new byte[] { 175, 79, 117, 116, 112, 117, 116, 68, 105, 114, 101, 99, 116, 111, 114, 121 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_OutputFiles() { return new byte[] { 171, 79, 117, 116, 112, 117, 116, 70, 105, 108, 101, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_WizardOpen() { return new byte[] { 170, 87, 105, 122, 97, 114, 100, 79, 112, 101, 110 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_TargetInvariantNames() { return new byte[] { 180, 84, 97, 114, 103, 101, 116, 73, 110, 118, 97, 114, 105, 97, 110, 116, 78, 97, 109, 101, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_ActiveInvariantTargetName() { return new byte[] { 185, 65, 99, 116, 105, 118, 101, 73, 110, 118, 97, 114, 105, 97, 110, 116, 84, 97, 114, 103, 101, 116, 78, 97, 109, 101 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_PublishingInProgress() { return new byte[] { 180, 80, 117, 98, 108, 105, 115, 104, 105, 110, 103, 73, 110, 80, 114, 111, 103, 114, 101, 115, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_PublishButtonEnabled() { return new byte[] { 180, 80, 117, 98, 108, 105, 115, 104, 66, 117, 116, 116, 111, 110, 69, 110, 97, 98, 108, 101, 100 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_PublishSuccessDialogOpen() { return new byte[] { 184, 80, 117, 98, 108, 105, 115, 104, 83, 117, 99, 99, 101, 115, 115, 68, 105, 97, 108, 111, 103, 79, 112, 101, 110 }; }

                        /// <summary>
                        /// Writes nine pairs in a fixed order; a null DTO becomes nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.PublishWizardSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Nine must match the pairs below; changing the set of properties
                            // written means changing this count.
                            writer.WriteMapHeader(9);
                            writer.WriteRaw(GetSpan_Phase());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Phase, options);
                            writer.WriteRaw(GetSpan_OutputDirectory());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OutputDirectory, options);
                            writer.WriteRaw(GetSpan_OutputFiles());
                            // List values use the resolver's IReadOnlyList<string> formatter, so
                            // how elements and null lists are encoded is up to that formatter.
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Serialize(ref writer, value.OutputFiles, options);
                            writer.WriteRaw(GetSpan_WizardOpen());
                            // Bools are written directly without a resolver lookup.
                            writer.Write(value.WizardOpen);
                            writer.WriteRaw(GetSpan_TargetInvariantNames());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Serialize(ref writer, value.TargetInvariantNames, options);
                            writer.WriteRaw(GetSpan_ActiveInvariantTargetName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ActiveInvariantTargetName, options);
                            writer.WriteRaw(GetSpan_PublishingInProgress());
                            writer.Write(value.PublishingInProgress);
                            writer.WriteRaw(GetSpan_PublishButtonEnabled());
                            writer.Write(value.PublishButtonEnabled);
                            writer.WriteRaw(GetSpan_PublishSuccessDialogOpen());
                            writer.Write(value.PublishSuccessDialogOpen);
                        }

                        /// <summary>
                        /// Fields absent from the map keep the DTO's constructor defaults, and
                        /// unknown keys are skipped.
                        /// </summary>
                        public global::ElbeLia.Agent.PublishWizardSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.PublishWizardSnapshotDto();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 5:
                                        // Five bytes fit in one GetKey chunk, so this one compare
                                        // matches the whole key.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435727460432UL)
                                        {
                                            ____result.Phase = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 10:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_WizardOpen().Slice(1)))
                                        {
                                            ____result.WizardOpen = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                    case 11:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_OutputFiles().Slice(1)))
                                        {
                                            // OutputFiles receives whatever IReadOnlyList<string>
                                            // the resolver's list formatter produces.
                                            ____result.OutputFiles = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 15:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_OutputDirectory().Slice(1)))
                                        {
                                            ____result.OutputDirectory = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 20:
                                        {
                                            // For the 20-byte names GetKey consumes the first
                                            // eight bytes and leaves twelve in stringKey. Each
                                            // branch compares those twelve against the stored span
                                            // from index 9, which skips one header byte plus the
                                            // eight bytes already checked.
                                            var keyAsPropertyName = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            // Each first-chunk value selects one candidate name; a
                                            // key whose first chunk matches none of them, or whose
                                            // tail differs, ends at reader.Skip.
                                            if (keyAsPropertyName == 4785201500708304208UL)
                                            {
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PublishButtonEnabled().Slice(9)))
                                                {
                                                    ____result.PublishButtonEnabled = reader.ReadBoolean();
                                                    continue;
                                                }
                                            }
                                            else if (keyAsPropertyName == 7595447668187493712UL)
                                            {
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PublishingInProgress().Slice(9)))
                                                {
                                                    ____result.PublishingInProgress = reader.ReadBoolean();
                                                    continue;
                                                }
                                            }
                                            else if (keyAsPropertyName == 7947010996348019028UL)
                                            {
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_TargetInvariantNames().Slice(9)))
                                                {
                                                    // TargetInvariantNames is the only 20-byte key that
                                                    // holds a list rather than a bool, so it goes
                                                    // through the resolver's list formatter.
                                                    ____result.TargetInvariantNames = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<string>>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            }
                                        }

                                        break;
                                    case 24:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PublishSuccessDialogOpen().Slice(1)))
                                        {
                                            ____result.PublishSuccessDialogOpen = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                    case 25:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ActiveInvariantTargetName().Slice(1)))
                                        {
                                            // ActiveInvariantTargetName is the only 25-byte key,
                                            // so a span compare from index 1 settles it.
                                            ____result.ActiveInvariantTargetName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                // Skips the value of any key not matched above.
                                reader.Skip();
                            }

                            // Balances the DepthStep taken before the loop.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Formatter for ShapeStateItemDto, a seven-entry map of two strings and five
                    /// bools. Five of its keys are nine bytes long, so Deserialize tells them apart
                    /// by their first eight bytes and then checks the one remaining byte.
                    /// </summary>
                    internal sealed class ShapeStateItemDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.ShapeStateItemDto>
                    {
                        /// <summary>
                        /// Each array is a header byte followed by the key text; Serialize writes
                        /// it raw, and Deserialize compares only the 10-byte key as a span, since
                        /// the 4- and 9-byte keys are matched by packed chunks.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[] { 164, 78, 97, 109, 101 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_LocalName() { return new byte[] { 169, 76, 111, 99, 97, 108, 78, 97, 109, 101 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsBuiltIn() { return new byte[] { 169, 73, 115, 66, 117, 105, 108, 116, 73, 110 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsDragDrop() { return new byte[] { 170, 73, 115, 68, 114, 97, 103, 68, 114, 111, 112 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsDefault() { return new byte[] { 169, 73, 115, 68, 101, 102, 97, 117, 108, 116 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsInitial() { return new byte[] { 169, 73, 115, 73, 110, 105, 116, 105, 97, 108 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsEditing() { return new byte[] { 169, 73, 115, 69, 100, 105, 116, 105, 110, 103 }; }

                        /// <summary>
                        /// Writes a null DTO as nil, otherwise seven pairs in a fixed order.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.ShapeStateItemDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The count 7 covers Name, LocalName and the five flags written below.
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_Name());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                            writer.WriteRaw(GetSpan_LocalName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LocalName, options);
                            writer.WriteRaw(GetSpan_IsBuiltIn());
                            // The five flags are written straight as MessagePack bools.
                            writer.Write(value.IsBuiltIn);
                            writer.WriteRaw(GetSpan_IsDragDrop());
                            writer.Write(value.IsDragDrop);
                            writer.WriteRaw(GetSpan_IsDefault());
                            writer.Write(value.IsDefault);
                            writer.WriteRaw(GetSpan_IsInitial());
                            writer.Write(value.IsInitial);
                            writer.WriteRaw(GetSpan_IsEditing());
                            writer.Write(value.IsEditing);
                        }

                        /// <summary>
                        /// Builds a ShapeStateItemDto from a map; missing keys leave defaults,
                        /// unknown keys are skipped, and a nil returns null.
                        /// </summary>
                        public global::ElbeLia.Agent.ShapeStateItemDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var ____result = new global::ElbeLia.Agent.ShapeStateItemDto();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 4:
                                        // Four bytes fit in one chunk, so this single compare is
                                        // the whole match.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150UL)
                                        {
                                            ____result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 9:
                                        {
                                            // A 9-byte key is one eight-byte chunk plus one byte;
                                            // after GetKey, stringKey holds only that ninth byte.
                                            var keyAsPropertyName = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            if (keyAsPropertyName == 5292974662261830473UL)
                                            {
                                                // The first chunk narrows the key to one name and
                                                // this line checks the ninth byte, so a key that
                                                // shares the first eight bytes but ends differently
                                                // falls through to Skip.
                                                if (stringKey[0] == 110)
                                                {
                                                    ____result.IsBuiltIn = reader.ReadBoolean();
                                                    continue;
                                                }
                                            }
                                            else if (keyAsPropertyName == 7019269490404324169UL)
                                            {
                                                if (stringKey[0] == 108)
                                                {
                                                    ____result.IsInitial = reader.ReadBoolean();
                                                    continue;
                                                }
                                            }
                                            else if (keyAsPropertyName == 7815259820784907081UL)
                                            {
                                                if (stringKey[0] == 116)
                                                {
                                                    ____result.IsDefault = reader.ReadBoolean();
                                                    continue;
                                                }
                                            }
                                            else if (keyAsPropertyName == 7881667050272419660UL)
                                            {
                                                if (stringKey[0] == 101)
                                                {
                                                    // LocalName is the only 9-byte key that holds a
                                                    // string, so it uses the resolver's string formatter
                                                    // instead of ReadBoolean.
                                                    ____result.LocalName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            }
                                            else if (keyAsPropertyName == 7956018212729353033UL)
                                            {
                                                if (stringKey[0] == 103)
                                                {
                                                    ____result.IsEditing = reader.ReadBoolean();
                                                    continue;
                                                }
                                            }
                                        }

                                        break;
                                    case 10:
                                        // No other key has 10 bytes, so one span compare is
                                        // enough.
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsDragDrop().Slice(1)))
                                        {
                                            ____result.IsDragDrop = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                }

                                // Skips the value of any key not matched above.
                                reader.Skip();
                            }

                            // Balances the DepthStep taken before the loop.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal sealed partial class ShapeStatesSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.ShapeStatesSnapshotDto>
                    {
                        /// <summary>
                        /// Pre-encoded keys for ShapeStatesSnapshotDto, each a header byte followed
                        /// by the key text, written raw by Serialize.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_ShapeGuid() { return new byte[] { 169, 83, 104, 97, 112, 101, 71, 117, 105, 100 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_SupportsStates() { return new byte[] { 174, 83, 117, 112, 112, 111, 114, 116, 115, 83, 116, 97, 116, 101, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_HasStates() { return new byte[] { 169, 72, 97, 115, 83, 116, 97, 116, 101, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_InitialStateName() { return new byte[] { 176, 73, 110, 105, 116, 105, 97, 108, 83, 116, 97, 116, 101, 78, 97, 109, 101 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_EditingStateName() { return new byte[] { 176, 69, 100, 105, 116, 105, 110, 103, 83, 116, 97, 116, 101, 78, 97, 109, 101 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_EditingShapeState() { return new byte[] { 177, 69, 100, 105, 116, 105, 110, 103, 83, 104, 97, 112, 101, 83, 116, 97, 116, 101 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_States() { return new byte[] { 166, 83, 116, 97, 116, 101, 115 }; }

                        /// <summary>
                        /// Writes a null DTO as nil; otherwise writes seven pairs: a Guid, three
                        /// bools, two strings and the States list.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.ShapeStatesSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Seven must equal the number of key/value pairs written below.
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_ShapeGuid());
                            // ShapeGuid is a struct and so is always written, using the Guid
                            // formatter from the resolver.
                            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.ShapeGuid, options);
                            writer.WriteRaw(GetSpan_SupportsStates());
                            // Bool fields are written directly, without a formatter lookup.
                            writer.Write(value.SupportsStates);
                            writer.WriteRaw(GetSpan_HasStates());
                            writer.Write(value.HasStates);
                            writer.WriteRaw(GetSpan_InitialStateName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InitialStateName, options);
                            writer.WriteRaw(GetSpan_EditingStateName());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.EditingStateName, options);
                            writer.WriteRaw(GetSpan_EditingShapeState());
                            writer.Write(value.EditingShapeState);
                            writer.WriteRaw(GetSpan_States());
                            // States is written through the resolver's formatter for
                            // IReadOnlyList<ShapeStateItemDto>, so each element's encoding depends
                            // on the formatter the resolver returns for ShapeStateItemDto.
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.ShapeStateItemDto>>().Serialize(ref writer, value.States, options);
                        }
                    }
                }
            }
        }
    }
}
