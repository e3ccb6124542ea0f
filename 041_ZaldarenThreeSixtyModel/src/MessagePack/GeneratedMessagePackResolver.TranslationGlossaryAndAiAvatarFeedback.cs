/*
 * Writes model types to MessagePack maps keyed by property-name strings and reads them back, as
 * nested formatter classes of the partial resolver. Each Serialize writes nil for a null object.
 * Otherwise it writes a map header with a fixed entry count, then pre-encoded key bytes, each
 * followed by its value; nested objects, lists, dictionaries, strings and enums go to formatters
 * fetched from options.Resolver. Each Deserialize turns nil back into null. Otherwise it steps the
 * reader's depth guard, reads the map header, and for every entry reads the key, branches on its
 * length, confirms its bytes, and reads or skips the value. Keys may come in any order, unknown
 * keys are skipped, absent keys leave defaults in place, and the depth is stepped back down before
 * returning.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;
using global::MessagePack;

#pragma warning disable 219
#pragma warning disable 168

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
                    internal sealed partial class SubscriptionUsersResultsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SubscriptionUsersResults>
                    {

                        /// <summary>
                        /// Writes a SubscriptionUsersResults as a one-entry map whose only value is
                        /// the Users list, encoded by whatever formatter the resolver returns for
                        /// IReadOnlyList of SubscriptionUser.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SubscriptionUsersResults value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A null object becomes a single nil token, which Deserialize turns
                            // back into null through TryReadNil before it looks for a map header.
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            IFormatterResolver formatterResolver = options.Resolver;
                            // The header count must equal the number of key/value pairs written
                            // after it; a reader trusts this number to know how many pairs to
                            // consume, so adding a property without raising it would leave the
                            // extra pair unread and misalign whatever follows.
                            writer.WriteMapHeader(1);
                            // WriteRaw copies key bytes that are already in MessagePack string
                            // form straight into the output, so no string is encoded at write
                            // time.
                            writer.WriteRaw(GetSpan_Users());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.SubscriptionUser>>().Serialize(ref writer, value.Users, options);
                        }

                        /// <summary>
                        /// Rebuilds a SubscriptionUsersResults from a map, taking only the Users
                        /// entry and passing over any other key.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.SubscriptionUsersResults Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // TryReadNil consumes the nil token only when one is present, so a
                            // null object round-trips as null and a map is left untouched for
                            // ReadMapHeader.
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // DepthStep raises reader.Depth and fails once the nesting limit in
                            // options.Security is passed; the matching decrement before the return
                            // keeps sibling objects from adding to each other's depth.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            // The entry count read here drives the loop, so every key and value in
                            // the map is consumed even when a key is not recognised.
                            var length = reader.ReadMapHeader();
                            // The object exists before any entry is read, so when the map has no
                            // Users key the result keeps whatever Users value the parameterless
                            // constructor gives it.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.SubscriptionUsersResults();

                            for (int i = 0; i < length; i++)
                            {
                                // ReadStringSpan hands back the key as its raw UTF-8 bytes, which
                                // are matched without building a string.
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);

                                // Branching on the key's byte length first means only keys of a
                                // length this type uses reach a content comparison; every other
                                // length goes to default.
                                switch (stringKey.Length)
                                {
                                    default:
                                        // Skip consumes the whole value of an unrecognised entry,
                                        // nested maps and arrays included, so the next pass of the
                                        // loop starts on the next key.
                                        reader.Skip();
                                        continue;
                                    case 5:
                                        // GetKey packs the key's bytes into one integer, so a
                                        // five-byte key is confirmed by a single comparison with
                                        // this constant; a different five-byte key fails it and
                                        // its value is skipped.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 495840490325UL) { reader.Skip(); continue; }

                                        // The with expression replaces ____result with a copy that
                                        // carries the list just read; if Users appears twice in
                                        // the map, the later value is the one kept.
                                        ____result = ____result with { Users = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Zaldaren.ThreeSixty.Model.SubscriptionUser>>().Deserialize(ref reader, options) };
                                        break;
                                }
                            }

                            // Undoes the DepthStep taken on entry, so the depth count reflects
                            // only the current nesting path.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Maps a TranslationGlossary to a seven-entry map and back; unlike the other
                    /// readers here, its Deserialize collects values in locals and builds the
                    /// object only after the whole map is read.
                    /// </summary>
                    internal sealed class TranslationGlossaryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.TranslationGlossary>
                    {

                        /// <summary>
                        /// Writes the seven entries in a fixed order: Id, GroupId, Version, Name,
                        /// IsDefault, SourceLanguageTag, then TargetLanguageTags. Deserialize does
                        /// not depend on this order because it matches each key on its own.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.TranslationGlossary value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            IFormatterResolver formatterResolver = options.Resolver;
                            // This 7 has to match the seven WriteRaw and value pairs below;
                            // changing the property list means changing the count with it.
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_Id());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                            writer.WriteRaw(GetSpan_GroupId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.GroupId, options);
                            writer.WriteRaw(GetSpan_Version());
                            // Version and IsDefault use the writer's own int and bool overloads
                            // instead of a resolver formatter, so no formatter lookup happens for
                            // them.
                            writer.Write(value.Version);
                            writer.WriteRaw(GetSpan_Name());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                            writer.WriteRaw(GetSpan_IsDefault());
                            writer.Write(value.IsDefault);
                            writer.WriteRaw(GetSpan_SourceLanguageTag());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SourceLanguageTag, options);
                            writer.WriteRaw(GetSpan_TargetLanguageTags());
                            // The list goes through the resolver's List<string> formatter, which
                            // is also what reads it back in Deserialize.
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.TargetLanguageTags, options);
                        }

                        /// <summary>
                        /// Each helper returns one key exactly as it appears in the stream: the
                        /// size 1 + N is one header byte followed by the N bytes of the name.
                        /// Serialize writes the whole span, while Deserialize compares against
                        /// Slice(1), the bare name without the header.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[1 + 2] { 162, 73, 100 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_GroupId() { return new byte[1 + 7] { 167, 71, 114, 111, 117, 112, 73, 100 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_Version() { return new byte[1 + 7] { 167, 86, 101, 114, 115, 105, 111, 110 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[1 + 4] { 164, 78, 97, 109, 101 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_IsDefault() { return new byte[1 + 9] { 169, 73, 115, 68, 101, 102, 97, 117, 108, 116 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_SourceLanguageTag() { return new byte[1 + 17] { 177, 83, 111, 117, 114, 99, 101, 76, 97, 110, 103, 117, 97, 103, 101, 84, 97, 103 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_TargetLanguageTags() { return new byte[1 + 18] { 178, 84, 97, 114, 103, 101, 116, 76, 97, 110, 103, 117, 97, 103, 101, 84, 97, 103, 115 }; }

                        /// <summary>
                        /// Reads a TranslationGlossary by storing each recognised value in a local,
                        /// then applying all of them to a new object once the loop ends.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.TranslationGlossary Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // Every local starts at its type's default. A missing key therefore
                            // gives null for the strings and the list, 0 for Version and false for
                            // IsDefault in the built object.
                            var __Id__ = default(string);
                            var __GroupId__ = default(string);
                            var __Version__ = default(int);
                            var __IsDefault__ = default(bool);
                            var __Name__ = default(string);
                            // Only Name tracks whether its key was seen, because it is applied by
                            // plain assignment after construction; without the flag, a map lacking
                            // Name would overwrite the constructor's value with null.
                            var __Name__IsInitialized = false;
                            var __SourceLanguageTag__ = default(string);
                            var __TargetLanguageTags__ = default(global::System.Collections.Generic.List<string>);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);

                                switch (stringKey.Length)
                                {
                                    default:
                                        reader.Skip();
                                        continue;
                                    case 2:
                                        // A two-byte key fits inside one GetKey value, so a single
                                        // integer comparison confirms it is Id.
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { reader.Skip(); continue; }

                                        __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        break;
                                    case 7:
                                        // GroupId and Version are both seven bytes long, so one
                                        // GetKey result covering all seven bytes is switched on to
                                        // tell them apart and confirm each.
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 28228245026468423UL:
                                                __GroupId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                break;
                                            case 31084746137298262UL:
                                                // ReadInt32 fails when the stored value is not an
                                                // integer that fits in 32 bits, rather than
                                                // truncating it.
                                                __Version__ = reader.ReadInt32();
                                                break;
                                            // Inside this inner switch, continue skips to the next
                                            // map entry after the value is skipped, while break in
                                            // the matched cases leaves the inner switch and then
                                            // the outer one.
                                            default:
                                                reader.Skip();
                                                continue;
                                        }
                                        break;
                                    case 4:
                                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1701667150UL) { reader.Skip(); continue; }

                                        // The flag is set before the value is read, so a nil Name
                                        // still counts as present and leads to Name being assigned
                                        // null.
                                        __Name__IsInitialized = true;
                                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        break;
                                    case 9:
                                        // Keys longer than eight bytes are checked byte for byte
                                        // against the matching GetSpan key with its header byte
                                        // sliced off, rather than through a single GetKey value.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_IsDefault().Slice(1))) { reader.Skip(); continue; }

                                        __IsDefault__ = reader.ReadBoolean();
                                        break;
                                    case 17:
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SourceLanguageTag().Slice(1))) { reader.Skip(); continue; }

                                        __SourceLanguageTag__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        break;
                                    case 18:
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_TargetLanguageTags().Slice(1))) { reader.Skip(); continue; }

                                        __TargetLanguageTags__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                                        break;
                                }
                            }

                            // Building starts from a fresh object, and each with step makes a new
                            // copy carrying one more value, so the six assignments go through six
                            // copies before Name is set on the last one.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.TranslationGlossary();
                            ____result = ____result with { Id = __Id__ };
                            ____result = ____result with { GroupId = __GroupId__ };
                            ____result = ____result with { Version = __Version__ };
                            ____result = ____result with { IsDefault = __IsDefault__ };
                            ____result = ____result with { SourceLanguageTag = __SourceLanguageTag__ };
                            ____result = ____result with { TargetLanguageTags = __TargetLanguageTags__ };
                            // Only a Name that was actually present in the map replaces the value
                            // the new object already holds.
                            if (__Name__IsInitialized)
                            {
                                ____result.Name = __Name__;
                            }
                            // Restores the depth raised on entry now that every entry of this map
                            // has been consumed.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Maps XmlHandling to a five-entry map holding the tag-handling mode, three
                    /// string lists of tag names and the OutlineDetection flag, and reads it back.
                    /// </summary>
                    internal sealed class XmlHandlingFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.XmlHandling>
                    {

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.XmlHandling value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            IFormatterResolver formatterResolver = options.Resolver;
                            // Five pairs follow, and the count has to change with any property
                            // added or removed below.
                            writer.WriteMapHeader(5);
                            writer.WriteRaw(GetSpan_TagHandling());
                            // TagHandling is an XmlTagHandling value, written by the resolver's
                            // formatter for that type rather than by a writer overload.
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.XmlTagHandling>().Serialize(ref writer, value.TagHandling, options);
                            writer.WriteRaw(GetSpan_NonSplittingTags());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.NonSplittingTags, options);
                            writer.WriteRaw(GetSpan_SplittingTags());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.SplittingTags, options);
                            writer.WriteRaw(GetSpan_IgnoreTags());
                            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.IgnoreTags, options);
                            writer.WriteRaw(GetSpan_OutlineDetection());
                            // The bool goes through the writer's own overload; only this entry
                            // skips the resolver.
                            writer.Write(value.OutlineDetection);
                        }

                        private static global::System.ReadOnlySpan<byte> GetSpan_TagHandling() { return new byte[1 + 11] { 171, 84, 97, 103, 72, 97, 110, 100, 108, 105, 110, 103 }; }
                        /// <summary>
                        /// The size here is written 16 + 1 + 0 rather than 1 + 16, but it gives the
                        /// same 17 bytes: one header byte and a sixteen-byte key.
                        /// </summary>
                        private static global::System.ReadOnlySpan<byte> GetSpan_NonSplittingTags() { return new byte[16 + 1 + 0] { 176, 78, 111, 110, 83, 112, 108, 105, 116, 116, 105, 110, 103, 84, 97, 103, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_SplittingTags() { return new byte[1 + 13] { 173, 83, 112, 108, 105, 116, 116, 105, 110, 103, 84, 97, 103, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_IgnoreTags() { return new byte[1 + 10] { 170, 73, 103, 110, 111, 114, 101, 84, 97, 103, 115 }; }
                        private static global::System.ReadOnlySpan<byte> GetSpan_OutlineDetection() { return new byte[16 + 1 + 0] { 176, 79, 117, 116, 108, 105, 110, 101, 68, 101, 116, 101, 99, 116, 105, 111, 110 }; }

                        /// <summary>
                        /// Reads XmlHandling by assigning each recognised entry straight onto an
                        /// object created up front, so properties whose keys are absent keep the
                        /// constructor's values.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.XmlHandling Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var ____result = new global::Zaldaren.ThreeSixty.Model.XmlHandling();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);

                                switch (stringKey.Length)
                                {
                                    default:
                                        reader.Skip();
                                        continue;
                                    case 11:
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_TagHandling().Slice(1))) { reader.Skip(); continue; }

                                        // The enum is read by the same resolver formatter type
                                        // that Serialize used, which keeps both directions in the
                                        // same encoding.
                                        ____result.TagHandling = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.XmlTagHandling>().Deserialize(ref reader, options);
                                        break;
                                    // NonSplittingTags and OutlineDetection are both sixteen bytes
                                    // long. The first GetKey reads the first eight bytes to choose
                                    // between them, and the second reads the remaining eight to
                                    // confirm the rest of the name.
                                    case 16:
                                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 4928466766297068879UL:
                                                // A key that agrees on its first eight bytes but
                                                // differs in its last eight fails this check, and
                                                // its value is skipped.
                                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7957695015191671909UL) { reader.Skip(); continue; }

                                                ____result.OutlineDetection = reader.ReadBoolean();
                                                break;
                                            case 8388355010646142798UL:
                                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 8315722252103346548UL) { reader.Skip(); continue; }

                                                ____result.NonSplittingTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                                                break;
                                            default:
                                                reader.Skip();
                                                continue;
                                        }
                                        break;
                                    case 13:
                                        // SplittingTags is the only thirteen-byte key, so one byte
                                        // comparison against its span confirms it.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SplittingTags().Slice(1))) { reader.Skip(); continue; }

                                        ____result.SplittingTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                                        break;
                                    case 10:
                                        // IgnoreTags is the only ten-byte key; too long for one
                                        // GetKey value, it is compared against its span minus the
                                        // header byte.
                                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_IgnoreTags().Slice(1))) { reader.Skip(); continue; }

                                        ____result.IgnoreTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                                        break;
                                }
                            }

                            // Restores the depth raised on entry before the filled object is
                            // returned.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal partial class AI
                    {

                        /// <summary>
                        /// Maps AiConnectAvatarFeedback to a ten-entry map and back. The workflow
                        /// context, generated content and rating go to their own formatters, the
                        /// strings go to the string formatter, and the consent flag is written
                        /// directly.
                        /// </summary>
                        internal sealed class AiConnectAvatarFeedbackFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedback>
                        {

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedback value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                IFormatterResolver formatterResolver = options.Resolver;
                                // Ten pairs follow, matching the ten WriteRaw and value calls
                                // below; the reader relies on this count to consume the map.
                                writer.WriteMapHeader(10);
                                writer.WriteRaw(GetSpan_CourseId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CourseId, options);
                                writer.WriteRaw(GetSpan_LessonId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LessonId, options);
                                writer.WriteRaw(GetSpan_BlockId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.BlockId, options);
                                writer.WriteRaw(GetSpan_WorkflowContext());
                                // WorkflowContext, GeneratedContent and Rating are written by
                                // whatever formatter the resolver returns for their types, so
                                // their layout is decided there, not here.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackWorkflowContext>().Serialize(ref writer, value.WorkflowContext, options);
                                writer.WriteRaw(GetSpan_GeneratedContent());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackGeneratedContent>().Serialize(ref writer, value.GeneratedContent, options);
                                writer.WriteRaw(GetSpan_Rating());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.FeedbackRating>().Serialize(ref writer, value.Rating, options);
                                writer.WriteRaw(GetSpan_FeedbackReason());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FeedbackReason, options);
                                writer.WriteRaw(GetSpan_FeedbackText());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FeedbackText, options);
                                writer.WriteRaw(GetSpan_HasContactConsent());
                                // HasContactConsent is the only value in this map written through
                                // a writer overload instead of a formatter.
                                writer.Write(value.HasContactConsent);
                                writer.WriteRaw(GetSpan_ApplicationSource());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ApplicationSource, options);
                            }

                            /// <summary>
                            /// Same layout as the other key helpers, with the name's length written
                            /// first in the size: 8 + 1 + 0 is the eight-byte name plus its one
                            /// header byte.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_CourseId() { return new byte[8 + 1 + 0] { 168, 67, 111, 117, 114, 115, 101, 73, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_LessonId() { return new byte[8 + 1 + 0] { 168, 76, 101, 115, 115, 111, 110, 73, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_BlockId() { return new byte[7 + 1 + 0] { 167, 66, 108, 111, 99, 107, 73, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_WorkflowContext() { return new byte[15 + 1 + 0] { 175, 87, 111, 114, 107, 102, 108, 111, 119, 67, 111, 110, 116, 101, 120, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_GeneratedContent() { return new byte[16 + 1 + 0] { 176, 71, 101, 110, 101, 114, 97, 116, 101, 100, 67, 111, 110, 116, 101, 110, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_Rating() { return new byte[6 + 1 + 0] { 166, 82, 97, 116, 105, 110, 103 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_FeedbackReason() { return new byte[14 + 1 + 0] { 174, 70, 101, 101, 100, 98, 97, 99, 107, 82, 101, 97, 115, 111, 110 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_FeedbackText() { return new byte[12 + 1 + 0] { 172, 70, 101, 101, 100, 98, 97, 99, 107, 84, 101, 120, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_HasContactConsent() { return new byte[17 + 1 + 0] { 177, 72, 97, 115, 67, 111, 110, 116, 97, 99, 116, 67, 111, 110, 115, 101, 110, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_ApplicationSource() { return new byte[17 + 1 + 0] { 177, 65, 112, 112, 108, 105, 99, 97, 116, 105, 111, 110, 83, 111, 117, 114, 99, 101 }; }

                            /// <summary>
                            /// Reads AiConnectAvatarFeedback by key length (6, 7, 8, 12, 14, 15, 16
                            /// and 17); each of the ten keys Serialize writes lands in exactly one
                            /// branch, and anything else is skipped.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedback Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedback();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);

                                    switch (stringKey.Length)
                                    {
                                        default:
                                            reader.Skip();
                                            continue;
                                        case 6:
                                            // Rating is the only six-byte key, so one GetKey
                                            // comparison over all six bytes confirms it.
                                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 113723913298258UL) { reader.Skip(); continue; }

                                            ____result.Rating = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.FeedbackRating>().Deserialize(ref reader, options);
                                            break;
                                        case 7:
                                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28228223249640514UL) { reader.Skip(); continue; }

                                            ____result.BlockId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            break;
                                        case 8:
                                            // CourseId and LessonId share length eight, so a
                                            // single GetKey value over all eight bytes both tells
                                            // them apart and confirms the whole name.
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                            {
                                                case 7226418623608614723UL:
                                                    ____result.CourseId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    break;
                                                case 7226428502050039116UL:
                                                    ____result.LessonId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    break;
                                                default:
                                                    reader.Skip();
                                                    continue;
                                            }
                                            break;
                                        case 15:
                                            // WorkflowContext is the only fifteen-byte key, so a
                                            // byte comparison against its span without the header
                                            // decides whether the nested value is read or skipped.
                                            if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_WorkflowContext().Slice(1))) { reader.Skip(); continue; }

                                            ____result.WorkflowContext = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackWorkflowContext>().Deserialize(ref reader, options);
                                            break;
                                        case 16:
                                            if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_GeneratedContent().Slice(1))) { reader.Skip(); continue; }

                                            ____result.GeneratedContent = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackGeneratedContent>().Deserialize(ref reader, options);
                                            break;
                                        case 12:
                                            // The twelve-byte and fourteen-byte branches each have
                                            // one candidate key, so length plus one byte
                                            // comparison is enough to identify them.
                                            if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FeedbackText().Slice(1))) { reader.Skip(); continue; }

                                            ____result.FeedbackText = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            break;
                                        case 14:
                                            if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FeedbackReason().Slice(1))) { reader.Skip(); continue; }

                                            ____result.FeedbackReason = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            break;
                                        case 17:
                                            // HasContactConsent and ApplicationSource are both
                                            // seventeen bytes long; GetKey reads their first eight
                                            // bytes to pick one, leaving nine bytes still to
                                            // check.
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                            {
                                                case 7022359143129506120UL:
                                                    // Slice(9) drops the header byte and the eight bytes
                                                    // GetKey already read from the 18-byte span, leaving
                                                    // nine bytes to compare with the nine still in
                                                    // stringKey.
                                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_HasContactConsent().Slice(9))) { reader.Skip(); continue; }

                                                    ____result.HasContactConsent = reader.ReadBoolean();
                                                    break;
                                                case 8386093285582598209UL:
                                                    if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ApplicationSource().Slice(9))) { reader.Skip(); continue; }

                                                    ____result.ApplicationSource = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    break;
                                                default:
                                                    reader.Skip();
                                                    continue;
                                            }
                                            break;
                                    }
                                }

                                // Restores the depth raised on entry once all ten possible entries
                                // have been handled.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Maps AiConnectAvatarFeedbackGeneratedContent to a three-entry map of
                        /// Input, Output and a string-to-string Metadata dictionary, and reads it
                        /// back.
                        /// </summary>
                        internal sealed class AiConnectAvatarFeedbackGeneratedContentFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackGeneratedContent>
                        {

                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackGeneratedContent value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                IFormatterResolver formatterResolver = options.Resolver;
                                writer.WriteMapHeader(3);
                                writer.WriteRaw(GetSpan_Input());
                                // Input and Output are nested objects, so each is written as a
                                // value inside this map by the formatter the resolver returns for
                                // its type.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInput>().Serialize(ref writer, value.Input, options);
                                writer.WriteRaw(GetSpan_Output());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackOutput>().Serialize(ref writer, value.Output, options);
                                writer.WriteRaw(GetSpan_Metadata());
                                // Metadata is written by the resolver's Dictionary<string, string>
                                // formatter, the same type Deserialize asks for.
                                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>().Serialize(ref writer, value.Metadata, options);
                            }

                            private static global::System.ReadOnlySpan<byte> GetSpan_Input() { return new byte[5 + 1 + 0] { 165, 73, 110, 112, 117, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_Output() { return new byte[6 + 1 + 0] { 166, 79, 117, 116, 112, 117, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_Metadata() { return new byte[8 + 1 + 0] { 168, 77, 101, 116, 97, 100, 97, 116, 97 }; }

                            /// <summary>
                            /// Reads the three entries by key lengths 5, 6 and 8. Each name is
                            /// short enough to be confirmed with one GetKey comparison, and any
                            /// other key is skipped.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackGeneratedContent Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                // Created before the loop, so Input, Output or Metadata missing
                                // from the map keeps the constructor's value.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackGeneratedContent();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);

                                    switch (stringKey.Length)
                                    {
                                        default:
                                            reader.Skip();
                                            continue;
                                        case 5:
                                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 500186508873UL) { reader.Skip(); continue; }

                                            ____result.Input = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInput>().Deserialize(ref reader, options);
                                            break;
                                        case 6:
                                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 128047746676047UL) { reader.Skip(); continue; }

                                            ____result.Output = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackOutput>().Deserialize(ref reader, options);
                                            break;
                                        case 8:
                                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7022344802737087821UL) { reader.Skip(); continue; }

                                            // A repeated Metadata key replaces the earlier
                                            // dictionary with the later one instead of merging
                                            // them.
                                            ____result.Metadata = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>().Deserialize(ref reader, options);
                                            break;
                                    }
                                }

                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed partial class AiConnectAvatarFeedbackInputFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInput>
                        {

                            /// <summary>
                            /// Writes AiConnectAvatarFeedbackInput as a two-entry map of the
                            /// CharacterId and TtsPrompt strings, or as nil when the object is
                            /// null.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AI.AiConnectAvatarFeedbackInput value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                IFormatterResolver formatterResolver = options.Resolver;
                                // Two pairs follow; the count has to change along with the
                                // properties written below.
                                writer.WriteMapHeader(2);
                                writer.WriteRaw(GetSpan_CharacterId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CharacterId, options);
                                writer.WriteRaw(GetSpan_TtsPrompt());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TtsPrompt, options);
                            }

                            /// <summary>
                            /// Both key helpers follow the same pattern as the others: the name's
                            /// length plus one header byte, ready for WriteRaw.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_CharacterId() { return new byte[11 + 1 + 0] { 171, 67, 104, 97, 114, 97, 99, 116, 101, 114, 73, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_TtsPrompt() { return new byte[9 + 1 + 0] { 169, 84, 116, 115, 80, 114, 111, 109, 112, 116 }; }

                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
