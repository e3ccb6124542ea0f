/*
 * Converts the AI feedback model types to and from MessagePack maps whose keys are property-name
 * strings, with one formatter class for each type nested inside the resolver's partial class tree.
 * Each Serialize writes nil for a null object. Otherwise it writes a map header with a fixed entry
 * count, then for each property a precomputed key span and a value, with strings, enums,
 * dictionaries and nested objects handed to formatters looked up from options.Resolver. Each
 * Deserialize turns nil into null. Otherwise it steps the security depth counter, walks the map,
 * matches each key first by byte length and then by exact bytes, assigns the matched properties,
 * skips unknown entries and restores the depth. A property absent from the input keeps what the
 * parameterless constructor gave it, and a repeated key overwrites the earlier value.
 */
using System;

#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

#pragma warning disable SA1129 // Do not use default value type constructor
#pragma warning disable SA1309 // Field names should not begin with underscore
#pragma warning disable SA1312 // Variable names should begin with lower-case letter
#pragma warning disable SA1403 // File may only contain a single namespace
#pragma warning disable SA1649 // File name should match first type name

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
                    internal partial class AI
                    {
                        internal sealed partial class AiConnectAvatarFeedbackInputFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInput>
                        {

                            /// <summary>
                            /// Builds an AiConnectAvatarFeedbackInput from a MessagePack map. Only
                            /// the two recognised keys are assigned, and every other entry is
                            /// stepped over, so extra keys written by a newer sender do not break
                            /// reading. The key and value order in the map does not matter, because
                            /// matching is done per key.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInput Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // TryReadNil consumes the token only when it is nil, so a nil
                                // object comes back as null and the reader is left right after it.
                                // Any other token is left in place for ReadMapHeader.
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                // DepthStep raises reader.Depth and throws once it passes the
                                // maximum depth in options.Security, which stops deeply nested
                                // input from recursing without bound. It must run before any
                                // nested formatter is called and is balanced by the decrement just
                                // before the return.
                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                // ReadMapHeader requires the next token to be a map and returns
                                // its entry count. The loop below then reads exactly that many key
                                // and value pairs, and an empty map yields a freshly constructed
                                // object.
                                var length = reader.ReadMapHeader();
                                // The object is created with its parameterless constructor and
                                // filled in property by property. Any key that never appears
                                // leaves that property at its constructor value rather than
                                // clearing it.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInput();

                                for (int i = 0; i < length; i++)
                                {
                                    // Reads the key's raw UTF-8 bytes as a span without allocating
                                    // a string, so the comparisons below work on bytes and are
                                    // case-sensitive.
                                    var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // Switching on the key's byte length first rules out most
                                    // candidates cheaply. Only keys of a length that some property
                                    // name has reach a byte comparison.
                                    switch (____key.Length)
                                    {
                                        case 11:
                                            // The property's name span carries one leading byte
                                            // ahead of the name bytes, and Slice(1) drops it so
                                            // only the name is compared against the key just read.
                                            // For example, an 11-byte key is compared with the
                                            // span minus its first byte.
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(____key, GetSpan_CharacterId().Slice(1)))
                                            {
                                                ____result.CharacterId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                // continue jumps straight to the next map entry,
                                                // bypassing reader.Skip below. The value has already
                                                // been consumed by the string formatter, and
                                                // skipping here would throw away the next key.
                                                continue;
                                            }

                                            // break leaves only the switch, not the loop, so a key
                                            // of the right length but wrong bytes falls through to
                                            // reader.Skip like any unknown key.
                                            break;

                                        case 9:
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(____key, GetSpan_TtsPrompt().Slice(1)))
                                            {
                                                ____result.TtsPrompt = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Reached only for unmatched keys. The key is already
                                    // consumed, so Skip discards its value, whatever type or
                                    // nesting it has, and keeps the reader aligned on the next
                                    // key.
                                    reader.Skip();
                                }

                                // Undoes the DepthStep taken on entry, so sibling objects read
                                // after this one are measured from the same depth.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Writes and reads AiConnectAvatarFeedbackOutput as a two-entry map of
                        /// string URLs. Both keys have the same length, so on reading they are told
                        /// apart by their packed bytes.
                        /// </summary>
                        internal sealed class AiConnectAvatarFeedbackOutputFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackOutput>
                        {
                            /// <summary>
                            /// Nine bytes: a leading byte followed by the eight key bytes.
                            /// Serialize emits all nine as the complete encoded map key with
                            /// WriteRaw, so no string encoding happens at write time.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_VideoUrl() => new byte[] { 168, 86, 105, 100, 101, 111, 85, 114, 108 };

                            /// <summary>
                            /// Built the same way as the video key, nine bytes in all. The key is
                            /// therefore also eight bytes long, which is why both land in the same
                            /// length case on reading.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_AudioUrl() => new byte[] { 168, 65, 117, 100, 105, 111, 85, 114, 108 };

                            /// <summary>
                            /// Emits every property on each call, including null ones, so the
                            /// output always has the same set of keys regardless of the values.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackOutput value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A null object is written as a single nil token. The TryReadNil
                                // check in Deserialize turns that back into null.
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // The entry count written here must equal the number of key and
                                // value pairs written below. Adding or removing a property means
                                // changing this number too, or readers will mis-count the map.
                                writer.WriteMapHeader(2);
                                // The raw key bytes must come right before their value. A key
                                // written without a value, or a value without a key, would shift
                                // every later pair.
                                writer.WriteRaw(GetSpan_VideoUrl());
                                // A null VideoUrl is passed to the string formatter, which writes
                                // nil, so the key is still present and reads back as null.
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.VideoUrl, options);
                                writer.WriteRaw(GetSpan_AudioUrl());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AudioUrl, options);
                            }

                            /// <summary>
                            /// Same map-walking pattern as the other Deserialize methods. Unknown
                            /// keys are skipped, missing ones keep their defaults, and a duplicate
                            /// key keeps the last value read.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackOutput Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackOutput();

                                for (int i = 0; i < length; i++)
                                {
                                    var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (____key.Length)
                                    {
                                        // Both recognised keys are eight bytes long, so length
                                        // alone cannot separate them. The whole key is packed into
                                        // one 64-bit value and compared against both constants.
                                        case 8:
                                            // GetKey reads up to eight bytes from the front of the
                                            // key span as a ulong and advances the span past them.
                                            // For an eight-byte key it consumes the whole key in
                                            // one call.
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key))
                                            {
                                                // No further byte check follows this case because
                                                // the single GetKey call has already covered all
                                                // eight bytes of the key.
                                                case 7814402240372042070UL:
                                                    ____result.VideoUrl = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;

                                                case 7814402240439153985UL:
                                                    ____result.AudioUrl = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                            }

                                            // An eight-byte key that matches neither constant
                                            // breaks out to reader.Skip, so its value is discarded
                                            // rather than assigned.
                                            break;
                                    }

                                    // Skips the value of any key this formatter does not
                                    // recognise, keeping the reader positioned on the next key.
                                    reader.Skip();
                                }

                                // Balances the DepthStep at the top of this method before the
                                // finished object is returned.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Handles AiConnectAvatarFeedbackWorkflowContext as a four-entry map of
                        /// strings. On reading, its keys fall into three length classes that use
                        /// three different matching methods.
                        /// </summary>
                        internal sealed class AiConnectAvatarFeedbackWorkflowContextFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackWorkflowContext>
                        {
                            /// <summary>
                            /// Twenty bytes: one leading byte plus the nineteen key bytes. It is
                            /// written whole as the key and compared after Slice(1) when reading.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_GenerationRequestId() => new byte[] { 179, 71, 101, 110, 101, 114, 97, 116, 105, 111, 110, 82, 101, 113, 117, 101, 115, 116, 73, 100 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_AiConnectJobId() => new byte[] { 174, 65, 105, 67, 111, 110, 110, 101, 99, 116, 74, 111, 98, 73, 100 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_JobId() => new byte[] { 165, 74, 111, 98, 73, 100 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_ProductVersion() => new byte[] { 174, 80, 114, 111, 100, 117, 99, 116, 86, 101, 114, 115, 105, 111, 110 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackWorkflowContext value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // Four pairs follow, matching the four WriteRaw and value writes
                                // below. The count and the writes must change together.
                                writer.WriteMapHeader(4);
                                writer.WriteRaw(GetSpan_GenerationRequestId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.GenerationRequestId, options);
                                writer.WriteRaw(GetSpan_AiConnectJobId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AiConnectJobId, options);
                                writer.WriteRaw(GetSpan_JobId());
                                // JobId and AiConnectJobId are separate keys with separate values.
                                // They are told apart on reading by their length, 5 bytes against
                                // 14.
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.JobId, options);
                                writer.WriteRaw(GetSpan_ProductVersion());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProductVersion, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackWorkflowContext Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackWorkflowContext();

                                for (int i = 0; i < length; i++)
                                {
                                    var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (____key.Length)
                                    {
                                        // GenerationRequestId is the only 19-byte key, so a single
                                        // SequenceEqual against the span without its leading byte
                                        // decides the match.
                                        case 19:
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(____key, GetSpan_GenerationRequestId().Slice(1)))
                                            {
                                                ____result.GenerationRequestId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        // Two keys are fourteen bytes long. The first GetKey
                                        // consumes eight bytes to pick a candidate, and the second
                                        // call reads the remaining six bytes, which must equal the
                                        // exact constant, covering all 8 + 6 = 14 bytes.
                                        case 14:
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key))
                                            {
                                                case 6229713540407587408UL:
                                                    // Second half of the fourteen-byte match. A key
                                                    // whose first eight bytes fit but whose last six do
                                                    // not breaks out and is skipped rather than assigned
                                                    // to ProductVersion.
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 121424789598821UL)
                                                    {
                                                        ____result.ProductVersion = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    }

                                                    // This break leaves only the inner switch. The outer
                                                    // case then also breaks, and control reaches
                                                    // reader.Skip.
                                                    break;

                                                case 7162252202994788673UL:
                                                    // Same two-step check as ProductVersion, but for the
                                                    // other fourteen-byte key. Each candidate has its
                                                    // own tail constant, so the two never match each
                                                    // other's bytes.
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 110266346850932UL)
                                                    {
                                                        ____result.AiConnectJobId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    }

                                                    break;
                                            }

                                            break;

                                        // A five-byte key fits within one GetKey read, so a single
                                        // equality test checks all of its bytes.
                                        case 5:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 430727917386UL)
                                            {
                                                ____result.JobId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Skips the values of unrecognised keys, including keys of any
                                    // length not listed above.
                                    reader.Skip();
                                }

                                // Restores the depth counter raised on entry.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Handles AiConnectFeedback, an eight-entry map that mixes strings, a
                        /// boolean, a FeedbackRating and two nested objects. The nested values are
                        /// encoded and decoded by whatever formatters options.Resolver returns for
                        /// their types.
                        /// </summary>
                        internal sealed class AiConnectFeedbackFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedback>
                        {
                            /// <summary>
                            /// Thirteen bytes: one leading byte plus a twelve-byte key. That is why
                            /// WorkflowType falls into length case 12 on reading.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_WorkflowType() => new byte[] { 172, 87, 111, 114, 107, 102, 108, 111, 119, 84, 121, 112, 101 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_WorkflowContext() => new byte[] { 175, 87, 111, 114, 107, 102, 108, 111, 119, 67, 111, 110, 116, 101, 120, 116 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_FeedbackReason() => new byte[] { 174, 70, 101, 101, 100, 98, 97, 99, 107, 82, 101, 97, 115, 111, 110 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_Rating() => new byte[] { 166, 82, 97, 116, 105, 110, 103 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_FeedbackText() => new byte[] { 172, 70, 101, 101, 100, 98, 97, 99, 107, 84, 101, 120, 116 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_GeneratedContent() => new byte[] { 176, 71, 101, 110, 101, 114, 97, 116, 101, 100, 67, 111, 110, 116, 101, 110, 116 };

                            /// <summary>
                            /// Eighteen bytes: one leading byte plus a seventeen-byte key. The
                            /// reader later compares this span from index 9 onward.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_HasContactConsent() => new byte[] { 177, 72, 97, 115, 67, 111, 110, 116, 97, 99, 116, 67, 111, 110, 115, 101, 110, 116 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_ApplicationSource() => new byte[] { 177, 65, 112, 112, 108, 105, 99, 97, 116, 105, 111, 110, 83, 111, 117, 114, 99, 101 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedback value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // Eight pairs follow. The count has to stay equal to the number of
                                // key and value pairs written, which includes the directly written
                                // boolean.
                                writer.WriteMapHeader(8);
                                writer.WriteRaw(GetSpan_WorkflowType());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.WorkflowType, options);
                                writer.WriteRaw(GetSpan_WorkflowContext());
                                // The nested context is written inside this map as a value through
                                // the resolver's formatter for its type. A null context is left to
                                // that formatter to write.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContext>().Serialize(ref writer, value.WorkflowContext, options);
                                writer.WriteRaw(GetSpan_FeedbackReason());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FeedbackReason, options);
                                writer.WriteRaw(GetSpan_Rating());
                                // Rating goes through the resolver's FeedbackRating formatter
                                // rather than being written inline, so its wire form is whatever
                                // that formatter produces.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.FeedbackRating>().Serialize(ref writer, value.Rating, options);
                                writer.WriteRaw(GetSpan_FeedbackText());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FeedbackText, options);
                                writer.WriteRaw(GetSpan_GeneratedContent());
                                // GeneratedContent is delegated to the resolver like
                                // WorkflowContext. Reading uses the same type, so both directions
                                // go through the same resolver lookup.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackGeneratedContent>().Serialize(ref writer, value.GeneratedContent, options);
                                writer.WriteRaw(GetSpan_HasContactConsent());
                                // The boolean is written directly with no key-specific formatter,
                                // and Deserialize reads it back with ReadBoolean to match.
                                writer.Write(value.HasContactConsent);
                                writer.WriteRaw(GetSpan_ApplicationSource());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ApplicationSource, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedback Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedback();

                                for (int i = 0; i < length; i++)
                                {
                                    var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (____key.Length)
                                    {
                                        // Two twelve-byte keys: the first GetKey takes eight bytes
                                        // and picks a candidate, and the second reads the last
                                        // four bytes, which must match exactly (8 + 4 = 12).
                                        case 12:
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key))
                                            {
                                                case 7738135659971700038UL:
                                                    // The tail check ensures a key that only shares its
                                                    // first eight bytes with FeedbackText is skipped
                                                    // rather than assigned.
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 1954047316UL)
                                                    {
                                                        ____result.FeedbackText = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    }

                                                    break;

                                                case 8606216600073432919UL:
                                                    // Same eight-plus-four check, here confirming the
                                                    // WorkflowType key before its string value is read.
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 1701869908UL)
                                                    {
                                                        ____result.WorkflowType = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    }

                                                    break;
                                            }

                                            break;

                                        // The only fifteen-byte key, matched in full against the
                                        // span without its leading byte.
                                        case 15:
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(____key, GetSpan_WorkflowContext().Slice(1)))
                                            {
                                                // Reading the nested context goes back through the
                                                // resolver, and that formatter's own DepthStep
                                                // counts one level deeper than this object.
                                                ____result.WorkflowContext = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContext>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        case 14:
                                            // FeedbackReason is the only fourteen-byte key here,
                                            // so one SequenceEqual after Slice(1) decides it.
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(____key, GetSpan_FeedbackReason().Slice(1)))
                                            {
                                                ____result.FeedbackReason = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        case 6:
                                            // Rating's six-byte key is packed by one GetKey call
                                            // and compared in a single test.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 113723913298258UL)
                                            {
                                                ____result.Rating = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.FeedbackRating>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        case 16:
                                            // GeneratedContent is the only sixteen-byte key,
                                            // compared in full after dropping the span's leading
                                            // byte.
                                            if (global::System.MemoryExtensions.SequenceEqual<byte>(____key, GetSpan_GeneratedContent().Slice(1)))
                                            {
                                                ____result.GeneratedContent = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackGeneratedContent>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        // Two seventeen-byte keys: GetKey consumes the first eight
                                        // bytes to choose a candidate, and the remaining nine
                                        // bytes are then compared with SequenceEqual.
                                        case 17:
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key))
                                            {
                                                case 7022359143129506120UL:
                                                    // Slice(9) skips the span's leading byte plus the
                                                    // eight bytes GetKey already consumed. For example,
                                                    // the eighteen-byte span leaves nine bytes, which
                                                    // lines up with the nine bytes left in the key.
                                                    if (global::System.MemoryExtensions.SequenceEqual<byte>(____key, GetSpan_HasContactConsent().Slice(9)))
                                                    {
                                                        // Read directly as a boolean to mirror the direct
                                                        // Write in Serialize. Reading does not go through
                                                        // the resolver.
                                                        ____result.HasContactConsent = reader.ReadBoolean();
                                                        continue;
                                                    }

                                                    break;

                                                case 8386093285582598209UL:
                                                    // Same eight-then-nine split as HasContactConsent.
                                                    // Slice(9) lines the span up with the part of the
                                                    // key not yet consumed.
                                                    if (global::System.MemoryExtensions.SequenceEqual<byte>(____key, GetSpan_ApplicationSource().Slice(9)))
                                                    {
                                                        ____result.ApplicationSource = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    }

                                                    break;
                                            }

                                            break;
                                    }

                                    // Unmatched keys of any length reach here, and their values
                                    // are skipped whole, including any nested maps or arrays.
                                    reader.Skip();
                                }

                                // Undoes this object's depth step. Nested formatters called above
                                // have each undone their own.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Handles AiConnectFeedbackGeneratedContent as a three-entry map: two
                        /// strings and a string-to-string dictionary.
                        /// </summary>
                        internal sealed class AiConnectFeedbackGeneratedContentFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackGeneratedContent>
                        {
                            private static global::System.ReadOnlySpan<byte> GetSpan_Input() => new byte[] { 165, 73, 110, 112, 117, 116 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_Output() => new byte[] { 166, 79, 117, 116, 112, 117, 116 };

                            /// <summary>
                            /// Nine bytes: a leading byte plus the eight-byte Metadata key. On
                            /// reading, that key is handled by one GetKey comparison in case 8.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Metadata() => new byte[] { 168, 77, 101, 116, 97, 100, 97, 116, 97 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackGeneratedContent value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // Three pairs follow, and the count must match them.
                                writer.WriteMapHeader(3);
                                writer.WriteRaw(GetSpan_Input());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Input, options);
                                writer.WriteRaw(GetSpan_Output());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Output, options);
                                writer.WriteRaw(GetSpan_Metadata());
                                // The dictionary is encoded by the resolver's formatter for
                                // Dictionary<string, string>. A null Metadata is passed to that
                                // formatter like any other value.
                                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>().Serialize(ref writer, value.Metadata, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackGeneratedContent Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackGeneratedContent();

                                for (int i = 0; i < length; i++)
                                {
                                    var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (____key.Length)
                                    {
                                        case 5:
                                            // The five-byte Input key fits in one packed read, so
                                            // one comparison checks it completely.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 500186508873UL)
                                            {
                                                ____result.Input = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        case 6:
                                            // The six-byte Output key is likewise checked in one
                                            // packed comparison.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 128047746676047UL)
                                            {
                                                ____result.Output = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        case 8:
                                            // The eight-byte Metadata key is consumed whole by one
                                            // GetKey call and compared to a single constant.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 7022344802737087821UL)
                                            {
                                                // The dictionary is read back through the resolver's
                                                // formatter, and a repeated Metadata key replaces
                                                // the earlier dictionary rather than merging with
                                                // it.
                                                ____result.Metadata = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Skips values for keys outside the three recognised names.
                                    reader.Skip();
                                }

                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Handles AiConnectFeedbackResponse as a three-entry map of strings. Each
                        /// key has a distinct length, so reading needs only one packed comparison
                        /// per key.
                        /// </summary>
                        internal sealed class AiConnectFeedbackResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackResponse>
                        {
                            /// <summary>
                            /// Three bytes: one leading byte and the two-byte Id key.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_Message() => new byte[] { 167, 77, 101, 115, 115, 97, 103, 101 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_Error() => new byte[] { 165, 69, 114, 114, 111, 114 };

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackResponse value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // Three pairs follow. All three keys are always written, and null
                                // values are encoded by the string formatter.
                                writer.WriteMapHeader(3);
                                writer.WriteRaw(GetSpan_Id());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                writer.WriteRaw(GetSpan_Message());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Message, options);
                                writer.WriteRaw(GetSpan_Error());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Error, options);
                            }

                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackResponse();

                                for (int i = 0; i < length; i++)
                                {
                                    var ____key = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (____key.Length)
                                    {
                                        case 2:
                                            // The two-byte Id key is packed and compared in a
                                            // single test.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 25673UL)
                                            {
                                                ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        case 7:
                                            // The seven-byte Message key fits within one
                                            // eight-byte read, so one comparison covers it.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 28542640894207309UL)
                                            {
                                                ____result.Message = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;

                                        case 5:
                                            // The five-byte Error key is checked the same way as
                                            // Id and Message.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref ____key) == 491496043077UL)
                                            {
                                                ____result.Error = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Any key other than the three recognised ones has its value
                                    // skipped.
                                    reader.Skip();
                                }

                                // Restores the depth counter raised at the start of this method.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed partial class AiConnectFeedbackWorkflowContextFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContext>
                        {
                            /// <summary>
                            /// Seventeen bytes: one leading byte and a sixteen-byte key. Like every
                            /// span here, it is written whole with WriteRaw as the encoded key.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_InteractionSetId() => new byte[] { 176, 73, 110, 116, 101, 114, 97, 99, 116, 105, 111, 110, 83, 101, 116, 73, 100 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_InteractionSetTaskType() => new byte[] { 182, 73, 110, 116, 101, 114, 97, 99, 116, 105, 111, 110, 83, 101, 116, 84, 97, 115, 107, 84, 121, 112, 101 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_InteractionSetWorkflowKey() => new byte[] { 185, 73, 110, 116, 101, 114, 97, 99, 116, 105, 111, 110, 83, 101, 116, 87, 111, 114, 107, 102, 108, 111, 119, 75, 101, 121 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_InteractionSetResourceType() => new byte[] { 186, 73, 110, 116, 101, 114, 97, 99, 116, 105, 111, 110, 83, 101, 116, 82, 101, 115, 111, 117, 114, 99, 101, 84, 121, 112, 101 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_InteractionSetResourceId() => new byte[] { 184, 73, 110, 116, 101, 114, 97, 99, 116, 105, 111, 110, 83, 101, 116, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_AgencyName() => new byte[] { 170, 65, 103, 101, 110, 99, 121, 78, 97, 109, 101 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_AgentName() => new byte[] { 169, 65, 103, 101, 110, 116, 78, 97, 109, 101 };

                            private static global::System.ReadOnlySpan<byte> GetSpan_ProductVersion() => new byte[] { 174, 80, 114, 111, 100, 117, 99, 116, 86, 101, 114, 115, 105, 111, 110 };

                            /// <summary>
                            /// Writes all eight string properties of
                            /// AiConnectFeedbackWorkflowContext in a fixed order. A null string
                            /// becomes nil under its key rather than leaving the key out.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectFeedbackWorkflowContext value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // Eight pairs follow. The count has to track the WriteRaw and
                                // value writes below exactly.
                                writer.WriteMapHeader(8);
                                writer.WriteRaw(GetSpan_InteractionSetId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InteractionSetId, options);
                                writer.WriteRaw(GetSpan_InteractionSetTaskType());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InteractionSetTaskType, options);
                                writer.WriteRaw(GetSpan_InteractionSetWorkflowKey());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InteractionSetWorkflowKey, options);
                                writer.WriteRaw(GetSpan_InteractionSetResourceType());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InteractionSetResourceType, options);
                                writer.WriteRaw(GetSpan_InteractionSetResourceId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.InteractionSetResourceId, options);
                                writer.WriteRaw(GetSpan_AgencyName());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AgencyName, options);
                                writer.WriteRaw(GetSpan_AgentName());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AgentName, options);
                                writer.WriteRaw(GetSpan_ProductVersion());
                                // ProductVersion has the same key bytes here as in the avatar
                                // workflow context formatter. Each formatter keeps its own copy of
                                // the span.
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProductVersion, options);
                            }
                        }

                    }

                }

            }

        }

    }

}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 612
#pragma warning restore 618
